using System.Collections.Generic;
using System.IO;
using System.Linq;
using SyriRel.AppToolInterface;
using SyriRel.DOMObjects;
using SyriRel.FileManager;
using SyriRel.Utils;
using Xunit;

namespace SyriRel.Tests
{
    /// <summary>
    /// The shipped definition files (Config/) through the program's own readers. In the collection
    /// that runs alone, as the message handler and the application list are static.
    /// </summary>
    [Collection("Native library")]
    public class DefinitionFilesTests
    {
        /// <summary>
        /// Each application of the list opens from its GUI files and template in every table
        /// version it offers without a value changed or a question asked; the saved .xml matches
        /// the schema of that version only, and it and the .cyacd reopen as the same application.
        /// </summary>
        [Fact]
        public void EveryApplicationOpensAndReopensInEachTableVersion()
        {
            List<string> messages = new List<string>();
            SyriRelMessageHandler.Initialize(t => { }, t => { }, (t, k) => { if (k != CyLogMessageType.Information) messages.Add(t); },
                (t, k) => { messages.Add(t); return 0; }, i => { });
            CyAppListGuiXml.LoadAppList();
            CyAppListGuiXml.SetParentProperties();
            string dir = Path.Combine(Path.GetTempPath(), "SyriRelDefinitionFilesTests");
            Directory.CreateDirectory(dir);
            string[] schemas = CyFilePathManager.GetXsdPathArray().SelectMany(row => row).Distinct().ToArray();
            string[] schemaOfVersion = { "0_1", "1_3", "2_0", "3_0", "4_0" };
            List<string> opened = new List<string>();
            foreach (CyWDeviceFamily family in CyAppListXmlInf.GetFamilyList())
                foreach (CyWAppType app in family.GetAppTypes())
                {
                    CyConfigGuiInf gui = new CyConfigGuiInf(app);
                    CyDropParameter version = gui.Node("dev_param").DropParam("maj_ver");
                    foreach (uint ver in version == null ? new uint[] { 0 } : version.values)
                    {
                        version?.Save(ver);
                        string path = Path.Combine(dir, app.app.GetFamilyKey() + ver);
                        gui.SaveToInternalObject();
                        gui.SaveToFiles(path);
                        string schema = "config_table_" + (version == null ? "bb_0_1" : schemaOfVersion[ver]) + ".xsd";
                        Assert.Equal(new[] { schema }, schemas.Where(x => CyFileReadWrite.ValidateXml(path + ".xml", false, x, out bool _)).Select(Path.GetFileName));
                        Assert.Same(app.app, new CyConfigGuiInf(path + ".xml").GetApplicationObject().app);
                        Assert.Same(app.app, new CyConfigGuiInf(path + ".cyacd").GetApplicationObject().app);
                        opened.Add(family + ":" + app.name + ":" + ver);
                    }
                }
            Assert.Empty(messages);
            Assert.Equal(new[] { "CCG2:Notebook:0", "CCG2:Notebook:3", "CCG3:Notebook:1", "CCG3:Notebook:2", "CCG4:Dock:1", "CCG4:Dock:2",
                "USB Serial:Billboard:0", "CMG1:Cable:4" }, opened);
        }
    }
}
