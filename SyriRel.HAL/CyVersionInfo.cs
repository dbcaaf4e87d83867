/*
 * Parses version strings into major, minor, patch and build numbers, then orders and prints them.
 * In the hex form, the first eight hex digits encode the base version and the rest encode the app
 * version. A zero or unparsable value counts as lower than any other version and prints as "-".
 * CompareImageVersion combines a base and an app comparison through LessThan.
 */
using System;
using System.Collections.Generic;
using System.Management;
using SyriRel.HAL;

namespace SyriRel.HAL
{
    public class CyVersionInfo
    {
        private byte majVer;
        private byte minVer;
        private UInt16 patchNum;
        private UInt32 buildNum;
        private Boolean notApplicable;
        private Boolean isInvalid;
        private Boolean appVer;

        public CyVersionInfo(String strVal, Boolean app, Boolean billboard)
        {
            try
            {
                if (!billboard)
                {
                    appVer = app;
                    string value;
                    if (app) 
                    {
                        // App version: everything after the first eight hex digits; for
                        // "1203000A20000000" this is "20000000", giving 2.0.
                        value = strVal.Substring(8);
                    }
                    else 
                    {
                        // Base version: the first eight hex digits; "1203000A" gives major 1,
                        // minor 2, patch 3, build 10.
                        value = strVal.Remove(8);
                    }

                    uint rawVer = Convert.ToUInt32(value, 16);

                    notApplicable = false;
                    // A packed value of zero marks the version invalid rather than 0.0.
                    isInvalid = (rawVer == 0)?true:false;

                    majVer = (Byte)((rawVer & 0xF0000000) >> 28);
                    minVer = (Byte)((rawVer & 0x0F000000) >> 24);

                    if(!app)
                    {
                        patchNum = (UInt16)((rawVer & 0x00ff0000) >> 16);
                        buildNum = (rawVer & 0x0000ffff);
                    }
                }
                else 
                { 
                    // The dotted form carries no app version, so an app request is marked not
                    // applicable.
                    if(app)
                    {
                        notApplicable = true;
                        return;
                    }

                    // Needs four dotted decimal parts; fewer parts or an out-of-range number
                    // throws and lands in the catch below.
                    string[] version = strVal.Split('.');

                    majVer = Convert.ToByte(version[0]);
                    minVer = Convert.ToByte(version[1]);
                    patchNum = Convert.ToUInt16 (version[2]);
                    buildNum = Convert.ToUInt32 (version[3]);
                }
            }
            catch (Exception)
            {
                // Any parse failure, such as null, short or non-hex input, leaves the version not
                // applicable.
                notApplicable = true;
            }
        }
        
        public bool LessThan(CyVersionInfo input)
        {
            // An invalid or not-applicable version is lower than anything, even another invalid
            // one.
            if (isInvalid || notApplicable)
            {
                return true;
            }

            if (majVer != input.majVer) 
            {
                return majVer < input.majVer;
            }
            if (minVer != input.minVer) 
            {
                return minVer < input.minVer;
            }
            if (patchNum != input.patchNum) 
            {
                return patchNum < input.patchNum;
            }

            if (buildNum < input.buildNum) 
            {
                return true;
            }

            return false;
        }

        public override String ToString()
        {
            if (isInvalid || notApplicable)
            {
                return "-";
            }

            String strVal = majVer.ToString() +"." +minVer.ToString();
            // App versions print only major.minor, since patch and build stay zero for them.
            if (!appVer)
            {
                strVal += "." + patchNum.ToString() +"." + buildNum.ToString();
            }
            return strVal;
        }

        /// <summary>
        /// True when the alternate base is lower than the running base, or the bases are equal and
        /// the alternate app is lower than the running app.
        /// </summary>
        public static Boolean CompareImageVersion (CyVersionInfo runBaseVer, CyVersionInfo altBaseVer, CyVersionInfo runAppVer, CyVersionInfo altAppVer)
        {
            Boolean CompareVer = false;
            if(altBaseVer.LessThan(runBaseVer))
            {
                CompareVer = true;
            }
            else if(!runBaseVer.LessThan(altBaseVer) && altAppVer.LessThan(runAppVer))
            {
                CompareVer = true;
            }

            return CompareVer;
        }
    }
}
