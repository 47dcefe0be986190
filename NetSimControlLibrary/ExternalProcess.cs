namespace NetSimControlLibrary
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;

    /// <summary>
    /// ExternalProcess class to call external programs from NetSim
    /// </summary>
    public static class ExternalProcess
    {
        /// <summary>
        /// Open windows file explorer for the passed folder
        /// </summary>
        /// <param name="folderPath"></param>
        public static void OpenFolder(string folderPath)
        {
            // UseShellExecute is needed on .NET Core so the shell opens the folder or document
            // with its associated program. Failures here reach the caller.
            Process.Start(new ProcessStartInfo { FileName = folderPath, UseShellExecute = true });
        }

        /// <summary>
        /// Open text  file in notepad or other associated editor
        /// </summary>
        /// <param name="fileName">File to open</param>
        public static void OpenFile(string fileName)
        {
            // A relative name resolves against the current working directory. Start errors are
            // shown in a message box rather than thrown.
            string FullFilePath = Path.GetFullPath(fileName);
            {
                try
                {                    
                    Process.Start(new ProcessStartInfo { FileName = FullFilePath, UseShellExecute = true });
                }
                catch (Exception e)
                {
                    MessageBox.Show("Error in Opening " + FullFilePath + Environment.NewLine + e.Message);
                }
            }
        }


        /// <summary>
        /// Starts the given command with optional arguments.
        /// </summary>
        /// <param name="exeName">Command name to execute</param>        
        public static void OpenCommand(string exeName, string? args = null)
        {            
            try
            {
                // Errors are shown to the user and not rethrown, so callers cannot tell whether
                // the start worked.
                Process.Start(new ProcessStartInfo { FileName = exeName, UseShellExecute = true, Arguments= args });
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        public static void OpenPdf (string pdfFile)
        {
            if (pdfFile == "")
            {
                MessageBox.Show("Pdf file entry is empty.", "NetSim-Help error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Input is "path" or "path#fragment". "guide.pdf#page=5" splits into "guide.pdf" and
            // "page=5", and a second '#' stays inside the fragment.
            string[] pdfFilePageNo = pdfFile.Split("#", 2, StringSplitOptions.RemoveEmptyEntries);
            if (!File.Exists(pdfFilePageNo[0]))
            {
                MessageBox.Show("File Not found. "+pdfFilePageNo[0]  , "NetSim-Help error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The extension is compared in any letter case, so "guide.PDF" is accepted.
            if (!Path.GetExtension(pdfFilePageNo[0]).Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("Passed file is not a Pdf file. "+Environment.NewLine+ pdfFilePageNo[0], "NetSim-Help error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Throws InvalidOperationException when no program is associated with .pdf. It is not
            // caught here.
            string executablePdfReader = FileAssociation.AssocQueryString(FileAssociation.AssocStr.Executable, ".pdf");

            //browser is preferred
            if (executablePdfReader.Contains("edge", StringComparison.CurrentCultureIgnoreCase) || executablePdfReader.Contains("chrome", StringComparison.CurrentCultureIgnoreCase))
            {
                // The full path makes a file URI; a relative one would be read as a host name.
                UriBuilder uriBuilder = new UriBuilder(Path.GetFullPath(pdfFilePageNo[0]));
                if (pdfFilePageNo.Length == 2)
                {
                    uriBuilder.Fragment = pdfFilePageNo[1];
                }
                OpenCommand(executablePdfReader, uriBuilder.Uri.AbsoluteUri);
            }            
            //Acrobat reader is next preference
            else if (executablePdfReader.Contains("acrobat", StringComparison.CurrentCultureIgnoreCase) )
            {
                // Acrobat takes open parameters after /A and then the quoted path, as in /A page=5
                // "guide.pdf". Quotes are stripped from the fragment so they cannot end the quoted
                // argument early.
                string args = pdfFilePageNo.Length == 2 ? "/A " + pdfFilePageNo[1].Replace("\"", "")+" \""+ pdfFilePageNo[0]+"\"" : " \"" + pdfFilePageNo[0] + "\"";
                OpenCommand(executablePdfReader, args);
            }
            else
            {
                // Other readers get the plain path, so any page fragment is dropped.
                OpenFile(pdfFilePageNo[0]);
            }
        }
    }
}
