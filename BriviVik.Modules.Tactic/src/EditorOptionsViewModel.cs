/*
 * Holds the editor's tab width, read from the desktop settings when constructed. An out-of-range
 * stored value becomes 4, and the setter silently ignores values outside 1 to 20.
 */
using System.Linq.Expressions;
using System.ComponentModel.Composition;
using LanroVik;
using ZenleTec.Modules.Tactic.config;

namespace ZenleTec.Modules.Tactic.Views
{
    [Export(typeof(EditorOptionsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EditorOptionsViewModel : TBViewModel
    {
        public EditorOptionsViewModel()
        {
			//从配置中读取TAB制表符宽度
            TabWidth = CUserTacticIDEDesktop.Instance.TabWidth;
            if (TabWidth <= 0 || TabWidth > 20)
            {
                TabWidth = 4;
            }
        }

        public int TabWidth
        {
            get { return GetProperty(() => TabWidth); }
            set
            {
                // Out-of-range values leave the current width unchanged and raise no change
                // notification.
                if (value <= 0 || value > 20)
                {
                    return;
                }
                SetProperty(() => TabWidth, value);
            }
        }
    }
}
