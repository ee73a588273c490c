/*
 * Base for forms that are shown once and tied to an owner window. SetOwner attaches the form to
 * the owner, or to that owner's MDI parent, and hides it when that owner is hidden or minimized.
 * IsHideWindow turns closing into hiding, so the instance stays alive for reuse.
 */
using System;
using System.Windows.Forms;

namespace LanroVik.Forms
{
    public class SingleFormBase : CustomBorderForm
    {
        /// <summary>
        /// 指标公式界面关闭时是否只要隐藏窗体不要释放
        /// </summary>
        public bool IsHideWindow
        {
            get;
            set;
        }

        /// <summary>
        /// 自定义MDI模式的父窗体
        /// </summary>
        public Form RealOwner;

        protected Control ownerControl;

        public UserControl OwnerChartUC;

        public SingleFormBase()
        {

        }

        /// <summary>
        /// 设置窗体的Owner，多开时Owner，使用方法是在new单开窗体之后或展示之前，设置Owner，否则窗体不能被拖出显示范围外
        /// 原因：New单开窗体时，会断开父子之间的关系
        /// </summary>
        /// <param name="ownerForm"></param>
        public void SetOwner(Form ownerForm, UserControl ownerUC, Control ownerCtrl)
        {
            if (ownerForm == null)
            {
                return;
            }

            RealOwner = ownerForm;
            // The MDI parent, not the child, becomes Owner, while RealOwner keeps the form that
            // was passed in.
            if (ownerForm.IsMdiChild)
            {
                ownerForm = ownerForm.MdiParent;
            }

            // For the same owner, only the owner control is updated, and no handlers are added
            // again.
            if (ownerForm == this.Owner)
            {
                if (ownerControl != ownerCtrl)
                {
                    ownerControl = ownerCtrl;
                }
                return;
            }

            this.Owner = null;//先断开原来的绑定
            this.Owner = ownerForm;
            // Removing before adding means repeated calls leave a single handler.
            ownerForm.VisibleChanged -= OwnerForm_VisibleChanged;
            ownerForm.VisibleChanged += OwnerForm_VisibleChanged;

            if (ownerForm.MdiParent != null)
            {
                // Size changes of the MDI parent go to the same handler, which hides this form
                // when that parent is minimized.
                ownerForm.MdiParent.SizeChanged -= OwnerForm_VisibleChanged;
                ownerForm.MdiParent.SizeChanged += OwnerForm_VisibleChanged;
            }

            // A null ownerUC keeps the previous OwnerChartUC.
            if (ownerUC != null)
            {
                OwnerChartUC = ownerUC;
            }

            ownerControl = ownerCtrl;
        }



        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancels the close, detaches from the owner and hides the form, so the instance is
            // not disposed and can be attached again with SetOwner.
            if (IsHideWindow)
            {
                this.Owner = null;//先断开原来的绑定
                e.Cancel = true;
                this.Hide();
            }

            base.OnFormClosing(e);
        }

        private void OwnerForm_VisibleChanged(object sender, EventArgs e)
        {
            Form ownerForm = sender as Form;
            // && binds before ||: the form hides when the owner became hidden and is not an MDI
            // child, or whenever the sender is minimized.
            if (ownerForm.Visible == false && ownerForm.IsMdiChild == false || ownerForm.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
            }
        }

    }

}
