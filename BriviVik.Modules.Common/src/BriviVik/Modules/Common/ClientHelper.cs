/*
 * Static WinForms and DevExpress helpers used across modules: window sizing and closing,
 * key-driven opening of the insert picker, file dialogs, grid styling and painting, the
 * ganged-group toolbar popup, and the handling of strategy optimisation layers and formula
 * dependencies. Services come from ServiceLocator.Current at call time, so a container must be
 * configured before those methods run. The KeyPress overload of ShowInsertGoodsTactic keeps static
 * typing state shared by every caller. The optimisation methods move parameter values between
 * OptimizeLayer, CTacticSetting and the Native* types by matching strategy and parameter names.
 * GetInsertDependedSettings runs RemoveSameCodeFormular first and then GetDependedTacticSettings,
 * which recurses through plot-formula dependencies.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanroVik.ExtendToolBar;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Tactic;
using CyvaNix.Common;

namespace BriviVik.Modules.Common
{
    /// <summary>
    /// Holds no instance state; the only mutable statics are lastPressKeyDateTime and lastPressStr,
    /// which the KeyPress overload uses to group fast keystrokes.
    /// </summary>
    public static class ClientHelper
    {
        /// <summary>
        /// Does nothing if the control is not yet placed on a form; for a form shown with
        /// ShowDialog, assigning a non-None DialogResult ends the dialog with that result.
        /// </summary>
        public static void CloseWindow(System.Windows.Forms.UserControl uc, System.Windows.Forms.DialogResult result)
        {
            Form form = uc.FindForm();
            if (form == null) return;

            form.DialogResult = result;

        }

        /// <summary>
        /// Extension that turns a module description into centred window options; a null module
        /// yields options with an empty title and the FormOptions defaults.
        /// </summary>
        public static FormOptions GetFormOptions(this ModuleItem moduleItem)
        {
            FormOptions options = new FormOptions(string.Empty);
            if (moduleItem == null) return options;

            options.Title = moduleItem.ModuleTitle;
            // The module's stored width and height are logical sizes, and DpiSize turns them into
            // pixels for the current display scaling.
            options.FormSize = Win32Helper.DpiSize(new Size(moduleItem.Width, moduleItem.Height));
            options.StartPosition = FormStartPosition.CenterScreen;

            // The icon is set only when the module has a photo; otherwise FormIcon keeps its
            // default value.
            if (moduleItem.ModulePhoto != null)
            {
                options.FormIcon = ImageHelper.ConvertToIcon(moduleItem.ModuleImage, moduleItem.ModulePhoto);
            }

            return options;
        }

        /// <summary>
        /// Width and height are logical units scaled separately by ScaleX and ScaleY, and the int
        /// cast truncates; for example 800 x 600 at 1.5 scaling becomes 1200 x 900, and 333.5 x 1.5
        /// = 500.25 becomes 500.
        /// </summary>
        public static FormOptions GetFormOptions(string title, double width, double height,
            bool showMaximizeBox = true, bool showMinimizeBox = true, bool noResize = false, bool showDialog = false, bool showInTaskbar = false, bool openMaximized = false)
        {
            // Init is assigned only when openMaximized is true, so the window is maximised through
            // that callback; otherwise Init stays null.
            return new FormOptions(title)
            {
                FormSize = new Size((int)(width * Win32Helper.ScaleX), (int)(height * Win32Helper.ScaleY)),
                StartPosition = FormStartPosition.CenterScreen,
                ShowMaximizeBox = showMaximizeBox,
                ShowMinimizeBox = showMinimizeBox,
                NoResize = noResize,
                ShowDialog = showDialog,
                ShowInTaskbar = showInTaskbar,
                Init = openMaximized ? (f => f.WindowState = FormWindowState.Maximized) : (Action<Form>)null
            };
        }

        /// <summary>
        /// Returns the object itself when it is a Form, the form that hosts it when it is any other
        /// Control, and null for null, for a control not on a form, or for a non-control owner.
        /// </summary>
        public static Form GetOwnerForm(object owner)
        {
            Form ownerForm = null;
            if (owner is Form)
            {
                ownerForm = owner as Form;
            }
            else if (owner is Control)
            {
                ownerForm = (owner as Control).FindForm();
            }

            return ownerForm;
        }

        /// <summary>
        /// 公式插入系统－按模拟K"加、买、出"利润选择器
        /// </summary>
        /// <param name="searchType">搜索类型</param>
        /// <param name="insertedAction">选中项执行逻辑</param>
        /// <param name="allowEmpty">允许无按键时显示（目前一般只有启动界面用到函数插入对话框，所以一些页面不用使用True）</param>
        public static bool ShowInsertGoodsTactic(ESearchType searchType, Action<object, InsertedEventArgs> insertedAction,
            bool allowEmpty = false, bool isModalDlg = false, bool bIgnoreOther = false)
        {
            // Opens the picker with no typed key, so it only does something when allowEmpty is
            // true; otherwise the private overload returns false.
            return ShowInsertGoodsTactic(Keys.None, searchType, insertedAction, allowEmpty, isModalDlg, bIgnoreOther);
        }

        /// <summary>
        /// 公式插入系统－按模拟K"加、买、出"利润选择器
        /// </summary>
        /// <param name="keyCode">输入键值</param>
        /// <param name="searchType">搜索类型</param>
        /// <param name="insertedAction">选中项执行逻辑</param>
        /// <param name="allowEmpty">允许无按键时显示（目前一般只有启动界面用到函数插入对话框，所以一些页面不用使用True）</param>
        public static bool ShowInsertGoodsTactic(Keys keyCode, ESearchType searchType, Action<object, InsertedEventArgs> insertedAction,
            bool allowEmpty = false, bool isModalDlg = false, bool bIgnoreOther = false)
        {
            // Only digits (main row or numpad) and letters A-Z become a search key; any other key
            // maps to an empty string and is then treated like the no-key case.
            return ShowInsertGoodsTactic(GetKeyValue(keyCode), searchType, insertedAction, allowEmpty, isModalDlg, bIgnoreOther);
        }

        /// <summary>
        /// 公式插入系统－按模拟K"加、买、出"利润选择器
        /// </summary>
        /// <param name="arg">键盘事件参数</param>
        /// <param name="searchType">搜索类型</param>
        /// <param name="insertedAction">选中项执行逻辑</param>       
        /// <param name="allowEmpty">允许无按键时显示（目前一般只有启动界面用到函数插入对话框，所以一些页面不用使用True）</param>  
        public static bool ShowInsertGoodsTactic(KeyEventArgs arg, ESearchType searchType, Action<object, InsertedEventArgs> insertedAction,
            bool allowEmpty = false, bool isModalDlg = false, bool bIgnoreOther = false)
        {
            // Any Ctrl, Alt or Shift modifier makes the key a shortcut rather than a search
            // character, so the picker stays closed and false is returned.
            if (arg.Modifiers != Keys.None)
            {
                return false;
            }

            return ShowInsertGoodsTactic(GetKeyValue(arg.KeyCode), searchType, insertedAction, allowEmpty, isModalDlg, bIgnoreOther);
        }

        /// <summary>
        /// 公式插入系统－按模拟K"内系统按键搜索"
        /// </summary>
        /// <param name="arg">按键事件处理对象</param>
        /// <param name="searchType">搜索类型</param>
        /// <param name="insertedAction">选中项执行逻辑</param>
        /// <param name="allowEmpty">允许无按键时显示（目前一般只有启动界面用到函数插入对话框，所以一些页面不用使用True）</param>
        public static bool ShowInsertGoodsTactic(KeyPressEventArgs arg, ESearchType searchType, Action<object, InsertedEventArgs> insertedAction,
            bool allowEmpty = false, bool isModalDlg = false, bool bIgnoreOther = false)
        {
            // Filters by the character and the live modifier state, because the same key press can
            // also arrive as a shortcut.
            if (!IsValidPressKey(arg.KeyChar))
            {
                return false;
            }
            // A character that arrives less than 15 ms after the previous one counts as part of
            // the same fast burst, for example from a scanner or paste. It is appended, and the
            // timer started by the burst's first key will open the picker with the whole string.
            if ((DateTime.Now - lastPressKeyDateTime).TotalMilliseconds < 15)
            {
                lastPressStr += arg.KeyChar.ToString();
                lastPressKeyDateTime = DateTime.Now;
                return true;
            }

            // Starts a new burst. Because lastPressKeyDateTime starts far in the past, the very
            // first key in a session always comes through here.
            lastPressStr = arg.KeyChar.ToString();
            lastPressKeyDateTime = DateTime.Now;
            // The WinForms timer ticks on the UI thread, so the static fields are only ever read
            // and written on that thread.
            Timer timer = new Timer() { Interval = 22 };
            // Each tick stops the timer and restarts it while keys are still arriving. Example:
            // 'a' at 0 ms and 'b' at 10 ms; the tick at about 22 ms sees a gap of 12 ms and
            // restarts; the next tick sees a gap of about 34 ms and opens the picker with "ab".
            timer.Tick += (s, ag) =>
            {
                timer.Stop();
                if ((DateTime.Now - lastPressKeyDateTime).TotalMilliseconds < 15)
                {
                    timer.Start();
                    return;
                }
                // Returns true right away to mark the key as handled, while the picker opens later
                // from the tick.
                ShowInsertGoodsTactic(lastPressStr, searchType, insertedAction, allowEmpty, isModalDlg, bIgnoreOther);
            };

            timer.Start();
            return true;
        }

        /// <summary>
        /// Example: NumPad3 and D3 both give "3", because the offset from NumPad0 or D0 is used;
        /// Keys.K gives "K", the enum member name; Keys.F1 or Keys.Space give an empty string.
        /// </summary>
        public static string GetKeyValue(Keys keyCode)
        {
            string keyValue = string.Empty;
            // The numpad range is checked first; it does not overlap the D0-D9 or A-Z ranges.
            if ((int)Keys.NumPad0 <= (int)keyCode && (int)keyCode <= (int)Keys.NumPad9)
            {
                keyValue = ((int)keyCode - (int)Keys.NumPad0).ToString();
            }
            else if ((int)keyCode >= (int)Keys.D0 && (int)keyCode <= (int)Keys.D9)
            {
                keyValue = ((int)keyCode - (int)Keys.D0).ToString();
            }
            else if ((int)keyCode >= (int)Keys.A && (int)keyCode <= (int)Keys.Z)
            {
                // The enum name of a letter key is a single uppercase letter, which the private
                // overload lowercases before searching.
                keyValue = keyCode.ToString();
            }

            return keyValue;
        }

        /// <summary>
        /// Time of the last accepted key press. It starts at a fixed past date so that the first 15
        /// ms comparison always fails.
        /// </summary>
        private static DateTime lastPressKeyDateTime = new DateTime(1990, 1, 1);

        /// <summary>
        /// Characters gathered in the current fast-typing burst. It is reset by the first key of
        /// each burst and read when the timer fires.
        /// </summary>
        private static string lastPressStr = string.Empty;


        /// <summary>
        /// Shared endpoint of every overload. It sets the insert callback on the service and asks
        /// the module service to show the picker. It returns true when the picker is requested and
        /// false when the key is empty and allowEmpty is false.
        /// </summary>
        private static bool ShowInsertGoodsTactic(string keyValue, ESearchType searchType, Action<object, InsertedEventArgs> insertedAction,
            bool allowEmpty = false, bool isModalDlg = false, bool bIgnoreOther = false)
        {
            // Opens when there is a key, or when there is no key but allowEmpty is true.
            if ((allowEmpty && string.IsNullOrEmpty(keyValue)) || (!string.IsNullOrEmpty(keyValue)))
            {
                string searchKey = string.Empty;

                if (!string.IsNullOrEmpty(keyValue))
                {
                    searchKey = keyValue.ToLower();
                }

                // The callback is stored on the service object before the picker opens, so
                // whatever the user picks later goes to this caller's insertedAction.
                var service = ServiceLocator.Current.GetInstance<IInsertGoodsService>();
                service.InsertedAction = insertedAction;


                var moduleService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
                // A fixed location is needed when searchType contains at least one of the listed
                // flags in full; each test is a bitwise mask equality.
                bool bNeedFixedLocation = ((searchType & ESearchType.InsertCustomColumn) == ESearchType.InsertCustomColumn ||
                                           (searchType & ESearchType.InsertEnumProperty) == ESearchType.InsertEnumProperty ||
                                           (searchType & ESearchType.InsertCMDProperty) == ESearchType.InsertCMDProperty ||
                                           (searchType & ESearchType.InsertUcDesigner) == ESearchType.InsertUcDesigner ||
                                           (searchType & ESearchType.InsertDynamicVariableExp) == ESearchType.InsertDynamicVariableExp ||
                                           (searchType & ESearchType.InsertDynamicVariableVarOut) == ESearchType.InsertDynamicVariableVarOut ||
                                           (searchType & ESearchType.InsertDynamicVariableSendOut) == ESearchType.InsertDynamicVariableSendOut);
                //commandLine窗口自定义按钮位置与此弹窗显示加载有冲突，导致出现异常宽度;
                moduleService.ShowInsertGoodsTactic(searchType, searchKey, bNeedFixedLocation, isModalDlg, bIgnoreOther);


                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断当前鼠标操作是否有权限
        /// </summary>
        /// <returns></returns>
        public static bool GetIsCanInput()
        {
            // Returns true only when the focused control is a text box, combo box, date picker,
            // web browser or Scintilla editor, that is a control that takes typed text itself;
            // with no focused control it returns false.
            Control focusedControl = ControlExtensions.GetFocusedControl();
            if (focusedControl != null && (focusedControl is System.Windows.Forms.TextBoxBase
                || focusedControl is System.Windows.Forms.ComboBox
                || focusedControl is System.Windows.Forms.DateTimePicker
                || focusedControl is System.Windows.Forms.WebBrowser
                || (focusedControl is ScintillaNET.Scintilla)
                )) return true;

            return false;
        }

        /// <summary>
        /// 检查是否为允许的按键，此函数一般会过滤
        /// 数字键，a-z大小写，
        /// 不包含Ctrl+、ALT+组合键
        /// </summary>
        /// <param name="ch">按键字符</param>
        /// <returns>是否有效的功能按键</returns>
        public static bool IsValidPressKey(char ch)
        {
            // Reads Control.ModifierKeys, the live keyboard state, because KeyPressEventArgs
            // carries no modifier information; Ctrl or Alt held rejects any character.
            if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control
                || (System.Windows.Forms.Control.ModifierKeys & Keys.Alt) == Keys.Alt)
            {
                return false;
            }

            if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                // When Shift is held, a fixed set of character codes, listed in both upper and
                // lower case, is rejected so that those Shift combinations do not start a search.
                switch ((int)ch)
                {
                    case 65:
                    case 67:
                    case 69:
                    case 79:
                    case 83:
                    case 97:
                    case 99:
                    case 101:
                    case 111:
                    case 115:
                        return false;
                    default:
                        break;
                }
            }

            // 数字键和a-z大小写
            if ((48 <= ch && ch <= 57) ||
                (97 <= ch && ch <= 122) ||
                (65 <= ch && ch <= 90) || ch > 256)
            {
                // Accepted characters are the digits 48-57 and the letters 97-122 and 65-90, plus
                // any code above 256, which lets characters outside that Latin range start a
                // search.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取文件对话框的返回文件路径
        /// </summary>
        /// <param name="fileName">默认文件名</param>
        /// <param name="title">对话框提示信息</param>
        /// <param name="defaultExt">默认扩展名</param>
        /// <param name="filter">类型过滤条件</param>
        /// <param name="exportType">文件操作类型</param>
        /// <returns></returns>
        public static string GetFileDialogFileName(string fileName, string defaultExt, string filter, ExportType exportType,
            string title = "", bool multiselect = false)
        {
            // Returns an empty string when the user cancels. When multiselect is set, the chosen
            // paths are joined with commas.
            string editFileName = string.Empty;
            System.Windows.Forms.FileDialog fileDialog = null;
            string fileOpMsg = title;
            // Import and OpenFile use an open dialog and Export and CryptoExport use a save
            // dialog; when no title is given, the default title is built from fileName plus an
            // import or export suffix.
            switch (exportType)
            {
                case ExportType.Import:
                case ExportType.OpenFile:
                    fileDialog = new OpenFileDialog();
                    if (string.IsNullOrEmpty(title))
                    {
                        fileOpMsg = string.Format("{0}导入", fileName);
                    }

                    break;
                case ExportType.Export:
                case ExportType.CryptoExport:
                    fileDialog = new SaveFileDialog();
                    if (string.IsNullOrEmpty(title))
                    {
                        fileOpMsg = string.Format("{0}导出", fileName);
                    }

                    break;
            }

            // Multiselect exists only on OpenFileDialog, so for a save dialog the multiselect flag
            // only changes how the result is read.
            if (fileDialog is OpenFileDialog)
            {
                (fileDialog as OpenFileDialog).Multiselect = multiselect;
            }
            fileDialog.Filter = filter;
            fileDialog.DefaultExt = defaultExt;
            fileDialog.FileName = fileName;
            fileDialog.Title = fileOpMsg;
            // ShowDialog blocks until the user closes the dialog; any result other than OK leaves
            // editFileName empty.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // With multiselect set, FileNames is joined even when only one file was picked;
                // for example picking a.txt and b.txt yields "a.txt,b.txt" with full paths.
                if (multiselect)
                {
                    editFileName = string.Join(",", fileDialog.FileNames);
                }
                else
                {
                    editFileName = fileDialog.FileName;
                }
            }

            return editFileName;
        }

        /// <summary>
        /// 获取用户控件模块名称,包含参数
        /// </summary>
        /// <param name="uc">用户控件</param>
        public static string GetUserControlModuleNameWithParams(IUserControl uc, string pageName = null)
        {
            // The base name comes from GetUserControlModuleName, so it has already had its
            // separators removed.
            string moduleName = GetUserControlModuleName(uc);
            // pageName is appended only when the control has module info; otherwise the bare base
            // name is returned and pageName is ignored.
            if (uc == null || uc.ModuleItemInfo == null)
            {
                return moduleName;
            }

            // Dots, commas, dashes and spaces are removed again after appending, because pageName
            // may contain them; for example base "ModA" plus page "p-1 x" becomes "ModAp1x".
            moduleName = string.Format("{0}{1}", moduleName, pageName);
            moduleName = moduleName.Replace(".", "").Replace(",", "").Replace("-", "").Replace(" ", "");
            return moduleName;
        }

        /// <summary>
        /// 获取用户控件模块名称
        /// </summary>
        /// <param name="uc">用户控件</param>
        public static string GetUserControlModuleName(IUserControl uc)
        {
            // A null control gives an empty name instead of an exception.
            if (uc == null) return string.Empty;

            // Uses the configured ModuleClass when module info is present and the runtime type's
            // full name otherwise. Removing separators turns a name such as "A.B.C" into "ABC",
            // usable as a plain key.
            string moduleName = uc.ModuleItemInfo == null ? uc.GetType().FullName : uc.ModuleItemInfo.ModuleClass;
            moduleName = moduleName.Replace(".", "").Replace(",", "").Replace("-", "").Replace(" ", "");



            return moduleName;
        }

        /// <summary>
        /// 获取用户控件嵌套的最外层控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="uc"></param>
        /// <returns></returns>
        public static T GetOutermostUserControl<T>(UserControl uc) where T : class
        {
            // Returns null for a null control or when nothing in the chain is a T.
            if (uc == null) return null;

            List<T> ucList = new List<T>();
            T userControl = uc as T;
            if (userControl != null) ucList.Add(userControl);
            // Walks every ancestor up to the top-level control and collects each match in order
            // from the inside out, so the last entry in the list is the outermost one.
            for (Control p = uc.Parent; p != null; p = p.Parent)
            {
                userControl = p as T;
                if (userControl != null)
                {
                    ucList.Add(userControl);
                }
            }

            // The starting control itself counts as a candidate, so if no ancestor matches, the
            // result can be uc itself.
            return ucList.LastOrDefault();
        }

        /// <summary>
        /// Returns the nearest DocumentContainer ancestor, or null; the control passed in is not
        /// tested itself, only its parents.
        /// </summary>
        public static DocumentContainer GetDocumentContainer(Control control)
        {
            if (control == null)
            {
                return null;
            }

            DocumentContainer dc = null;
            // Stops at the first match going up, so an inner container wins over an outer one.
            for (Control p = control.Parent; p != null; p = p.Parent)
            {
                dc = p as DocumentContainer;
                if (dc != null)
                {
                    break;
                }
            }

            return dc;
        }


        #region 联动分组按钮实现

        /// <summary>
        /// 初始化联动分组按钮
        /// </summary>
        /// <param name="bbiGroupID">联动分组菜单按钮</param>
        /// <param name="vmCore">视图对象</param>
        public static void InitGroupIDControl(BarButtonItem bbiGroupID, BaseGangedViewModel vmCore)
        {
            // An item that already has a drop-down is left alone, so calling this twice does not
            // wire the click handler twice.
            if (bbiGroupID.DropDownControl != null) return;

            // The view model is kept in Tag so the shared static click handler can build the popup
            // for this particular button.
            bbiGroupID.Tag = vmCore;
            bbiGroupID.ItemClick += BbiGroupID_ItemClick;
        }

        /// <summary>
        /// 清理联动分组按钮
        /// </summary>
        /// <param name="barBtnGroupID">联动分组菜单按钮</param>
        public static void CleanupGangedGroupUC(BarButtonItem barBtnGroupID)
        {
            // Does nothing until the first click has created the popup container.
            if (barBtnGroupID == null || barBtnGroupID.DropDownControl == null) return;

            // The first child of the container is expected to be the group control added by
            // BbiGroupID_ItemClick.
            PopupControlContainer pc = barBtnGroupID.DropDownControl as PopupControlContainer;
            if (pc != null && pc.Controls.Count > 0)
            {
                // The group control is cleaned up before the container is disposed, while it is
                // still alive.
                UCGangedGroup uc = pc.Controls[0] as UCGangedGroup;
                if (uc != null)
                {
                    uc.Cleanup();
                }

                // The container is disposed only when it held at least one child control.
                pc.Dispose();
            }
        }

        /// <summary>
        /// 菜单按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void BbiGroupID_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Shared handler for every button set up by InitGroupIDControl; it builds the popup
            // lazily on the first click only.
            BarButtonItem bbi = e.Item as BarButtonItem;
            // Once DropDownControl is set, later clicks return here, so the container and group
            // control are created once per button.
            if (bbi == null || bbi.Tag == null || bbi.DropDownControl != null) return;

            BaseGangedViewModel viewModel = bbi.Tag as BaseGangedViewModel;

            // AutoSize lets the container fit the group control's size.
            PopupControlContainer container = new PopupControlContainer();
            container.AutoSize = true;
            UCGangedGroup uc = null;
            // A newly created container has no children, so in practice a new UCGangedGroup is
            // always created for the view model from Tag.
            if (container.Controls.Count > 0)
            {
                uc = container.Controls[0] as UCGangedGroup;
            }
            else
            {
                uc = new UCGangedGroup(viewModel);
                container.Controls.Add(uc);
            }
            // The status is refreshed each time the popup opens, so it shows the current grouping
            // rather than its state when it was built.
            container.Popup += (a, b) =>
            {
                uc.RefreshStatus(); //刷新状态
            };

            // Setting DropDownControl here also blocks the rebuild at the top of this handler on
            // later clicks.
            bbi.DropDownControl = container;
            DevExpress.XtraBars.BarItemLink link = bbi.Links.FirstOrDefault();
            // The popup opens below the button's first link, using the link's screen bounds plus
            // the button height, and at the mouse position when the item has no link.
            Point location = link == null ? Control.MousePosition : new Point(link.ScreenBounds.Location.X, link.ScreenBounds.Location.Y + bbi.Size.Height);
            container.ShowPopup(sender as BarManager, location);
        }

        /// <summary>
        /// 获取标准菜单联动分组按钮
        /// </summary>
        /// <param name="popupControlContainer"></param>
        /// <param name="ucGangedGroup"></param>
        /// <returns></returns>
        public static BarButtonItem GetGroupIDMenuItem(PopupControlContainer popupControlContainer, UCGangedGroup ucGangedGroup)
        {
            // Builds a drop-down-only toolbar item whose popup holds the given group control.
            BarButtonItem item = new BarButtonItem();
            item.Name = "bsiGroupID";
            item.Caption = "联动分组";
            item.ActAsDropDown = true;
            item.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            // If the container already has a child, that existing control is used and refreshed,
            // and the passed instance is not added.
            if (popupControlContainer.Controls.Count > 0)
            {
                ucGangedGroup = popupControlContainer.Controls[0] as UCGangedGroup;
            }
            else
            {
                popupControlContainer.Controls.Add(ucGangedGroup);
            }

            // The status is refreshed once here before the item is returned.
            ucGangedGroup.RefreshStatus();
            item.DropDownControl = popupControlContainer;
            return item;
        }
        #endregion

        #region 联动分组按钮实现--扩展菜单控件

        /// <summary>
        /// 初始化联动分组按钮
        /// </summary>
        /// <param name="bbiGroupID">联动分组菜单按钮</param>
        /// <param name="vmCore">视图对象</param>
        public static void InitGroupIDControl(BarItemBase bbiGroupID, BaseGangedViewModel vmCore)
        {
            // This variant attaches the group control directly as the drop-down at setup time,
            // instead of building it on first click.
            if (bbiGroupID.DropDownControl != null) return;

            bbiGroupID.Tag = vmCore;
            bbiGroupID.PopupBefore += BbiGroupID_PopupBefore;
            // Every popup goes through PopupBefore, which refreshes this control before it is
            // shown.
            bbiGroupID.DropDownControl = new UCGangedGroup(vmCore);

        }

        /// <summary>
        /// 清理联动分组按钮
        /// </summary>
        /// <param name="barBtnGroupID">联动分组菜单按钮</param>
        public static void CleanupGangedGroupUC(BarItemBase barBtnGroupID)
        {
            // Only calls Cleanup on the group control and does not dispose it or detach it.
            if (barBtnGroupID == null || barBtnGroupID.DropDownControl == null) return;

            // The cast gives null when the drop-down is some other control, and then nothing is
            // cleaned.
            UCGangedGroup uc = barBtnGroupID.DropDownControl as UCGangedGroup;
            if (uc != null)
            {
                uc.Cleanup();
            }
        }

        /// <summary>
        /// 菜单按钮弹出前事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void BbiGroupID_PopupBefore(object sender, EventArgs e)
        {
            // Ignores items without a view model in Tag or without a drop-down control.
            var item = sender as BarItemBase;
            if (item == null || item.Tag == null || item.DropDownControl == null) return;

            // Assumes the drop-down is the UCGangedGroup set by the BarItemBase overload of
            // InitGroupIDControl.
            UCGangedGroup uc = item.DropDownControl as UCGangedGroup;
            uc.RefreshStatus(); //刷新状态
        }

        #endregion

        /// <summary>
        /// 替换应该类型参数列表
        /// </summary>
        /// <param name="argParams"></param>
        /// <param name="layer"></param>
        public static void ResetDllPathFromLayer(IEnumerable<NativeStrategyArgParam> argParams, OptimizeLayer layer)
        {
            // Copies each strategy's DLL path from the layer's setting with the same name;
            // strategies with no match keep their current path.
            if (argParams == null || layer == null) return;
            foreach (var strategy in argParams)
            {
                // Names match when string.Compare returns zero, which is a case-sensitive
                // comparison.
                var settingItem = layer.StrategyArgSettings.Find(a => string.Compare(a.StrategyName, strategy.strategy_name) == 0);
                if (settingItem != null)
                {
                    strategy.strategy_path = settingItem.StrategyPath;
                }
            }
        }

        /// <summary>
        /// 将界面中的参数优化结果反馈应用到界面
        /// </summary>
        /// <param name="argParams"></param>
        /// <param name="layer"></param>
        public static void UpdateLayerParameters(IEnumerable<NativeStrategyArgParam> argParams, OptimizeLayer layer)
        {
            // Both arguments are dereferenced directly, so callers must pass non-null values.
            foreach (var strategy in argParams)
            {
                var settingItem = layer.StrategyArgSettings.Find(a => string.Compare(a.StrategyName, strategy.strategy_name) == 0);
                if (settingItem != null)
                {
                    foreach (var param in strategy.@params)
                    {
                        var findParam = settingItem.OptimizeParameters.Find(a => string.Compare(a.Name, param.strName) == 0);
                        if (findParam != null)
                        {
                            // The optimised value is stored twice, parsed into Orignal as a number
                            // and kept unchanged in StrValue, and then the progressive difference
                            // values are checked against the new original.
                            findParam.Orignal = NormalCommon.GetDoubleFromString(param.defaultValue);
                            findParam.StrValue = param.defaultValue;
                            findParam.CheckResetProgressiveDiffValues();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 将界面中的参数优化结果反馈应用到界面
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="layers"></param>
        public static void UpdateOptimizeParameters(IEnumerable<NativeOptimalParams> parameters, List<OptimizeLayer> layers)
        {
            // Sends each result set to the layer whose index it names.
            foreach (var parameter in parameters)
            {
                // The result's layer field is used as a zero-based index; for example with 3
                // layers, index 3 or -1 is skipped without error.
                int layerIndex = (int)parameter.layer;
                if (layerIndex < 0 || layerIndex >= layers.Count) continue;
                var layer = layers[layerIndex];
                UpdateLayerParameters(parameter.@params, layer);
            }
        }

        /// <summary>
        /// 向层集合中添加新层
        /// </summary>
        /// <param name="lsLayers"></param>
        /// <param name="lsTactics"></param>
        public static bool AddNewOptimizeLayer(IList<OptimizeLayer> lsLayers, List<CTacticSetting> lsTactics)
        {
            // Returns false only when there are no layers and lsTactics is null; an empty tactic
            // list still adds an empty first layer.
            if (lsLayers.Count > 0)
            {
                // A new layer copies the last existing one through the OptimizeLayer copy
                // constructor, so it starts with the same strategies and ranges.
                var newLayer = new OptimizeLayer(lsLayers.Last());
                // The name uses the count plus one; for example, with two existing layers the new
                // layer is numbered 3.
                newLayer.LayerName = string.Format("第{0}层", lsLayers.Count + 1);
                foreach (var strategyItem in newLayer.StrategyArgSettings)
                {
                    foreach (var paramItem in strategyItem.OptimizeParameters)
                    {
                        paramItem.bSelected = false; //重置选中状态
                        paramItem.EnabledStep = false;
                    }
                }

                lsLayers.Add(newLayer);
                return true;
            }
            else if (lsTactics != null)
            {
                // With no layer to copy, the first layer is built from the tactics themselves.
                var newLayer = new OptimizeLayer("第1层");
                
                // The manager supplies each formula's DLL path, which StrategyArgSetting takes
                // along with the code, author and MaxBarBack.
                var manager = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                foreach (var tacticItem in lsTactics)
                {
                    if (tacticItem == null) continue;

                    // Null entries in the tactic list are skipped.
                    string dllPath = manager.GetFormulaDllPath(tacticItem.Master);
                    var settings = new StrategyArgSetting(tacticItem.Master.Code, tacticItem.Master.Author, dllPath,
                        tacticItem.Master.MaxBarBack);

                    settings.OptimizeParameters = tacticItem.GetOptimizeParameters();
                    foreach (var paramItem in settings.OptimizeParameters)
                    {
                        paramItem.bSelected = false; //重置选中状态
                        paramItem.EnabledStep = false;
                    }

                    newLayer.StrategyArgSettings.Add(settings);
                }

                lsLayers.Add(newLayer);
                return true;
            }

            // Reached only when there are no layers to copy and no tactic list.
            return false;
        }


        /// <summary>
        /// 重置界面设置为默认参数优化范围大小
        /// </summary>
        /// <param name="lsParams"></param>
        /// <param name="enableStep"></param>
        public static bool RestoreParamOptimizeSetting(List<COptimizeParameter> lsParams, bool enableStep = false)
        {
            // Resets numeric, non-enum parameters to the formula's default value and its native
            // min, max and step range.
            var manager = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            //App_Code， author(  min max step)
            Dictionary<string, Dictionary<string, NativeStrategyParamOptimize>> dtFormulaOptimzes = new Dictionary<string, Dictionary<string, NativeStrategyParamOptimize>>();
            // Ends up true if at least one parameter was reset.
            bool bRet = false;
            foreach (var param in lsParams)
            {
                // Non-numeric parameters and enum parameters have no numeric range to restore, so
                // they are skipped.
                if (!param.IsNumric || param.Enums.Count > 0) continue;

                Dictionary<string, NativeStrategyParamOptimize> dtNativeParams;
                // Native optimisation info is loaded once per strategy name and cached, keyed by
                // parameter name.
                if (!dtFormulaOptimzes.ContainsKey(param.StrategyName))
                {
                    var formular = manager.GetStrategy(param.StrategyName, true, param.StrategyAuthor);
                    if (formular == null || formular.NativeStrategy == null)
                    {
                        // A strategy that cannot be found is cached as null, so its other
                        // parameters are skipped without looking it up again.
                        dtFormulaOptimzes[param.StrategyName] = null;
                        continue;
                    }

                    Dictionary<string, NativeStrategyParamOptimize> dtParams = new Dictionary<string, NativeStrategyParamOptimize>();
                    var nativeParams = formular.NativeStrategy.GetStrategyParamOptimize();
                    foreach (var p in nativeParams)
                    {
                        dtParams[p.param.strName] = p;
                    }

                    dtFormulaOptimzes[param.StrategyName] = dtParams;
                }

                // Parameters that have no native counterpart with the same name are skipped.
                dtNativeParams = dtFormulaOptimzes[param.StrategyName];
                if (dtNativeParams == null || !dtNativeParams.ContainsKey(param.Name)) continue;

                var nativeParam = dtNativeParams[param.Name];
                // A reset happens only when the native data type equals the parameter's type;
                // otherwise the parameter is left unchanged.
                if (nativeParam.param.dataType == param.DataType)
                {
                    param.Orignal = NormalCommon.GetDoubleFromString(nativeParam.param.defaultValue);
                    param.StrValue = nativeParam.param.defaultValue;
                    param.NumericArgConfig.Reset(nativeParam.dMin, nativeParam.dMax, nativeParam.dStep);
                    param.EnabledStep = enableStep;
                    param.RefreshNumericArgConfigDesc(); //刷新为默认的描述
                    bRet = true;
                }
            }

            // False means nothing was reset, either because no parameters qualified or because no
            // formulas were found.
            return bRet;
        }

        /// <summary>
        /// 应用参数优化层到参数列表
        /// </summary>
        /// <param name="layer">优化层</param>
        /// <param name="tactics">参数列表</param>
        public static void ApplyLayerToTactics(OptimizeLayer layer, List<CTacticSetting> tactics)
        {
            // A null layer is a no-op; tactics are matched to the layer's strategies by master
            // code.
            if (layer == null) return;

            foreach (var strategy in layer.StrategyArgSettings)
            {
                // Uses == on the master code and strategy name, an exact ordinal match; strategies
                // not in the tactic list are ignored.
                CTacticSetting findTactic = tactics.Find(a => a.Master.Code == strategy.StrategyName);
                if (findTactic != null)
                {
                    ApplyLayerToParams(strategy.OptimizeParameters, findTactic);
                }
            }
        }

        /// <summary>
        /// 应用native参数优化层(已优化)到参数列表
        /// </summary>
        /// <param name="argParams"></param>
        /// <param name="tactics"></param>
        public static void ApplyNativeArgToTactics(IEnumerable<NativeStrategyArgParam> argParams, List<CTacticSetting> tactics)
        {
            // Same flow as ApplyLayerToTactics, but the values come from native optimisation
            // results, matched on strategy_name.
            foreach (var strategy in argParams)
            {
                CTacticSetting findTactic = tactics.Find(a => a.Master.Code == strategy.strategy_name);
                if (findTactic != null)
                {
                    ApplyNativeArgToParams(strategy.@params, findTactic);
                }
            }
        }

        /// <summary>
        /// 应用参数优化设置到参数集合
        /// </summary>
        /// <param name="layerParams">参数优化设置</param>
        /// <param name="findTactic">参数集合</param>
        public static void ApplyLayerToParams(IEnumerable<COptimizeParameter> layerParams, CTacticSetting findTactic)
        {
            // For each layer parameter that exists in the tactic, the value is written to
            // Parameters and then mirrored into OriginalParamters.
            foreach (var param in layerParams)
            {
                var findParam = findTactic.Parameters.Find(a => string.Compare(a.Name, param.Name) == 0);
                if (findParam != null)
                {
                    // The string value is copied first, and the mirrored StrValue below is read
                    // back from it, so both lists hold the same text.
                    findParam.Value = param.StrValue;
                    // The original numeric value comes from the layer parameter, not from parsing
                    // the string.
                    var findOptParam = findTactic.OriginalParamters.Find(a => string.Compare(a.Name, param.Name) == 0);
                    if (findOptParam != null)
                    {
                        findOptParam.Orignal = param.Orignal;
                        findOptParam.StrValue = findParam.Value;
                        findOptParam.CheckResetProgressiveDiffValues();
                    }
                }
            }
        }

        /// <summary>
        /// 判断参数是否全部一致
        /// </summary>
        /// <param name="layerParams">参数优化设置</param>
        /// <param name="findTactic">参数集合</param>
        public static bool IsParamsAllSame(IEnumerable<COptimizeParameter> layerParams, CTacticSetting findTactic)
        {
            // Only numeric parameters are compared; parameters missing from the tactic are
            // ignored, and an empty input returns true.
            foreach (var param in layerParams)
            {
                if (!param.IsNumric) continue;
                var findParam = findTactic.Parameters.Find(a => string.Compare(a.Name, param.Name) == 0);
                // Values count as equal within 0.000001; for example Orignal 5 and a value of
                // "5.0000001" differ by 1e-7 and match, while "5.01" does not match.
                if (findParam != null && !NormalCommon.IsZero(param.Orignal - NormalCommon.GetDoubleFromString(findParam.Value), 0.000001))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 应用native参数优化设置到参数集合
        /// </summary>
        /// <param name="argParams"></param>
        /// <param name="findTactic"></param>
        public static void ApplyNativeArgToParams(IEnumerable<NativeStrategyParam> argParams, CTacticSetting findTactic)
        {
            // Native default values become both the parameter value and the mirrored original; the
            // numeric original is parsed from the same string.
            foreach (var param in argParams)
            {
                var findParam = findTactic.Parameters.Find(a => string.Compare(a.Name, param.strName) == 0);
                if (findParam != null)
                {
                    // Parameters not found by name in the tactic are skipped, and
                    // OriginalParamters is updated only when it contains the same name.
                    findParam.Value = param.defaultValue;
                    var findOptParam = findTactic.OriginalParamters.Find(a => string.Compare(a.Name, param.strName) == 0);
                    if (findOptParam != null)
                    {
                        findOptParam.Orignal = NormalCommon.GetDoubleFromString(param.defaultValue);
                        findOptParam.StrValue = findParam.Value;
                        findOptParam.CheckResetProgressiveDiffValues();
                    }
                }
            }
        }

        /// <summary>
        /// 将参数优化层设置转换为native数组
        /// </summary>
        /// <param name="StrategyArgSettings"></param>
        /// <returns></returns>
        public static NativeStrategyArgParam[] GetNativeStrategyArgParams(List<StrategyArgSetting> StrategyArgSettings)
        {
            // Returns null for a null list and an empty array for an empty one.
            if (StrategyArgSettings == null) return null;
            List<NativeStrategyArgParam> lsArgs = new List<NativeStrategyArgParam>();
            // Produces one native entry per setting in the same order, each holding its converted
            // parameters in their original order.
            StrategyArgSettings.ForEach(item =>
            {
                NativeStrategyArgParam param = new NativeStrategyArgParam();
                param.strategy_name = item.StrategyName;
                param.strategy_path = item.StrategyPath;
                param.nMaxBarBack = item.MaxBarBack;
                List<NativeStrategyParam> lsParams = new List<NativeStrategyParam>();
                item.OptimizeParameters.ForEach(subItem =>
                {
                    lsParams.Add(subItem.ConvertToNativeParam());
                });

                param.@params = lsParams.ToArray();
                lsArgs.Add(param);
            });

            return lsArgs.ToArray();
        }

        /// <summary>
        /// 根据排序公式训练集重置参数优化优化条件
        /// </summary>
        /// <param name="tactics"></param>
        public static bool CheckResetArgOptSettings(List<CTacticSetting> tactics, COptimizeSetting OptimizeSetting)
        {
            // Only tactics that have a master and can be optimised take part; the others are left
            // out of the rebuilt layers.
            var optcerTactics = tactics.Where(c => c.Master != null && c.Master.CanOptimize).ToList();
            var tacticService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            // The DLL path is looked up once per formula code; duplicate codes reuse the first
            // path found.
            Dictionary<string, string> dtFormulaPaths = new Dictionary<string, string>();
            foreach (var tactic in optcerTactics)
            {
                if (!dtFormulaPaths.ContainsKey(tactic.Master.Code))
                {
                    dtFormulaPaths.Add(tactic.Master.Code, tacticService.GetFormulaDllPath(tactic.Master));
                }
            }

            //需要优化的策略转为优化层中的策略集合,保留用户设置信息
            List<StrategyArgSetting> lsStrategyArgSettings = new List<StrategyArgSetting>();
            // One template setting is built per optimisable tactic, with its current parameters
            // and stepping turned off.
            foreach (var tactic in optcerTactics)
            {
                var settings = new StrategyArgSetting(tactic.Master.Code, tactic.Master.Author, string.Empty, tactic.Master.MaxBarBack);
                settings.OptimizeParameters = tactic.GetOptimizeParameters();
                foreach (var paramItem in settings.OptimizeParameters)
                {
                    paramItem.EnabledStep = false;
                }

                lsStrategyArgSettings.Add(settings);
            }

            //新生成的优化层集合，虽然界面变化删除了冗余的策略信息，最好重新生成新的，避免不可预期的修改
            int index = 0;
            List<OptimizeLayer> lsNewLayers = new List<OptimizeLayer>();
            var curLayers = OptimizeSetting.OptimizeLayers;
            // When there are no layers, a single first layer is added to the existing collection,
            // so the loop below always runs at least once.
            if (curLayers.Count == 0)
            {
                curLayers.Add(new OptimizeLayer("第1层"));
            }
            // Each current layer is rebuilt under the same name, with a fresh setting for every
            // optimisable tactic, so strategies that are no longer optimisable are dropped.
            foreach (var layer in curLayers)
            {
                index++;
                OptimizeLayer item = new OptimizeLayer(layer.LayerName);
                //遍历当前需要优化的策略，逐个检查是否已经参数设置
                foreach (var tacticItem in lsStrategyArgSettings)
                {
                    // Copies the template so each layer gets its own parameter objects, then sets
                    // the path from the map built above.
                    StrategyArgSetting newSetting = new StrategyArgSetting(tacticItem);
                    newSetting.StrategyPath = dtFormulaPaths[tacticItem.StrategyName];
                    item.StrategyArgSettings.Add(newSetting);
                    // Settings the user already made for a strategy in the old layer are carried
                    // over into the copy.
                    var findLayerStrategy = layer.StrategyArgSettings.Find(c => c.StrategyName == tacticItem.StrategyName);
                    if (findLayerStrategy != null)
                    {
                        foreach (var paramItem in newSetting.OptimizeParameters)
                        {
                            // A parameter's settings are kept only when both name and data type
                            // still match; a parameter whose type changed starts again from the
                            // template.
                            var findLayerParam = findLayerStrategy.OptimizeParameters.Find(c => c.Name == paramItem.Name && c.DataType == paramItem.DataType);
                            if (findLayerParam != null)
                            {
                                paramItem.CopyOptimizeSetting(findLayerParam);
                            }
                        }
                    }
                }

                lsNewLayers.Add(item);
            }

            // The new list replaces the old one, and the first layer is then used to fill in the
            // user's optimisation targets.
            OptimizeSetting.OptimizeLayers = lsNewLayers;

            //将优化信息应用到UI对话框
            OptimizeSetting.GetUserOptimizeTargets(OptimizeSetting.OptimizeLayers.FirstOrDefault());

            return true;
        }

        /// <summary>
        /// 取得待插入公式及其依赖公式的设置（相同编码取较新版本公式）
        /// </summary>
        public static List<CTacticSetting> GetInsertDependedSettings(List<CFuncModel> lsModels, StrategyKeyCollection lsOldSettings)
        {
            // Keeps one model per code first, so a code present in two versions is processed once.
            var listFuncModel = RemoveSameCodeFormular(lsModels);
            List<CTacticSetting> lsNewSettings = new List<CTacticSetting>();
            foreach (var model in listFuncModel)
            {
                // Only models with a native strategy that is not already in lsOldSettings become
                // new settings.
                if (model.NativeStrategy != null)
                {
                    if (!lsOldSettings.Contains(model.NativeStrategyKey))
                    {
                        CTacticSetting setting = new CTacticSetting(model, true);
                        lsNewSettings.Add(setting);
                    }
                }
            }

            // Collects keys of formulas, or of their dependencies, that could not be resolved.
            StrategyKeyCollection lsErrorCodes = new StrategyKeyCollection();

            // The result contains the new settings plus every dependency found, with recursively
            // discovered dependencies listed before the setting that needed them.
            var qualifiedSettings = GetDependedTacticSettings(lsNewSettings, lsErrorCodes);
            // Missing keys that the caller already has are not reported as errors.
            lsErrorCodes.RemoveAll(c => lsOldSettings.Contains(c));
            if (lsErrorCodes.Count > 0)
            {
                ClientMessage.ShowMessage("公式添加", ENotifyMsgType.G_MSG_COMPILER, ENotifyMsgLevel.Error, string.Format("以下依赖公式不存在或未编译，自动添加失败：{0}", lsErrorCodes));
            }

            //剔除原来已经存在的公式
            qualifiedSettings.RemoveAll(c => lsOldSettings.Contains(c.Master.NativeStrategyKey));
            // Formulas the caller already has are removed, so only settings to add are returned.
            return qualifiedSettings;
        }

        /// <summary>
        /// 移除相同编码，取较新版本公式
        /// </summary>
        /// <param name="listFuncModel"></param>
        /// <returns></returns>
        public static List<CFuncModel> RemoveSameCodeFormular(List<CFuncModel> listFuncModel)
        {
            // Keeps one model per code, choosing the one whose Author is greater by
            // string.Compare; ties keep the first one seen.
            List<CFuncModel> lsNewSource = new List<CFuncModel>(listFuncModel.Count);
            Dictionary<string, CFuncModel> dtCodeMap = new Dictionary<string, CFuncModel>(listFuncModel.Count);
            foreach (var item in listFuncModel)
            {
                // Example: [X/a, Y/b, X/c] becomes [Y/b, X/c], because "a" is less than "c"; the
                // replacement is removed from its old place and added at the end, so order can
                // change.
                if (dtCodeMap.ContainsKey(item.Code))
                {
                    //已经存在公式，则判断当前公式和已存在公式的版本，保留较新
                    var curModel = dtCodeMap[item.Code];
                    // Replaces the current model only when its Author compares lower than the
                    // incoming model's Author.
                    if (string.Compare(curModel.Author, item.Author) < 0)
                    {
                        lsNewSource.Remove(curModel);
                        dtCodeMap[item.Code] = item;
                        lsNewSource.Add(item);
                    }
                }
                else
                {
                    dtCodeMap.Add(item.Code, item);
                    lsNewSource.Add(item);
                }
            }

            // The list keeps first-seen order except for replaced entries, which move to the end.
            return lsNewSource;
        }

        /// <summary>
        /// 取得完整依赖公式列表
        /// </summary>
        /// <param name="lsSettings"></param>
        /// <param name="lsErrorCodes"></param>
        public static List<CTacticSetting> GetDependedTacticSettings(List<CTacticSetting> lsSettings, StrategyKeyCollection lsErrorCodes)
        {
            // First resolves each input against the native tactic store, then pulls in
            // plot-formula dependencies recursively; the result order follows lsNewCodes.
            var managerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            List<string> lsNewCodes = new List<string>();
            Dictionary<string, CTacticSetting> dtSettings = new Dictionary<string, CTacticSetting>();
            foreach (var settingItem in lsSettings)
            {
                // Settings with no master or an empty code are dropped, and only the first setting
                // per master key is kept.
                if (settingItem.Master != null && !string.IsNullOrEmpty(settingItem.Master.Code)
                    && !dtSettings.ContainsKey(settingItem.Master.Key))
                {

                    // A strategy that is missing from the native store is recorded once in
                    // lsErrorCodes and left out of the result.
                    var nativeStrategy = TacticService.Instance.GetTactic(settingItem.Master.NativeStrategyKey);
                    if (nativeStrategy == null)
                    {
                        // Contains is checked first so that each missing key is reported only
                        // once.
                        if (!lsErrorCodes.Contains(settingItem.Master.NativeStrategyKey))
                        {
                            lsErrorCodes.Add(settingItem.Master.NativeStrategyKey);
                        }
                    }
                    else
                    {
                        // The master is bound to the native strategy found, which the dependency
                        // check below reads.
                        settingItem.Master.ResetNative(nativeStrategy);
                        dtSettings.Add(settingItem.Master.Key, settingItem);
                    }
                }
            }

            // Iterates over a copy of the values because the recursion adds entries to dtSettings,
            // and changing a Dictionary while enumerating it throws.
            foreach (var tacticItem in dtSettings.Values.ToList())
            {
                CheckDependedFormulars(managerService, lsNewCodes, dtSettings, lsErrorCodes, tacticItem.Master.NativeStrategy);
                lsNewCodes.Add(tacticItem.Master.Key);
            }

            // Every key in lsNewCodes was added to dtSettings first, so the lookup always finds an
            // entry.
            return lsNewCodes.Select(c => dtSettings[c]).ToList();
        }

        //递归取得完整的依赖公式
        private static void CheckDependedFormulars(ITacticManagerService managerService
            , List<string> lsNewCodes, Dictionary<string, CTacticSetting> dtSettings, StrategyKeyCollection lsErrorCodes, CNativeStrategy nativeStrategy)
        {
            //有可能新的公式也依赖某个作图公式，所以还要继续进行"更新"数据

            string[] dependedFormulas = nativeStrategy.GetDependPlotFormulas();
            // Stops when the formula depends on no plot formulas.
            if (dependedFormulas == null || dependedFormulas.Length == 0) return;

            // The parent's author decides which version of a dependency is used when the default
            // lookup is not suitable.
            string author = nativeStrategy.GetExtendInfo().author;
            foreach (var formulaName in dependedFormulas)
            {
                if (string.IsNullOrEmpty(formulaName)) continue;

                // The lookup runs first with an empty author; when the parent has an author and
                // the result is missing or a user type, it runs again with that author.
                var nativeMaster = managerService.GetStrategy(formulaName, true, "");
                //只显示最新、或者当前作者
                if (!string.IsNullOrEmpty(author))
                {
                    if (nativeMaster == null || nativeMaster.IsUserType)
                    {
                        nativeMaster = managerService.GetStrategy(formulaName, true, author);
                    }
                }

                // A dependency that cannot be found is recorded as a user-formula key with the
                // parent's author and name, once per key, and is skipped.
                if (nativeMaster == null)
                {
                    var key = new CNativeStrategyKey()
                    {
                        author = author,
                        strName = formulaName,
                        type = NativeStrategyType.EStrategyType_UserFormula
                    };
                    if (!lsErrorCodes.Contains(key))
                    {
                        lsErrorCodes.Add(key);
                    }

                    continue;
                }

                // The dependency is added to dtSettings before recursing, which stops repeated
                // visits and endless loops when formulas depend on each other.
                if (!dtSettings.ContainsKey(nativeMaster.Key))
                {
                    dtSettings.Add(nativeMaster.Key, new CTacticSetting(nativeMaster, true));
                    CheckDependedFormulars(managerService, lsNewCodes, dtSettings, lsErrorCodes, nativeMaster.NativeStrategy);
                    lsNewCodes.Add(nativeMaster.Key);
                }
            }
        }

        /// <summary>
        /// Extension that applies a fixed light look to a WinForms grid and, when headers are
        /// shown, hooks the custom header painting below.
        /// </summary>
        public static void InitGridView(this DataGridView gridView, bool isRedrawHeaders = true, bool isShowRowNo = false, bool? isMultiSelect = null, bool enableSetTip = false)
        {
            // 单元格提示只在 enableSetTip 时显示
            gridView.ShowCellToolTips = enableSetTip;
            if (isMultiSelect.HasValue)
            {
                gridView.MultiSelect = isMultiSelect.Value;
            }
            // Both header and row heights scale by ScaleX from 24 logical pixels; for example 1.25
            // scaling gives 30.
            gridView.ColumnHeadersHeight = (int)(24 * Win32Helper.ScaleX);
            gridView.RowTemplate.Height = (int)(24 * Win32Helper.ScaleX);
            gridView.GridColor = Color.FromArgb(255, 211, 211, 211);
            gridView.BackgroundColor = Color.FromArgb(255, 255, 255, 255);
            gridView.BorderStyle = BorderStyle.Fixed3D;
            gridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridView.DefaultCellStyle.SelectionForeColor = Color.FromArgb(255, 0, 0, 0);
            gridView.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 177, 214, 240);
            gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            gridView.AllowUserToResizeRows = false;
            gridView.AllowUserToAddRows = false;
            gridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            gridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            // VirtualMode with AutoGenerateColumns off means the caller must define the columns
            // and supply cell values itself.
            gridView.VirtualMode = true;
            gridView.AutoGenerateColumns = false;
            gridView.RowHeadersVisible = isRedrawHeaders;
            // The show-row-number flag is stored in Tag, which GridView_CellPainting parses on
            // every paint; any other value in Tag turns row numbers off.
            if (gridView.ColumnHeadersVisible || gridView.RowHeadersVisible)
            {
                gridView.CellPainting += GridView_CellPainting;
                gridView.Tag = isShowRowNo;
            }
        }

        private static void GridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Defaults to no row numbers when Tag does not parse as a bool.
            bool showRowNo = false;
            DataGridView dataGridView = sender as DataGridView;
            if (dataGridView != null)
            {
                // Tag holds a boxed bool, formatted to "True" or "False" and parsed back.
                bool.TryParse(string.Format("{0}", dataGridView.Tag), out showRowNo);
            }

            Color headerBackColor = Color.FromArgb(255, 240, 240, 240);
            Color headerPenColor = Color.FromArgb(255, 166, 166, 166);
            Color gridColor = Color.FromArgb(255, 211, 211, 211);
            using (Pen userPen = new Pen(headerPenColor))
            {
                using (Pen gridPen = new Pen(gridColor))
                {
                    // Row index and column index of -1 both mark the top-left corner cell, painted
                    // like a column header.
                    if (e.ColumnIndex == -1 && e.RowIndex == -1)
                    {
                        using (SolidBrush brush = new SolidBrush(headerBackColor))
                        {
                            e.Graphics.FillRectangle(brush, e.CellBounds);
                            Rectangle rect = e.CellBounds;
                            // The outline is shifted by -1,-1 so it covers the edge shared with
                            // the neighbouring cell instead of drawing a double line.
                            rect.Offset(new Point(-1, -1));
                            e.Graphics.DrawRectangle(userPen, rect);
                        }

                        e.PaintContent(e.CellBounds);
                        e.Handled = true;
                        return;
                    }

                    // Column headers get the light fill and a darker outline, then their normal
                    // content on top.
                    if (e.RowIndex == -1)
                    {
                        using (SolidBrush brush = new SolidBrush(headerBackColor))
                        {
                            e.Graphics.FillRectangle(brush, e.CellBounds);
                            Rectangle rect = e.CellBounds;
                            rect.Offset(new Point(-1, -1));
                            e.Graphics.DrawRectangle(userPen, rect);
                        }

                        e.PaintContent(e.CellBounds);
                        e.Handled = true;
                        return;
                    }

                    // Row headers get a white fill with a grid-colored outline; other cells are
                    // not handled and use default painting.
                    if (e.ColumnIndex == -1)
                    {
                        using (SolidBrush brush = new SolidBrush(Color.White))
                        {
                            e.Graphics.FillRectangle(brush, e.CellBounds);
                            Rectangle rect = e.CellBounds;
                            rect.Offset(new Point(-1, -1));
                            brush.Color = Color.Black;
                            // The number drawn is one-based; row index 0 shows "1".
                            if (showRowNo)
                            {
                                e.Graphics.DrawString((e.RowIndex + 1).ToString(), e.CellStyle.Font, brush, e.CellBounds);
                            }

                            e.Graphics.DrawRectangle(gridPen, rect);
                        }

                        // Default header content, such as the selection glyph, is painted only
                        // when there is no row number, so the two never overlap.
                        if (!showRowNo)
                        {
                            e.PaintContent(e.CellBounds);
                        }

                        e.Handled = true;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// 绘制单元格表格线条
        /// </summary>
        /// <param name="e"></param>
        public static void DrawDataGridViewCellBackGround(DataGridViewCellPaintingEventArgs e, System.Drawing.Color gridColor)
        {
            // Fills the cell with the selection or normal back color and draws only its right and
            // bottom edges, so neighbouring cells share one line.
            using (Pen gridPen = new Pen(gridColor))
            {
                // The selection color applies when the cell state has the Selected flag.
                SolidBrush cellBackground = new SolidBrush(((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected) ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor);
                // Draw the cell background
                e.Graphics.FillRectangle(cellBackground, e.CellBounds);

                //Draw the edges of the cell
                e.Graphics.DrawLine(gridPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                // This method does not set e.Handled, so the caller decides whether default
                // painting still follows.
                e.Graphics.DrawLine(gridPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);

                //Dispose of the resources created within this method.
                cellBackground.Dispose();
            }
        }

        /// <summary>
        /// 将父窗体的子窗体切换至当前窗体
        /// </summary>
        /// <param name="parentControl"></param>
        /// <param name="userControl"></param>
        /// <returns></returns>
        public static bool SetContent(Control parentControl, UserControl userControl)
        {
            // Returns true only when the control is newly added; showing a control that is already
            // a child returns false.
            bool ret = false;
            if (parentControl == null || userControl == null) return ret;
            // An existing child is shown and brought to front while every sibling is hidden.
            if (parentControl.Controls.Contains(userControl))
            {
                foreach (Control item in parentControl.Controls)
                {
                    if (item == userControl)
                    {
                        userControl.Visible = true;
                        userControl.BringToFront();
                    }
                    else
                    {
                        item.Visible = false;
                    }
                }
            }
            else
            {
                // All current children are hidden before the new control is docked to fill the
                // parent, added and given focus.
                foreach (Control item in parentControl.Controls)
                {
                    item.Visible = false;
                }

                userControl.Dock = DockStyle.Fill;
                parentControl.Controls.Add(userControl);
                userControl.Focus();
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// 绘制下拉三角符号
        /// </summary>
        /// <param name="e"></param>
        public static void DrawTriangle(RowCellCustomDrawEventArgs e)
        {
            // The strip is 18 logical pixels wide, or the cell width when the cell is narrower,
            // and is then scaled for DPI.
            int width = 18;
            if (e.Bounds.Width < width)
            {
                width = e.Bounds.Width;
            }

            width = Win32Helper.GetDpiAwareX(width);
            Rectangle rect = new Rectangle(e.Bounds.Right - width, e.Bounds.Top, width, e.Bounds.Height);
            // Default drawing runs first, and the strip and triangle are painted over its right
            // edge.
            e.DefaultDraw();
            using (SolidBrush brush = new SolidBrush(System.Drawing.Color.FromKnownColor(KnownColor.Control)))
            {
                e.Graphics.FillRectangle(brush, rect);
            }

            // The triangle is 8 by 4 logical pixels, centred in the strip and pointing down; for
            // example an 18-wide, 20-high strip gives a top edge from X+5 to X+13 at Y+8 and the
            // tip at X+9, Y+12.
            int trianglewidth = Win32Helper.GetDpiAwareX(8);
            int triangleheidth = Win32Helper.GetDpiAwareY(4);
            // The first two points form the top edge, and the third is the tip at the horizontal
            // centre and one triangle height lower.
            Point[] buttonPoints = new Point[] {
                new Point(rect.X+(width-trianglewidth)/2,rect.Y+(rect.Height-triangleheidth)/2),
                new Point(rect.X+(width-trianglewidth)/2+trianglewidth,rect.Y+(rect.Height-triangleheidth)/2),
                new Point(rect.X+width/2,rect.Y+(rect.Height-triangleheidth)/2+triangleheidth),
            };
            e.Graphics.FillPolygon(e.Appearance.GetForeBrush(e.Cache), buttonPoints);
            e.Handled = true;
        }

        /// <summary>
        /// 取得公式注释内部的公式说明信息
        /// </summary>
        /// <param name="chineseExplanieDic"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetChineseTips(Dictionary<string, string> chineseExplanieDic, string filename)
        {
            // Gives an empty string for a null dictionary, and null when no key equals filename,
            // since the default KeyValuePair has a null Value.
            String chineseExplanie = string.Empty;
            if (chineseExplanieDic != null)
            {
                // The key is found by a linear scan with exact string equality, not by a
                // dictionary lookup.
                chineseExplanie = chineseExplanieDic.Where(item => item.Key == filename).FirstOrDefault().Value;
            }

            return chineseExplanie;
        }
    }
}
