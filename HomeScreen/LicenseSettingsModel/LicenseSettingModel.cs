/*
 * Backs the licence settings view. The constructor loads the agreement text and builds component
 * rows from the tiles registered in RunTimeSettings. It keeps only the rows licensed in the stored
 * component and add-on strings, and checks each by its current licence status. ApplyChanges and
 * FetchChanges both replace Component.dll in the base directory, one id per line, with either the
 * checked rows or every known component. They then copy it over existing copies in the workspace's
 * bin_x64 and bin_x86 folders, returning an empty string on success and an error message
 * otherwise.
 */
using HomeScreen.Properties;
using NetSimControlLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace HomeScreen.LicenseSettingsModel
{
    public class LicenseSettingModel : INotifyPropertyChanged
    {
        public string LicenseAgreementHeader { get; set; }
        public string LicenseAgreementContent { get; set; }
        public ObservableCollection<ComponentList> ComponentLists { get; set; }

        private string _RLMInformation;

        public string RLMInformation
        {
            get { return _RLMInformation; }
            set { _RLMInformation = value; OnPropertyChanged("RLMInformation"); }
        }

        private bool _IsNotAcad;

        public bool IsNotAcad
        {
            get { return _IsNotAcad; }
            set { _IsNotAcad = value; OnPropertyChanged("IsNotAcad"); }
        }


        /// <summary>
        /// Collects rows for enabled and then disabled tiles, so the list covers every component
        /// the application knows, licensed or not.
        /// </summary>
        private List<ComponentList> GetFullComponentList()
        {
            List<ComponentList> Lists = new List<ComponentList>();
            TilesList tilesList = (TilesList)RunTimeSettings.Get(NetSimConstant.TilesListObj);

            foreach (TilesData item in tilesList.EnableTilesList)
            {
                Lists.Add(new ComponentList(item.ComponentId, item.NetworkName));
            }
            foreach (TilesData item in tilesList.DisableTilesList)
            {
                Lists.Add(new ComponentList(item.ComponentId, item.NetworkName));
            }
            return Lists;
        }
        private void InitComponentList()
        {
            List<ComponentList> Lists = GetFullComponentList();


            ComponentLists = new ObservableCollection<ComponentList>(CheckForComponentVisibility(Lists));

            CheckforCheckboxChecked();
        }

        /// <summary>
        /// Keeps a row only when its licence character is '1'. Ids below 100 index the component
        /// string at id - 1, so id 3 reads position 2; add-on ids index the add-on string at id %
        /// 100, so id 102 also reads position 2. Each string must be long enough for every index
        /// reached.
        /// </summary>
        private List<ComponentList> CheckForComponentVisibility(List<ComponentList> lists)
        {
            List<ComponentList> Lists = new List<ComponentList>();
            string ComponentLicense = UserSettings.Get(UserSettingsKey.ComponentLicenseKey);
            string AddonLicense = UserSettings.Get(UserSettingsKey.AddonLicenseKey);

            foreach (ComponentList item in lists)
            {
                if (item.ComponentId < 100)
                {
                    if (ComponentLicense[item.ComponentId - 1] == '1')
                    {
                        Lists.Add(item);
                    }
                }
                else
                {
                    if (AddonLicense[item.ComponentId % 100] == '1')
                    {
                        Lists.Add(item);
                    }
                }


            }
            return Lists;
        }
        /// <summary>
        /// Replaces the default checked state from ComponentList's constructor with the licence
        /// status reported by LicenseReader.
        /// </summary>
        private void CheckforCheckboxChecked()
        {
            foreach (ComponentList item in ComponentLists)
            {
                item.IsChecked = LicenseReader.GetLicenseStatus(item.ComponentId);
            }
        }

        public LicenseSettingModel()
        {
            LicenseAgreementHeader = Resources.LicenseHeader;
            LicenseAgreementContent = Resources.LicenseAgreement;
            InitComponentList();

            string RLMFile = UserSettings.Get(UserSettingsKey.RLMDiagFileKey);

            // When the diagnostics file is missing, the panel shows a not-found message in its
            // place.
            RLMInformation = File.Exists(RLMFile) ? File.ReadAllText(RLMFile) : $"{RLMFile} file not found.";

            // The comparison ignores case, so "ACAD" also counts as acad.
            IsNotAcad = string.Compare(UserSettings.Get(UserSettingsKey.VersionTypeKey), "acad", true) != 0;
        }

        /// <summary>
        /// Overwrites dir + Component.dll with the ids of the checked rows, one per line, leaving
        /// out unchecked rows. Returns "" or the exception message.
        /// </summary>
        private string WriteNewComponentDll(string dir)
        {
            try
            {
                StreamWriter writer = new StreamWriter(dir + "Component.dll", false);
                foreach (var item in ComponentLists)
                {
                    if (item.IsChecked)
                    {
                        writer.WriteLine(item.ComponentId);
                    }
                }
                writer.Close();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        /// <summary>
        /// Refreshes only copies that already exist in the workspace's bin_x64 and bin_x86 folders;
        /// a missing copy is not created. Returns "" or the exception message.
        /// </summary>
        private string CopyComponentDll()
        {
            string baseDir = UserSettings.Get(UserSettingsKey.BaseDirectoryKey);

            string workspacePath = (string)RunTimeSettings.Get("CurrentWorkspacePath");
            // The stored path may lack the final separator.
            if (workspacePath?.EndsWith(Path.DirectorySeparatorChar) == false)
            {
                workspacePath = workspacePath + Path.DirectorySeparatorChar;
            }

            try
            {
                if (File.Exists(workspacePath + "bin_x64\\Component.dll"))
                {
                    File.Copy(baseDir + "Component.dll", workspacePath + "bin_x64\\Component.dll", true);
                }

                if (File.Exists(workspacePath + "bin_x86\\Component.dll"))
                {
                    File.Copy(baseDir + "Component.dll", workspacePath + "bin_x86\\Component.dll", true);
                }

            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Order matters: the old file is deleted, rewritten from the checkboxes, and copied to the
        /// workspace only after a successful write, so a failed write never reaches the copies.
        /// Deleting needs write access to the base directory, which is why the view checks for
        /// administrator rights first.
        /// </summary>
        public string ApplyChanges()
        {
            string baseDir = UserSettings.Get(UserSettingsKey.BaseDirectoryKey);

            try
            {
                // File.Delete does nothing when the file is absent, so a first run also succeeds.
                File.Delete(baseDir + "Component.dll");
            }
            catch (Exception e)
            {
                return e.Message;
            }

            // ---Write_New__ComponentDll
            string error = WriteNewComponentDll(baseDir);

            if (error == "")
            {
                error = CopyComponentDll();
                return error == "" ? "" : error;
            }
            return error;
        }

        /// <summary>
        /// Writes the id of every known component, checked or not, ignoring the current checkboxes.
        /// </summary>
        private string WriteFreshComponentDll(string dir)
        {
            List<ComponentList> Lists = GetFullComponentList();
            try
            {
                StreamWriter writer = new StreamWriter(dir + "Component.dll", false);
                foreach (var item in Lists)
                {
                    writer.WriteLine(item.ComponentId);
                }
                writer.Close();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        /// <summary>
        /// Follows the same sequence as ApplyChanges, but first clears the stored component and
        /// add-on licence strings, and writes all component ids rather than only the checked ones.
        /// </summary>
        public string FetchChanges()
        {
            // ---Remove Old Component License Value
            UserSettings.Remove(UserSettingsKey.ComponentLicenseKey);
            UserSettings.Remove(UserSettingsKey.AddonLicenseKey);

            string baseDir = UserSettings.Get(UserSettingsKey.BaseDirectoryKey);

            try
            {
                File.Delete(baseDir + "Component.dll");
            }
            catch (Exception e)
            {
                return e.Message;
            }

            // ---Write_Fresh_ComponentDll
            string error = WriteFreshComponentDll(baseDir);

            if (error == "")
            {
                error = CopyComponentDll();
                return error == "" ? "" : error;
            }
            return error;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
