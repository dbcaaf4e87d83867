using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using SyriRel.FileManager;
using SyriRel.Utils;

namespace SyriRel.DOMObjects
{
    /// <summary>
    /// Contains function to deserialize and read data from the XML file 
    /// or create equivalent object in appropriate formats and vice-versa for serialization and writing.
    /// </summary>
    public static class CyDataXml
    {
       
 
        /// <summary>
        /// Step 1: Reads the XML file, 
        /// <para/>Step 2: Deserializes into appropriate version of XML format object
        /// <para/>Step 3: Converts to Configuration Data Base structure.
        /// </summary>
        /// <param name="path">Input file path</param>
        /// <param name="createNew">create new if true</param>
        /// <param name="billboard">billboard format if true</param>
        /// <returns>Deserialized data object as CyConfigDataBase structure</returns>
        public static CyConfigDataBase ReadFromFile(string path, bool createNew, Boolean billboard)
        {
            string[][] xsdpath = CyFilePathManager.GetXsdPathArray();
            int index = -1;
            bool IsInterExc = false;
            bool IsValidated = false;


            StreamReader xmlreader;
            if (!createNew)//Validate XML if not a CREATE NEW file mode
            {
                int i = 0;
                foreach (string[] xsdRow in xsdpath)
                {
                    int j = 0;
                    foreach (string xsdFile in xsdRow)
                    {
                        if (CyFileReadWrite.ValidateXml(path, false, xsdFile, out IsInterExc))
                        {
                            IsValidated = true;
                            // The row i and column j of the schema table are packed into one
                            // number, e.g. row 2, column 1 gives 21. This stays unique only while
                            // every row holds fewer than ten schemas.
                            index = i * 10 + j;// unique number formed by digits of i and j!
                            break;
                        }
                        else
                        {
                            // A flagged failure abandons the rest of this row, and the outer loop
                            // then tries the next row.
                            if (IsInterExc)
                            {
                                break;
                            }
                        }
                        j++;
                    }
                    if (IsValidated)
                    {
                        break;
                    }
                    else
                    {
                        // When a row ends without a match and the last failure was not flagged,
                        // the search stops and index is left at -1, which the switch below
                        // rejects.
                        if (!IsInterExc)//Validation failed
                        {
                            index = -1;
                            break;
                        }
                    }
                    i++;
                }
            }
            else
            {   //XML schema version check
                int majVer = ReadMajorVersion(path);
                // The billboard format overrides the major version read from the file.
                if (billboard)
                {
                    index = 30;
                }
                else
                {
                    // Major version to index mapping: 0 gives 20, 1 gives 10, 2 gives 0, 3 gives
                    // 40 and 4 gives 50. This must stay in step with the cases in the switch below
                    // and with SaveToXml.
                    switch (majVer)
                    {
                        case 0:
                            index = 20;
                            break;
                        case 1:
                            index = 10;
                            break;
                        case 2:
                            index = 0;
                            break;
                        case 3:
                            index = 40;
                            break;
                        case 4:
                            index = 50;
                            break;                          
                        default:
                            // Any other major version is rejected before the data reader is
                            // opened.
                            throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidVersionmsg);                           
                    }
                }
            }
            // The data reader is opened only after the format is chosen. The using closes it
            // whichever branch of the switch below is taken, also when reading fails.
            // The index values here must match the ones produced by validation or by the
            // create-new version mapping above. 0, 10, 20 and 40 are column 0 of rows 0, 1, 2 and
            // 4, 30 is the billboard format, and 50 is major version 4.
            using (xmlreader = CyFileReadWrite.GetDataXmlReader(path, createNew)) //Open Xml File
            switch (index)
            {
                case 0:
                    XmlSerializer s0 = new XmlSerializer(typeof(DataXml_2_0.config_table));
                    DataXml_2_0.config_table data0 = (DataXml_2_0.config_table)s0.Deserialize(xmlreader);
                    xmlreader.Close();
                    return data0.ConvertToDataBase();

                case 10:
                    XmlSerializer s10 = new XmlSerializer(typeof(DataXml_1_3.config_table));
                    DataXml_1_3.config_table data10 = (DataXml_1_3.config_table)s10.Deserialize(xmlreader);
                    xmlreader.Close();
                    return data10.ConvertToDataBase();

                case 20:
                    XmlSerializer s20 = new XmlSerializer(typeof(DataXml_0_1.config_table));
                    DataXml_0_1.config_table data20 = (DataXml_0_1.config_table)s20.Deserialize(xmlreader);
                    xmlreader.Close();
                    return data20.ConvertToDataBase();

                case 30:
                    XmlSerializer s30 = new XmlSerializer(typeof(DataXml_bb_0_1.config_table));
                    DataXml_bb_0_1.config_table data30 = (DataXml_bb_0_1.config_table)s30.Deserialize(xmlreader);
                    xmlreader.Close();
                    return data30.ConvertToDataBase();

                case 40:
                    XmlSerializer s40 = new XmlSerializer(typeof(DataXml_3_0.config_table));
                    DataXml_3_0.config_table data40 = (DataXml_3_0.config_table)s40.Deserialize(xmlreader);
                    xmlreader.Close();
                    return data40.ConvertToDataBase();

                case 50:
                    XmlSerializer s50 = new XmlSerializer(typeof(DataXml_4_0.config_table));
                    DataXml_4_0.config_table data50 = (DataXml_4_0.config_table)s50.Deserialize(xmlreader);
                    xmlreader.Close();
                    return data50.ConvertToDataBase();

                // Column 1 of rows 0 to 3 is read with the same backup format, whichever row it
                // came from.
                case 1:
                case 11:
                case 21:
                case 31:
                    XmlSerializer sv100 = new XmlSerializer(typeof(DataXmlBkup_v100.config_table));
                    DataXmlBkup_v100.config_table datav100 = (DataXmlBkup_v100.config_table)sv100.Deserialize(xmlreader);
                    xmlreader.Close();
                    return datav100.ConvertToDataBase();

                // This is reached when validation found no schema (-1) or a schema position has no
                // reader. The reader is closed before throwing so the file is not left open.
                default:
                    xmlreader.Close();
                    throw new SyriRelExceptionToBePopedUp(Properties.Resources.XmlValidationFailedMsg);
            }
        }

        /// <summary>
        /// Returns the major_version attribute of the first table_info element in the file.
        /// </summary>
        private static int ReadMajorVersion(String path)
        {
            string majorVersionString = "";
            using (XmlReader read = CyFileReadWrite.GetXmlReader(path, true))
            {
                while (read.Read())
                {
                    // Only the first table_info element is read. Any later one is ignored.
                    if (read.IsStartElement() && read.Name == "table_info")
                    {
                        majorVersionString = read["major_version"];
                        break;
                    }
                }
            }
            // A file whose major_version is empty or missing is reported as corrupted definition
            // files.
            if (String.IsNullOrEmpty(majorVersionString))
            throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorDefXmlsCorrupted);

            int majVersionNum;
            try
            {
                // Text that is not a valid Int32, such as "2.0" or a number too large, is reported
                // as corrupted as well.
                majVersionNum = Convert.ToInt32(majorVersionString);
            }
            catch (Exception)
            {
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorDefXmlsCorrupted);
            }
            return majVersionNum;
        }
        /// <summary>
        /// Step 1: Converts the Configuration Data Base Structure data to
        /// <para/>Step 2: appropriate format Serializable version of XML format object
        /// <para/> Step 3: and then serializes into a XML file.
        /// </summary>
        /// <param name="data">Input Configuration database structure object</param>
        /// <param name="xmlpath">New xml file name to be created</param>

        public static void SaveToXml(CyConfigDataBase data,string xmlpath)
        {
            using (XmlWriter writer = CyFileReadWrite.GetXmlWriter(xmlpath))
            {

                // "USB Serial" devices are always written in the billboard format, whatever their
                // major version. This check must come before the version switch, and it matches
                // index 30 in ReadFromFile.
                if (data.deviceInfo.family == "USB Serial")
                {
                    DataXml_bb_0_1.config_table data30 = new DataXml_bb_0_1.config_table();
                    data30.CopyFromDataBase(data);
                    XmlSerializer s30 = new XmlSerializer(data30.GetType());
                    s30.Serialize(writer, data30);
                    writer.Close();
                    return;
                }

                // Each major version is written in the same format ReadFromFile uses for it, so a
                // saved file reads back through the same mapping.
                switch (data.tableInfo.majorVersion)
                {
                    case 0:
                        DataXml_0_1.config_table data0 = new DataXml_0_1.config_table();                        
                        data0.CopyFromDataBase(data);
                        XmlSerializer s0 = new XmlSerializer(data0.GetType());                        
                        s0.Serialize(writer, data0);
                        writer.Close();                       
                        break;
                    case 1:
                        DataXml_1_3.config_table data1 = new DataXml_1_3.config_table();                        
                        data1.CopyFromDataBase(data);
                        XmlSerializer s1 = new XmlSerializer(data1.GetType());                       
                        s1.Serialize(writer, data1);
                        writer.Close();                        
                        break;
                    case 2:
                        DataXml_2_0.config_table data2 = new DataXml_2_0.config_table();                        
                        data2.CopyFromDataBase(data);
                        XmlSerializer s2 = new XmlSerializer(data2.GetType());                        
                        s2.Serialize(writer, data2);
                        writer.Close();                        
                        break;
                    case 3:
                        DataXml_3_0.config_table data3 = new DataXml_3_0.config_table();                        
                        data3.CopyFromDataBase(data);
                        XmlSerializer s3 = new XmlSerializer(data3.GetType());                        
                        s3.Serialize(writer, data3);
                        writer.Close();                        
                        break;
                    case 4:                       
                        DataXml_4_0.config_table data4 = new DataXml_4_0.config_table();                        
                        data4.CopyFromDataBase(data);
                        XmlSerializer s4 = new XmlSerializer(data4.GetType());                        
                        s4.Serialize(writer, data4);
                        writer.Close();                        
                        break;
                    // Versions above 4 cannot be written. The exception is thrown after the writer
                    // has been created, so the file at xmlpath may already exist.
                    default:
                        writer.Close();
                        throw new SyriRelExceptionToBePopedUp(Properties.Resources.InvalidVersionmsg);
                }
            }
        }
    }
}
