/*
 * Wraps device families and application types from the application list in thin wrappers and loads
 * that list lazily, once per process. Every public entry point of CyAppListXmlInf first calls
 * LoadAppList and only then forwards its query to CyAppListGuiXml. LoadAppList reads the list and
 * then sets parent properties. The static flag that all calls share is set only after both steps
 * succeed, so a failure leaves it false and the next call retries the whole load.
 */
using System;
using System.Collections.Generic;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    public class CyWDeviceFamily
    {
        CyDeviceFamily family;

        public CyWDeviceFamily(CyDeviceFamily input)
        {
            family = input;
        }

        /// <summary>
        /// Builds a new list on every call, with one wrapper per app type in the family's own
        /// order. A family with no app types gives an empty list.
        /// </summary>
        public List<CyWAppType> GetAppTypes()
        {
            List<CyWAppType> appList = new List<CyWAppType>();
            foreach (CyAppType app in family.appTypeField)
            {
                appList.Add(new CyWAppType(app));
            }
            return appList;
        }

        public override string ToString()
        {
            return family.name;
        }
    }

    public class CyWAppType
    {
        public CyAppType app;

        public CyWAppType(CyAppType input)
        {
            app = input;
        }

        public string name { get { return app.name; } }
        public string specName { get { return app.specName; } }

        public string GetFamilyName()
        {
            return app.GetFamilyName();
        }
    }

    public static class CyAppListXmlInf
    {
        private static bool isAppListLoaded = false;

        private static void LoadAppList()
        {
            if (!isAppListLoaded)
            {
                CyAppListGuiXml.LoadAppList();
                try
                {
                    CyAppListGuiXml.SetParentProperties();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                isAppListLoaded = true;
            }
        }

        public static CyWDeviceFamily[] GetFamilyList()
        {
            LoadAppList();
            // The array is sized from the family count before the loop, so its length matches the
            // number of wrappers the loop fills in.
            CyWDeviceFamily[] list = new CyWDeviceFamily[CyAppListGuiXml.deviceFamiliesField.Count];
            int i = 0;
            foreach (CyDeviceFamily family in CyAppListGuiXml.deviceFamiliesField)
            {
                list[i++] = new CyWDeviceFamily(family);
            }
            return list;
        }

        public static CyDeviceFamily GetFamilyFromSiliconId(UInt32 sid)
        {
            LoadAppList();
            return CyAppListGuiXml.GetFamilyFromSiliconId(sid);
        }

        public static CyAppType GetAppUsingFamilyName(string familyName, byte appType)
        {
            LoadAppList();
            return CyAppListGuiXml.GetAppUsingFamilyName(familyName, appType);
        }
    }
}
