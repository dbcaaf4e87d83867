/*
 * Six editor nodes move VBUS, VCONN and over-temperature protection settings between editor
 * parameters and the matching tables under the active port's powerProtection data. Each node's
 * constructor and SetSaveCallBack attach SetEnable to the enable parameter's save callback;
 * SetEnable switches the displayable flag of dependent parameters and then calls ReselectNode to
 * refresh the view. ReadFromDataXml copies a table into the parameters only when that table's
 * nodeExist flag is set, and WriteToDataXml copies the parameters back and sets both the table's
 * and the powerProtection group's nodeExist flags. Some nodes fetch fixed parameters by name;
 * others loop over their parameters and match keys, skipping any key they do not know.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    /// <summary>
    /// Editor node for VBUS over-voltage protection; the enable choice controls whether threshold,
    /// debounce and retry fields are shown.
    /// </summary>
    [Serializable]
    public class CyOvpNode : CyConfigNode
    {
        public CyOvpNode(CyConfigNodeXml input)
            : base(input)
        {
            // The save callback is hooked both here and in SetSaveCallBack, so it is also restored
            // when the base calls that method.
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        public override void SetSaveCallBack()
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        /// <summary>
        /// Shows the dependent fields (displayable "2") only when enable is 1, hides them ("1")
        /// otherwise, then reselects to refresh the view.
        /// </summary>
        private void SetEnable()
        {
            // Only index 1 counts as enabled here: index 0 hides the fields, and so does any other
            // index such as 2. The OCP node differs and shows its fields for any nonzero value.
            UInt32 value = DropParam("enable").Selected;
            // Parameters other than the three listed keys, including enable itself, keep their
            // displayable value untouched.
            foreach (CyConfigParameter param in parameters)
            {
                // Matching is by exact key, so a parameter whose key is spelled differently in the
                // node definition does not follow the enable choice.
                switch(param.key)
                {
                    case "thresh":
                    case "debounce_period":
                    case "retry_count":
                        param.displayable = (value == 1)?"2":"1";
                        break;
                }
            }
            // The refresh runs after the loop, so the view is rebuilt once with all three flags
            // already updated.
            ReselectNode(null);
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            // Returns early when the node is absent from the data, keeping the editor defaults.
            CyProtectionGenTableDb db = dataBase.ActivePort().powerProtection.vbusOvp;
            if (!db.nodeExist)
                return;

            // Enable is loaded with Save, the path the OTP node sets apart from a direct Selected
            // assignment. Loading can therefore refresh the dependent fields' visibility through
            // the enable callback.
            DropParam("enable").Save(db.Enable);
            // Threshold and debounce are copied as stored text with no parsing or range check, so
            // the editor shows whatever string the table holds.
            TextParam("thresh").Text = db.threshold;
            TextParam("debounce_period").Text = db.debounce;
            // retry_count may not exist in every node definition, so it is read and written only
            // when present.
            if(TextParam("retry_count") != null)
                TextParam("retry_count").Text = db.retry;
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // Unlike the read, the write has no presence check: it overwrites the table's fields
            // even when the table was absent, then marks it present below.
            CyProtectionGenTableDb db = dataBase.ActivePort().powerProtection.vbusOvp;
            // Enable is stored as the decimal text of the selected index, so index 1 becomes "1";
            // the read takes it back through db.Enable.
            db.enable = DropParam("enable").Selected.ToString();
            db.threshold = TextParam("thresh").Text;
            db.debounce = TextParam("debounce_period").Text;
            // The same presence test as the read lets node definitions without retry_count save
            // without failing, and leaves db.retry as it was.
            if (TextParam("retry_count") != null)
                db.retry = TextParam("retry_count").Text;

            // Writing marks both the protection group and this entry as present, so they are
            // emitted even if they were absent when read.
            dataBase.ActivePort().powerProtection.nodeExist = true;
            db.nodeExist = true;
        }
    }

    /// <summary>
    /// Editor node for VBUS over-current protection, with a type selector, a second
    /// threshold/debounce pair and sampling fields.
    /// </summary>
    [Serializable]
    public class CyOcpNode : CyConfigNode
    {
        public CyOcpNode(CyConfigNodeXml input)
            : base(input)
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        public override void SetSaveCallBack()
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        /// <summary>
        /// Unlike the voltage nodes, any nonzero enable value shows every other parameter, not only
        /// a fixed list.
        /// </summary>
        private void SetEnable()
        {
            // Here enabled means any nonzero index: with index 2 the fields stay shown, whereas
            // the OVP, UVP, SCP, VCONN OCP and OTP nodes would hide them.
            UInt32 value = DropParam("enable").Selected;
            foreach (CyConfigParameter param in parameters)
            {
                // Skipping enable keeps the selector itself visible, so it can be switched back on
                // after the other fields are hidden.
                if (param.key == "enable")
                    continue;

                param.displayable = (value != 0) ? "2" : "1";
            }
            ReselectNode(null);
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyOcpTableDb db = dataBase.ActivePort().powerProtection.vbusOcp;
            // Nothing is copied unless the OCP table was marked present; the loop then loads its
            // fields one key at a time.
            if (!db.nodeExist)
                return;

            // Parameters are matched by key, so keys missing from the node definition are simply
            // skipped.
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    // Each case casts to the parameter type it expects. A matching key defined
                    // with another parameter type gives a null cast that throws when used, so keys
                    // and types must agree with the node definition.
                    case "enable":
                        (param as CyDropParameter).Save(db.Enable);
                        break;
                    // OCP type is loaded through Save like enable, and is written back below as
                    // the selected index cast to a byte.
                    case "ocp_type":
                        (param as CyDropParameter).Save(db.m_type);
                        break;
                    case "thresh":
                        (param as CyTextParameter).Text = db.threshold;
                        break;
                    case "debounce_period":
                        (param as CyTextParameter).Text = db.debounce;
                        break;
                    // Off time is stored in units of 10, so a stored 5 is shown as 50; the write
                    // divides by 10 and drops the remainder, e.g. 55 is saved as 5.
                    case "off_time":
                        (param as CyTextParameter).Value = (UInt32)(db.Offtime * 10);
                        break;
                    case "retry_count":
                        (param as CyTextParameter).Text = db.retry;
                        break;
                    case "sample_period":
                        (param as CyTextParameter).Text = db.sample_period;
                        break;
                    case "thresh_2":
                        (param as CyTextParameter).Text = db.threshold2;
                        break;
                    case "debounce_period_2":
                        (param as CyTextParameter).Text = db.debounce2;
                        break;
                    case "sample_count":
                        (param as CyTextParameter).Text = db.sample_count;
                        break;
                }
            }
        }

        /// <summary>
        /// Only keys present in the node are written; fields of the table with no matching
        /// parameter keep their previous values.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            CyOcpTableDb db = dataBase.ActivePort().powerProtection.vbusOcp;
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "enable":
                        // Selected is 32-bit and the byte cast keeps only the low 8 bits, so an
                        // index of 256 would be stored as 0.
                        db.Enable = (byte)((param as CyDropParameter).Selected);
                        break;
                    case "ocp_type":
                        db.m_type = (byte)((param as CyDropParameter).Selected);
                        break;
                    case "thresh":
                        db.threshold = (param as CyTextParameter).Text;
                        break;
                    case "debounce_period":
                        db.debounce = (param as CyTextParameter).Text;
                        break;
                    case "off_time":
                        // The division truncates before the byte cast, so 2550 stores 255 while
                        // 2560 becomes 256 and wraps to 0.
                        db.Offtime = (byte)((param as CyTextParameter).Value/10);
                        break;
                    case "retry_count":
                        db.retry = (param as CyTextParameter).Text;
                        break;
                    case "sample_period":
                        db.sample_period = (param as CyTextParameter).Text;
                        break;
                    case "thresh_2":
                        db.threshold2 = (param as CyTextParameter).Text;
                        break;
                    case "debounce_period_2":
                        db.debounce2 = (param as CyTextParameter).Text;
                        break;
                    case "sample_count":
                        db.sample_count = (param as CyTextParameter).Text;
                        break;
                }
            }

            // Unlike the OTP node, the flags are set after the loop, so an exception while copying
            // leaves them as they were.
            dataBase.ActivePort().powerProtection.nodeExist = true;
            db.nodeExist = true;
        }
    }

    /// <summary>
    /// Editor node for VBUS under-voltage protection; enable 1 shows threshold, debounce, retry and
    /// timer period.
    /// </summary>
    [Serializable]
    public class CyUvpNode : CyConfigNode
    {
        public CyUvpNode(CyConfigNodeXml input)
            : base(input)
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        public override void SetSaveCallBack()
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        private void SetEnable()
        {
            // Same rule as OVP, where only index 1 shows the fields, with the timer period added
            // to the toggled set.
            UInt32 value = DropParam("enable").Selected;
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "thresh":
                    case "debounce_period":
                    case "retry_count":
                    case "timer_per":
                        param.displayable = (value == 1) ? "2" : "1";
                        break;
                }
            }
            ReselectNode(null);
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyUvpTableDb db = dataBase.ActivePort().powerProtection.vbusUvp;
            // An absent UVP table leaves all five parameters unchanged, timer_per included.
            if (!db.nodeExist)
                return;

            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "enable":
                        (param as CyDropParameter).Save(db.Enable);
                        break;
                    case "thresh":
                        (param as CyTextParameter).Text = db.threshold;
                        break;
                    case "debounce_period":
                        (param as CyTextParameter).Text = db.debounce;
                        break;
                    case "retry_count":
                        (param as CyTextParameter).Text = db.retry;
                        break;
                    case "timer_per":
                        (param as CyTextParameter).Text = db.timer_period;
                        break;
                }
            }
        }

        /// <summary>
        /// Enable is stored as the selected index in text form, while the OCP and OTP nodes store
        /// it as a byte.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            CyUvpTableDb db = dataBase.ActivePort().powerProtection.vbusUvp;
            // Keys outside the five listed cases are ignored, so extra parameters in the node
            // definition are not saved to this table.
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "enable":
                        db.enable = (param as CyDropParameter).Selected.ToString();
                        break;
                    case "thresh":
                        db.threshold = (param as CyTextParameter).Text;
                        break;
                    case "debounce_period":
                        db.debounce = (param as CyTextParameter).Text;
                        break;
                    case "retry_count":
                        db.retry = (param as CyTextParameter).Text;
                        break;
                    case "timer_per":
                        db.timer_period = (param as CyTextParameter).Text;
                        break;
                }
            }

            dataBase.ActivePort().powerProtection.nodeExist = true;
            db.nodeExist = true;
        }
    }

    /// <summary>
    /// Editor node for short-circuit protection; only enable, debounce and retry are transferred,
    /// although the enable callback also toggles a threshold field.
    /// </summary>
    [Serializable]
    public class CyScpNode : CyConfigNode
    {
        public CyScpNode(CyConfigNodeXml input)
            : base(input)
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        public override void SetSaveCallBack()
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        private void SetEnable()
        {
            UInt32 value = DropParam("enable").Selected;
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "thresh":
                    case "debounce_period":
                    case "retry_count":
                        param.displayable = (value == 1) ? "2" : "1";
                        break;
                }
            }
            ReselectNode(null);
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyProtectionGenTableDb db = dataBase.ActivePort().powerProtection.vbusScp;
            if (!db.nodeExist)
                return;

            DropParam("enable").Save(db.Enable);
            TextParam("debounce_period").Text = db.debounce;
            // As with debounce above, retry_count is read without the presence check the OVP node
            // uses, so both parameters must exist in the node definition for the read to succeed.
            TextParam("retry_count").Text = db.retry;
        }

        /// <summary>
        /// Debounce and retry parameters must exist in this node; their lookups are not checked for
        /// absence.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // Only enable, debounce and retry are written; db.threshold in the SCP table keeps
            // whatever it held.
            CyProtectionGenTableDb db = dataBase.ActivePort().powerProtection.vbusScp;
            // Enable is stored as the text of the selected index, matching OVP and UVP rather than
            // the byte form that OCP and OTP use.
            db.enable = DropParam("enable").Selected.ToString();
            db.debounce = TextParam("debounce_period").Text;
            db.retry = TextParam("retry_count").Text;

            dataBase.ActivePort().powerProtection.nodeExist = true;
            db.nodeExist = true;
        }
    }

    /// <summary>
    /// Editor node for VCONN over-current protection with only enable, threshold and debounce.
    /// </summary>
    [Serializable]
    public class CyVconnOcpNode : CyConfigNode
    {
        public CyVconnOcpNode(CyConfigNodeXml input)
            : base(input)
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        public override void SetSaveCallBack()
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        private void SetEnable()
        {
            // Only thresh and debounce depend on enable here; this node transfers no retry or
            // sampling fields.
            UInt32 value = DropParam("enable").Selected;
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "thresh":
                    case "debounce_period":
                        param.displayable = (value == 1) ? "2" : "1";
                        break;
                }
            }
            ReselectNode(null);
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyProtectionGenTableDb db = dataBase.ActivePort().powerProtection.vconnOcp;
                
            // Presence is checked on the VCONN table alone, independent of the VBUS entries in the
            // same powerProtection group.
            if (!db.nodeExist)
                return;
            
            DropParam("enable").Save(db.Enable);
            TextParam("thresh").Text = db.threshold;
            TextParam("debounce_period").Text = db.debounce;
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            CyProtectionGenTableDb db = dataBase.ActivePort().powerProtection.vconnOcp;
            db.enable = DropParam("enable").Selected.ToString();
            db.threshold = TextParam("thresh").Text;
            db.debounce = TextParam("debounce_period").Text;

            // Setting the group flag here means that saving only this node is enough to mark the
            // whole powerProtection group present.
            dataBase.ActivePort().powerProtection.nodeExist = true;
            db.nodeExist = true;
        }
    }

    /// <summary>
    /// Editor node for over-temperature protection; enable 1 shows all other parameters.
    /// </summary>
    [Serializable]
    public class CyOtpNode : CyConfigNode
    {
        public CyOtpNode(CyConfigNodeXml input)
            : base(input)
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        public override void SetSaveCallBack()
        {
            Parameter("enable")._saveCb = new delSaveCb(SetEnable);
        }

        private void SetEnable()
        {
            // Index 1 is the only enabled value; unlike OCP, a nonzero index such as 2 hides every
            // parameter except enable.
            UInt32 value = DropParam("enable").Selected;
            foreach (CyConfigParameter param in parameters)
            {
                if (param.key == "enable")
                    continue;

                param.displayable = (value == 1)?"2":"1";
            }
            ReselectNode(null);
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            CyOtpTableDb db = dataBase.ActivePort().powerProtection.otp;
            if (!db.nodeExist)
                return;

            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "enable":
                        (param as CyDropParameter).Save(db.Enable);
                        break;
                    // Thermistor type is set through Selected directly rather than Save, so the
                    // enable callback path is not involved.
                    case "type":
                        (param as CyDropParameter).Selected = db.ThermistorType;
                        break;
                    case "cutoff_volt":
                        (param as CyTextParameter).Text = db.cutoff_volt;
                        break;
                    case "restart_volt":
                        (param as CyTextParameter).Text = db.restart_volt;
                        break;
                    case "debounce_period":
                        (param as CyTextParameter).Text = db.debounce;
                        break;
                    case "poll_intrvl":
                        (param as CyTextParameter).Text = db.poll_interval;
                        break;
                    // Key spellings must match the node definition exactly: this node uses
                    // sampl_period and poll_intrvl where OCP uses sample_period, and an unmatched
                    // key is skipped without error.
                    case "sampl_period":
                        (param as CyTextParameter).Text = db.sample_period;
                        break;
                    case "sample_count":
                        (param as CyTextParameter).Text = db.sample_count;
                        break;
                    // Same off-time scaling as OCP: stored units of 10, truncated on write.
                    case "off_time":
                        (param as CyTextParameter).Value = (UInt32)(db.Offtime * 10);
                        break;
                    case "retry_count":
                        (param as CyTextParameter).Text = db.retry;
                        break;
                }
            }
        }

        /// <summary>
        /// The presence flags are set before the loop, so the entry is marked present even if no
        /// parameter keys match.
        /// </summary>
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            dataBase.ActivePort().powerProtection.nodeExist = true;
            CyOtpTableDb db = dataBase.ActivePort().powerProtection.otp;
            db.nodeExist = true;

            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "enable":
                        // Enable and thermistor type are stored as bytes of the selected index, so
                        // only the low 8 bits survive.
                        db.Enable = (byte)((param as CyDropParameter).Selected);
                        break;
                    case "type":
                        db.ThermistorType = (byte)((param as CyDropParameter).Selected);
                        break;
                    case "cutoff_volt":
                        db.cutoff_volt = (param as CyTextParameter).Text;
                        break;
                    case "restart_volt":
                        db.restart_volt = (param as CyTextParameter).Text;
                        break;
                    case "debounce_period":
                        db.debounce = (param as CyTextParameter).Text;
                        break;
                    case "poll_intrvl":
                        db.poll_interval = (param as CyTextParameter).Text;
                        break;
                    case "sampl_period":
                        db.sample_period = (param as CyTextParameter).Text;
                        break;
                    case "sample_count":
                        db.sample_count = (param as CyTextParameter).Text;
                        break;
                    case "off_time":
                        // Same truncation and wrap as OCP: a value of 95 stores 9, which the next
                        // read shows as 90.
                        db.Offtime = (byte)((param as CyTextParameter).Value / 10);
                        break;
                    case "retry_count":
                        db.retry = (param as CyTextParameter).Text;
                        break;
                }
            }
        }
    }
}
