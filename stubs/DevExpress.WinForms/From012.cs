// Stand-in for the DevExpress WinForms members 012 (BelriVia.Core) calls: the document manager's batch update
// scope and the MVVM message-box service factory (DevExpress.Utils.MVVM.Services); written from the callers,
// no vendor code.
using System;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Docking2010
{
    /// <summary>Holds the view's layout back (BeginUpdate) until the returned scope is disposed (EndUpdate).</summary>
    public static class BatchUpdate
    {
        public static IDisposable Enter(BaseView view)
        {
            return new Scope(view);
        }

        private sealed class Scope : IDisposable
        {
            private BaseView view;
            public Scope(BaseView view) { this.view = view; view.BeginUpdate(); }
            public void Dispose() { view?.EndUpdate(); view = null; }
        }
    }
}

namespace DevExpress.Utils.MVVM.Services
{
    public enum DefaultMessageBoxServiceType { Default, XtraMessageBox, FlyoutMessageBox }

    /// <summary>A message-box service that shows its messages with XtraMessageBox (or MessageBox); the view models find it as IMessageBoxService.</summary>
    public class MessageBoxService : DevExpress.Mvvm.IMessageBoxService
    {
        private readonly DefaultMessageBoxServiceType type;

        protected MessageBoxService(DefaultMessageBoxServiceType type) { this.type = type; }

        public static MessageBoxService Create(DefaultMessageBoxServiceType type)
        {
            return new MessageBoxService(type);
        }

        public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return type == DefaultMessageBoxServiceType.XtraMessageBox
                ? XtraMessageBox.Show(Form.ActiveForm, text, caption, buttons, icon)
                : MessageBox.Show(Form.ActiveForm, text, caption, buttons, icon);
        }

        /// <summary>The view models' form: their buttons and icon shown as the Windows Forms ones, the answer given back as theirs.</summary>
        DevExpress.Mvvm.MessageResult DevExpress.Mvvm.IMessageBoxService.Show(string messageBoxText, string caption, DevExpress.Mvvm.MessageButton button, DevExpress.Mvvm.MessageIcon icon, DevExpress.Mvvm.MessageResult defaultResult)
        {
            var buttons = new[] { MessageBoxButtons.OK, MessageBoxButtons.OKCancel, MessageBoxButtons.YesNoCancel, MessageBoxButtons.YesNo }[(int)button];
            var icons = new[] { MessageBoxIcon.None, MessageBoxIcon.Error, MessageBoxIcon.Question, MessageBoxIcon.Warning, MessageBoxIcon.Information }[(int)icon];
            switch (Show(messageBoxText, caption, buttons, icons))
            {
                case DialogResult.OK: return DevExpress.Mvvm.MessageResult.OK;
                case DialogResult.Cancel: return DevExpress.Mvvm.MessageResult.Cancel;
                case DialogResult.Yes: return DevExpress.Mvvm.MessageResult.Yes;
                case DialogResult.No: return DevExpress.Mvvm.MessageResult.No;
                default: return DevExpress.Mvvm.MessageResult.None;
            }
        }
    }
}
