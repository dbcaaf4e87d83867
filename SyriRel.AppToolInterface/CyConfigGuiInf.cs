/*
 * Builds an editable tree of configuration nodes from a GUI schema XML and fills it from a
 * configuration data XML or from a binary config table read out of a .cyacd or .hex image.
 * CyConfigGuiInf owns the top-level nodes, the parallel part arrays and the current database, and
 * saves them back as XML, .cyacd, C and field-update files. CyConfigNode and its resizable
 * subclasses form the tree: each node points to its parent node, and the top-level nodes hold the
 * owning CyConfigGuiInf. The GUI schema must be loaded and parents set before data is copied in or
 * version checks run.
 */
using System;
using System.Collections.Generic;
using SyriRel.DOMObjects;
using System.IO;
using SyriRel.Utils;
using SyriRel.FileManager;
using SyriRel.AppToolInterface.Properties;

namespace SyriRel.AppToolInterface
{
	public class CyConfigGuiInf
	{
		/// <summary>
		/// Popup result that counts as the user answering No in the confirm dialogs below.
		/// </summary>
		private const int PopupResultNo = 3;

		public List<CyConfigNode> configNodes;
		public string name;
		/// <summary>
		/// Parallel arrays loaded from the GUI XML, indexed by the position of the selected part
		/// number.
		/// </summary>
		uint[] _sidArray;
		uint[] _sRevArray;
		uint[] _checkSumArray;

		CyAppType _application;
		CyConfigDataBase _dataBase;
		CyConfigTable _config;

		public byte selectedVer;
		/// <summary>
		/// Loads the data XML of a known application, then the GUI schema, then copies the data
		/// into the nodes; the GUI schema must exist before CopyFromDataXml has any nodes to fill.
		/// </summary>
		public CyConfigGuiInf(CyWAppType application)
		{
			this._application = application.app;
			// The last argument is true only for the billboard application.
			_dataBase = CyConfigDataBase.ReadFromFile(_application.dataXmlPath, true, _application.key == "billboard");
			LoadGuiXml();
			CopyFromDataXml(_dataBase);        //fill in data information in the GUI
		}

		public CyConfigGuiInf(uint sid, string confTable)
		{
			LoadFromTable(sid, confTable);
		}

        /// <summary>
        /// To read configuration using a .cyacd/.hex file
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="imgIndex">Only for .hex</param>
        public CyConfigGuiInf(string path, UInt32 imgIndex)
        {
            UInt32 siliconId = 0;
            String confTable = String.Empty;
            // Any extension other than .cyacd is read as a .hex image.
            if (CyFilePathManager.GetExtension(path) == ".cyacd")
            {
                // The try/finally clears the static reader state even when reading fails or a
                // CCG1/CCG2 image is rejected.
                try
                {
                    siliconId = CyacdReadWrite.Initialize(path);
                    CyDeviceFamily deviceFamily = CyAppListXmlInf.GetFamilyFromSiliconId(siliconId);
                    if (deviceFamily.key == "ccg_1" || deviceFamily.key == "ccg_2")
                        throw new SyriRelExceptionToBePopedUp(Resources.ReadFromCcg1_2_Cyacd);
                    CyacdReadWrite.ReadConfiguration(deviceFamily.key, out confTable);
                }
                finally
                {
                    CyacdReadWrite.Clear();
                }
            }
            else
            {
                try
                {
                    siliconId = CyHexFileHandler.Initialize(path);
                    CyDeviceFamily deviceFamily = CyAppListXmlInf.GetFamilyFromSiliconId(siliconId);
                    CyHexFileHandler.ReadConfiguration(imgIndex, deviceFamily.GetFlashSize(), deviceFamily.GetRowSize(),
                        deviceFamily.key, out confTable);
                }
                finally
                {
                    CyHexFileHandler.Clear();
                }
            }
            LoadFromTable(siliconId, confTable);
        }

        /// <summary>
        /// To read configuration using .cyacd/.xml
        /// </summary>
        /// <param name="path">Path of .cyacd/.xml file</param>
        public CyConfigGuiInf(string path)
        {
            UInt32 siliconId = 0;
            String confTable = String.Empty;
            // For any other extension no field is set and configNodes stays null.
            if (CyFilePathManager.GetExtension(path) == ".xml")
            {
                _dataBase = CyConfigDataBase.ReadFromFile(path, false, false);
                _application = CyAppListXmlInf.GetAppUsingFamilyName(_dataBase.deviceInfo.family, _dataBase.tableInfo.subType);
                LoadGuiXml();
                CopyFromDataXml(_dataBase);
            }
            else if (CyFilePathManager.GetExtension(path) == ".cyacd")
            {
                siliconId = CyacdReadWrite.ReadCyacdFile(path, out confTable);
                LoadFromTable(siliconId, confTable);
            }
        }

		/// <summary>
		/// Converts a raw config table into a database, then uses the silicon ID's family and the
		/// table's sub type to pick the application and its GUI schema.
		/// </summary>
		private void LoadFromTable(uint sid, string confTable)
		{
			CyDeviceFamily deviceFamily = CyAppListXmlInf.GetFamilyFromSiliconId(sid);
			_config = CyConfigTable.CreateFromTable(confTable, deviceFamily.key);
			_dataBase = _config.ConvertToDataBase();
			_dataBase.deviceInfo = new CyDeviceInfoDb();
			_dataBase.deviceInfo.family = deviceFamily.name;
			_application = CyAppListXmlInf.GetAppUsingFamilyName(_dataBase.deviceInfo.family, _dataBase.tableInfo.subType);
			// Must run before GetPartNumber, which needs the loaded _sidArray and the dev_param
			// node, and before CopyFromDataXml, which needs the nodes.
			LoadGuiXml();
			_dataBase.deviceInfo.deviceType = _application.name.ToUpper();
			_dataBase.deviceInfo.partNumber = GetPartNumber(sid);
			CopyFromDataXml(_dataBase);        //fill in data information in the GUI
		}

		private void LoadGuiXml()
		{
			// Reads the GUI schema and keeps only nodes whose displayable is not "0"; nodes left
			// out cannot be found by Node later.
			CyConfigGUIXml xmlInf = new CyConfigGUIXml(_application.key == "billboard", _application.guiXmlPath);
			this.configNodes = new List<CyConfigNode>();
			this.name = xmlInf.name;
			_sidArray = xmlInf._sidArray;
			_sRevArray = xmlInf._sRevArray;
			_checkSumArray = xmlInf._checkSumArray;

			//this will fill the nodes and parameters
			foreach (CyConfigNodeXml node in xmlInf.configNodes)
				if (node.displayable != "0") //0 for the non displayable node
					this.configNodes.Add(CyConfigNode.CreateNew(node));
			// Port node 1 gets index 1; other top-level nodes keep their default index.
			if (Node("port_node_1") != null) Node("port_node_1")._index = 1; //index number to port node is saved here.
			// Parents are set after all nodes exist so ParentGui and CurrentVersionSupports can
			// resolve through the chain.
			SetParents();
		}

		/// <summary>
		/// The drop-down selection of part_num indexes all three arrays, so they must list parts in
		/// the same order as the drop-down options.
		/// </summary>
		private void GetPartInfo(out uint sid, out uint srev, out uint checkSum)
		{
			uint selected = (this.Node("dev_param").Parameter("part_num") as CyDropParameter).Selected;
			sid = _sidArray[selected];
			srev = _sRevArray[selected];
			checkSum = _checkSumArray[selected];
		}

		/// <summary>
		/// Finds the first part whose silicon ID matches sid in the upper 16 bits. For example sid
		/// 0x12345678 matches an entry 0x1234ABCD, since both give 0x12340000 after masking.
		/// </summary>
		private string GetPartNumber(uint sid)
		{
			int toBeShown = 0;
			foreach (UInt32 entry in _sidArray)
			{
				if ((entry & 0xFFFF0000) == (sid & 0xFFFF0000))
					break;
				toBeShown++;
			}
			// With no match, an error popup is shown and the first part number is returned.
			if (toBeShown >= _sidArray.Length)
			{
				SyriRelMessageHandler.PopUpMessage(Resources.InvalidSiliconId, CyPopupMessageType.ERROR);
				toBeShown = 0;
			}
			return (this.Node("dev_param").Parameter("part_num") as CyDropParameter).options[toBeShown];
		}

		public CyWAppType GetApplicationObject()
		{
			return new CyWAppType(_application);
		}

		/// <summary>
		/// Linear search over top-level nodes only; returns the first match or null.
		/// </summary>
		public CyConfigNode Node(string keyWord)
		{
			foreach (CyConfigNode node in configNodes)
				if (node.key == keyWord)
					return node;
			return null;
		}

		/// <summary>
		/// Only top-level nodes get the owning GUI; their parent node is null, and SetParentNode
		/// passes each node down to its sub nodes and parameters.
		/// </summary>
		private void SetParents()
		{
			foreach (CyConfigNode node in configNodes)
			{
				node.SetParentGui(this);
				node.SetParentNode(null);
			}
		}

		/// <summary>
		/// Sets the call back function in each node. This will enable invoking refresh call from nodes.
		/// </summary>
		public void SetRefreshCallback(delRefreshNodeTree refreshCb, delSelectTreeNode reselectCb)
		{
			// Only top-level nodes hold the callbacks; deeper nodes reach them by bubbling up
			// through RefreshNodeTree and ReselectNode.
			foreach (CyConfigNode node in configNodes)
				node.SetRefreshCallBack(refreshCb, reselectCb);
		}

		/// <summary>
		/// activePortId starts at -1 and goes up at each port node, so the first port reads as 0
		/// and later nodes read that port's data. Only nodes with displayable "2" read data, but
		/// every port node counts.
		/// </summary>
		private void CopyFromDataXml(CyConfigDataBase dataBase)
		{
			dataBase.activePortId = -1;
			foreach (CyConfigNode node in configNodes)
			{
				if (node.key.Contains("port_node"))
					dataBase.activePortId++;
				if (node.displayable == "2")
					node.ReadFromDataXml(dataBase);
			}
		}
		/// <summary>
		/// Unlike CopyFromDataXml, only displayable "2" nodes count as ports. Each one grows
		/// portTable by one entry, so after port nodes 0 and 1 the table has length 2, before the
		/// node writes into it.
		/// </summary>
		private void CreateDataXml(ref CyConfigDataBase dataBase)
		{
			dataBase.activePortId = -1;
			foreach (CyConfigNode node in configNodes)
			{
				if (node.displayable != "2")
					continue;
				if (node.key.Contains("port_node"))
				{
					dataBase.activePortId++;
					Array.Resize(ref dataBase.portTable, dataBase.activePortId + 1);
					dataBase.portTable[dataBase.activePortId] = new CyPortTableDb();
				}
				node.WriteToDataXml(ref dataBase);
			}
		}

		/// <summary>
		/// This function should be called by Save to file.
		/// Along with that it also fills the minor number value in table info.
		/// </summary>
		public void SaveToInternalObject()
		{
			// Builds a fresh database from the node tree; SaveToFiles and SaveToFwFiles read this
			// _dataBase, so this call comes first.
			_dataBase = new CyConfigDataBase(0);
			CreateDataXml(ref _dataBase);
			_dataBase.deviceInfo.deviceType = _application.name.ToUpper();
			_dataBase.deviceInfo.family = _application.GetFamilyName();
			_dataBase.tableInfo.subType = _application.subType;
			int mjVer = _dataBase.tableInfo.majorVersion;
			// Minor and patch versions are looked up by the major version the nodes wrote.
			_dataBase.tableInfo.minorVersion = CyUtility.latestMinVersion[mjVer];
			_dataBase.tableInfo.patchVersion = CyUtility.latestPatchNumber[mjVer];
			// After CreateDataXml, siliconId holds an index into _sidArray; it is replaced by the
			// upper 16 bits of that entry, e.g. 0x11AA2233 gives 0x11AA.
			_dataBase.deviceInfo.siliconId = (UInt16)((_sidArray[_dataBase.deviceInfo.siliconId] >> 16) & 0xFFFF);
		}

		/// <summary>
		/// This will save the xml file, config table (if application is CCG).  And gererate cyacd file.
		/// </summary>
		/// <param name="path">The path to save xml</param>
		public void SaveToFiles(string path)
		{
			//save the xml file
			_dataBase.SaveToXml(path);

			// Rebuilds the config table from the database just saved as XML, then writes the
			// .cyacd and, for CCG applications, the C file, all using the same path.
			_config = CyConfigTable.CreateNew(_dataBase.tableInfo.majorVersion, _application);
			_config.SaveFromDataBase(_dataBase);
			uint sid, srev, checkSum;
			// Silicon ID, revision and checksum come from the selected part number.
			GetPartInfo(out sid, out srev, out checkSum);
			_config.SaveToCyacdFile(path, sid, srev, checkSum, _application);
			_config.SaveToCFileIfCcg(path, _application);
		}

		/// <summary>
		/// Saves configuration in field update format
		/// </summary>
		/// <param name="path">Full file path</param>
		public void SaveToFwFiles(string path)
		{
			// Billboard configurations cannot be written in field update format.
			if (_application.key == "billboard")
				throw new SyriRelExceptionToBePopedUp(Resources.SaveToFwForBillboard);
			UInt32 sid, srev, checkSum;
			GetPartInfo(out sid, out srev, out checkSum);
			// A .hex path updates the image in place; any other extension is treated as a .cyacd.
			if (CyFilePathManager.GetExtension(path) == ".hex")
			{
				try
				{
					UInt32 siliconId = CyHexFileHandler.Initialize(path);
					// A different silicon ID is allowed only if the user confirms; answering No
					// aborts before the image is modified, and the finally block still clears the
					// handler state.
					if (sid != siliconId && SyriRelMessageHandler.PopUpMessage(Resources.SaveToFwDiffSiliconId, CyPopupMessageType.CONFIRM) == PopupResultNo)
						throw new SyriRelExceptionOperationCancelled();
					string configTable;
					CyDeviceFamily deviceFamily = CyAppListXmlInf.GetFamilyFromSiliconId(sid);
					// Reads the existing table from image index 0, using the selected part's
					// family for flash and row sizes.
					CyHexFileHandler.ReadConfiguration(0, deviceFamily.GetFlashSize(), deviceFamily.GetRowSize(),
						deviceFamily.key, out configTable);
					CyTableInfoDb inputTableInfo = new CyTableInfoDb();
					// Characters 8 to 11 of the existing table string are read as a little-endian
					// value; only its major version is compared with the one being saved.
					inputTableInfo.Version = (UInt16)CyUtility.ConvertFromLittleString(configTable.Substring(8, 4));
					if (_dataBase.tableInfo.majorVersion != inputTableInfo.majorVersion)
						throw new SyriRelExceptionToBePopedUp(Resources.SaveToFwDiffVersion);
					_config = CyConfigTable.CreateNew(_dataBase.tableInfo.majorVersion, _application);
					_config.SaveFromDataBase(_dataBase);
					// The new table bytes are patched into the loaded image, and the image is then
					// written back to the same path.
					CyHexFileHandler.UpdateHexFile(_config.GetAsByteArray(), deviceFamily.GetFlashSize(),
						deviceFamily.GetRowSize(), deviceFamily.key);
					CyHexFileHandler.GenerateHexFile(path);
				}
				finally
				{
					CyHexFileHandler.Clear();
				}
			}
			else
			{
				try
				{
					UInt32 siliconId = CyacdReadWrite.Initialize(path);
					if (sid != siliconId && SyriRelMessageHandler.PopUpMessage(Resources.SaveToFwDiffSiliconId, CyPopupMessageType.CONFIRM) == PopupResultNo)
						throw new SyriRelExceptionOperationCancelled();
					string configTable;
					// The cyacd branch uses the same silicon ID confirmation and major version
					// check as the hex branch.
					CyacdReadWrite.ReadConfiguration(CyAppListXmlInf.GetFamilyFromSiliconId(sid).key, out configTable);
					CyTableInfoDb inputTableInfo = new CyTableInfoDb();
					inputTableInfo.Version = (UInt16)CyUtility.ConvertFromLittleString(configTable.Substring(8, 4));
					if (_dataBase.tableInfo.majorVersion != inputTableInfo.majorVersion)
						throw new SyriRelExceptionToBePopedUp(Resources.SaveToFwDiffVersion);
					_config = CyConfigTable.CreateNew(_dataBase.tableInfo.majorVersion, _application);
					_config.SaveFromDataBase(_dataBase);
					// Writes the table into the cyacd file at the given path using the selected
					// part's data.
					_config.SaveToCyacdFwFile(path, sid, srev, checkSum, _application);
				}
				finally
				{
					CyacdReadWrite.Clear();
				}
			}
		}

		/// <summary>
		/// Sets the VID on every top-level node whose key contains "port_node_". The disc_ident
		/// path must exist or a NullReferenceException escapes; the other two targets are optional.
		/// </summary>
		public void SaveVid(string vid)
		{
			foreach (CyConfigNode portNode in configNodes)
				if (portNode.key.Contains("port_node_"))
				{
					(portNode.Node("disc_ident").Node("dev_ids").Parameter("usb_vend_id") as CyTextParameter).Text = vid;
					try //if there is no such provision in the target application, exception is thrown
					{
						(portNode.Node("scedb_config").Parameter("vid") as CyTextParameter).Text = vid;
					}
					catch (NullReferenceException)
					{ }
					try //if there is no such provision in the target application, exception is thrown
					{
						(portNode.Node("bb_param").Node("bb_settings").Parameter("vid") as CyTextParameter).Text = vid;
					}
					catch (NullReferenceException)
					{ }
				}
		}

		/// <summary>
		/// Matches nodes whose key contains "port_node_" followed by portId. The dev_ids target is
		/// required, as in SaveVid, and the other two are optional.
		/// </summary>
		public void SavePid(string pid, int portId)
		{
			foreach (CyConfigNode portNode in configNodes)
				if (portNode.key.Contains("port_node_" + portId))
				{
					(portNode.Node("disc_ident").Node("dev_ids").Parameter("usb_prod_id") as CyTextParameter).Text = pid;
					try //if there is no such provision in the target application, exception is thrown
					{
						(portNode.Node("scedb_config").Parameter("pid") as CyTextParameter).Text = pid;
					}
					catch (NullReferenceException)
					{ }
					try //if there is no such provision in the target application, exception is thrown
					{
						(portNode.Node("bb_param").Node("bb_settings").Parameter("pid") as CyTextParameter).Text = pid;
					}
					catch (NullReferenceException)
					{ }
				}
		}

		/// <summary>
		/// Compares a VID read from outside with the one held in dev_param, formatting both as four
		/// hex digits in the prompt.
		/// </summary>
		public void CheckVid(uint vid)
		{
			uint selVid = Node("dev_param").TextParam("usb_vend_id").Value;
			// The value is saved only when the popup returns the No result; any other answer
			// leaves the stored VID as it is.
			if (vid != selVid && SyriRelMessageHandler.PopUpMessage(String.Format(Resources.InconsistentVidValues, selVid.ToString("X4"), vid.ToString("X4")), CyPopupMessageType.CONFIRM) == PopupResultNo)
				Node("dev_param").TextParam("usb_vend_id").Save(vid);
		}

		/// <summary>
		/// The PID is compared with the active port's PID in the given database.
		/// </summary>
		public void CheckPid(UInt32 pid, CyConfigDataBase data)
		{
			UInt16 selPid = data.ActivePort().GetPid();
			if (pid != selPid && SyriRelMessageHandler.PopUpMessage(String.Format(Resources.InconsistentPidValues, selPid.ToString("X4"), pid.ToString("X4")), CyPopupMessageType.CONFIRM) == PopupResultNo)
			{
				// Prefers the port node named after data.activePortId; if that node or its
				// port_info path is missing, the PID goes to dev_param instead.
				try //if there is no port node, exception is thrown
				{
					string portNodeKey = "port_node_" + data.activePortId;
					Node(portNodeKey).Node("port_info").TextParam("prod_id").Save(pid);
				}
				catch (NullReferenceException)
				{
					Node("dev_param").TextParam("usb_prod_id").Save(pid);
				}
			}
		}

		/// <summary>
		/// Returns top-level nodes whose key starts with "port_node", in tree order.
		/// </summary>
		public List<CyConfigNode> GetPortList()
		{
			List<CyConfigNode> ports = new List<CyConfigNode>();
			foreach (CyConfigNode node in configNodes)
			{
				if (node.key.StartsWith("port_node"))
					ports.Add(node);
			}
			return ports;
		}
	}

	/// <summary>
	/// Fields shared by nodes and parameters: schema identity, display state, supported schema
	/// versions and the link to the parent node or GUI.
	/// </summary>
	[Serializable]
	public class CyConfigGuiBase
	{
		public string name;
		public string key;
		public string spec;
		/// <summary>
		/// Compared with "0" (left out of the tree) and "2" (read from and written to the data
		/// XML).
		/// </summary>
		public string displayable;
		public string tag;
		byte[] suppVer;
		public CyConfigNode parentNode;

		/// <summary>
		/// Not serialized, so a serialized copy of a node lacks it and ParentGui must go through
		/// parentNode.
		/// </summary>
		[NonSerialized]
		protected CyConfigGuiInf _parentGui;
		public CyConfigGuiInf ParentGui
		{
			get
			{
				// Only top-level nodes hold the GUI directly; others walk up the parent chain,
				// which must have been set by SetParentNode.
				if (_parentGui == null)
					return parentNode.ParentGui;
				return _parentGui;
			}
		}
		/// <summary>
		/// To set supported versions of this node
		/// </summary>
		public string SuppVer
		{
			// Parses a comma-separated list such as "1,3" into bytes {1, 3}; null gives an empty
			// list. Convert.ToByte throws on text that is not a number from 0 to 255.
			set
			{
				string[] verStr;
				if (value != null)
					verStr = value.Split(',');
				else
					verStr = new string[0];
				suppVer = new byte[verStr.Length];
				int index = 0;
				foreach (string verText in verStr)
				{
					suppVer[index] = Convert.ToByte(verText.Trim(','));
					index++;
				}
			}
		}
		/// <summary>
		/// Whether this node is available in current version of schema
		/// </summary>
		public bool CurrentVersionSupports()
		{
			bool ret = false;
			// An empty list counts as supported; otherwise the owning GUI's selectedVer must
			// appear in the list.
			if (suppVer.Length == 0)
				ret = true;//if nothing is set, that means its supported by all versions
			else
			{
				byte selectedVer = ParentGui.selectedVer;
				foreach (byte ver in suppVer)
					if (ver == selectedVer)
					{
						ret = true;
						break;
					}
			}
			return ret;
		}
	}

	[Serializable]
	public class CyConfigNode : CyConfigGuiBase
	{
		[NonSerialized]
		private delRefreshNodeTree _refreshCb;
		[NonSerialized]
		private delSelectTreeNode _reselectCb;

		#region data for port node
		/// <summary>
		/// Position of a port node or a dynamically added sub node; set by LoadGuiXml,
		/// AddNodeDynamically and RefreshSubNodesName.
		/// </summary>
		public int _index;
		#endregion
		public List<CyConfigNode> subNodes;
		public List<CyConfigParameter> parameters;
		public UInt32 level;

		/// <summary>
		/// This is the constructor which selects appropriate node object and calls its constructor.
		/// Its input would be all the nodes, in the first level directly under the configuration node(
		/// but within DeviceParameter and PortParameters.
		/// </summary>
		public static CyConfigNode CreateNew(CyConfigNodeXml input)
		{
			// Resizable schema types are checked before the key switch, so they get resizable
			// nodes whatever their key; unknown keys get a plain CyConfigNode.
			if (input is CyResizableNode1Xml)
				return CyResizableNode1.CreateNew((CyResizableNode1Xml)input);
			else if (input is CyResizableNode2Xml)
				return CyResizableNode2.CreateNew((CyResizableNode2Xml)input);
			switch (input.key)
			{
				case "dev_param":
					return new CyDeviceParam(input);
				case "port_info":
					return new CyPortInfo(input);
				case "disc_ident":
					return new CyDiscoverIdentity(input);
				case "dev_ids":
					return new CyDeviceId(input);
				case "cable_vdo":
					return new CyCableVdo(input);
				case "ama_vdo":
					return new CyAmaVdo(input);
				case "emca_param":
					return new CyEmcaNode(input);
				case "scedb_config":
					return new CyScedbConfig(input);
				case "peak_cur1":
				case "peak_cur2":
				case "peak_cur3":
					return new CyPeakCurrent(input);
				case "ccgx_settings":
					return new CyCcgxSetting(input);
				case "bb_settings":
					return new CyBBSettings(input);
				case "dp_mode_param":
					return new CyDpModeNode(input);
				case "ovp":
					return new CyOvpNode(input);
				case "ocp":
					return new CyOcpNode(input);
				case "uvp":
					return new CyUvpNode(input);
				case "scp":
					return new CyScpNode(input);
				case "otp":
					return new CyOtpNode(input);
				case "vcon_ocp":
					return new CyVconnOcpNode(input);
				case "user_param":
					return new CyUserParamNode(input);
				case "source_pdo":
				case "sink_pdo":
					return new CyPdoNode(input);
				case "alt_mode":
					return new CyAlternateModeNode(input);
				case "legacy_src_set":
					return new CyLegacySourceSetting(input);
				case "legacy_snk_set":
					return new CyLegacySinkSetting(input);
				case "power_settings":
					return new CyPowerSettings(input);
				case "bat_chrg_settings":
					return new CyBatteryChrg(input);
				case "flash_param":
					return new CyFlashingParam(input);
				case "bb_param_ext":
					return new CyExtBbSettings(input);
				case "alt_mode_ext":
					return new CyExtAlternateModeNode(input);
				case "type_a_config":
					return new CyTypeANode(input);
				case "gpio_config":
					return new CyBbGpioConfiguration(input);
				default:
					return new CyConfigNode(input);
			}
		}

		public CyConfigNode()
		{
			subNodes = new List<CyConfigNode>();
			parameters = new List<CyConfigParameter>();
		}

		/// <summary>
		/// Copies schema fields and builds sub nodes and parameters recursively through the
		/// CreateNew factories, skipping items with displayable "0".
		/// </summary>
		public CyConfigNode(CyConfigNodeXml input)
			: this()
		{
            name = input.name;
            key = input.key;
			SuppVer = input.suppVer;
			tag = input.tag;
			spec = input.spec;
			displayable = input.displayable;
			level = input.level;
			foreach (CyConfigNodeXml subNodeInput in input.subNodes)
				if (subNodeInput.displayable != "0") //if 0, that means it is not available in this particular schema. 
				{
					// A sub node tagged ",2," becomes the template for dynamic sub nodes instead
					// of a real sub node. The cast gives null unless this is a CyResizableNode1.
					if (subNodeInput.tag.Contains(",2,")) //resizable sub node
						(this as CyResizableNode1).defaultNode = CreateNew(subNodeInput);
					else
						subNodes.Add(CreateNew(subNodeInput));
				}
			foreach (CyConfigParameterXml paramInput in input.parameters)
				if (paramInput.displayable != "0") //if 0, that means it is not available in this particular schema. 
				{
                    // This runs inside the base constructor, before the CyResizableNode2
                    // constructor body, so AddDefaultParam creates defaultParam itself.
                    if (paramInput.tag.Contains(",2,")) //resizable, not custom parameters will have "2"
						(this as CyResizableNode2).AddDefaultParam(CyConfigParameter.CreateNew(paramInput));
					else
						parameters.Add(CyConfigParameter.CreateNew(paramInput));
				}
		}

		/// <summary>
		/// The base version only recurses; subclasses add their own fields to the read.
		/// </summary>
		public virtual void ReadFromDataXml(CyConfigDataBase dataBase)
		{
			foreach (CyConfigNode node in subNodes)
				node.ReadFromDataXml(dataBase);
		}

		/// <summary>
		/// Only sub nodes with displayable "2" are written, matching the filter at the top level.
		/// </summary>
		public virtual void WriteToDataXml(ref CyConfigDataBase dataBase)
		{
			foreach (CyConfigNode node in subNodes)
				if (node.displayable == "2")
					node.WriteToDataXml(ref dataBase);
		}

		public virtual void SetSaveCallBack()
		{
			foreach (CyConfigNode subNode in subNodes)
				subNode.SetSaveCallBack();
		}

		public virtual bool AddingNodeSupported()
		{
			return false;
		}

		public virtual bool IsRemovableNode()
		{
			return false;
		}

		public CyConfigNode Node(string keyWord)
		{
			foreach (CyConfigNode node in subNodes)
				if (node.key == keyWord)
					return node;
			return null;
		}
		/// <summary>
		/// Returns the first parameter with the key, or null. The typed lookups below also return
		/// null when the key matches but the type differs.
		/// </summary>
		public CyConfigParameter Parameter(string keyWord)
		{
			if (parameters != null)
				foreach (CyConfigParameter parameter in parameters)
					if (parameter.key == keyWord)
						return parameter;
			return null;
		}
		public CyTextParameter TextParam(string keyWord)
		{
			if (parameters != null)
				foreach (CyConfigParameter parameter in parameters)
					if (parameter is CyTextParameter && parameter.key == keyWord)
						return (CyTextParameter)parameter;
			return null;
		}
		public CyDropParameter DropParam(string keyWord)
		{
			if (parameters != null)
				foreach (CyConfigParameter parameter in parameters)
					if (parameter is CyDropParameter && parameter.key == keyWord)
						return (CyDropParameter)parameter;
			return null;
		}
		public CyCheckParameter CheckParam(string keyWord)
		{
			if (parameters != null)
				foreach (CyConfigParameter parameter in parameters)
					if (parameter is CyCheckParameter && parameter.key == keyWord)
						return (CyCheckParameter)parameter;
			return null;
		}

		/// <summary>
		/// Sets this node's parent, then passes this node down as parent to every sub node and
		/// parameter, so one call on a top-level node links the whole subtree.
		/// </summary>
		public void SetParentNode(CyConfigNode parent)
		{
			this.parentNode = parent;
			if (subNodes != null)
			{
				foreach (CyConfigNode node in subNodes)
					node.SetParentNode(this);
				foreach (CyConfigParameter param in parameters)
					param.SetParentNode(this);
			}
		}
		public void SetParentGui(CyConfigGuiInf parent)
		{
			this._parentGui = parent;
		}

		public void SetRefreshCallBack(delRefreshNodeTree refreshCb, delSelectTreeNode reSelectCb)
		{
			this._refreshCb = refreshCb;
			this._reselectCb = reSelectCb;
		}

		/// <summary>
		/// Non-grid parameters have ",3," in their tag and must be supported by the selected schema
		/// version; grid parameters are the rest with a non-null tag.
		/// </summary>
		public virtual List<CyConfigParameter> GetNonGridParameterList()
		{
			List<CyConfigParameter> nonGridParams = new List<CyConfigParameter>();
			if (parameters != null)
			{
				foreach (CyConfigParameter param in parameters)
					if (param.tag != null && param.tag.Contains(",3,") && param.CurrentVersionSupports())
						nonGridParams.Add(param);
			}
			return nonGridParams;
		}
		public virtual List<CyConfigParameter> GetGridParameterList()
		{
			List<CyConfigParameter> gridParams = new List<CyConfigParameter>();
			if (parameters != null)
			{
				foreach (CyConfigParameter param in parameters)
					if (param.tag != null && !param.tag.Contains(",3,") && param.CurrentVersionSupports())
						gridParams.Add(param);
			}
			return gridParams;
		}

		/// <summary>
		/// This function is supposed to be called from parameters, using this call back, tree can be refreshed from within 
		/// the parameters
		/// </summary>
		public void RefreshNodeTree(List<String> refreshList)
		{
			// Adds its own name and bubbles up to the first node holding a callback, normally a
			// top-level node. The list then runs from this node upward, child first; a null list
			// only triggers the refresh.
			if (refreshList != null)
				refreshList.Add(name);
			if (_refreshCb != null) _refreshCb(refreshList);
			else if (parentNode != null) parentNode.RefreshNodeTree(refreshList);
			else return;
		}
		/// <summary>
		/// This function is supposed to be called from parameters, using this call back, tree can be refreshed from within 
		/// the parameters
		/// </summary>
		public void ReselectNode(List<String> selectList)
		{
			if (selectList != null)
				selectList.Add(name);
			// Same bubbling as RefreshNodeTree, using the reselect callback.
			if (_reselectCb != null) _reselectCb(selectList);
			else if (parentNode != null) parentNode.ReselectNode(selectList);
			else return;
		}

		/// <summary>
		/// Collects names from this node up to the root, child first; the list passed in is changed
		/// and returned.
		/// </summary>
		public List<string> GetHierarchy(List<string> inputList)
		{
			inputList.Add(name);
			if (parentNode != null)
				return parentNode.GetHierarchy(inputList);
			else
				return inputList;
		}

		/// <summary>
		/// Bits are numbered from the most significant, bit 0 being 0x80000000.
		/// ExtractBit(0xA0000000, 0, 3) flips to bits 28..31, masks 0xF0000000 and shifts right 28,
		/// giving 0xA. With start greater than end the mask is empty and 0 is returned.
		/// </summary>
		protected static UInt32 ExtractBit(UInt32 val, int start, int end)
		{
			start = 31 - start;
			end = 31 - end;
			UInt32 mask = 0;
			for (int i = end; i <= start; i++)
				mask |= (1U << i);
			return (val & mask) >> end;
		} 
	}

	/// <summary>
	/// Node whose sub nodes are copies of defaultNode, added and removed at run time up to
	/// maxSubNode.
	/// </summary>
	[Serializable]
	public class CyResizableNode1 : CyConfigNode
	{
		public CyConfigNode defaultNode;

		public UInt32 maxSubNode;		
		
		public CyResizableNode1(CyResizableNode1Xml input)
			: base(input)
		{			
			maxSubNode = input.maxSubNode;
		}

		public static CyResizableNode1 CreateNew(CyResizableNode1Xml input)
		{
			switch (input.key)
			{
				case "alt_modes":
					return new CyAlternateModes(input);
				case "source_pdos":
				case "sink_pdos":
					return new CyPdoParentNode(input);
				case "svid_config":
					return new CySvidConfig(input);
				case "alt_modes_ext":
					return new CyExtAlternateModes(input);
				default:
					return new CyResizableNode1(input);
			}
		}

		/// <summary>
		/// Clones the template, names it with its index (the third node gets the template name plus
		/// " 2"), links it to this node and marks it displayable "2" so it is written. A button
		/// click also refreshes the tree and selects the new node.
		/// </summary>
		public virtual void AddNodeDynamically(bool btnClick = false)
		{
			subNodes.Add(CyUtility.Clone<CyConfigNode>(this.defaultNode));
			int index = subNodes.Count - 1;
			subNodes[index].name += " " + index.ToString();
			subNodes[index]._index = index;
			subNodes[index].SetParentNode(this);
			subNodes[index].SetSaveCallBack();
			subNodes[index].displayable = "2";
			if (btnClick)
			{
				RefreshNodeTree(null); //after adding dynamically, there should be a refresh automatically
				subNodes[index].ReselectNode(new List<string>());
			}
		}
		/// <summary>
		/// This dynamically resets the sub node names
		/// </summary>
		protected void RefreshSubNodesName()
		{
			int i = 0;
			foreach (CyConfigNode node in subNodes)
			{
				node.name = defaultNode.name + " " + i.ToString();
				node._index = i;
				i++;
			}
		}

		public virtual void RemoveNodeDynamically(int index)
		{
			if (subNodes.Count < 0)
				throw new InvalidOperationException("Trying to remove non- removable parameter");
			// After removal the node that moved into the same index is selected; if the last node
			// was removed the previous one is selected, and if none are left this node is.
			subNodes.RemoveAt(index);
			RefreshSubNodesName();
			RefreshNodeTree(new List<string>());
			if (index < subNodes.Count)
				subNodes[index].ReselectNode(new List<string>());
			else if (subNodes.Count == 0)
				ReselectNode(new List<string>());
			else
				subNodes[index - 1].ReselectNode(new List<string>());
		}

		/// <summary>
		/// Adding stops once the sub node count reaches maxSubNode.
		/// </summary>
		public override bool AddingNodeSupported()
		{
			return subNodes.Count < maxSubNode;
		}

		public override void SetSaveCallBack()
		{
			// The template is included so it has its save callbacks as well as the real sub nodes.
			defaultNode.SetSaveCallBack();
			base.SetSaveCallBack();
		}
	}

	/// <summary>
	/// Node whose parameters repeat in sets shaped like defaultParam, stored in remParams, up to
	/// maxSubParam sets.
	/// </summary>
	[Serializable]
	public class CyResizableNode2 : CyConfigNode
	{
		public List<CyConfigParameter> defaultParam;
		public List<CyConfigParameter> remParams;

		public UInt32 maxSubParam;
		public CyResizableNode2(CyResizableNode2Xml input)
			: base(input)
		{
			this.remParams = new List<CyConfigParameter>();
			this.maxSubParam = input.maxSubParam;
		}
		public static CyResizableNode2 CreateNew(CyResizableNode2Xml input)
		{
			switch (input.key)
			{
				case "svid_node":
					return new CySvidNode(input);
				case "afc_src_caps":
					return new CyAfcSourceCaps(input);
				default:
					return new CyResizableNode2(input);
			}
		}

		public void AddDefaultParam(CyConfigParameter param)
		{
			if (defaultParam == null) defaultParam = new List<CyConfigParameter>();
			defaultParam.Add(param);
		}

		/// <summary>
		/// Index 0 enables adding and index 1 enables removing. Sets are counted by integer
		/// division: with 2 default parameters and 6 in remParams there are 3 sets, so removing is
		/// enabled, and adding is enabled if 3 is below maxSubParam.
		/// </summary>
		public virtual bool[] GetButtonState()
		{
			bool[] ret = new bool[2];
			int numParams = remParams.Count / defaultParam.Count; //No of set of params
			if (numParams > 0) //allow removal of params only if there is atleast 1 param
				ret[1] = true;
			if (numParams < maxSubParam) //in case of vendor info, there is a limit
				ret[0] = true;
			return ret;
		}

		/// <summary>
		/// Shows the repeated parameters in remParams instead of parameters, without the schema
		/// version check the base version applies.
		/// </summary>
		public override List<CyConfigParameter> GetGridParameterList()
		{
			List<CyConfigParameter> gridParams = new List<CyConfigParameter>();
			if (remParams != null)
			{
				foreach (CyConfigParameter param in remParams)
					if (param.tag != null && !param.tag.Contains(",3,"))
						gridParams.Add(param);
			}
			return gridParams;
		}

		/// <param name="btnClick"></param>
		/// <param name="reSelect">For processes like loading,this function is not invoked</param>
		public virtual void AddParameterDynamically(bool btnClick = false, bool reSelect = true)
		{
			// Subclasses supply adding and removing; the base versions always throw.
			throw new Exception("This function should be override in child class");
		}

		public virtual void RemoveParameterDynamically(int index)
		{
			throw new Exception("This function should be override in child class");
		}
	}
}
