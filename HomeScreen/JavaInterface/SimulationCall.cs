/*
 * Launches external NetSim programs and captures their console output. CallSimulationScreen first
 * writes Simulation.txt in the application data folder, a key=value handoff carrying licence,
 * version, network and workspace details. It then starts NetSimSimulation.exe with that folder as
 * an argument, while CallConfigFileConverter starts the converter directly. Both copy the child's
 * standard output line by line into JavaFileLog.txt and wait for it to exit. They return
 * "Success", or on failure show and return the exception message.
 */
using NetSimControlLibrary;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;


namespace HomeScreen.JavaInterface
{
    public static class SimulationCall
    {
        /// <summary>
        /// Rewrites Simulation.txt from scratch on each call. ConfigfilePath, when given, must end
        /// with a separator because the file name is appended directly.
        /// </summary>
        static void Write_Simulation_file(string javaNwType, string ConfigfilePath = null)
        {
            string SimulationFile_Path = UserSettings.Get("AppDataPath") + "Simulation.txt";
            using (StreamWriter writer = new StreamWriter(SimulationFile_Path))
            {
                // Fields are joined by '>' with a trailing '>'; a null runtime setting becomes an
                // empty field through ?.ToString().
                writer.WriteLine("License_Data=netsim>" +
                                UserSettings.Get("VersionType")
                    + ">" + UserSettings.Get("MajorVersion") + ">" + UserSettings.Get("MinorVersion") + ">" +
                    (RunTimeSettings.Get("LicenseType"))?.ToString() + ">" +
                    (RunTimeSettings.Get(UserSettingsKey.ComponentLicenseKey))?.ToString() + ">" +
                    (RunTimeSettings.Get(UserSettingsKey.AddonLicenseKey))?.ToString() + ">");
                writer.WriteLine("Server_Address=" + (string)RunTimeSettings.Get("LicenseServerAddress"));
                writer.WriteLine("Application_Path=" + UserSettings.Get("BaseDirectory"));
                writer.WriteLine("Version_Details=" + UserSettings.Get("MajorVersion") + "." + UserSettings.Get("MinorVersion") + "." +
                UserSettings.Get("BuildNumber"));
                writer.WriteLine("Selected_Network=" + javaNwType);
                // No path means a new simulation; a path means opening the saved network in that
                // folder.
                if (ConfigfilePath == null)
                {
                    writer.WriteLine("File_Path=Nothing");
                    writer.WriteLine("Network_Type=Simulation");
                }
                else
                {
                    writer.WriteLine("File_Path=" + ConfigfilePath +"Configuration.netsim");
                    writer.WriteLine("Network_Type=Open_Network");
                }
                var workspace_Name = (string)RunTimeSettings.Get("CurrentWorkspace");
                var workspace_Path = (string)RunTimeSettings.Get("CurrentWorkspacePath");
                writer.WriteLine("Workspace_Name=" + workspace_Name);
                // Strips a trailing separator so the next GetParent always moves one level up:
                // "C:\W\Ws1\" becomes "C:\W\Ws1", and both forms yield "C:\W" as Workspace_Path. A
                // null CurrentWorkspacePath throws here, which the catch in CallSimulationScreen
                // reports.
                if (workspace_Path.EndsWith(Path.DirectorySeparatorChar))
                {
                    workspace_Path = Directory.GetParent(workspace_Path).FullName;
                }
                writer.WriteLine("Workspace_Path=" + Directory.GetParent(workspace_Path).FullName);

                writer.Close();
            }
        }

        /// <summary>
        /// Returns "Success" once the simulation process has exited. Otherwise it returns a
        /// message: the workspace notice when no workspace is set, or the text of any exception,
        /// which is also shown in a message box.
        /// </summary>
        public static string CallSimulationScreen(string javaNwType, string configFilePath = null, bool isAdmin = false)
        {
            try
            {
                // ---Current_Workspace
                if (RunTimeSettings.Get("CurrentWorkspace") == null)
                {
                    return "Current workspace not found. Please create a new workspace and then proceed to simulation.";
                }

                // The handoff file is written before the process starts, since the process is
                // handed the folder that holds it.
                Write_Simulation_file(javaNwType, configFilePath);

                using Process p = new Process();
                p.StartInfo.FileName = "NetSimSimulation.exe";
                // Argument order is version type in upper case, network type, detail log flag,
                // then the application data folder.
                p.StartInfo.ArgumentList.Add(UserSettings.Get("VersionType").ToUpper());
                p.StartInfo.ArgumentList.Add(javaNwType);
                p.StartInfo.ArgumentList.Add("DetailLog=1");
                p.StartInfo.ArgumentList.Add(UserSettings.Get("AppDataPath"));
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.WorkingDirectory = UserSettings.Get("BaseDirectory");
                // Output redirection requires UseShellExecute false. The runas verb needs the shell,
                // so an elevated start writes no output to the log.
                p.StartInfo.UseShellExecute = false;
                if (isAdmin)
                {
                    p.StartInfo.Verb = "runas";
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.RedirectStandardOutput = false;
                }
                p.Start();

                // The log is recreated on every call, so it holds only the last run's output, and
                // it is left empty after an elevated start.
                using (TextWriter Twrite = new StreamWriter(UserSettings.Get(UserSettingsKey.IOPathKey) + "JavaFileLog.txt"))
                {
                    // Reading standard output to the end before WaitForExit keeps the child from
                    // blocking on a full output pipe.
                    while (p.StartInfo.RedirectStandardOutput && !p.StandardOutput.EndOfStream)
                    {
                        string line = p.StandardOutput.ReadLine();
                        Twrite.WriteLine(line);
                    }
                }
                // Blocks the calling thread until the process ends.
                p.WaitForExit();

                return "Success";
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return e.Message;
            }
        }

        /// <summary>
        /// Runs Config_File_Converter.exe on the output path with the given version type and
        /// number. It shares the launch, logging and error handling of CallSimulationScreen,
        /// including the same JavaFileLog.txt, which this call overwrites.
        /// </summary>
        public static string CallConfigFileConverter(string outputPath, string versionType, string versionNumber, bool isAdmin = false)
        {
            try
            {
                using Process p = new Process();
                p.StartInfo.FileName = "Config_File_Converter.exe";
                p.StartInfo.ArgumentList.Add(outputPath);
                p.StartInfo.ArgumentList.Add(versionType);
                p.StartInfo.ArgumentList.Add(versionNumber);
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.WorkingDirectory = UserSettings.Get("BaseDirectory");
                p.StartInfo.UseShellExecute = false;
                // Elevation needs the shell, so as with the simulation launch, output is then not
                // captured.
                if (isAdmin)
                {
                    p.StartInfo.Verb = "runas";
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.RedirectStandardOutput = false;
                }
                p.Start();

                using (TextWriter Twrite = new StreamWriter(UserSettings.Get(UserSettingsKey.IOPathKey) + "JavaFileLog.txt"))
                {
                    while (p.StartInfo.RedirectStandardOutput && !p.StandardOutput.EndOfStream)
                    {
                        string line = p.StandardOutput.ReadLine();
                        Twrite.WriteLine(line);
                    }
                }
                p.WaitForExit();
                return "Success";
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "NetSim-Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return e.Message;
            }
        }


    }
}
