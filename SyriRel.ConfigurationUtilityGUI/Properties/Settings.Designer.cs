namespace SyriRel.ConfigurationUtilityGUI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Shows the library's verbose ("@") messages in the log.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool verbose {
            get {
                return ((bool)(this["verbose"]));
            }
            set {
                this["verbose"] = value;
            }
        }
        
        /// <summary>
        /// Allows more than one PDO of a kind in the save-time PDO check.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool allow_mult_pdos {
            get {
                return ((bool)(this["allow_mult_pdos"]));
            }
            set {
                this["allow_mult_pdos"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int c_template_index {
            get {
                return ((int)(this["c_template_index"]));
            }
            set {
                this["c_template_index"] = value;
            }
        }
        
        /// <summary>
        /// Re-enumeration delay after a firmware switch, in minutes.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public uint re_enum_delay {
            get {
                return ((uint)(this["re_enum_delay"]));
            }
            set {
                this["re_enum_delay"] = value;
            }
        }
        
        /// <summary>
        /// UFP reset timeout, in milliseconds.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public uint ufp_reset_delay {
            get {
                return ((uint)(this["ufp_reset_delay"]));
            }
            set {
                this["ufp_reset_delay"] = value;
            }
        }
        
        /// <summary>
        /// Comma-separated I2C slave addresses tried for HPI commands.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0x08,0x40")]
        public string hpi_slave_addr {
            get {
                return ((string)(this["hpi_slave_addr"]));
            }
            set {
                this["hpi_slave_addr"] = value;
            }
        }
        
        /// <summary>
        /// VID used for flashing when no project file is available.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4660")]
        public uint def_flash_vid {
            get {
                return ((uint)(this["def_flash_vid"]));
            }
            set {
                this["def_flash_vid"] = value;
            }
        }
        
        /// <summary>
        /// Index of the operating mode in the flashing mode drop-down.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public byte def_flash_mode {
            get {
                return ((byte)(this["def_flash_mode"]));
            }
            set {
                this["def_flash_mode"] = value;
            }
        }
    }
}
