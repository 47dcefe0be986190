/*
 * Loads key=value settings into one shared, case-insensitive dictionary and writes them back to a
 * per-user file. Load must run first: it locates the installation folder, reads its Settings.txt,
 * then merges the user's Settings.txt from the application-data folder. Get, CheckAndGet, Add and
 * Remove all work on that shared dictionary. Add and Remove call Save, which rewrites the user
 * file with every entry in the dictionary, installation values included.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace NetSimControlLibrary
{
    public class UserSettings
    {
        static Dictionary<string, string> userSettings = null;

        private static bool LoadSettingFromApplicationPath()
        {
            string settingsFilePath = userSettings["BaseDirectory"] + "Settings.txt";

            if (File.Exists(settingsFilePath))
            {
                string[] settingFile = File.ReadAllLines(settingsFilePath);

                // Lines are trimmed first, so blank lines and indented comments are skipped.
                foreach (string line in settingFile.Select(l => l.Trim()))
                {
                    if (line.Length == 0 || line[0] == '#')
                        continue;

                    // Splitting at the first '=' only keeps any later '=' inside the value.
                    string[] keyVal = line.Split('=', 2);
                    keyVal[0] = keyVal[0].Trim();
                    keyVal[1] = keyVal[1].Trim();

                    // A key repeated in the installation file makes Add throw.
                    userSettings.Add(keyVal[0], keyVal[1]);
                }
                // Requires all four keys from the installation file; for example 13, 1, 20 and 64
                // give "13.1.20 (64 Bit)".
                userSettings.Add("FullVersionNumber",userSettings["MajorVersion"]+"."+ userSettings["MinorVersion"]+"." + userSettings["BuildNumber"] + " (" + userSettings["Platform"] +" Bit)");
                return true;
            }
            else
            {
                MessageBox.Show("Settings.txt file is missing in installation Path.", "NetSim", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        private static void LoadUserSettingsFromUserDirectory()
        {
            string UserDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\NetSim\\";
            // The folder is versioned by type, major and minor number, so each such version keeps
            // separate user settings.
            UserDirectory += Get("VersionType") + "_" + Get("MajorVersion") + "."+Get("MinorVersion") + "\\";

            string settingsFilePath = UserDirectory + "Settings.txt";

            if (File.Exists(settingsFilePath))
            {
                string[] settingFile = File.ReadAllLines(settingsFilePath);

                foreach (string line in settingFile.Select(l => l.Trim()))
                {
                    if (line.Length == 0 || line[0] == '#')
                        continue;

                    string[] keyVal = line.Split('=', 2);

                    // TryAdd leaves existing keys untouched, so values from the installation file
                    // win over the same keys in the user file.
                    userSettings.TryAdd(keyVal[0].Trim(), keyVal[1].Trim());
                }

                // FirstRun may have been read from a saved user file; it is dropped so it can be
                // set to false.
                userSettings.Remove("FirstRun");
                userSettings.Add("FirstRun", "false");

            }
            else
            {
                // Creating the folder here lets a later Save open its file there.
                Directory.CreateDirectory(UserDirectory);
                // This key exists only on this branch, but once Save has run it is in the user
                // file and is read back on later loads.
                userSettings.TryAdd(UserSettingsKey.APPDataPathKey, UserDirectory);
                userSettings.Add("FirstRun", "true");
            }
        }

        public static bool Load()
        {
            // Path.DirectorySeparatorChar.ToString() -> "\\" in Windows
            string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;

            if (BaseDirectory.EndsWith(Path.DirectorySeparatorChar))
            {
                // GetParent on a path ending in a separator returns that same folder, so this only
                // strips the separator; "...\App\bin\" becomes "...\App\bin".
                BaseDirectory = Directory.GetParent(BaseDirectory).FullName;
            }

            // Moves up one level, so "...\App\bin" becomes "...\App\"; the installation
            // Settings.txt is looked for there.
            BaseDirectory = Directory.GetParent(BaseDirectory).FullName;
            BaseDirectory += Path.DirectorySeparatorChar.ToString();

            userSettings = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
            {
                { "BaseDirectory", BaseDirectory }
            };

            // 1. Load settings file from BaseDirectory
            if (!LoadSettingFromApplicationPath())
            {
                // Without the installation settings, the user folder cannot be built, so the user
                // file is not read.
                return false;
            }

            //2. Load user setting file from user directory
            LoadUserSettingsFromUserDirectory();

            return true;
        }

        // write to setting file
        public static void Save()
        {
            string UserDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\NetSim\\";
            // Rebuilds the same folder used when loading, from the same three keys.
            UserDirectory += userSettings["VersionType"] + "_" + userSettings["MajorVersion"] + "."+userSettings["MinorVersion"] + "\\";
            string settingsFilePath = UserDirectory + "Settings.txt";

            // The writer replaces the whole file each time.
            using (StreamWriter streamWriter = new StreamWriter(settingsFilePath))
            {
                foreach (var setting in userSettings)
                {
                    // Written as key=value, matching the format the loaders split on.
                    streamWriter.WriteLine("{0}={1}", setting.Key, setting.Value);
                }
                streamWriter.Close();
            }
        }

        public static string Get(string key)
        {
            if (userSettings == null)
            {
                // Returns an empty string before Load has run, with no message.
                return "";
            }

            try
            {
                return userSettings[key];
            }
            catch (KeyNotFoundException)
            {
                MessageBox.Show("Key:'" + key + "' is not found in UserSettings.", "NetSim", MessageBoxButton.OK, MessageBoxImage.Error);
                return "";
            }
        }

        public static bool CheckAndGet(string key, out string val)
        {
            // val is null when nothing is loaded and the key is missing.
            val = null;
            if (userSettings == null)
                return false;
            if (userSettings.TryGetValue(key, out val))
                return true;
            else
                return false;
        }

        //overwrite value if already existing key
        public static void Add(string key, string val, bool isReplace = true)
        {
            if (isReplace)
            {
                // Remove then Add overwrites the value for a key that differs only in case,
                // because the dictionary ignores case.
                if (userSettings.TryGetValue(key, out _))
                {
                    userSettings.Remove(key);
                }
                userSettings.Add(key, val);
            }
            else
            {
                // With isReplace false, an existing value is kept, but the file is still saved.
                userSettings.TryAdd(key, val);
            }
            
            //Since add new key , we need to save into setting file
            Save();
        }

        public static void Remove(string key)
        {
            userSettings.Remove(key);
            //Since Remove key , we need to save into setting file
            Save();
        }
    }
}
