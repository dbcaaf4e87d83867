using System;
using System.IO;

namespace SyriRel.FileManager
{
    /// <summary>
    /// File names, extensions and the locations of the program's definition, help and log files.
    /// </summary>
    public static class CyFilePathManager
    {
        /// <summary>
        /// Folder shipped next to the program that holds the definition files.
        /// </summary>
        const string ConfigFolderName = "Config";
        const string XsdFolderName = "Xsd";
        /// <summary>
        /// Folder under the user's application data that receives the log files.
        /// </summary>
        const string AppDataFolderName = "SyriRelConfigurationUtility";

        public static string RemoveExtension(string file)
        {
            return Path.ChangeExtension(file, null);
        }

        public static bool CheckFilePathExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Returns the extension with its dot, in lower case (".xml", ".cyacd", ".hex").
        /// </summary>
        public static string GetExtension(string path)
        {
            return Path.GetExtension(path).ToLowerInvariant();
        }

        public static string GetFileName(string fullPath)
        {
            return Path.GetFileName(fullPath);
        }

        public static string GetMyComputerPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
        }

        /// <summary>
        /// Returns the Config folder in the program's folder.
        /// </summary>
        public static string GetConfigFolderPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigFolderName);
        }

        public static string GetChmHelpPath()
        {
            return Path.Combine(GetConfigFolderPath(), "Help.chm");
        }

        public static string GetUserManualPath()
        {
            return Path.Combine(GetConfigFolderPath(), "UserManual.pdf");
        }

        /// <summary>
        /// Returns the absolute file:// URI of the start page.
        /// </summary>
        public static string GetWebPageUriString()
        {
            return new Uri(Path.Combine(GetConfigFolderPath(), "StartPage.html")).AbsoluteUri;
        }

        /// <summary>
        /// Returns the schema files of the data XML formats. CyDataXml.ReadFromFile packs row i and
        /// column j into the format index i * 10 + j.
        /// </summary>
        public static string[][] GetXsdPathArray()
        {
            string bkup = GetXsdPath("config_table_bkup_1_00.xsd");
            return new string[][]
            {
                new string[] { GetXsdPath("config_table_2_0.xsd"), bkup },
                new string[] { GetXsdPath("config_table_1_3.xsd"), bkup },
                new string[] { GetXsdPath("config_table_0_1.xsd"), bkup },
                new string[] { GetXsdPath("config_table_bb_0_1.xsd"), bkup },
                new string[] { GetXsdPath("config_table_3_0.xsd") },
                new string[] { GetXsdPath("config_table_4_0.xsd") }
            };
        }

        /// <summary>
        /// Returns a path relative to the Config folder as a full path.
        /// </summary>
        internal static string GetConfigFilePath(string relPath)
        {
            return Path.Combine(GetConfigFolderPath(), relPath);
        }

        /// <summary>
        /// Returns the folder of the log files in the user's application data, creating it.
        /// </summary>
        internal static string GetAppDataFolderPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppDataFolderName);
            Directory.CreateDirectory(path);
            return path;
        }

        static string GetXsdPath(string name)
        {
            return GetConfigFilePath(Path.Combine(XsdFolderName, name));
        }
    }
}
