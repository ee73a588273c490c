/*
 * View model for a dialog that saves a chart setup as a named template. Init reads formulas and
 * goods from a TradeSolutionModel and builds three description lists, one for each copy flag, in a
 * dictionary. Setting TemplateType copies the matching list into ShowDescs for display. OKCommand
 * checks the name, asks before overwriting an existing template, sets IsResultOK and, on success,
 * snapshots ShowDescs into the template. Init must run before TemplateType is set and before OK is
 * used.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using LanroVik;
using ZenleTec.Modules.Entities.KChart;
using CyvaNix.Common;
using System.Data;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// NonShared gives each import a fresh instance, so Init starts from an empty dictionary; a
    /// second Init on the same instance would throw, because Dictionary.Add rejects repeated keys.
    /// </summary>
    [Export(typeof(SaveAsTemplateViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SaveAsTemplateViewModel : TBViewModel, IDocumentContent
    {
        [ImportingConstructor]
        public SaveAsTemplateViewModel()
        {
            this.Title = "另存为模板";
            this.ShowDescs = new ObservableCollection<CTemplateApplyDescription>();
            this.OKCommand = new DelegateCommand(OK_Executed);
            this.CancelCommand = new DelegateCommand(Cancel_Executed);
        }

        /// <summary>
        /// The template object never changes; TemplateType and OK_Executed write into this one
        /// instance.
        /// </summary>
        private CKChartTemplate m_template = new CKChartTemplate();
        public CKChartTemplate Template 
        {
            get { return this.m_template; }
        }

        /// <summary>
        /// Read by the caller after the dialog closes; only OK_Executed sets it to true.
        /// </summary>
        public bool IsResultOK { get; private set; }

        public bool IsSaveAsDefault
        {
            get { return GetProperty(() => IsSaveAsDefault); }
            set { SetProperty(() => IsSaveAsDefault, value); }
        }

        /// <summary>
        /// Holds the description lists keyed by copy flag, filled by Init and read by the
        /// TemplateType setter.
        /// </summary>
        private Dictionary<EKChartCopyFlag, List<CTemplateApplyDescription>> m_alApplyDesc = new Dictionary<EKChartCopyFlag,List<CTemplateApplyDescription>>();

        public void Init(TradeSolutionModel KChartProperty)
        {
            this.IsResultOK = false;
            this.IsSaveAsDefault = false;
            //策略
            var lstDesc = new List<CTemplateApplyDescription>();
            foreach (var solutionFormular in KChartProperty.ReadAllFormular())
            {
                // Each formula adds one tactics description, so three formulas give three entries.
                var desc = BriviVik.Modules.KChart.Services.CKChartTemplateHelper.Instance.GetTacticsDesc(solutionFormular.TacticSetting);
                lstDesc.Add(desc);
            }
            //商品框架
            var lstTradeGoodsModel = KChartProperty.ReadAllTradeGoods();
            var lstGoodDesc = new List<CTemplateApplyDescription>();
            // All goods collapse into a single entry: codes A and B give "A,B", while term and
            // range come from the first goods item only. No goods leaves this list empty.
            if (lstTradeGoodsModel.Count > 0)
            {
                lstGoodDesc.Add(new CTemplateApplyDescription(
                    string.Join(",", lstTradeGoodsModel.Select(c => c.Code)),
                    string.Format("{0},{1}", lstTradeGoodsModel[0].TermDesc, lstTradeGoodsModel[0].RangeDesc),
                    "图表"));
            }
            //两者都应用
            var lstBoth = new List<CTemplateApplyDescription>();
            // The combined list puts the goods entry before the tactics entries.
            lstBoth.AddRange(lstGoodDesc);
            lstBoth.AddRange(lstDesc);
            m_alApplyDesc.Add(EKChartCopyFlag.KChart, lstGoodDesc);
            m_alApplyDesc.Add(EKChartCopyFlag.Tactics, lstDesc);
            m_alApplyDesc.Add(EKChartCopyFlag.All, lstBoth);
            // Tactics is the default, and this assignment also fills ShowDescs.
            this.TemplateType = EKChartCopyFlag.Tactics;
        }

        public EKChartCopyFlag TemplateType
        {
            get { return this.Template.KChartTemplateType; }
            set 
            {
                this.Template.KChartTemplateType = value;
                // Clearing and refilling the same collection keeps any existing binding to
                // ShowDescs attached.
                this.ShowDescs.Clear();
                // This throws KeyNotFoundException if Init has not run or the value is None, since
                // None has no entry.
                foreach (var v in m_alApplyDesc[value])
                {
                    this.ShowDescs.Add(v);
                }
            }
        }

        public IList<KeyValuePair<Enum, string>> TemplateTypeList
        {
            get
            {
                IList<KeyValuePair<Enum, string>> itemsSource = new List<KeyValuePair<Enum, string>>();
                foreach (var item in typeof(EKChartCopyFlag).ToList())
                {
                    // None is left out because the dictionary has no list for it.
                    if ((EKChartCopyFlag)item.Key != EKChartCopyFlag.None)
                    {
                        itemsSource.Add(new KeyValuePair<Enum, string>(item.Key, item.Value));
                    }
                }
                return itemsSource;
            }
        }

        public ObservableCollection<CTemplateApplyDescription> ShowDescs { get; set; }

        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        private void OK_Executed()
        {
            // An empty name returns early and leaves IsResultOK unchanged.
            if (string.IsNullOrEmpty(m_template.TemplateName))
            {
                this.MessageBoxService.ShowMessage("模板名不能为空!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (BriviVik.Modules.KChart.Services.CKChartTemplateHelper.Instance.TemplateIsExit(m_template.TemplateName))
            {
                // Declining the overwrite sets IsResultOK to false, so ApplyDesc below is not set.
                if (this.MessageBoxService.ShowMessage("已经存在着同名的模板, 您确定要覆盖该模板吗?", "确认", MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
                {
                    this.IsResultOK = true;
                }
                else
                {
                    this.IsResultOK = false;
                }
            }
            else
            {
                this.IsResultOK = true;
            } 

            if (this.IsResultOK)
            {
                // A copy is taken so later changes to ShowDescs do not alter the saved
                // descriptions.
                this.m_template.ApplyDesc = new List<CTemplateApplyDescription>(this.ShowDescs);
            }
        }

        private void Cancel_Executed()
        {
            this.IsResultOK = false;
        }

        public IDocumentOwner DocumentOwner { get; set; }

        /// <summary>
        /// Both IDocumentContent handlers do nothing, so closing is never cancelled.
        /// </summary>
        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
            
        }

        public void OnDestroy()
        {
            
        }

        public object Title { get; private set; }
    }
}
