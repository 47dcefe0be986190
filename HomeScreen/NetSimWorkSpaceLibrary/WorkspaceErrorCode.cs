using NetSimControlLibrary;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.ComponentModel.DataAnnotations;

namespace NetSimWorkSpaceLibrary
{
    /// <summary>
    /// Description attributes give the text shown for each error; NoError has an empty description.
    /// </summary>
    public enum WorkspaceErrorCode
    {
        //No error
        [Description("")] NoError,
        //If folder is deleted/moved/renamed
        [Description("Workspace directory is missing. Folder has been deleted/moved/renamed.")] DirectoryMissing,
        //If folder does not have experiment information
        [Description("Experiment information is missing")] ExperimentInfoMisssing,
        //If Workspace name is different in experiment information
        [Description("Workspace name is different in experiment information")] NameDifferent,
        //If experiment information could not be read
        [Description("Error in reading experiment information file")] ErrorReadingXmlFile,
        //Unknown error
        [Description("Unknown error")] Unknown
    }
}
