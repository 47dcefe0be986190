/*
 * Wraps a native license library that exchanges files in the IOPath directory. GetLicense writes
 * LicenseInput.txt, calls LicenseGet, then parses the first line of LicenseOutput.txt as
 * '>'-separated fields. On success, field 4 is kept as the license type, and fields 5 and 6 are
 * kept as component and add-on flag strings in runtime and user settings. The status methods later
 * read those strings, where a '1' at an item's index means that item is licensed.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;

namespace HomeScreen
{
    public class LicenseReader
    {
        [DllImport(@"..\LicenseConfig.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void LicenseGet(string ioPath);

        [DllImport(@"..\LicenConfig.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void fn_NetSim_LicenseConfig_CheckInAll();

        static string LicenseErrorMsg()
        {
            // The first line of LicenseOutput.txt is the status record parsed by GetLicense. It is
            // read and passed over, so the returned message holds only the following lines, each
            // ending in a newline.
            StreamReader fileStream = new StreamReader(NetSimControlLibrary.UserSettings.Get("IOPath") + @"LicenseOutput.txt");
            string line1 = fileStream.ReadLine();
            string errorMsg = "";

            string line;
            while ((line = fileStream.ReadLine()) != null)
            {
                errorMsg += line;
                errorMsg += Environment.NewLine;
            }
            fileStream.Close();

            return errorMsg;
        }

        /// <summary>
        /// Writes three lines in this order: base directory, IO directory, server address. The file
        /// sits in the same directory that GetLicense passes to LicenseGet.
        /// </summary>
        static void WriteInputFile(string serverAddress)
        {
            string serverDirectory = NetSimControlLibrary.UserSettings.Get("IOPath");
            string baseDirectory = NetSimControlLibrary.UserSettings.Get("BaseDirectory");

            StreamWriter fileStream = new StreamWriter(serverDirectory + @"LicenseInput.txt");

            fileStream.WriteLine(baseDirectory);
            fileStream.WriteLine(serverDirectory);
            fileStream.WriteLine(serverAddress);
            fileStream.Close();
        }

        static string ReadOutputFile()
        {
            StreamReader fileStream = new StreamReader(NetSimControlLibrary.UserSettings.Get("IOPath") + @"LicenseOutput.txt");
            string output = fileStream.ReadLine();
            fileStream.Close();

            return output;
        }

        public static string GetLicense(string serverAddress)
        {
            try
            {
                WriteInputFile(serverAddress);

                LicenseGet(NetSimControlLibrary.UserSettings.Get("IOPath"));

                string output = ReadOutputFile();

                string[] license = output.Split(new char[] { '>' });

                // A result is accepted only with at least seven fields and a field 5 that is
                // non-empty and does not start with '0'. For example, "a>b>c>d>Node>1010>0001"
                // passes, giving type Node, component flags 1010 and add-on flags 0001. A
                // six-field line returns the error text after line one.
                if (license.Length < 7 || license[5] == "" || license[5][0] == '0')
                {
                    return LicenseErrorMsg();
                }
                else
                {
                    // Saving the address lets CheckForLicense in LicenseInput reuse it on the next
                    // check.
                    NetSimControlLibrary.RunTimeSettings.Add("LicenseServerAddress", serverAddress, true);
                    NetSimControlLibrary.RunTimeSettings.Add("LicenseType", license[4], true);
                    NetSimControlLibrary.RunTimeSettings.Add(NetSimControlLibrary.UserSettingsKey.ComponentLicenseKey, license[5], true);
                    NetSimControlLibrary.RunTimeSettings.Add(NetSimControlLibrary.UserSettingsKey.AddonLicenseKey, license[6], true);

                    NetSimControlLibrary.UserSettings.Add(NetSimControlLibrary.UserSettingsKey.ComponentLicenseKey, license[5], false);
                    NetSimControlLibrary.UserSettings.Add(NetSimControlLibrary.UserSettingsKey.AddonLicenseKey, license[6], false);

                    if (serverAddress == ".")
                    {
                        return "Connected to NetSim cloud server successfully";
                    }
                    else
                    {
                        return "Connected to NetSim local license server successfully";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing output file or an empty one giving a null first
                // line, becomes a message string, so callers always get text back.
                return "Exception in license: " + ex.Message;
            }
        }

        public static bool GetComponentLicenseStatus(int componentId)
        {
            string license = (string)NetSimControlLibrary.RunTimeSettings.Get(NetSimControlLibrary.UserSettingsKey.ComponentLicenseKey);

            try
            {
                // Component ids are 1-based, so id 1 reads character 0. An id past the string's
                // end throws, which is shown in a message box and counts as unlicensed; no stored
                // flags also gives false.
                if (license != null && license[componentId - 1] == '1')
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "NetSim license error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        public static bool GetAddonLicenseStatus(int id)
        {
            string license = (string)NetSimControlLibrary.RunTimeSettings.Get(NetSimControlLibrary.UserSettingsKey.AddonLicenseKey);

            // The add-on index is the id modulo 100, counted from 0. Unlike the component check,
            // an index past the end throws to the caller.
            if (license != null && license[id % 100] == '1')
                return true;
            else
                return false;
        }

        public static bool GetLicenseStatus(int id)
        {
            // Ids of 100 and above are add-ons: 103 becomes 3 and reads add-on character 3. Ids
            // below 100 are components, so 3 reads component character 2.
            if (id >= 100)
                return GetAddonLicenseStatus(id % 100);
            else
                return GetComponentLicenseStatus(id);
        }
    }
}
