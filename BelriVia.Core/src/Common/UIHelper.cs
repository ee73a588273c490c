using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Model;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using torsafen;

namespace BelriVia.Core.Common
{
    /// <summary>
    /// 界面公共操作：模块图标、工作区页签视图的锁定与停靠、提醒窗、键盘精灵窗体。
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// 拖动时跟随光标的控件图像
        /// </summary>
        public static System.Drawing.Image CreateItemImage(Control control, string text)
        {
            var image = new System.Drawing.Bitmap(control.Width, control.Height);
            control.DrawToBitmap(image, new System.Drawing.Rectangle(0, 0, control.Width, control.Height));
            return image;
        }

        public static Cursor GetItemCursor(System.Drawing.Image image)
        {
            return new Cursor(((System.Drawing.Bitmap)image).GetHicon());
        }

        private class LockState
        {
            public bool IsLock;
        }

        private static readonly ConditionalWeakTable<TabbedView, LockState> lockStates = new ConditionalWeakTable<TabbedView, LockState>();

        /// <summary>
        /// 模块没有图标时按其图片路径取得（取不到时为缺省图标）。
        /// </summary>
        public static void GetModulePhoto(ModuleItem moduleItem)
        {
            if (moduleItem != null && moduleItem.ModulePhoto == null)
            {
                moduleItem.ModulePhoto = WorkspaceButtonManager.GetModulePhoto(moduleItem.ModuleImage);
            }
        }

        /// <summary>
        /// 锁定的工作区不能关闭、浮动或拖动其中的模块。
        /// </summary>
        public static bool GetLockStatus(this TabbedView view)
        {
            return lockStates.GetOrCreateValue(view).IsLock;
        }

        public static void SwitchTabbedViewStatus(this TabbedView view, bool isLock)
        {
            var state = lockStates.GetOrCreateValue(view);
            if (state.IsLock == isLock)
            {
                return;
            }
            state.IsLock = isLock;
            if (isLock)
            {
                view.DocumentClosing += LockedView_DocumentClosing;
            }
            else
            {
                view.DocumentClosing -= LockedView_DocumentClosing;
            }
        }

        private static void LockedView_DocumentClosing(object sender, DevExpress.XtraBars.Docking2010.Views.DocumentCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// 把浮动的模块都停靠回页签视图。
        /// </summary>
        public static void DockAllFloatDocuments(TabbedView view)
        {
            foreach (var document in view.FloatDocuments.ToList())
            {
                view.Controller.Dock(document);
            }
        }

        /// <summary>
        /// 切换页签头的显示：只有一个模块（主模块）时不必显示页签头。
        /// </summary>
        public static void ShowHideNoMainModulePane(TabbedView view)
        {
            view.DocumentGroupProperties.ShowTabHeader = view.Documents.Count > 1;
        }

        public static void CommonAlert(this Form form, AlertControl alertControl, string msgTitle, string msgContent, ENotifyMsgLevel msgLevel)
        {
            alertControl.Show(form, msgTitle, msgContent);
        }

        /// <summary>
        /// 键盘精灵等窗体：模态时以 owner 为父窗体对话显示，否则在 owner 之上显示并激活。
        /// </summary>
        public static void ShowKeyboardForm(Form keyboardForm, Form owner, bool isModalDlg = false)
        {
            if (isModalDlg)
            {
                keyboardForm.ShowDialog(owner);
                return;
            }
            if (!keyboardForm.Visible)
            {
                keyboardForm.Show(owner);
            }
            keyboardForm.Activate();
        }
    }
}
