using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace SyriRel.FileManager
{
    /// <summary>
    /// Log files, definition-file readers, data XML readers/writers and the C file export.
    /// </summary>
    public static class CyFileReadWrite
    {
        const string ErrorLogFileName = "error_log.txt";

        /// <summary>
        /// Appends the exception to the error log. Called from catch blocks and native callbacks,
        /// so it never throws.
        /// </summary>
        public static void WriteToErrorLogFile(Exception ex)
        {
            try
            {
                string path = Path.Combine(CyFilePathManager.GetAppDataFolderPath(), ErrorLogFileName);
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the data to the message log file. A bare file name goes to the log folder.
        /// </summary>
        public static void WriteMessageLogFile(string fileName, string data)
        {
            File.WriteAllText(Path.Combine(CyFilePathManager.GetAppDataFolderPath(), fileName), data);
        }

        /// <summary>
        /// Writes the lines to the named MTK log in the log folder and opens it.
        /// </summary>
        public static void WriteMtkLogFileInAppDataAndOpen(string fileName, string[] lines)
        {
            string path = Path.Combine(CyFilePathManager.GetAppDataFolderPath(), fileName);
            File.WriteAllLines(path, lines);
            // Mono opens no document through the shell, so on Unix the desktop's opener is asked.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                Process.Start("xdg-open", "\"" + path + "\"");
            }
            else
            {
                Process.Start(path);
            }
        }

        public static XmlReader GetAppListXmlReader()
        {
            return GetXmlReader("applist.xml", true);
        }

        public static XmlReader GetCommonGuiXmlReader(bool billboard)
        {
            return GetXmlReader(billboard ? "CommonGuiBillboard.xml" : "CommonGui.xml", true);
        }

        /// <summary>
        /// Opens an XML reader that skips comments and white space.
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="relative">true: path is relative to the Config folder</param>
        public static XmlReader GetXmlReader(string path, bool relative)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;
            return XmlReader.Create(relative ? CyFilePathManager.GetConfigFilePath(path) : path, settings);
        }

        /// <summary>
        /// Moves from the start of an element to its end: a self-closing element stays where it is,
        /// otherwise the reader stops on the matching end tag. The caller's next Read() goes on
        /// with the following node.
        /// </summary>
        public static void ReadEndElement(XmlReader reader)
        {
            if (reader.IsEmptyElement)
                return;
            int depth = reader.Depth;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
                    return;
            }
        }

        /// <summary>
        /// Validates an XML file against one schema.
        /// </summary>
        /// <param name="path">XML file path</param>
        /// <param name="relative">true: path is relative to the Config folder</param>
        /// <param name="xsdPath">Schema file path</param>
        /// <param name="isInterExc">true when the schema rejected the file, so another format may
        /// fit; false when the file or the schema could not be read</param>
        /// <returns>true if the file is valid</returns>
        public static bool ValidateXml(string path, bool relative, string xsdPath, out bool isInterExc)
        {
            isInterExc = false;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                // Warnings, e.g. an element of no known namespace, reject the file as well.
                settings.ValidationEventHandler += (sender, e) => { throw new XmlSchemaValidationException(e.Message); };
                settings.Schemas.Add(null, xsdPath);
                using (XmlReader reader = XmlReader.Create(relative ? CyFilePathManager.GetConfigFilePath(path) : path, settings))
                {
                    while (reader.Read())
                    {
                    }
                }
                return true;
            }
            catch (XmlSchemaValidationException)
            {
                isInterExc = true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Opens a data XML: the template of an application (relative to the Config folder) when
        /// createNew is set, otherwise the user's file.
        /// </summary>
        public static StreamReader GetDataXmlReader(string path, bool createNew)
        {
            return new StreamReader(createNew ? CyFilePathManager.GetConfigFilePath(path) : path);
        }

        /// <summary>
        /// Creates the XML file base name + ".xml".
        /// </summary>
        public static XmlWriter GetXmlWriter(string path)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            return XmlWriter.Create(path + ".xml", settings);
        }

        /// <summary>
        /// Writes the table as a C array to the file base name + ".c".
        /// </summary>
        /// <param name="fileName">File base name</param>
        /// <param name="tableSize">Table size in bytes</param>
        /// <param name="lines">Array initializer lines, "{" to "};"</param>
        public static void WriteToCFile(string fileName, int tableSize, string[] lines)
        {
            List<string> output = new List<string>();
            output.Add("const unsigned char config_table[" + tableSize + "] =");
            output.AddRange(lines);
            File.WriteAllLines(fileName + ".c", output.ToArray());
        }
    }
}
