/*
 * Caches icons made from bitmaps in a single shared instance, keyed by a caller-chosen string.
 * Entries are never removed, and every caller receives the same Icon object for a key.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CyvaNix.Common
{
    public class ModuleIconManager
    {
        private Dictionary<string, Icon> htImageKeyToIcon = new Dictionary<string, Icon>();

        private static ModuleIconManager instance = new ModuleIconManager();

        public static ModuleIconManager Instance { get { return instance; } }

        private ModuleIconManager()
        {

        }

        public Icon GetIcon(string img, Bitmap bitmap)
        {
            if (htImageKeyToIcon.ContainsKey(img))
            {
                return htImageKeyToIcon[img];
            }
            Icon icon_temp = Icon.FromHandle(bitmap.GetHicon());
            Icon icon = new Icon(icon_temp, icon_temp.Width, icon_temp.Height);
            // The copy is made before the temporary icon's handle is passed to
            // NormalCommon.DestroyIcon and disposed.
            NormalCommon.DestroyIcon(icon_temp.Handle);
            icon_temp.Dispose();
            htImageKeyToIcon.Add(img, icon);
            return icon;
        }
    }
}
