/*
 * Creates and shows windows that host either module content or an arbitrary user control. On the
 * module path, CreateBaseUserControl turns the instance that CommonHelper.CreateInstance builds
 * into a BaseUserControl. ShowForm then places it in a BaseForm whose Tag is that control, sizes
 * the form from a saved FormSetting or the module's DPI-scaled size, reports the open to
 * SysGlobals and hooks Activated, FormClosed and optionally FormClosing. On the options path,
 * CreateUserControlForm stores a FormOptions in the form's Tag, and the FormWithOptions handlers
 * read it back to call the caller's callbacks. Both closed handlers save the window size, detach
 * their handlers and clear Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.Interface;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using CyvaNix.Common;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Common
{
    public class FormHelper
    {
        /// <summary>
        /// create BaseUserControl
        /// </summary>
        /// <param name="moduleItem"></param>
        /// <returns></returns>
        public static BaseUserControl CreateBaseUserControl(ModuleItem moduleItem)
        {
            BaseUserControl baseUC = null;

            // The instance may be a BaseUserControl, some other Control, or neither; in the last
            // case baseUC stays null and the method returns null.
            var content = CommonHelper.CreateInstance(moduleItem);

            //if is user control with columns and tabs attribute
            if (content is BaseUserControl)
            {
                baseUC = content as BaseUserControl;
                //需要克隆一个ModuleItemInfo，否则会丢失Columns和子Tab属性(如果单例存储的话)
                baseUC.ModuleItemInfo = moduleItem.Clone() as ModuleItem;
            }
            //用普通的UC包装运行时的单例控件，否则会报错
            else if (content is Control)
            {
                baseUC = new BaseUserControl { ModuleItemInfo = moduleItem.Clone() as ModuleItem };
                var control = content as Control;
                // The wrapped control fills the wrapper, so it resizes with whatever window hosts
                // the wrapper.
                control.Dock = DockStyle.Fill;
                baseUC.Controls.Add(control);
            }

            if (baseUC != null)
            {
                // ModuleContent keeps the created instance in both branches: the control itself
                // when it was already a BaseUserControl, otherwise the wrapped control.
                baseUC.ModuleContent = content;
                baseUC.Name = baseUC.GetModuleContentName(); 
            }

            return baseUC;
        }

        /// <summary>
        /// show baseform
        /// </summary>
        /// <param name="moduleItem"></param>
        /// <param name="owner"></param>
        /// <param name="isShowDialog"></param>
        /// <param name="isSetMDI"></param>
        /// <param name="showMinimizeBox"></param>
        /// <param name="showMaximizeBox"></param>
        /// <param name="confirmClose"></param>
        /// <returns></returns>
        public static BaseForm ShowForm(ModuleItem moduleItem, Form owner, bool isShowDialog = false, bool isSetMDI = false, bool showMinimizeBox = true, bool showMaximizeBox = true, bool confirmClose = false)
        {
            // Passes a null control so the full overload creates one; isMaximized,
            // pressEscKeyToClose and relativeParent keep their defaults (false, true, false).
            return ShowForm(moduleItem, null, owner, isShowDialog, isSetMDI, showMinimizeBox, showMaximizeBox, confirmClose);
        }
        /// <summary>
        /// Show form with baseUC
        /// </summary>
        /// <param name="moduleItem"></param>
        /// <param name="uc"></param>
        /// <param name="owner"></param>
        /// <param name="isShowDialog"></param>
        /// <param name="isSetMDI"></param>
        /// <param name="showMinimizeBox"></param>
        /// <param name="showMaximizeBox"></param>
        /// <param name="confirmClose"></param>
        /// <param name="isMaximized"></param>
        /// <returns></returns>
        public static BaseForm ShowForm(ModuleItem moduleItem, BaseUserControl uc, Form owner, bool isShowDialog = false, bool isSetMDI = false, bool showMinimizeBox = true, bool showMaximizeBox = true, bool confirmClose = false, bool isMaximized = false, bool pressEscKeyToClose = true, bool relativeParent = false)
        {
            // Even when the caller supplies the control, moduleItem still supplies the title,
            // icon, size, settings key and the open notification.
            if (uc == null)
            {
                uc = CreateBaseUserControl(moduleItem);
                // When the module content is not a Control, no form is built and no open is
                // reported.
                if (uc == null) return null;
            }

            // Tag holds the control because Form_Activated and Form_FormClosed read the module
            // back from it.
            BaseForm frm = new BaseForm()
            {
                PressEscKeyToClose = pressEscKeyToClose,
                Tag = uc
            };
            frm.Text = moduleItem.ModuleTitle;
            // relativeParent: centred on the owner instead of the screen.
            frm.StartPosition = relativeParent ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            SetIcon(frm, moduleItem);
            frm.Controls.Add(uc);
            frm.MinimizeBox = showMinimizeBox;
            frm.MaximizeBox = showMaximizeBox;
            frm.Owner = owner;
           
            // The saved setting is looked up by moduleItem.ToString(), the same key
            // Form_FormClosed saves under. With nothing saved, the module's Width and Height are
            // DPI-scaled and also used as the minimum, so the window cannot shrink below that
            // size. A saved size sets no minimum.
            FormSetting formSetting = SysGlobals.GetFormSetting(frm, moduleItem.ToString());
            if (formSetting == null)
            {
                frm.Size = Win32Helper.DpiSize(moduleItem.Width, moduleItem.Height);
                frm.MinimumSize = frm.Size;

            }
            else
            {
                frm.Size = new Size(formSetting.Width, formSetting.Height);
            }

            if (isSetMDI)
                frm.MdiParent = AppHelper.MainForm;

            // Form_FormClosing asks only when the global ConfirmWhenCloseWindow setting is on at
            // close time.
            if (confirmClose)
                frm.FormClosing += Form_FormClosing;

            frm.FormClosed += Form_FormClosed;
            frm.Activated += Form_Activated;

            // The open is reported before the form is shown; the matching close is reported in
            // Form_FormClosed.
            SysGlobals.OpreateModule(moduleItem, OperateType.Open);

            // ShowDialog blocks until the form closes, so WindowState has to be set before it, and
            // the returned form has already been closed.
            if (isShowDialog)
            {
                if (isMaximized)
                    frm.WindowState = FormWindowState.Maximized;

                frm.ShowInTaskbar = false;
                frm.ShowDialog();
            }
            else
            {
                // A modeless form is maximized after Show. A non-maximized MDI child is passed to
                // CMainForm.FloatForm instead.
                frm.Show();
                if (isMaximized)
                    frm.WindowState = FormWindowState.Maximized;
                else if(isSetMDI)
                {
                    AppHelper.CMainForm.FloatForm(frm);
                }
            }

            return frm;
        }
        
        #region 通过UserControl打开Form

        /// <summary>
        /// 根据用户控件创建窗体
        /// </summary>
        /// <param name="userControl"></param>
        /// <param name="owner"></param>
        /// <param name="isDialog"></param>
        /// <returns></returns>
        public static Form CreateUserControlForm(UserControl userControl, Form owner, bool isDialog = false)
        {
            // The title falls back to the control's Name when its Text is empty, and the form size
            // starts from the control's current size.
            FormOptions option = new FormOptions(string.IsNullOrEmpty(userControl.Text) ? userControl.Name : userControl.Text, userControl.Size, isDialog, owner);
            return CreateUserControlForm(userControl, option);
        }

        /// <summary>
        /// 根据用户控件创建窗体
        /// </summary>
        /// <param name="userControl"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static BaseForm CreateUserControlForm(UserControl userControl, FormOptions options)
        {
            // The control fills the form's client area, so resizing the form resizes the control.
            userControl.Dock = DockStyle.Fill;
            BaseForm form = new BaseForm();
            // The title comes from options.Title when it is non-null, even if empty; otherwise
            // from the control's Text, then its Name.
            form.Text = options.Title == null ? string.IsNullOrEmpty(userControl.Text) ? userControl.Name : userControl.Text : options.Title;
            form.Owner = options.Owner;
            form.Icon = options.FormIcon;

            form.Controls.Add(userControl);

            form.MinimizeBox = options.ShowMinimizeBox;
            form.MaximizeBox = options.ShowMaximizeBox;
            form.ShowInTaskbar = options.ShowInTaskbar;
            form.StartPosition = options.StartPosition;
            form.ShowIcon = options.FormIcon != null;
            form.PressEscKeyToClose = options.PressEscKeyToClose;
            // Tag holds the options because every FormWithOptions handler reads its callbacks from
            // it.
            form.Tag = options;

            // NoResize gives a fixed border; otherwise the form is sizable with the options'
            // minimum size.
            if (options.NoResize)//不可调整大小
            {
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
            }
            else
            {
                form.MinimumSize = options.MininumSize;
                form.FormBorderStyle = FormBorderStyle.Sizable;
            }
            // Location is used only for manual placement; the other start positions compute their
            // own location.
            if (form.StartPosition == FormStartPosition.Manual)
            {
                form.Location = options.Location;
            }

            // The saved setting is looked up by the window title, the same key
            // FormWithOptions_FormClosed saves under, so forms with the same title share a saved
            // size.
            FormSetting formSetting = SysGlobals.GetFormSetting(form, form.Text);

            //最小大小需要设置,此外,FixedDialog样式下设置Size无效
            form.MinimumSize = options.FormSize;
            // A saved size is applied only to sizable borders. Otherwise the height gets the
            // caption height added: a FormSize of 400x300 with a 23-pixel caption gives 400x323.
            if (formSetting == null || (form.FormBorderStyle != FormBorderStyle.Sizable && form.FormBorderStyle != FormBorderStyle.SizableToolWindow))
            {
                //设置最小高度
                form.Size = new Size(options.FormSize.Width, options.FormSize.Height + SystemInformation.CaptionHeight);
            }
            else
            {
                form.Size = new Size(formSetting.Width, formSetting.Height);
            }

            // Each handler is attached only when its callback is set. FormWithOptions_FormClosed
            // detaches them under the same tests on the same options object.
            if (options.Init != null)
                form.Load += FormWithOptions_Load;
            if (options.KeyDown != null)
                form.KeyDown += FormWithOptions_KeyDown;
            if (options.PreviewKeyDown != null)
                form.PreviewKeyDown += FormWithOptions_PreviewKeyDown;
            if (options.ConfirmClose)
                form.FormClosing += Form_FormClosing;

            form.FormClosed += FormWithOptions_FormClosed;

            return form;
        }

        /// <summary>
        /// 以对话框方式显示窗体
        /// </summary>
        /// <param name="userControl"></param>
        /// <param name="formOptions"></param>
        /// <returns></returns>
        public static DialogResult DialogUserControl(UserControl userControl, FormOptions formOptions)
        {
            // This sets ShowDialog on the caller's own options object, so the change stays after
            // the call.
            formOptions.ShowDialog = true;

            // The using block disposes the form after the dialog. The control is removed first
            // because disposing a form also disposes its child controls, and removing it lets the
            // caller keep using the control.
            using (BaseForm form = CreateUserControlForm(userControl, formOptions))
            {
                DialogResult result = form.ShowDialog();
                form.Controls.Remove(userControl);

                return result;
            }
        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="userControl"></param>
        /// <param name="formOptions"></param>
        /// <returns></returns>
        public static BaseForm ShowUserControl(UserControl userControl, FormOptions formOptions)
        {
            BaseForm form = CreateUserControlForm(userControl, formOptions);

            if (formOptions.FormIcon == null)
                form.ShowIcon = false;

            // In the dialog branch this blocks until the form closes, so the returned form is
            // already closed.
            if (formOptions.ShowDialog)
                form.ShowDialog();
            else
                form.Show();

            return form;
        }

        /// <summary>
        /// 以对话框方式显示用户控件
        /// </summary>
        /// <param name="userControl"></param>
        /// <param name="owner"></param>
        /// <param name="icon"></param>
        /// <param name="showMaximizeBox"></param>
        /// <param name="showMinimizeBox"></param>
        /// <returns></returns>
        public static DialogResult DialogUserControl(UserControl userControl, Form owner = null, Icon icon = null, bool showMaximizeBox = true, bool showMinimizeBox = true)
        {
            // The form is created as a dialog and then overridden with central start position,
            // icon, owner and border settings. Because the control is still a child when the using
            // block disposes the form, the control is disposed with it.
            using (Form form = CreateUserControlForm(userControl, owner, true))
            {
                form.StartPosition = FormStartPosition.CenterScreen;

                if (icon != null)
                {
                    form.Icon = icon;
                    form.ShowIcon = true;
                }
                else
                {
                    form.ShowIcon = false;
                }

                form.Owner = owner;
                form.MaximizeBox = showMaximizeBox;
                form.MinimizeBox = showMinimizeBox;
                // The border is sizable only when the maximize box is shown; otherwise it is a
                // fixed dialog frame.
                form.FormBorderStyle = showMaximizeBox ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;

                form.ShowInTaskbar = false;

                return form.ShowDialog();
            }
        }

        /// <summary>
        /// 显示用户控件窗体
        /// </summary>
        /// <param name="userControl"></param>
        /// <param name="owner"></param>
        /// <param name="icon"></param>
        /// <param name="showMaximizeBox"></param>
        /// <param name="showMinimizeBox"></param>
        public static void ShowUserControlForm(UserControl userControl, Form owner = null, Icon icon = null, bool showMaximizeBox = true, bool showMinimizeBox = true)
        {
            // The form is shown without a dialog and is not disposed here; closing a modeless form
            // disposes it.
            Form form = CreateUserControlForm(userControl, owner);
            form.StartPosition = FormStartPosition.CenterScreen;

            if (icon != null)
            {
                form.Icon = icon;
                form.ShowIcon = true;
            }
            else
            {
                form.ShowIcon = false;
            }

            form.Owner = owner;
            form.MaximizeBox = showMaximizeBox;
            form.MinimizeBox = showMinimizeBox;
            form.FormBorderStyle = showMaximizeBox ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;          

            form.Show();
        }

        #endregion

        #region Event
        /// <summary>
        /// Form Activated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Form_Activated(object sender, EventArgs e)
        {
            // Each time a module window gains focus, its control and module become the current
            // ones in SysGlobals. Forms whose Tag is not a BaseUserControl are ignored.
            Form frm = sender as Form;
            if (frm == null) return;

            var uc = frm.Tag as BaseUserControl;
            if (uc == null) return;

            SysGlobals.CurrentModuleItem = uc.ModuleItemInfo;
            SysGlobals.CurrentModule = uc;

        }

        /// <summary>
        /// 关闭前验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form frm = sender as Form;
            if (!SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.ConfirmWhenCloseWindow || frm == null)
                return;

            // Cancel keeps the window open. OK hides the window at once while closing continues.
            if (MessageBox.Show($"确定要关闭【{frm.Text}】吗？", Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.OK)
            {
                e.Cancel = true;
            }
            else
            {
                (sender as Form).Hide();
            }
        }

        /// <summary>
        /// 关闭后断开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form frm = sender as Form;
            if (frm == null) return;

            // All three are removed even if FormClosing was never added; removing a handler that
            // is not attached does nothing.
            frm.Activated -= Form_Activated;
            frm.FormClosing -= Form_FormClosing;
            frm.FormClosed -= Form_FormClosed;

            var uc = frm.Tag as BaseUserControl;
            // Only forms that still carry a module save their size and report the close. The key
            // matches the lookup in ShowForm.
            if (uc == null || uc.ModuleItemInfo == null) return;

            SysGlobals.SaveFormSetting(frm.WindowState, frm.FormBorderStyle, frm.Width, frm.Height, frm.Text, uc.ModuleItemInfo.ToString());
            SysGlobals.OpreateModule(uc.ModuleItemInfo, OperateType.Close);
            
            // Clearing Tag drops the form's reference to the control; it also makes a second close
            // event return early here.
            frm.Tag = null;
        }

        /// <summary>
        /// Load passes the form to the options' Init callback, so Init runs once, just before the
        /// form first appears.
        /// </summary>
        private static void FormWithOptions_Load(object sender, EventArgs e)
        {
            var frm = sender as Form;
            if (frm == null) return;

            var options = frm.Tag as FormOptions;
            if (options != null) 
                options.Init(frm);
        }

        private static void FormWithOptions_KeyDown(object sender, KeyEventArgs e)
        {
            var frm = sender as Form;
            if (frm == null) return;

            var options = frm.Tag as FormOptions;
            if (options != null)
                options.KeyDown(e);
                    
        }

        private static void FormWithOptions_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            var frm = sender as Form;
            if (frm == null) return;

            var options = frm.Tag as FormOptions;
            if (options != null)
                options.PreviewKeyDown(e);
        }

        private static void FormWithOptions_FormClosed(object sender, FormClosedEventArgs e)
        {
            var frm = sender as Form;
            if (frm == null) return;

            // Options forms save under their title with an empty module key, matching the
            // title-based lookup in CreateUserControlForm.
            SysGlobals.SaveFormSetting(frm.WindowState, frm.FormBorderStyle, frm.Width, frm.Height, frm.Text, "");

            // The other handlers are detached only under the same option tests used when they were
            // attached.
            frm.FormClosed -= FormWithOptions_FormClosed;

            var options = frm.Tag as FormOptions;
            if (options != null)
            {
                if (options.Init != null)
                    frm.Load -= FormWithOptions_Load;
                if (options.KeyDown != null)
                    frm.KeyDown -= FormWithOptions_KeyDown;
                if (options.PreviewKeyDown != null)
                    frm.PreviewKeyDown -= FormWithOptions_PreviewKeyDown;

                if(options.ConfirmClose)
                    frm.FormClosing -= Form_FormClosing;
            }

            frm.Tag = null;
        }
        #endregion

        /// <summary>
        /// A module photo takes precedence. The system icon is used only when ModuleIcon is empty.
        /// When ModuleIcon is set but there is no photo, the form's icon is left unchanged.
        /// </summary>
        public static void SetIcon(Form form, ModuleItem moduleItem)
        {
            if (moduleItem.ModulePhoto != null)
            {
                NormalCommon.SetFormIcon(form, moduleItem.ModuleImage, moduleItem.ModulePhoto);
            }
            else if (string.IsNullOrEmpty(moduleItem.ModuleIcon))
            {
                form.Icon = ImageConsts.SystemIcon;
            }
        }
    }
}
