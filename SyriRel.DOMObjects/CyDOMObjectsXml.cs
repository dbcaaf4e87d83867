/*
 * Builds a tree of configuration nodes and parameters from descriptor XML, then overlays values
 * from a second XML stream onto that tree. Node and parameter constructors read the common
 * attributes, call a virtual hook so subclasses can read their extra attributes, and then (for
 * nodes) read child elements, choosing the class to create from the element name. CopyNode walks
 * the same shape of XML, but it finds existing children by Keyword or Key instead of creating new
 * ones. Both paths expect the reader to be on the element's start tag. Unknown element names, or
 * end tags that don't match, throw with ExcInvalidDescriptorXml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using SyriRel.Utils;
using SyriRel.DOMObjects.Properties;
using SyriRel.FileManager;

namespace SyriRel.DOMObjects
{
    /// <summary>
    /// DOM object class for Config node xml
    /// </summary>
    [Serializable]
    public class CyConfigNodeXml : CyConfigXmlBase
    {
        /// <summary>
        /// Child nodes in document order; entries may be CyResizableNode1Xml or CyResizableNode2Xml
        /// instances.
        /// </summary>
        public List<CyConfigNodeXml> subNodes;
        public List<CyConfigParameterXml> parameters;
        /// <summary>
        /// Parsed with Convert.ToUInt16, so although the field is UInt32, a Level above 65535
        /// throws OverflowException.
        /// </summary>
        public UInt32 level;

        //--------------------------------------
        // Virtual methods
        //--------------------------------------
        /// <summary>
        /// set own argument
        /// </summary>
        /// <param name="reader"></param>
        protected virtual void SetOwnAttribute(XmlReader reader)
        {
            // Default hook does nothing. It is called from the base constructor while the reader
            // is still on the start tag, so overrides run before any derived constructor body and
            // may only read attributes.
            return;
        }

        /// <summary>
        /// copy own attribute
        /// </summary>
        /// <param name="reader"></param>
        protected virtual void CopyOwnAttribute(XmlReader reader)
        {
            // Default overlay hook does nothing; subclasses override it to apply their extra
            // attributes during CopyNode.
            return;
        }
        //--------------------------------------
        // Virtual methods end
        //--------------------------------------

        /// <summary>
        /// Constractor for readering from file
        /// </summary>
        /// <param name="reader"></param>
        public CyConfigNodeXml(XmlReader reader)
        {
            //---------------------------------
            // Store Node keyword
            //---------------------------------
            string elementName = reader.Name;

            //---------------------------------
            // Crean List
            //----------------------------------
            subNodes = new List<CyConfigNodeXml>();
            // Both lists are created before any parsing, so a self-closing element still leaves
            // them empty rather than null.
            parameters = new List<CyConfigParameterXml>();

            //---------------------------------
            // Initialize own member variables
            //----------------------------------
            name = reader["Name"];
            // Nodes are identified by the Keyword attribute, while parameters use Key. A missing
            // attribute leaves the field null.
            key = reader["Keyword"];
            suppVer = reader["SuppVer"];
            tag = reader["Tag"];
            spec = reader["Spec"];
            displayable = reader["Displayable"];
            // Convert.ToUInt16 with radix 10 returns 0 for a missing attribute; for example,
            // Level="3" gives 3.
            level = Convert.ToUInt16(reader["Level"], 10);

            //---------------------------------
            // set member variables for each class
            //---------------------------------
            SetOwnAttribute(reader);

            // A self-closing node has no children and no end tag.
            if (reader.IsEmptyElement)
                return;

            //---------------------------------
            // read all node from xml
            //---------------------------------
            while (reader.Read())
            {
                //---------------------------------
                // Node
                //---------------------------------
                if (reader.IsStartElement())
                {
                    // The element name picks the concrete class. Each child constructor reads
                    // through its own end tag, so this loop only ever sees this element's children
                    // and its closing tag.
                    switch (reader.Name)
                    {
                        case "ConfigNode":
                            // Recursion: the child constructor returns with the reader on the
                            // child's end tag, and the next Read moves past it.
                            subNodes.Add(new CyConfigNodeXml(reader));
                            break;

                        case "ResizableNode1":
                            subNodes.Add(new CyResizableNode1Xml(reader));
                            break;

                        case "ResizableNode2":
                            subNodes.Add(new CyResizableNode2Xml(reader));
                            break;

                        // Each parameter constructor finishes by reading its own end element,
                        // which keeps this loop in step.
                        case "ConfigParameter":
                            parameters.Add(new CyConfigParameterXml(reader));
                            break;

                        case "TextParameter":
                            parameters.Add(new CyTextParameterXml(reader));
                            break;

                        case "DropParameter":
                            parameters.Add(new CyDropParameterXml(reader));
                            break;

                        case "CheckParameter":
                            parameters.Add(new CyCheckParameterXml(reader));
                            break;

                        default:
                            // Any other start element, including RemovableNode, aborts the whole
                            // load.
                            throw (new Exception(Resources.ExcInvalidDescriptorXml));
                    }
                }
                //---------------------------------
                // exit
                //---------------------------------
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Because children consume their own end tags, the first end tag seen here
                    // must be this element's; a different name means the nesting is malformed.
                    if (reader.Name != elementName)
                        throw (new Exception(Resources.ExcInvalidDescriptorXml));

                    // Returns with the reader on this element's end tag. If the stream ends first,
                    // Read returns false and the constructor returns without an exception.
                    return;
                }
            }
        }

        /// <summary>
        /// copy node from source
        /// </summary>
        /// <param name="reader"></param>
        public void CopyNode(XmlReader reader)
        {
            // Captured before any Read moves the reader, so it can be compared with the end tag
            // later.
            string elementName = reader.Name;

            //---------------------------------
            // incorrect node
            //---------------------------------
            if(key != reader["Keyword"])
            {
                // The overlay must describe the same node. For example, an overlay element with
                // Keyword="B" given to the node keyed "A" fails here. Two missing keywords compare
                // equal, since both are null.
                throw (new Exception(Resources.ExcInvalidDescriptorXml));
            }

            //---------------------------------
            // copy member variables
            //---------------------------------
            CyUtility.SetValueIfNotNull(ref name, reader["Name"]);
            // Each attribute is passed with its field by ref to CyUtility.SetValueIfNotNull. The
            // extra arguments mirror the constructors' parsing: radix 10 here, and "1" or "true"
            // in the parameter classes.
            CyUtility.SetValueIfNotNull(ref suppVer, reader["SuppVer"]);
            CyUtility.SetValueIfNotNull(ref tag, reader["Tag"]);
            CyUtility.SetValueIfNotNull(ref spec, reader["Spec"]);
            CyUtility.SetValueIfNotNull(ref displayable, reader["Displayable"]);
            CyUtility.SetValueIfNotNull(ref level, reader["Level"], 10);


            //---------------------------------
            // Copy member variables for each class
            //---------------------------------
            CopyOwnAttribute(reader);

            // As in the constructor, a self-closing element has no end tag, so reading further
            // would consume the parent's content.
            if (reader.IsEmptyElement)
                return;

            //---------------------------------
            // read all node from xml
            //---------------------------------
            while (reader.Read())
            {
                //---------------------------------
                // Node
                //---------------------------------
                if (reader.IsStartElement())
                {
                    switch (reader.Name)
                    {
                        case "ConfigNode":
                        case "ResizableNode1":
                        case "ResizableNode2":
                        // RemovableNode is accepted here and matched by Keyword like the other
                        // node kinds, although the constructor's switch has no case for it.
                        case "RemovableNode":
                            // The existing child is found by Keyword, not by element kind. A
                            // ResizableNode1 element can therefore update a plain ConfigNode with
                            // the same keyword, and it is the existing object's CopyOwnAttribute
                            // that runs.
                            CyConfigNodeXml subNode = Node(reader["Keyword"]);
                            if (subNode == null)
                                throw (new Exception(Resources.ExcInvalidDescriptorXml));
                            // Recursion: the child reads through its own end tag before this loop
                            // continues.
                            subNode.CopyNode(reader);
                            break;

                        case "ConfigParameter":
                        case "TextParameter":
                        case "DropParameter":
                        case "CheckParameter":
                            // Parameters are matched by their Key attribute, whatever the
                            // parameter element kind is.
                            CyConfigParameterXml parameter = Parameter(reader["Key"]);
                            if (parameter == null)
                                throw (new Exception(Resources.ExcInvalidDescriptorXml));
                            parameter.CopyParameter(reader);
                            break;

                        default:
                            throw (new Exception(Resources.ExcInvalidDescriptorXml));
                    }
                }
                //---------------------------------
                // exit
                //---------------------------------
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Same nesting check as in the constructor, applied to the overlay stream.
                    if (reader.Name != elementName)
                        throw (new Exception(Resources.ExcInvalidDescriptorXml));

                    return;
                }
            }
        }

        /// <summary>
        /// return This node instance
        /// </summary>
        /// <param name="keyWord"></param>
        /// <returns></returns>
        private CyConfigNodeXml Node(string keyWord)
        {
            // Linear search in document order. With duplicate keywords the first match always
            // wins, so later duplicates are never updated by CopyNode.
            foreach (var node in subNodes)
            {
                if (node.key == keyWord)
                    return node;
            }

            // Returns null when no child matches; CopyNode turns that into an exception.
            return null;
        }

        /// <summary>
        /// return This parameter instance
        /// </summary>
        /// <param name="keyWord"></param>
        /// <returns></returns>
        private CyConfigParameterXml Parameter(string keyWord)
        {
            if (parameters != null)
            {
                // First match by key wins, as in Node.
                foreach (var parameter in parameters)
                {
                    if (parameter.key == keyWord)
                        return parameter;
                }
            }
            return null;
        }
    }

    //-------------------------------------------------------------
    // CyResizableNode1Xml class
    //-------------------------------------------------------------
    /// <summary>
    /// Resizable node class.
    ///  MaxSubNode is used as Maximul SubNode Count.
    /// </summary>
    [Serializable]
    public class CyResizableNode1Xml : CyConfigNodeXml
    {
        /// <summary>
        /// Read through Convert.ToUInt16, so the usable range is 0 to 65535 despite the UInt32
        /// type.
        /// </summary>
        public UInt32 maxSubNode;

        /// <summary>
        /// constructor for reading from file
        /// </summary>
        /// <param name="reader"></param>
        public CyResizableNode1Xml(XmlReader reader)
            : base(reader) { }

        /// <summary>
        /// override method 
        /// </summary>
        /// <param name="reader"></param>
        protected override void SetOwnAttribute(XmlReader reader)
        {
            // Runs during base construction, after the common attributes and before any child
            // elements are read.
            maxSubNode = Convert.ToUInt16(reader["MaxSubNode"], 10);
        }

        /// <summary>
        /// override method 
        /// </summary>
        /// <param name="reader"></param>
        protected override void CopyOwnAttribute(XmlReader reader)
        {
            CyUtility.SetValueIfNotNull(ref maxSubNode, reader["MaxSubNode"], 10);
        }
    }

    /// <summary>
    /// Resizable node class.
    /// MaxSubParam is used as Maximul SubParameter Count.
    /// </summary>
    [Serializable]
    public class CyResizableNode2Xml : CyConfigNodeXml
    {
        /// <summary>
        /// Parsed like maxSubNode: radix 10, limited to the UInt16 range.
        /// </summary>
        public UInt32 maxSubParam;

        /// <summary>
        /// constructor for reading from file
        /// </summary>
        /// <param name="reader"></param>
        public CyResizableNode2Xml(XmlReader reader)
            : base(reader) { }

        /// <summary>
        /// override method 
        /// </summary>
        /// <param name="reader"></param>
        protected override void SetOwnAttribute(XmlReader reader)
        {
            maxSubParam = Convert.ToUInt16(reader["MaxSubParam"], 10);
        }

        /// <summary>
        /// override method 
        /// </summary>
        /// <param name="reader"></param>
        protected override void CopyOwnAttribute(XmlReader reader)
        {
            CyUtility.SetValueIfNotNull(ref maxSubParam, reader["MaxSubParam"], 10);
        }
    }

    //-------------------------------------------------------------
    // Configuration Parameter class
    //-------------------------------------------------------------
    /// <summary>
    /// Config parameter class. 
    /// </summary>
    [Serializable]
    public class CyConfigParameterXml : CyConfigXmlBase
    {
        /// <summary>
        /// True only when ReadOnly is exactly "1". Values such as "true", or a missing attribute,
        /// give false.
        /// </summary>
        public bool readOnly;

        //---------------------------------------------------
        // constractor for reading from file
        //---------------------------------------------------
        public CyConfigParameterXml(XmlReader reader)
        {
            name = reader["Name"];
            key = reader["Key"];
            suppVer = reader["SuppVer"];
            tag = reader["Tag"];
            spec = reader["Spec"];
            displayable = reader["Displayable"];
            readOnly = reader["ReadOnly"] == "1";

            // Must run before the end element is read, because attributes are only available while
            // the reader sits on the start tag.
            SetOwnAttribute(reader);

            // Read </param>
            CyFileReadWrite.ReadEndElement(reader);
        }

        //---------------------------------------------------
        // parameter copy for reading from file
        //---------------------------------------------------
        public void CopyParameter(XmlReader reader)
        {
            //---------------------------------
            // incorrect param
            //---------------------------------
            if (key != reader["Key"])
            {
                throw (new Exception(Resources.ExcInvalidDescriptorXml));
            }

            //---------------------------------
            // copy member variables
            //---------------------------------
            CyUtility.SetValueIfNotNull(ref name, reader["Name"]);
            CyUtility.SetValueIfNotNull(ref suppVer, reader["SuppVer"]);
            CyUtility.SetValueIfNotNull(ref tag, reader["Tag"]);
            CyUtility.SetValueIfNotNull(ref spec, reader["Spec"]);
            CyUtility.SetValueIfNotNull(ref displayable, reader["Displayable"]);
            CyUtility.SetValueIfNotNull(ref readOnly, reader["ReadOnly"], "1");

            // Subclass attributes are overlaid before the reader moves off the start tag, for the
            // same reason as in the constructor.
            CopyOwnAttribute(reader);

            // Read </param>
            CyFileReadWrite.ReadEndElement(reader);
        }

        //--------------------------------------
        // Virtual methods
        //--------------------------------------
        /// <summary>
        /// set own attribute
        /// </summary>
        /// <param name="reader"></param>
        protected virtual void SetOwnAttribute(XmlReader reader)
        {
            // Default hook does nothing; it runs from the base constructor before any derived
            // constructor body.
            return;
        }

        /// <summary>
        /// copy own attribute
        /// </summary>
        /// <param name="reader"></param>
        protected virtual void CopyOwnAttribute(XmlReader reader)
        {
            return;
        }
        //--------------------------------------
        // Virtual methods end
        //--------------------------------------        
    }

    /// <summary>
    /// Text parameter class. 
    /// </summary>
    [Serializable]
    public class CyTextParameterXml : CyConfigParameterXml
    {
        /// <summary>
        /// The expected kind of value, stored as read and not checked here.
        /// </summary>
        public string valueType;
        /// <summary>
        /// Limit is parsed with ToUInt16, unlike Min and Max, which use ToUInt32 and so accept the
        /// full UInt32 range.
        /// </summary>
        public UInt32 limit;
        public UInt32 min;
        public UInt32 max;
        public string text;


        //---------------------------------------------------
        // constractor for reading from file
        //---------------------------------------------------
        public CyTextParameterXml(XmlReader reader)
            : base(reader)
        {
        }

        protected override void SetOwnAttribute(XmlReader reader)
        {
            valueType = reader["ValueType"];
            text = reader["Text"];
            // A missing Limit, Min or Max gives 0, because Convert returns 0 for a null string.
            limit = Convert.ToUInt16(reader["Limit"], 10);
            min = Convert.ToUInt32(reader["Min"], 10);
            max = Convert.ToUInt32(reader["Max"], 10);
        }

        /// <summary>
        /// The radix 10 arguments mirror the decimal parsing in SetOwnAttribute.
        /// </summary>
        protected override void CopyOwnAttribute(XmlReader reader)
        {
            CyUtility.SetValueIfNotNull(ref valueType, reader["ValueType"]);
            CyUtility.SetValueIfNotNull(ref text, reader["Text"]);
            CyUtility.SetValueIfNotNull(ref limit, reader["Limit"], 10);
            CyUtility.SetValueIfNotNull(ref min, reader["Min"], 10);
            CyUtility.SetValueIfNotNull(ref max, reader["Max"], 10);
        }
    }

    /// <summary>
    /// Drop pulldown parameter class. 
    /// </summary>
    [Serializable]
    public class CyDropParameterXml : CyConfigParameterXml
    {
        /// <summary>
        /// Display texts, split from one comma-separated attribute.
        /// </summary>
        public string[] options;
        public UInt32[] values;
        /// <summary>
        /// Parsed as hexadecimal through the Selected property.
        /// </summary>
        public UInt32 selected;

        //---------------------------------------------------
        // constractor for reading from file
        //---------------------------------------------------
        public CyDropParameterXml(XmlReader reader)
            : base(reader)
        {
        }

        protected override void SetOwnAttribute(XmlReader reader)
        {
            // Split on commas without trimming, so "A, B" yields "A" and " B".
            options = reader["Options"].Split(',');

            try
            {
                // If SplitValues throws ArgumentOutOfRangeException, values falls back to a
                // one-element array holding 0.
                values = CyUtility.SplitValues(reader["Values"]);
            }
            catch (ArgumentOutOfRangeException)
            {
                values = new UInt32[1];
            }

            try
            {
                // Goes through the write-only Selected property, which parses the text in base 16.
                // For example, "1F" gives 31.
                Selected = reader["Selected"];
            }
            catch (ArgumentOutOfRangeException)
            {
                // Only ArgumentOutOfRangeException falls back to 0. An OverflowException for
                // values above FFFF, or a FormatException, still propagates.
                selected = 0;
            }
        }

        protected override void CopyOwnAttribute(XmlReader reader)
        {
            CyUtility.SetValueIfNotNull(ref options, reader["Options"]);
            CyUtility.SetValueIfNotNull(ref values, reader["Values"]);
            // Radix 16 matches the hexadecimal parsing of Selected in SetOwnAttribute.
            CyUtility.SetValueIfNotNull(ref selected, reader["Selected"], 16);
        }

        /// <summary>
        /// Write-only property that lets the hex parse be written as an assignment inside the try
        /// block.
        /// </summary>
        private String Selected
        {
            set { selected = Convert.ToUInt16(value, 16); }
        }
    }

    /// <summary>
    /// Checkbox parameter class. 
    /// </summary>
    [Serializable]
    public class CyCheckParameterXml : CyConfigParameterXml
    {
        /// <summary>
        /// True only when the attribute is exactly "true", case-sensitively; "True" or "1" give
        /// false, unlike readOnly, which compares with "1".
        /// </summary>
        public bool check;

        //---------------------------------------------------
        // constractor for reading from file
        //---------------------------------------------------
        public CyCheckParameterXml(XmlReader reader)
            : base(reader)
        {
        }

        protected override void SetOwnAttribute(XmlReader reader)
        {
            check = (reader["Check"] == "true");
        }

        protected override void CopyOwnAttribute(XmlReader reader)
        {
            // "true" is passed so the overlay uses the same literal as SetOwnAttribute.
            CyUtility.SetValueIfNotNull(ref check, reader["Check"], "true");
        }
    }

}
