/*
 * Holds the state behind the relocate-workspace dialog: the chosen workspace name and folder, an
 * error text and an OK-enabled flag. The error, path and OK properties raise PropertyChanged so
 * the bound window updates. The constructor starts from a WorkspaceInfo with no error and OK
 * enabled. ValidateWorkspaceDirectory runs three checks in order and rewrites the error and flag
 * from them: the folder holds the experiment info file, the name-and-path pair is not already
 * listed in WorkspaceList.xml, and the name stored in that file matches WorkspaceName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NetSimControlLibrary;
using NetSimWorkSpaceLibrary;

namespace HomeScreen
{
    public class Relocate : INotifyPropertyChanged
    {      
        private string errorMsg;
        private string workspacePath;
        private bool isOkButtonEnable;

        public string Errormsg
        {
            get { return errorMsg; }
            set {
                errorMsg = value;
                OnPropertyChanged("Errormsg");
            }
        }

        /// <summary>
        /// Unlike the other properties this one raises no PropertyChanged, so a binding to it does
        /// not refresh when it is set.
        /// </summary>
        public string WorkspaceName { get; set; }

        public string WorkspacePath
        {
            get { return workspacePath; }

            set {
                workspacePath = value;
                OnPropertyChanged("WorkspacePath");
            }
        }

        public bool IsOkButtonEnabled
        {
            get { return isOkButtonEnable; }
            set {
                isOkButtonEnable = value;
                OnPropertyChanged("IsOkButtonEnabled");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// WorkspacePath must be non-null here, because the separator and file checks run before
        /// the try and their exceptions are not turned into an error message.
        /// </summary>
        public void ValidateWorkspaceDirectory()
        {
            //Check if Outside workspace path has ExperimentInfo File or not
            var validatepath = WorkspacePath;
            // Builds a copy ending in the separator so the file name can be appended; C:\Sims\Ws
            // becomes C:\Sims\Ws\ while WorkspacePath itself stays unchanged.
            if(!WorkspacePath.EndsWith(Path.DirectorySeparatorChar))
            {
                validatepath += Path.DirectorySeparatorChar;
            }
            if (!File.Exists(validatepath + NetSimConstant.ExperimentInfoFileName))
            {
                Errormsg = validatepath + " is not a valid Netsim workspace folder";
                IsOkButtonEnabled = false;
                return;
            }

            //Check if Seleceted Workspace already exists in our list
            try
            {
                var doc = XDocument.Load(UserSettings.Get("AppDataPath") + "WorkspaceList.xml");
                var workspaceElements = from c in doc.Root.Descendants("WORKSPACE")
                    select c;
                // A match needs both NAME and PATH to equal the stored values exactly, and the
                // path is compared without the added separator; an entry lacking NAME or PATH
                // makes First throw, which lands in the catch below.
                foreach (XElement el in workspaceElements)
                    if (el.Elements("NAME").First().Value == WorkspaceName && el.Elements("PATH").First().Value == WorkspacePath)
                    {
                        Errormsg = "Selected workspace already exists in the \"List of Workspaces\"";
                        IsOkButtonEnabled = false;
                        return;
                    }
                //Check if outside workspace name validated with respective experimentsinfo or not
                var workspaceName =
                    XDocument.Load(validatepath + NetSimConstant.ExperimentInfoFileName)
                        .Element("NETSIM_EXPERIMENTS")
                        .Attribute("NAME").Value;

                // A mismatch still leaves OK enabled; the message only reports whose experiments
                // the folder holds.
                if (workspaceName == WorkspaceName)
                {
                    Errormsg = "";
                    IsOkButtonEnabled = true;
                }

                else
                {
                    Errormsg = validatepath + " contains the experiments of workspace " + workspaceName;
                    IsOkButtonEnabled = true;
                }
            }
            catch (Exception e)
            {
                // Any failure reading either XML file, such as a missing root element or NAME
                // attribute, disables OK and appends the exception text directly after the file
                // name.
                Errormsg = "Error in opening " + NetSimConstant.ExperimentInfoFileName;
                Errormsg += e.Message;
                IsOkButtonEnabled = false;
            }
        }

        /// <summary>
        /// Starts in a passing state, with an empty error and OK enabled, until a validation says
        /// otherwise.
        /// </summary>
        public Relocate(WorkspaceInfo info)
        {
            Errormsg = "";
            WorkspaceName= info.WorkspaceName;
            WorkspacePath= info.WorkspacePath;
            IsOkButtonEnabled = true;
        }
    }
}
