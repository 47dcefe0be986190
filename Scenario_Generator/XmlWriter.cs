using System;
using System.IO;
using System.Xml;

namespace Scenario_Generator
{
    /// <summary>
    /// Builds a scenario file (root ZENRAFEN_NETSIM) from XML template files. Templates are read
    /// from location + file as given, and their {0}, {1}… are filled with the values passed.
    /// Every add_* call works from the document of the node it is handed, so an instance that
    /// never opened a document can still add to one; only open_document and save_document use the
    /// instance's own document. The application generator uses this class too.
    /// </summary>
    public class XmlWriter
    {
        private XmlDocument document;

        /// <summary>
        /// Starts a new document and returns its root element.
        /// </summary>
        public XmlNode open_document()
        {
            document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            return document.AppendChild(document.CreateElement("ZENRAFEN_NETSIM"));
        }

        /// <summary>
        /// Saves the document open_document started.
        /// </summary>
        public void save_document(string path)
        {
            document.Save(path);
        }

        /// <summary>
        /// Adds EXPERIMENT_INFORMATION: the experiment name, the version name and number, the date
        /// and SAORNSA (the generated core is standalone).
        /// </summary>
        public void add_experimentInfo(XmlNode parent, string name, string type, string version)
        {
            XmlNode info = add_element(parent, "EXPERIMENT_INFORMATION");
            add_element(info, "NAME").InnerText = name;
            add_element(info, "VERSION").InnerText = type;
            add_element(info, "NUMBER").InnerText = version;
            add_element(info, "DATE").InnerText = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
            add_element(info, "SAORNSA").InnerText = "SA";
        }

        /// <summary>
        /// Adds SIMULATION_PARAMETER: the simulation ends after the given time in seconds.
        /// </summary>
        public void add_simulation_parameter(XmlNode parent, float time)
        {
            XmlNode exit = add_element(add_element(parent, "SIMULATION_PARAMETER"), "SIMULATION_EXIT_TYPE");
            add_attribute(exit, "TYPE", "TIME");
            add_attribute(exit, "TIME", Convert.ToString(time));
        }

        public XmlNode add_element(XmlNode parent, string name)
        {
            return parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }

        public void add_attribute(XmlNode node, string name, string value)
        {
            add_attribute(node.OwnerDocument, node, name, value);
        }

        public void add_attribute(XmlDocument xmlDocument, XmlNode node, string name, string value)
        {
            XmlAttribute attribute = xmlDocument.CreateAttribute(name);
            attribute.Value = value;
            node.Attributes.Append(attribute);
        }

        /// <summary>
        /// Removes the attribute; an absent one is no error.
        /// </summary>
        public void remove_attribute(XmlNode node, string name)
        {
            ((XmlElement)node).RemoveAttribute(name);
        }

        /// <summary>
        /// Appends a copy of the node, which may belong to another document.
        /// </summary>
        public void addNode(XmlNode parent, XmlNode node)
        {
            parent.AppendChild(parent.OwnerDocument.ImportNode(node, true));
        }

        public XmlNode add_element_from_file(XmlNode parent, string location, string file)
        {
            return add_element_from_file_with_format(parent, location, file);
        }

        public XmlNode add_element_from_file_with_format(XmlNode parent, string location, string file, params string[] values)
        {
            return add_element_from_file_with_format(parent.OwnerDocument, parent, location, file, values);
        }

        /// <summary>
        /// Reads the template, fills its {n} with the values, appends its element to the parent and
        /// returns that element.
        /// </summary>
        public XmlNode add_element_from_file_with_format(XmlDocument xmlDocument, XmlNode parent, string location, string file, params string[] values)
        {
            string text = File.ReadAllText(location + file);
            XmlDocumentFragment fragment = xmlDocument.CreateDocumentFragment();
            fragment.InnerXml = (values.Length == 0 ? text : string.Format(text, values)).Trim();
            XmlNode element = fragment.SelectSingleNode("*");
            parent.AppendChild(fragment);
            return element;
        }
    }
}
