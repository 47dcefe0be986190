using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// The given code joins paths with '\'. On Linux that is no separator, so a test lays files in
    /// a temp folder under the names the code asks for.
    /// </summary>
    internal static class Templates
    {
        /// <summary>
        /// Lays a shipped template folder as the subfolder of a helper folder; returns the helper
        /// folder, the one the program is given.
        /// </summary>
        public static string Lay(string shipped)
        {
            string helper = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "helper");
            Directory.CreateDirectory(helper + "\\" + shipped);
            string source = Path.Combine(AppContext.BaseDirectory, shipped);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                File.Copy(file, helper + "\\" + shipped + "\\" + Path.GetRelativePath(source, file).Replace('/', '\\'));
            }

            return helper;
        }
    }
}
