// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (package Microsoft.WindowsAPICodePack-Shell,
// not served here): the open-file/folder dialog members the parts call, handed on to WPF's own
// Microsoft.Win32.OpenFileDialog and OpenFolderDialog.
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    /// <summary>A named filter of extensions separated by ';' or ','.</summary>
    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            Extensions = extensionList.Split(';', ',').Select(x => x.Trim().TrimStart('*', '.')).Where(x => x.Length > 0).ToArray();
        }

        public string DisplayName { get; }

        public string[] Extensions { get; }

        /// <summary>The filter in the form WPF's dialogs take: "name (*.a;*.b)|*.a;*.b".</summary>
        public override string ToString()
        {
            string pattern = string.Join(";", Extensions.Select(x => "*." + x));
            return DisplayName + " (" + pattern + ")|" + pattern;
        }
    }

    public class CommonOpenFileDialog
    {
        public string Title { get; set; }

        public bool IsFolderPicker { get; set; }

        public string InitialDirectory { get; set; }

        public string DefaultDirectory { get; set; }

        public bool EnsureFileExists { get; set; }

        public bool Multiselect { get; set; }

        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        /// <summary>The chosen file or folder once ShowDialog returned Ok.</summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            Microsoft.Win32.CommonItemDialog dialog;
            if (IsFolderPicker)
            {
                dialog = new Microsoft.Win32.OpenFolderDialog { Multiselect = Multiselect };
            }
            else
            {
                dialog = new Microsoft.Win32.OpenFileDialog
                {
                    Multiselect = Multiselect,
                    CheckFileExists = EnsureFileExists,
                    Filter = string.Join("|", Filters)
                };
            }

            dialog.Title = Title;
            dialog.InitialDirectory = InitialDirectory;
            dialog.DefaultDirectory = DefaultDirectory;
            if (dialog.ShowDialog() != true)
            {
                return CommonFileDialogResult.Cancel;
            }

            // Only the one chosen path is kept, even with Multiselect set; the Code Pack dialog
            // also lists every chosen path in FileNames.
            FileName = dialog is Microsoft.Win32.OpenFolderDialog folder ? folder.FolderName : ((Microsoft.Win32.OpenFileDialog)dialog).FileName;
            return CommonFileDialogResult.Ok;
        }
    }
}
