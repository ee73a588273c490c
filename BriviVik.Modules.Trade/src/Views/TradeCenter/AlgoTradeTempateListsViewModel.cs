/*
 * Shows a list of algorithm trade templates in a closable document and reports which one the user
 * chose. The caller fills the list with Init, then reads bResultOK and SelectedAlgoTradeTemplate
 * once the document closes. Open, OK and Cancel each set bResultOK and then close through
 * DocumentOwner. Open also sets the selection itself, while OK keeps whatever selection is already
 * bound.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using LanroVik;
using ZenleTec.Modules.Entities.Trade;

namespace ZenleTec.Modules.Trade.Views.TradeCenter
{
    /// <summary>
    /// NonShared gives each import its own instance, so one list and its result are never reused by
    /// another dialog.
    /// </summary>
    [Export(typeof(AlgoTradeTempateListsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AlgoTradeTempateListsViewModel : TBViewModel, IDocumentContent
    {
        public AlgoTradeTempateListsViewModel()
        {
            AlgoTradeTemplates = new System.Collections.ObjectModel.ObservableCollection<CAlgorithmTradeTemplate>();
            OKCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
            OpenCommand = new DelegateCommand<object>(Open_Executed);
            FixedTitle = "算法交易模板列表";
            bResultOK = false;
        }
        public System.Collections.ObjectModel.ObservableCollection<CAlgorithmTradeTemplate> AlgoTradeTemplates { get; set; }

        public string FixedTitle { get; private set; }

        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        public DelegateCommand<object> OpenCommand { get; set; }

        public bool bResultOK { get; set; }

        public CAlgorithmTradeTemplate SelectedAlgoTradeTemplate
        {
            get { return GetProperty(() => SelectedAlgoTradeTemplate); }
            set { SetProperty(() => SelectedAlgoTradeTemplate, value); }
        }
        /// <summary>
        /// Items are appended without clearing first, so calling Init twice with the same list
        /// shows every template twice.
        /// </summary>
        public void Init(List<CAlgorithmTradeTemplate> templateLists)
        {
            foreach(CAlgorithmTradeTemplate template in templateLists)
            {
                AlgoTradeTemplates.Add(template);
            }
        }
        /// <summary>
        /// If the parameter is not a template, nothing happens: the document stays open and the
        /// result is unchanged.
        /// </summary>
        private void Open_Executed(object obj)
        {
            CAlgorithmTradeTemplate templates = obj as CAlgorithmTradeTemplate;
            if (templates == null)
                return;
            SelectedAlgoTradeTemplate = templates;
            bResultOK = true;

            CloseWindow();
        }
        private void OK_Executed()
        {
            bResultOK = true;

            CloseWindow();
        }
        private void Cancel_Executed()
        {
            bResultOK = false;
            CloseWindow();
        }
        /// <summary>
        /// With no owner set, nothing closes, but the result flag has already been written.
        /// </summary>
        private void CloseWindow()
        {
            if (this.DocumentOwner != null)
            {
                this.DocumentOwner.Close(this, true);
            }
        }
        #region IDocumentContent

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
            get { return FixedTitle; }
        }


        #endregion
    }
}
