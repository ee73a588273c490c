/*
 * Uses reflection to reach private fields of DevExpress tabbed-MDI types. One method resets the
 * manager's "docking" integer to zero. The other reads the active flag from a document group's
 * internal info object.
 */
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraTabbedMdi;
using System.Reflection;

namespace TBAssit.Extentions {
    public static class DevExtentions {
        public static void ResetDocking(this XtraTabbedMdiManager xtraTabbedMdiManager) {
            FieldInfo docking = typeof(XtraTabbedMdiManager).GetField("docking", BindingFlags.NonPublic | BindingFlags.Instance);
            // If the private field is not found, the method does nothing.
            if (docking != null) {
                // Writes zero only when the stored value is positive.
                if ((int)docking.GetValue(xtraTabbedMdiManager) > 0) {
                    docking.SetValue(xtraTabbedMdiManager, 0);
                }
            }
        }

        public static bool IsActive(this DocumentGroup documentGroup) {
            FieldInfo fieldInfo = typeof(DocumentGroup).GetField("infoCore", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo != null) {
                IDocumentGroupInfo info = (IDocumentGroupInfo)fieldInfo.GetValue(documentGroup);
                if (info != null) {
                    return info.IsActive;//获取当前tab页激活情况
                }
            }
            // Returns false when either the field or its info object is missing.
            return false;
        }

    }
}
