namespace NetSimControlLibrary
{
    using System;
    using System.Text;

    /// <summary>
    /// Interaction with windows registry for associations.
    /// </summary>
    public class FileAssociation
    {
        /// <summary>
        /// Configuration info.
        /// </summary>
        [Flags]
        public enum AssocF
        {
            /// <summary>
            /// Default.
            /// </summary>
            None = 0,

            /// <summary>
            /// Init_NoRemapCLSID.
            /// </summary>
            Init_NoRemapCLSID = 0x1,
            
            /// <summary>
            /// InitByExeName.
            /// </summary>
            Init_ByExeName = 0x2,

            /// <summary>
            /// Open_ByExeName.
            /// </summary>
            Open_ByExeName = 0x2,

            /// <summary>
            /// Init_DefaultToStar.
            /// </summary>
            Init_DefaultToStar = 0x4,

            /// <summary>
            /// Init_DefaultToFolder.
            /// </summary>
            Init_DefaultToFolder = 0x8,

            /// <summary>
            /// NoUserSettings.
            /// </summary>
            NoUserSettings = 0x10,

            /// <summary>
            /// NoTruncate.
            /// </summary>
            NoTruncate = 0x20,

            /// <summary>
            /// Verify.
            /// </summary>
            Verify = 0x40,

            /// <summary>
            /// RemapRunDll.
            /// </summary>
            RemapRunDll = 0x80,

            /// <summary>
            /// NoFixUps.
            /// </summary>
            NoFixUps = 0x100,

            /// <summary>
            /// IgnoreBaseClass.
            /// </summary>
            IgnoreBaseClass = 0x200,

            /// <summary>
            /// Init_IgnoreUnknown.
            /// </summary>
            Init_IgnoreUnknown = 0x400,

            /// <summary>
            /// Init_Fixed_ProgId.
            /// </summary>
            Init_Fixed_ProgId = 0x800,

            /// <summary>
            /// Is_Protocol.
            /// </summary>
            Is_Protocol = 0x1000,

            /// <summary>
            /// Init_For_File.
            /// </summary>
            Init_For_File = 0x2000,
        }

        /// <summary>
        /// Association strings
        /// </summary>
        public enum AssocStr
        {
            /// <summary>
            /// Command.
            /// </summary>
            Command = 1,

            /// <summary>
            /// Executable.
            /// </summary>
            Executable,
            
            /// <summary>
            /// FriendlyDocName,
            /// </summary>
            FriendlyDocName,

            /// <summary>
            /// FriendlyAppName,
            /// </summary>
            FriendlyAppName,

            /// <summary>
            /// NoOpen,
            /// </summary>
            NoOpen,

            /// <summary>
            /// ShellNewValue,
            /// </summary>
            ShellNewValue,

            /// <summary>
            /// DDECommand,
            /// </summary>
            DDECommand,

            /// <summary>
            /// DDEIfExec,
            /// </summary>
            DDEIfExec,

            /// <summary>
            /// DDEApplication,
            /// </summary>
            DDEApplication,

            /// <summary>
            /// DDETopic,
            /// </summary>
            DDETopic,

            /// <summary>
            /// InfoTip,
            /// </summary>
            InfoTip,

            /// <summary>
            /// QuickTip,
            /// </summary>
            QuickTip,

            /// <summary>
            /// TileInfo,
            /// </summary>
            TileInfo,

            /// <summary>
            /// ContentType,
            /// </summary>
            ContentType,

            /// <summary>
            /// DefaultIcon,
            /// </summary>
            DefaultIcon,

            /// <summary>
            /// ShellExtension,
            /// </summary>
            ShellExtension,

            /// <summary>
            /// DropTarget,
            /// </summary>
            DropTarget,

            /// <summary>
            /// DelegateExecute,
            /// </summary>
            DelegateExecute,

            /// <summary>
            /// Supported_Uri_Protocols,
            /// </summary>
            Supported_Uri_Protocols,

            /// <summary>
            /// ProgID,
            /// </summary>
            ProgID,

            /// <summary>
            /// AppID,
            /// </summary>
            AppID,

            /// <summary>
            /// AppPublisher,
            /// </summary>
            AppPublisher,

            /// <summary>
            /// AppIconReference,
            /// </summary>
            AppIconReference,

            /// <summary>
            /// Max,
            /// </summary>
            Max
        }


        /// <summary>
        /// Retrieves a file association string from the registry.
        /// </summary>
        /// <param name="flags">Flags controlling the search.</param>
        /// <param name="str">Kind of string to retrieve.</param>
        /// <param name="pszAssoc">Extension or identifier to look up.</param>
        /// <param name="pszExtra">Optional extra information, such as a verb.</param>
        /// <param name="pszOut">Buffer receiving the string.</param>
        /// <param name="pcchOut">Size of the buffer in characters.</param>
        /// <returns>Result code of the query.</returns>
        [System.Runtime.InteropServices.DllImport("Shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern uint AssocQueryString(
            AssocF flags,
            AssocStr str,
            string pszAssoc,
            string? pszExtra,
            [System.Runtime.InteropServices.Out] System.Text.StringBuilder? pszOut,
            ref uint pcchOut);

        /// <summary>
        /// Gets the association of the given service
        /// </summary>
        /// <param name="association">Query string</param>
        /// <param name="extension">Declaration</param>
        /// <returns>Executable for extension</returns>
        public static string AssocQueryString(AssocStr association, string extension)
        {
            // Two-call pattern. The first call passes no buffer and asks only for the needed
            // length in characters, including the terminating null. A successful size query
            // returns 1 (S_FALSE), so any other result means there is no association.
            uint cOut = 0;
            if (AssocQueryString(AssocF.None, association, extension, null, null, ref cOut) != 1)
            {
                throw new InvalidOperationException("Could not determine associated string");
            }

            // The buffer is sized from the first call. The second call fills it and returns 0
            // (S_OK) on success.
            StringBuilder sOut = new StringBuilder((int)cOut);
            if (AssocQueryString(AssocF.None, association, extension, null, sOut, ref cOut) != 0)
            {
                throw new InvalidOperationException("Could not determine associated string");
            }

            // For AssocStr.Executable this is the path of the associated program, which OpenPdf
            // matches by name.
            return sOut.ToString();
        }
    }
}
