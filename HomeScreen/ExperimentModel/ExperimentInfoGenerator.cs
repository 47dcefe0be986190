/*
 * Keeps an XML index of a workspace's experiments up to date. Generate walks the workspace's
 * subfolders, creating the index file first if it is absent, and adds an entry for each folder not
 * yet listed. For folders holding a Configuration.netsim it refreshes the network and date;
 * folders without one are recursed into, so each gets its own index. Finally it drops entries
 * whose folders have vanished. Every helper loads the index from disk and saves it back, so each
 * step sees what the previous one wrote, and Generate makes sure every path passed between them
 * ends with the directory separator.
 */
using NetSimControlLibrary;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace HomeScreen.ExperimentModel
{
    public class ExperimentInfoGenerator
    {
        /// <summary>
        /// Looks for an EXPERIMENT whose NAME child equals the given name. First throws when
        /// nothing matches, and the catch turns that into false, as it also does when an entry
        /// lacks a NAME element.
        /// </summary>
        private static bool IsCurrentEntryExists(string path, string name)
        {
            string xmlFile = path + Path.DirectorySeparatorChar + NetSimConstant.ExperimentInfoFileName;

            // A missing index file means no entry can exist yet.
            if (!File.Exists(xmlFile))
            {
                return false;
            }
            else
            {
                var document = XDocument.Load(xmlFile);
                XElement experiment;
                try
                {
                    experiment = document.Root.Elements("EXPERIMENT").First(X => X.Element("NAME").Value == name);
                }
                catch (Exception)
                {
                    experiment = null;
                }
                return experiment != null;
            }
        }

        /// <summary>
        /// Writes a fresh index holding only an empty NETSIM_EXPERIMENTS root, with the workspace
        /// name as its NAME attribute. NewEntries later appends to this root, so the file must
        /// exist before any entry is added. The path must already end with a separator, since the
        /// file name is appended directly.
        /// </summary>
        private static void CreateNewExperimentInfo(string path, string workspaceName)
        {
            string sFilePath = path + NetSimConstant.ExperimentInfoFileName;

            // The folder is created first because XmlWriter.Create cannot write into a directory
            // that does not exist.
            if (!Directory.Exists(path))
            {
                _ = Directory.CreateDirectory(path);
            }

            XmlWriter writer = XmlWriter.Create(sFilePath);
            writer.WriteStartDocument();


            writer.WriteStartElement("NETSIM_EXPERIMENTS");
            writer.WriteAttributeString("NAME", workspaceName);
            writer.WriteEndElement();

            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// Returns the experiment's saved date from EXPERIMENT_INFORMATION/DATE in its
        /// Configuration.netsim. For a folder without that file, it returns the folder's last write
        /// time formatted by Utility.GetTimeInFormat. The path must end with a separator.
        /// </summary>
        public static string GetDateFromFile(string path)
        {
            if (File.Exists(path + "Configuration.netsim"))
            {
                var doc = XDocument.Load(path + "Configuration.netsim");
                return doc.Root.Element("EXPERIMENT_INFORMATION").Element("DATE").Value;
            }
            else
            {
                DirectoryInfo info = new DirectoryInfo(path);
                return Utility.GetTimeInFormat(info.LastWriteTime);
            }
        }

        /// <summary>
        /// Returns the NETWORK_NAME stored under GUI_INFORMATION, or "Folder" for a plain folder
        /// with no configuration file; this is how non-experiment folders are marked in the index.
        /// </summary>
        public static string GetNetworkTypeFromFile(string path)
        {
            if (File.Exists(path + "Configuration.netsim"))
            {
                var doc = XDocument.Load(path + "Configuration.netsim");
                return doc.Root.Element("GUI_INFORMATION").Element("NETWORK_NAME").Value;
            }
            return "Folder";
        }

        /// <summary>
        /// Appends one EXPERIMENT entry for the subfolder name under path, taking DATE and NETWORK
        /// from that subfolder. For example, name "Ex1" in "C:\W\" reads
        /// "C:\W\Ex1\Configuration.netsim" if it is present. The index file must already exist
        /// under path.
        /// </summary>
        private static void NewEntries(string path, string name)
        {
            string directoryPath = path + name + Path.DirectorySeparatorChar;
            XElement NewEntry;

            string date = GetDateFromFile(directoryPath);
            string network = GetNetworkTypeFromFile(directoryPath);
            NewEntry = new XElement("EXPERIMENT", new XElement("NAME", name), new XElement("DATE", date), new XElement("NETWORK", network));

            var doc = XDocument.Load(path + NetSimConstant.ExperimentInfoFileName);
            var root = doc.Root;

            root.Add(NewEntry);
            doc.Save(path + NetSimConstant.ExperimentInfoFileName);
        }

        /// <summary>
        /// Deletes the first entry with the given name and saves. First throws if no entry matches,
        /// so callers pass only names read from the index.
        /// </summary>
        private static void Remove(string path, string name)
        {
            var doc = XDocument.Load(path + NetSimConstant.ExperimentInfoFileName);

            doc.Root.Elements("EXPERIMENT").First(x => x.Element("NAME").Value == name).Remove();

            doc.Save(path + NetSimConstant.ExperimentInfoFileName);
        }

        /// <summary>
        /// Removes entries whose folder no longer exists under path. The loop walks this in-memory
        /// copy while Remove reloads and rewrites the file for each hit, so the collection being
        /// enumerated is never modified.
        /// </summary>
        private static void CleanUp(string path)
        {
            var doc = XDocument.Load(path + NetSimConstant.ExperimentInfoFileName);
            var list = doc.Root.Elements("EXPERIMENT");
            foreach (var item in list)
            {
                if (!Directory.Exists(path + item.Element("NAME").Value))
                {
                    Remove(path, item.Element("NAME").Value);
                }
            }
        }

        /// <summary>
        /// The workspace's own folders src, bin, bin_x64, bin_x86 and Icons, in any case, are
        /// skipped; experiments whose names begin with those letters are not.
        /// </summary>
        public static void Generate(string workspacePath, string workspaceName)
        {
            // Adds the trailing separator that every helper relies on when appending file and
            // folder names.
            if (!workspacePath.EndsWith(Path.DirectorySeparatorChar))
            {
                workspacePath += Path.DirectorySeparatorChar;
            }

            // The index has to exist before NewEntries loads it.
            if (!File.Exists(workspacePath + NetSimConstant.ExperimentInfoFileName))
            {
                CreateNewExperimentInfo(workspacePath, workspaceName);
            }

            // Pairs each full subfolder path with its bare folder name, which is the value stored
            // in NAME.
            foreach (var (directory, name) in Directory.GetDirectories(workspacePath)
                .Select(directory => (directory, Path.GetFileName(directory))))

            {
                if (!new[] { "src", "bin", "bin_x64", "bin_x86", "Icons" }.Contains(name, StringComparer.CurrentCultureIgnoreCase))
                {
                    string dir = directory + Path.DirectorySeparatorChar;

                    // A folder with Configuration.netsim is an experiment. It is added once, and
                    // on later runs only its NETWORK and DATE are refreshed, for example after the
                    // experiment was saved again.
                    if (File.Exists(dir + "Configuration.netsim"))
                    {
                        if (!IsCurrentEntryExists(workspacePath, name))
                        {
                            NewEntries(workspacePath, name);
                        }
                        else
                        {
                            var document = XDocument.Load(workspacePath + NetSimConstant.ExperimentInfoFileName);
                            document.Descendants("NETSIM_EXPERIMENTS").Elements("EXPERIMENT")
                                  .First(X => X.Element("NAME").Value == name).SetElementValue("NETWORK", GetNetworkTypeFromFile(dir + Path.DirectorySeparatorChar));
                            document.Descendants("NETSIM_EXPERIMENTS").Elements("EXPERIMENT")
                                   .First(X => X.Element("NAME").Value == name).SetElementValue("DATE", GetDateFromFile(dir + Path.DirectorySeparatorChar));
                            document.Save(workspacePath + NetSimConstant.ExperimentInfoFileName);
                        }
                    }
                    else
                    {
                        // A folder without a configuration is listed in the parent index with
                        // NETWORK "Folder" and then indexed itself, its own info file carrying the
                        // same workspace name.
                        if (!IsCurrentEntryExists(workspacePath, name))
                        {
                            NewEntries(workspacePath, name);
                        }
                        //--Recursion
                        Generate(dir, workspaceName);
                    }
                }
            }
            // Runs after the scan, so entries added above are checked too; only entries for
            // vanished folders go.
            CleanUp(workspacePath);
        }
    }
}
