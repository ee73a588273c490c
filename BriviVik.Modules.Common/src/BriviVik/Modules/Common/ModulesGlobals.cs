/*
 * Keeps two process-wide static registries. The first groups loaded BaseUserControls by their
 * exact runtime type, and lookups return the earliest still registered. The second maps each
 * SingleFormType to one form, and a form that has been disposed counts as absent. Callers must
 * register and unregister controls themselves; nothing here removes them automatically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using CyvaNix.Common;

namespace BriviVik.Modules.Common
{
    public class ModulesGlobals
    {
        static Dictionary<Type, List<BaseUserControl>> loadedUcList = new Dictionary<Type, List<BaseUserControl>>();
        static Dictionary<SingleFormType, Form> singleFormDic = new Dictionary<SingleFormType, Form>();

        public static void AddLoadedUc(BaseUserControl uc)
        {
            // The key is the runtime type, so looking up a base type does not find instances of
            // its subclasses.
            var type = uc.GetType();

            // Duplicates are not checked, so adding the same control twice lists it twice.
            if (loadedUcList.ContainsKey(type))
            {
                var list = loadedUcList[type];
                list.Add(uc);

                loadedUcList[type] = list;
            }
            else
            {
                loadedUcList.Add(type, new List<BaseUserControl>() { uc });
            }
        }

        public static void RemoveLoadedUc(BaseUserControl uc)
        {
            var type = uc.GetType();

            if (loadedUcList.ContainsKey(type))
            {
                var list = loadedUcList[type];

                // Only the first entry equal to uc is removed, and the type's key remains even
                // when its list becomes empty.
                var selectedList = from it in list
                                   where it.Equals(uc)
                                   select it;

                if (selectedList.Count() > 0)
                {
                    list.Remove(selectedList.FirstOrDefault());
                }

                loadedUcList[type] = list;
            }
        }

        /// <summary>
        /// Get has any uc control
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool GetHasLoadedUc(Type type)
        {
            var hasAny = false;
            if (loadedUcList.ContainsKey(type))
            {
                // An existing key is not enough, because lists can be left empty by
                // RemoveLoadedUc.
                hasAny = loadedUcList[type].Count > 0;
            }
            return hasAny;
        }

        /// <summary>
        /// Get first uc control
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static BaseUserControl GetLoadedUc(Type type)
        {
            if (loadedUcList.ContainsKey(type) && loadedUcList[type].Count > 0)
            {
                return loadedUcList[type].First();
            }

            return null;
        }

        public static void SetSingleForm(SingleFormType formType, Form form)
        {
            // A later form for the same type replaces the earlier one.
            singleFormDic[formType] = form;
        }

        public static Form GetSingleForm(SingleFormType formType)
        {
            // A disposed form reads as missing, but its entry stays until it is replaced.
            if (!singleFormDic.ContainsKey(formType) || singleFormDic[formType].IsDisposed)
            {
                return null;
            }

            return singleFormDic[formType];
        }
    }
}
