namespace NetSimControlLibrary
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Security.Principal;
    using Microsoft.Win32;

    /// <summary>
    /// Helpers for arguments, files, sizes, dates and the Windows environment.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Gets the current time in the format used for every date the program stores.
        /// </summary>
        public static string CurrentTime
        {
            get { return GetTimeInFormat(DateTime.Now); }
        }

        /// <summary>
        /// Returns the position of the argument (case-insensitive), or -1 when it is absent.
        /// </summary>
        public static int GetArgumentIndex(string[] args, string arg)
        {
            return Array.FindIndex(args, a => string.Equals(a, arg, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Tells whether an installed program's display name contains the given name.
        /// </summary>
        public static bool CheckInstalled(string program)
        {
            string uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                foreach (string path in new[] { uninstall, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall" })
                {
                    using (RegistryKey key = root.OpenSubKey(path))
                    {
                        if (key != null && key.GetSubKeyNames().Any(name => (key.OpenSubKey(name)?.GetValue("DisplayName") as string)?.Contains(program, StringComparison.OrdinalIgnoreCase) == true))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tells whether the program runs with administrator rights.
        /// </summary>
        public static bool IsAdministrator()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// Sums the sizes of the files matching the pattern in the folder and all its subfolders;
        /// a missing folder counts 0.
        /// </summary>
        public static long ComputeAllFileSize(string folder, string pattern)
        {
            if (!Directory.Exists(folder))
            {
                return 0;
            }

            return Directory.GetFiles(folder, pattern, SearchOption.AllDirectories).Sum(file => new FileInfo(file).Length);
        }

        /// <summary>
        /// Shows a byte count in kB, MB or GB (1024 based), e.g. 0 gives "0 kB" and 1536 "1.5 kB".
        /// </summary>
        public static string GetFileSizeInString(long size)
        {
            double kb = size / 1024.0;
            if (kb < 1024)
            {
                return kb.ToString("0.##") + " kB";
            }

            return kb < 1024 * 1024 ? (kb / 1024).ToString("0.##") + " MB" : (kb / 1024 / 1024).ToString("0.##") + " GB";
        }

        public static string GetTimeInFormat(DateTime time)
        {
            return time.ToString("dd-MMM-yyyy HH:mm:ss");
        }

        /// <summary>
        /// Copies the folder's files and subfolders into the target, replacing files there, and
        /// reports each file to the worker when there is one.
        /// </summary>
        public static void CopyFilesRecursively(string source, string target, BackgroundWorker worker)
        {
            foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(Path.Combine(target, Path.GetRelativePath(source, dir)));
            }

            Directory.CreateDirectory(target);
            string[] files = Directory.GetFiles(source, "*", SearchOption.AllDirectories);
            for (int i = 0; i < files.Length; i++)
            {
                if (worker != null && worker.WorkerReportsProgress)
                {
                    worker.ReportProgress(i * 100 / files.Length, "Copying " + Path.GetFileName(files[i]));
                }

                File.Copy(files[i], Path.Combine(target, Path.GetRelativePath(source, files[i])), true);
            }
        }

        /// <summary>
        /// Returns the full path relative to the base path, with no leading separator.
        /// </summary>
        public static string GetRelativePath(string fullPath, string basePath)
        {
            return Path.GetRelativePath(basePath, fullPath);
        }

        /// <summary>
        /// Tells whether a file can be created in the folder. A folder not made yet is judged by the
        /// nearest parent that exists, because creating it makes the whole path.
        /// </summary>
        public static bool HasWritePermission(string folder)
        {
            try
            {
                while (folder != null && !Directory.Exists(folder))
                {
                    folder = Path.GetDirectoryName(folder);
                }

                string probe = Path.Combine(folder, Path.GetRandomFileName());
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A folder name must not be empty, contain \ / : * ? " &lt; &gt; | or a control
        /// character, or end with a space or a dot.
        /// </summary>
        public static bool IsValidFolderName(string name)
        {
            return !string.IsNullOrWhiteSpace(name)
                && name.IndexOfAny("\\/:*?\"<>|".ToCharArray()) < 0
                && !name.Any(char.IsControl)
                && !name.EndsWith(" ") && !name.EndsWith(".");
        }
    }
}
