/*
 * Builds a browsable tree of example experiments from an XML file and filters it by keyword. The
 * model's constructor reads the file named by a settings key. Each NETWORK element that passes a
 * license and version check becomes a top-level Branch, nested EXPERIMENTGROUP elements become
 * sub-branches, EXPERIMENT elements become Leaf objects and SAMPLE elements become Sample entries.
 * Tree keeps the full result and DisplayedTree is what a view shows. Search either refills
 * DisplayedTree with Tree's branches or replaces them with one branch holding the matching leaves.
 * Each Leaf keeps a reference to its model, so selecting it sets the model's SelectedLeaf, which
 * the constructor uses to preselect the first leaf found.
 */
using NetSimControlLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Xml.Linq;

namespace HomeScreen.ExampleTabModel
{
    /// <summary>
    /// Node of the example tree for a network or an experiment group; it holds sub-branches and
    /// experiment leaves in separate collections and raises change notifications for its name and
    /// display flags.
    /// </summary>
    public class Branch : INotifyPropertyChanged
    {
        /// <summary>
        /// True only for top-level branches created from NETWORK elements; group branches set it
        /// false.
        /// </summary>
        private bool _IsNetworkName;
        private string _Name;
        private bool _IsSelected;
        private bool _IsExpanded;
        /// <summary>
        /// Set true by the readers when the HELPFILE attribute is non-empty; nothing here resets
        /// it.
        /// </summary>
        private bool _isHelpFileExists;

        public bool IsNetworkName
        {
            get { return _IsNetworkName; }
            set { _IsNetworkName = value; OnPropertyChanged(nameof(IsNetworkName)); }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged(nameof(Name)); }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; OnPropertyChanged(nameof(IsSelected)); }
        }

        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set { _IsExpanded = value; OnPropertyChanged(nameof(IsExpanded)); }
        }

        public bool isHelpFileExists
        {
            get { return _isHelpFileExists; }
            set { _isHelpFileExists = value; OnPropertyChanged(nameof(isHelpFileExists)); }
        }

        /// <summary>
        /// Kept exactly as read from the HELPFILE attribute, without the base directory prefix that
        /// is applied to scenario and result paths.
        /// </summary>
        public string HelpFilePath { get; set; }

        public string Keywords { get; set; }

        public ObservableCollection<Leaf> Leaves { get; set; }

        public ObservableCollection<Branch> Branches { get; set; }

        /// <summary>
        /// Merges sub-branches followed by leaves into one list, so groups come before experiments
        /// whatever their order in the XML. A new CompositeCollection is built on every read, but
        /// its containers point at the live collections, so later additions to Branches or Leaves
        /// show through it.
        /// </summary>
        public IList Children
        {
            get
            {
                var composite = new CompositeCollection
                {
                    new CollectionContainer { Collection = Branches },
                    new CollectionContainer { Collection = Leaves }
                };
                return composite;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Both collections are created here so the readers and Children can add to or wrap them
        /// without null checks.
        /// </summary>
        public Branch()
        {
            Leaves = new ObservableCollection<Leaf>();
            Branches = new ObservableCollection<Branch>();
        }
    }

    /// <summary>
    /// Tree node for one example experiment; selecting it makes it the model's SelectedLeaf.
    /// </summary>
    public class Leaf : INotifyPropertyChanged
    {
        private string _Name;
        private bool _IsSelected;
        private bool _IsExpanded;
        private bool _isHelpFileExists;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged(nameof(Name)); }
        }

        public string FullName { get; set; }

        public string Description { get; set; }

        public string Keywords { get; set; }

        public string ScenarioFileName { get; set; }

        public string ResultFileName { get; set; }

        public string HelpFilePath { get; set; }

        public bool isHelpFileExists
        {
            get { return _isHelpFileExists; }
            set { _isHelpFileExists = value; OnPropertyChanged(nameof(isHelpFileExists)); }
        }

        public SimulationExampleModel ParentModel { get; set; }

        public ObservableCollection<Sample> Samples { get; set; }

        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set { _IsExpanded = value; OnPropertyChanged(nameof(IsExpanded)); }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                // The field is stored before SelectedLeaf is updated, so a handler reacting to the
                // model's change already sees this leaf as selected.
                _IsSelected = value;
                if (value)
                {
                    // Selecting a leaf pushes it into the owning model, so ParentModel must be set
                    // before IsSelected becomes true; ReadExperiment sets it in the initializer.
                    // Deselecting does not clear SelectedLeaf, so the model keeps pointing at the
                    // last selected leaf.
                    ParentModel.SelectedLeaf = this;
                }
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public Leaf()
        {
            Samples = new ObservableCollection<Sample>();
        }
    }

    /// <summary>
    /// A sample scenario of an example experiment.
    /// </summary>
    public class Sample
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string SamplePath { get; set; }
    }

    /// <summary>
    /// Holds the full example tree, the filtered tree shown to the user, the currently selected
    /// leaf, and header and footer text read from the XML root.
    /// </summary>
    public class SimulationExampleModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        //This shows the tree, and this changes on every search operation to show filtered
        public ObservableCollection<Branch> DisplayedTree { get; set; }

        //This is the complete tree with all the data
        public ObservableCollection<Branch> Tree { get; set; }

        public Leaf SelectedLeaf
        {
            get { return _SelectedLeaf; }
            set { _SelectedLeaf = value; OnPropertyChanged(nameof(SelectedLeaf)); }
        }

        public string Header
        {
            get { return _Header; }
            set { _Header = value; OnPropertyChanged(nameof(Header)); }
        }

        public string Footer
        {
            get { return _Footer; }
            set { _Footer = value; OnPropertyChanged(nameof(Footer)); }
        }

        private Leaf _SelectedLeaf;
        private string _Header;
        private string _Footer;

        public SimulationExampleModel(string key)
        {
            Tree = new ObservableCollection<Branch>();
            // The two settings are joined by plain string concatenation, with no separator
            // inserted between them.
            var path = UserSettings.Get("BaseDirectory") + UserSettings.Get(key);
            // ReadXmlFile shows any error in a message box instead of throwing, so construction
            // completes with whatever networks were added before the failure.
            ReadXmlFile(path);

            //Fill the displayed tree with all the data in tree
            DisplayedTree = new ObservableCollection<Branch>(Tree);

            // Preselecting the first leaf sets SelectedLeaf through Leaf.IsSelected and expands
            // the branches on the path to it, so the view opens with an experiment showing. With
            // no leaves at all, SelectedLeaf stays null.
            var firstLeaf = FindFirstLeaf(DisplayedTree);
            if (firstLeaf != null)
            {
                firstLeaf.IsSelected = true;
            }
        }

        /// <summary>
        /// Depth-first search that looks into every sub-branch before the branch's own leaves,
        /// matching the order Children presents them. Each sub-branch on the path to the found leaf
        /// is expanded on the way back up; branches searched without success are left as they were.
        /// Example: a network with group G holding experiment E1, plus a direct experiment E2,
        /// returns E1 and expands G.
        /// </summary>
        private Leaf FindFirstLeafInBranch(Branch branch)
        {
            foreach (var br in branch.Branches)
            {
                var found = FindFirstLeafInBranch(branch: br);
                if (found != null)
                {
                    br.IsExpanded = true;
                    return found;
                }
            }

            // Only the first leaf is returned; the loop reads element zero without needing a count
            // check.
            foreach (var leaf in branch.Leaves)
            {
                return leaf;
            }

            return null;
        }

        /// <summary>
        /// Walks top-level branches in order. Each branch before the first one that contains a leaf
        /// is collapsed, the one containing it is expanded, and branches after it are not visited.
        /// </summary>
        private Leaf FindFirstLeaf(ObservableCollection<Branch> tree)
        {
            foreach (var branch in tree)
            {
                var found = FindFirstLeafInBranch(branch);
                if (found != null)
                {
                    branch.IsExpanded = true;
                    return found;
                }
                else
                {
                    branch.IsExpanded = false;
                }
            }
            return null;
        }

        /// <summary>
        /// Turns one NETWORK element into a top-level branch. The network is skipped entirely when
        /// the license check fails or when the ADDIN attribute does not contain the current
        /// VersionType setting as a substring. A non-numeric or missing LICENSE makes int.Parse
        /// throw, which ReadXmlFile catches, ending the read of all remaining networks.
        /// </summary>
        private void ReadNetwork(XElement nw)
        {
            var name = GetAttributeValue(element: nw, name: "NAME");
            var lic = GetAttributeValue(element: nw, name: "LICENSE");
            var supportType = GetAttributeValue(element: nw, name: "ADDIN");
            // Unlike the group and experiment readers, a missing HELPFILE here shows a message
            // box, though reading still continues with an empty value.
            var helpFile = GetAttributeValue(element: nw, name: "HELPFILE", isThrowError: true);

            if (!LicenseReader.GetLicenseStatus(int.Parse(lic)))
                return;
            var version = UserSettings.Get("VersionType");
            if (!supportType.Contains(version))
                return;

            // Network branches start collapsed; FindFirstLeaf later expands the one holding the
            // first leaf.
            var selectedBranch = new Branch { Name = name, HelpFilePath = helpFile, IsNetworkName = true, IsExpanded = false };
            if (!helpFile.Equals(""))
                selectedBranch.isHelpFileExists = true;

            Tree.Add(selectedBranch);

            // Groups are read before experiments, but since they go into separate collections this
            // order only affects the sequence within each collection.
            foreach (var group in nw.Elements("EXPERIMENTGROUP"))
                ReadExperimentGroup(gr: group, parent: selectedBranch);
            foreach (var experiment in nw.Elements("EXPERIMENT"))
                ReadExperiment(exp: experiment, parent: selectedBranch);
        }

        /// <summary>
        /// Recursive: nested EXPERIMENTGROUP elements become sub-branches to any depth, each added
        /// to its parent before its own children are read.
        /// </summary>
        private void ReadExperimentGroup(XElement gr, Branch parent)
        {
            var helpFile = GetAttributeValue(element: gr, name: "HELPFILE", isThrowError: false);
            var group = new Branch
            {
                Name = GetAttributeValue(element: gr, name: "NAME"),
                HelpFilePath = helpFile,
                IsNetworkName = false
            };

            if (!helpFile.Equals(""))
                group.isHelpFileExists = true;

            parent.Branches.Add(group);

            foreach (var subgroup in gr.Elements("EXPERIMENTGROUP"))
                ReadExperimentGroup(gr: subgroup, parent: group);
            foreach (var experiment in gr.Elements("EXPERIMENT"))
                ReadExperiment(exp: experiment, parent: group);
        }

        /// <summary>
        /// Returns the attribute text, or an empty string when it is absent, so callers never get
        /// null. With isThrowError true, the default, a missing attribute also shows a message box
        /// naming the attribute and element; nothing is thrown either way.
        /// </summary>
        private string GetAttributeValue(XElement element, string name, bool isThrowError = true)
        {
            if (element.Attribute(name) != null)
                return element.Attribute(name).Value;
            else
            {
                if (isThrowError)
                    MessageBox.Show("Attribute " + name + " is missing in element " + element.Name.LocalName + " in XML document " + element.Document.BaseUri);
                return "";
            }
        }

        /// <summary>
        /// Same contract as GetAttributeValue, but for a child element, and a missing element
        /// always shows a message box.
        /// </summary>
        private string GetElementValue(XElement element, string name)
        {
            if (element.Element(name) != null)
                return element.Element(name).Value;
            else
            {
                MessageBox.Show("Element " + name + " is missing in element " + element.Name.LocalName + " in XML document " + element.Document.BaseUri);
                return "";
            }
        }

        /// <summary>
        /// Builds one experiment leaf. Every text field comes from GetAttributeValue or
        /// GetElementValue, so none is null, which LeafIncludedInSearch relies on when it calls
        /// Contains on them.
        /// </summary>
        private void ReadExperiment(XElement exp, Branch parent)
        {
            var helpFile = GetAttributeValue(element: exp, name: "HELPFILE", isThrowError: false);
            var experiment = new Leaf
            {
                Name = GetAttributeValue(element: exp, name: "NAME"),
                Description = GetElementValue(element: exp, name: "DESCRIPTION"),
                FullName = GetAttributeValue(element: exp, name: "TITLE"),
                ScenarioFileName = GetAttributeValue(element: exp, name: "SCENARIO"),
                ResultFileName = GetAttributeValue(exp, "RESULT"),
                Keywords = GetAttributeValue(element: exp, name: "KEYWORDS"),
                HelpFilePath = helpFile,
                ParentModel = this
            };

            // Only non-empty scenario and result paths are rebased. The base directory is
            // prepended and Path.GetFullPath normalises the result, resolving a relative base
            // against the process's current directory; empty values stay empty.
            if (experiment.ScenarioFileName != "")
            {
                experiment.ScenarioFileName = UserSettings.Get("BaseDirectory") + experiment.ScenarioFileName;
                experiment.ScenarioFileName = Path.GetFullPath(experiment.ScenarioFileName);
            }
            if (experiment.ResultFileName != "")
            {
                experiment.ResultFileName = UserSettings.Get("BaseDirectory") + experiment.ResultFileName;
                experiment.ResultFileName = Path.GetFullPath(experiment.ResultFileName);
            }

            if (!helpFile.Equals(""))
                experiment.isHelpFileExists = true;

            parent.Leaves.Add(experiment);
            foreach (var sample in exp.Elements("SAMPLE"))
                ReadSample(sam: sample, parent: experiment);
        }

        /// <summary>
        /// SamplePath is stored as written in the XML, without the base directory prefix.
        /// </summary>
        private void ReadSample(XElement sam, Leaf parent)
        {
            var sample = new Sample();
            sample.Name = GetAttributeValue(element: sam, name: "NAME");
            sample.Description = GetElementValue(element: sam, name: "DESCRIPTION");
            sample.SamplePath = GetAttributeValue(sam, "PATH");
            parent.Samples.Add(sample);
        }

        /// <summary>
        /// Header and Footer fall back to placeholder text when the root lacks those attributes.
        /// Any exception, whether from loading or from a parse inside ReadNetwork, is shown in a
        /// message box and stops reading further networks.
        /// </summary>
        private void ReadXmlFile(string file)
        {
            try
            {
                //This reads the xml file
                var document = XDocument.Load(file);

                Header = document.Root.Attribute("Header") != null ? document.Root.Attribute("Header").Value : "Give example header in xml file";
                Footer = document.Root.Attribute("Footer") != null ? document.Root.Attribute("Footer").Value : "Give example footer in xml file";
                //For all childs of root goes to read network
                foreach (var network in document.Root.Elements("NETWORK"))
                    ReadNetwork(nw: network);
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.Message);
            }
        }

        //To Search if the given Leaf includes the searchKeyword
        private bool LeafIncludedInSearch(SearchEventArgs args, Leaf l)
        {
            // Matching is a case-insensitive substring test under the current culture. The section
            // names must equal the strings offered by the view's search box, and the Experiment
            // Name section checks both Name and FullName. Example: keyword "tcp" with only
            // Keywords selected matches a leaf whose Keywords is "TCP, window", whatever its name.
            if (args.Sections.Contains("Experiment Name"))
            {
                if (l.Name.Contains(args.Keyword, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }

                if (l.FullName.Contains(args.Keyword, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            if (args.Sections.Contains("Description") && l.Description.Contains(args.Keyword, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (args.Sections.Contains("Keywords") && l.Keywords.Contains(args.Keyword, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        private void SearchInLeaf(SearchEventArgs args, Leaf l)
        {
            if (LeafIncludedInSearch(args, l))
            {
                // Matches go into the first displayed branch, which Search has just made the
                // Search Result branch. The same Leaf objects are shared with Tree, so selecting a
                // result still updates SelectedLeaf.
                DisplayedTree[0].Leaves.Add(l);
            }
        }

        /// <summary>
        /// Visits sub-branches before the branch's own leaves, so results are listed in the same
        /// depth-first order as the full tree.
        /// </summary>
        private void SearchInBranch(SearchEventArgs args, Branch branch)
        {
            foreach (var b in branch.Branches)
            {
                SearchInBranch(args, b);
            }
            foreach (var l in branch.Leaves)
            {
                SearchInLeaf(args, l);
            }
        }

        /// <summary>
        /// Adds the same Branch objects that Tree holds, so expansion state carries over between
        /// the search view and the full view.
        /// </summary>
        private void CopyTree()
        {
            foreach (var branch in Tree)
            {
                DisplayedTree.Add(branch);
            }
        }

        /// <summary>
        /// A null or empty keyword restores the full tree. Otherwise results are flattened into a
        /// single expanded Search Result branch with no group structure, and SelectedLeaf is left
        /// as it was, even if that leaf is not among the results.
        /// </summary>
        public void Search(SearchEventArgs args)
        {
            //If keyword is null or empty copy actual data to Displayed tree
            if (args.Keyword == null || args.Keyword == "")
            {
                DisplayedTree.Clear();
                CopyTree();
                return;
            }

            //Clear the displayed tree and create a new branch to hold the results
            DisplayedTree.Clear();
            var searchResult = new Branch { Name = "Search Result", IsExpanded = true };
            DisplayedTree.Add(searchResult);
            // Branch.IsSelected only raises a notification, so this marks the result branch as
            // selected without changing SelectedLeaf.
            searchResult.IsSelected = true;

            //Search piece by piece in all branches of tree
            foreach (var branch in Tree)
            {
                SearchInBranch(args, branch);
            }
        }
    }
}
