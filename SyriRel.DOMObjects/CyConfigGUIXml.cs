using SyriRel.FileManager;
using SyriRel.Utils;
using System;
using System.Collections.Generic;
using System.Xml;

namespace SyriRel.DOMObjects
{
    /// <summary>
    /// Config GUI elements.
    /// </summary>
    public class CyConfigGUIXml
    {
        public System.Collections.Generic.List<CyConfigNodeXml> configNodes;
        /// <summary>
        /// Name of the GUI descriptor.
        /// </summary>
        public string name;
        public uint[] _sidArray;
        public uint[] _sRevArray;
        public uint[] _checkSumArray;

        /// <summary>
        /// Constructor for the config node list.
        /// </summary>
        /// <param name="billboard">Whether the common billboard GUI xml is used.</param>
        /// <param name="relSpecGuiPath">Relative path of the device specific GUI xml.</param>
        public CyConfigGUIXml(bool billboard, string relSpecGuiPath)
        {
            configNodes = new System.Collections.Generic.List<CyConfigNodeXml>();

            // The common GUI layout is loaded first. The device-specific file is applied on top of
            // it afterwards.
            using (System.Xml.XmlReader reader = CyFileReadWrite.GetCommonGuiXmlReader(billboard))
            {
                while (reader.Read())
                {
                    if ((reader.IsStartElement()) && (reader.Name == "ConfigGUI"))
                        break;
                }

                // The reader is positioned on the ConfigGUI start element at this point, so this
                // reads that element's Name attribute.
                name = reader["Name"];

                while (reader.Read())
                {
                    if ((reader.IsStartElement()) && (reader.Name == "ConfigNode"))
                        configNodes.Add(new CyConfigNodeXml(reader));
                    else if ((reader.IsStartElement()) && (reader.Name == "ResizableNode1"))
                        configNodes.Add(new CyResizableNode1Xml(reader));
                    else if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        // Node constructors must consume their own end tags. Any end tag seen here
                        // other than ConfigGUI means the file is malformed.
                        if (reader.Name != "ConfigGUI")
                            throw new Exception(Properties.Resources.ExcInvalidDescriptorXml);
                        break;
                    }
                }

                reader.Close();
            }

            CopyFromSpecificXml(relSpecGuiPath);
        }

        /// <summary>
        /// This expects the first three child elements to appear in this fixed order: SID options,
        /// revision options, then checksum options. It then skips forward to the PartInfo end tag.
        /// </summary>
        private void SetPartInfo(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.IsStartElement())
                    break;
            }

            _sidArray = CyUtility.SplitValues(reader["Options"]);

            while (reader.Read())
            {
                if (reader.IsStartElement())
                    break;
            }

            _sRevArray = CyUtility.SplitValues(reader["Options"]);

            while (reader.Read())
            {
                if (reader.IsStartElement())
                    break;
            }

            _checkSumArray = CyUtility.SplitValues(reader["Options"]);

            while (reader.Read())
            {
                if ((reader.NodeType == System.Xml.XmlNodeType.EndElement) && (reader.Name == "PartInfo"))
                    break;
            }
        }

        private void CopyFromSpecificXml(string relPath)
        {
            using (System.Xml.XmlReader reader = CyFileReadWrite.GetXmlReader(relPath, true))
            {
                while (reader.Read())
                {
                    if ((reader.IsStartElement()) && (reader.Name == "ConfigNode"))
                    {
                        // The second port is not described in full. It is cloned from port_node_0,
                        // which must already be loaded from the common file, and inserted at
                        // position 2 of the node list.
                        if (reader["Keyword"] == "port_node_1")
                        {
                            CyConfigNodeXml xmlNode = CyUtility.Clone<CyConfigNodeXml>(Node("port_node_0"));
                            xmlNode.key = "port_node_1";
                            xmlNode.name = "Port 1";
                            xmlNode.displayable = "2";
                            configNodes.Insert(2, xmlNode);
                            CyFileReadWrite.ReadEndElement(reader);
                        }
                        else
                            Node(reader["Keyword"]).CopyNode(reader);
                    }
                    else if ((reader.IsStartElement()) && (reader.Name == "PartInfo"))
                        SetPartInfo(reader);
                    else if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                    {
                        if (reader.Name != "ConfigGUI")
                            throw new Exception(Properties.Resources.ExcInvalidDescriptorXml);
                        break;
                    }
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Get the config node corresponding to key word.
        /// </summary>
        /// <param name="keyWord">Key word to be searched.</param>
        /// <returns>Returns config node if match is found, else returns null.</returns>
        private CyConfigNodeXml Node(string keyWord)
        {
            // This is a linear search that returns the first node whose key matches.
            foreach (CyConfigNodeXml node in configNodes)
                if (node.key == keyWord)
                    return node;
            return null;
        }
    }

    /// <summary>
    /// Defines a base class for all config xml classes.
    /// These classes wraps the xml configuration specifying GUI components. Any time additional
    /// fields are required to be added to the xml, concerned class for the component should be
    /// modified. A matching class for xml field level member should be modified. After this
    /// correctly modify the methodof parsing the xml to parse these newly added fields.
    /// </summary>
    [Serializable]
    public class CyConfigXmlBase
    {
        #region Members

        /// <summary>Name of the configuration element displayed to the user.</summary>
        public string name;
        /// <summary>Full scale unique name for the config element. This will be searchable path.</summary>
        public string key;
        /// <summary>List of element versions supported by the config element.</summary>
        public string spec;
        /// <summary>Flag whether this config element should be displayed or not.</summary>
        public String displayable;
        /// <summary>Parent config node for given config node.</summary>
        public string tag;

        public string suppVer;

        #endregion
    }

}
