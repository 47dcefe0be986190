using NetSimControlLibrary;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace NetSimWorkSpaceLibrary
{
    /// <summary>
    /// represents the workspace xml file
    /// in which all the workspace info are stored
    /// </summary>
    internal class WorkspaceXml
    {
        /// <summary>
        /// the xml file path
        /// </summary>
        private readonly string path;

        /// <summary>
        /// the xml file name
        /// </summary>
        private readonly string fileName = "WorkspaceList.xml";

        /// <summary>
        /// constructor loads the xml file.
        /// if not exists creates the xml file
        /// </summary>
        internal WorkspaceXml()
        {
            path = UserSettings.Get("AppDataPath");
            // The path is joined by plain concatenation, so the AppDataPath setting must already
            // end with a directory separator.
            if (!File.Exists(path + fileName))
            {
                CreateWorkspaceXml();
            }
        }

        /// <summary>
        /// creates the xml file 
        /// in the current user AppData folder
        /// </summary>
        private void CreateWorkspaceXml()
        {

            // The file starts with only an empty NETSIM_WORKSPACE root, so readers find no
            // WORKSPACE elements until one is added.
            XmlWriter writer = XmlWriter.Create(path + fileName);
            writer.WriteStartDocument();
            writer.WriteStartElement("NETSIM_WORKSPACE");
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// reads the Workspace elements from xml file
        /// </summary>
        /// <param name="infos">the workspace info collection</param>
        internal void ReadWorkspaceXml(ObservableCollection<WorkspaceInfo> infos)
        {
            infos.Clear();
            XDocument doc = XDocument.Load(path + fileName);
            XElement root = doc.Root;
            // Descendants matches WORKSPACE elements at any depth, not just direct children of the
            // root.
            var elements = (from el in root.Descendants("WORKSPACE") select el);
            foreach (var element in elements)
            {
                // NAME, PATH and TYPE are required: First throws if any is missing. LASTUSED and
                // DATECREATED fall back to an empty string.
                WorkspaceInfo info = new WorkspaceInfo()
                {
                    WorkspaceName = element.Elements("NAME").First().Value,
                    WorkspacePath = element.Elements("PATH").First().Value,
                    WorkspaceType = element.Elements("TYPE").First().Value,
                    DateLastUsed = element.Elements("LASTUSED").Count() == 0 ?
                    "" : element.Elements("LASTUSED").First().Value,
                    DateCreated = element.Elements("DATECREATED").Count() == 0 ?
                    "" : element.Elements("DATECREATED").First().Value
                };
                // DESCRIPTION is looked up among all descendants, so a nested DESCRIPTION element
                // would also be picked up.
                XElement el = element.Descendants("DESCRIPTION").Count() == 0 ?
                    null : element.Descendants("DESCRIPTION").First();
                info.Description = el != null ? el.Value : "";
                infos.Add(info);
            }
        }

        /// <summary>
        /// adds a workspace info to xml file
        /// </summary>
        /// <param name="element">the workspace element</param>
        internal void AddWorkspaceInfoToXml(XElement element)
        {
            // Each change loads the whole file, edits it and saves it again, so the file on disk
            // always holds the latest state.
            XDocument doc = XDocument.Load(path + fileName);
            XElement root = doc.Root;
            root.Add(element);
            doc.Save(path + fileName);
        }

        /// <summary>
        /// deletes a workspace info from the xml file
        /// </summary>
        /// <param name="name">the workspace Name</param>
        internal void DeleteWorkspaceInfoFromXml(string name)
        {
            XDocument doc = XDocument.Load(path + fileName);
            // Only direct WORKSPACE children of NETSIM_WORKSPACE are matched. A WORKSPACE element
            // without NAME throws during the comparison.
            var elements = (from el in doc.Descendants(
                "NETSIM_WORKSPACE").Elements(
                "WORKSPACE") where el.Element(
                    "NAME").Value == name select el);
            // Only the first match is removed when names repeat. First throws if no workspace has
            // the name.
            elements.First().Remove();
            doc.Save(path + fileName);
        }

        /// <summary>
        /// updates a workspace description in the xml file
        /// </summary>
        /// <param name="name">the workspace Name</param>
        /// <param name="Description">the new description</param>
        internal void UpdateWorkspaceDescriptionInXml(string name, string Description)
        {
            XDocument doc = XDocument.Load(path + fileName);
            var elements = (from el in doc.Descendants(
                "NETSIM_WORKSPACE").Elements(
                "WORKSPACE") where el.Element(
                    "NAME").Value == name select el);
            // SetElementValue creates DESCRIPTION when it is missing.
            elements.First().SetElementValue("DESCRIPTION", Description);
            doc.Save(path + fileName);
        }

        /// <summary>
        /// Records the last-used value for the named workspace. Any load or save failure is caught
        /// and shown as a message box instead of being rethrown.
        /// </summary>
        internal void UpdateLastUsedTime(string name, string value)
        {
            try
            {
                XDocument doc = XDocument.Load(path + fileName);
                var elements = (from el in doc.Descendants(
                    "NETSIM_WORKSPACE").Elements(
                    "WORKSPACE") where el.Element(
                        "NAME").Value == name select el);
                elements.First().SetElementValue("LASTUSED", value);
                doc.Save(path + fileName);
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show(
                    "Cannot rename a workspace because some files are opening in another program",
                    "NetSim - Workspace rename error",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Sets any child tag of the first workspace with this name. A null value removes that tag,
        /// as SetElementValue does.
        /// </summary>
        internal void UpdatePropertyInXml(string name, string tagName, string value)
        {
            XDocument doc = XDocument.Load(path + fileName);
            var elements = (from el in doc.Descendants(
                "NETSIM_WORKSPACE").Elements(
                "WORKSPACE") where el.Element(
                    "NAME").Value == name select el);
            elements.First().SetElementValue(tagName, value);
            doc.Save(path + fileName);
        }

    }
}
