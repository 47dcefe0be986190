using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// The given code joins template paths with '\'. On Linux that is no separator, so a test lays
    /// the shipped templates in a temp folder under the names the code asks for.
    /// </summary>
    internal static class Templates
    {
        /// <summary>Copies a shipped template folder; returns the folder to hand the code as its location.</summary>
        public static string Lay(string shipped)
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string source = Path.Combine(AppContext.BaseDirectory, shipped);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string name = shipped + "\\" + Path.GetRelativePath(source, file).Replace('/', '\\');
                Directory.CreateDirectory(root);
                File.Copy(file, Path.Combine(root, name));
            }

            return Path.Combine(root, shipped);
        }
    }
}
