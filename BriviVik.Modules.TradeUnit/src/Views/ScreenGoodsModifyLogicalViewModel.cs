/*
 * View model for an edit dialog hosted as a document: Content holds the edited text, and the OK
 * and Cancel commands close the dialog through DocumentOwner. OK first hands a CancelEventArgs to
 * OkAction, which can stop the close by setting Cancel. Only an OK that is not stopped sets
 * IsResultOk.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using DevExpress.Mvvm;
using LanroVik;
namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(ScreenGoodsModifyLogicalViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsModifyLogicalViewModel : TBViewModel, IDocumentContent
    {
        [ImportingConstructor]
        public ScreenGoodsModifyLogicalViewModel()
        {
            Content = string.Empty;
            InitCommands();
        }

        /// <summary>
        /// Stays false when the dialog is cancelled or closed another way, so callers can tell OK
        /// from any other close.
        /// </summary>
        public bool IsResultOk { get; private set; }

        public string Content
        {
            get { return GetProperty(() => Content); }
            set { SetProperty(() => Content, value); }
        }

        public Action<CancelEventArgs> OkAction { get; set; }

        public DelegateCommand<CancelEventArgs> OkCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        private void InitCommands()
        {
            OkCommand = new DelegateCommand<CancelEventArgs>(Ok_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
        }

        private void Ok_Executed(CancelEventArgs e)
        {
            if (OkAction != null)
            {
                // A null argument, for example when the command runs without a parameter, gets a
                // fresh args object so OkAction can still set Cancel and stop the close.
                var args = e ?? new CancelEventArgs();
                OkAction(args);
                if (args.Cancel)
                {
                    return;
                }
            }
            IsResultOk = true;
            // With no owner attached, OK only sets IsResultOk and nothing is closed.
            if (DocumentOwner != null)
            {
                // Both buttons close the document; only IsResultOk tells them apart.
                DocumentOwner.Close(this, true);
            }
        }

        private void Cancel_Executed()
        {
            // Closes without setting IsResultOk, so a Cancel after a stopped OK still reports
            // false.
            if (DocumentOwner != null)
            {
                DocumentOwner.Close(this, true);
            }
        }


        #region 文档

        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        public void OnClose(CancelEventArgs e)
        {
            
        }

        public void OnDestroy()
        {
           
        }

        public object Title
        {
            get { return "策略雷达---编辑集合运算";}
        }

        #endregion
    }
}
