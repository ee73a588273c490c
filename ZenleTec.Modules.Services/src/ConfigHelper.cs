/*
 * Builds the function menu categories from funccategory.xml in the application config folder,
 * keeping file order. Each Category element yields a CFuncCategory, and each nested Funcation
 * element adds a CFuncation to that category's Funcations list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using BriviVik.Common;
using ZenleTec.Modules.Entities.WorkSpace;

namespace ZenleTec.Modules.Services
{
    public static class ConfigHelper
    {
        public static List<CFuncCategory> ReadFuncCategory()
        {
            List<CFuncCategory> ret = new List<CFuncCategory>();
            string filename = Path.Combine(AppConfig.Instance.AppConfigPath, "funccategory.xml");
            // A missing file gives an empty list rather than an error.
            if (!File.Exists(filename))
            {
                return ret;
            }
            XDocument doc = XDocument.Load(filename);
            foreach (var catelem in doc.Root.Elements("Category"))
            {
                // A missing Name, Icon or Title attribute makes Attribute return null, so reading
                // .Value throws.
                string strCat = catelem.Attribute("Name").Value;
                string icon = catelem.Attribute("Icon").Value;
                string title = catelem.Attribute("Title").Value;
                // Enum.Parse is case-sensitive here and throws on a name not in EFuncCategory,
                // which ends the whole read; the same holds for EFuncationType below.
                EFuncCategory eFuncCategory = (EFuncCategory)Enum.Parse(typeof(EFuncCategory), strCat);
                CFuncCategory category = new CFuncCategory() { FuncCategory = eFuncCategory, Icon = icon, Title = title };
                ret.Add(category);
                foreach (var funelem in catelem.Elements("Funcation"))
                {
                    string strFun = funelem.Attribute("Name").Value;
                    string title2 = funelem.Attribute("Title").Value;
                    string icon2 = funelem.Attribute("Icon").Value;
                    EFuncationType eFuncationType = (EFuncationType)Enum.Parse(typeof(EFuncationType), strFun);
                    category.Funcations.Add(new CFuncation() { FuncationType = eFuncationType, Title = title2, Icon = icon2 });
                }
            }
            return ret;
        }
    }
}
