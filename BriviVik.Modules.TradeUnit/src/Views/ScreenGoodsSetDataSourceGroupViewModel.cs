/*
 * Dialog view model for picking a StockUnitGoodsModel from a list of named data-source groups.
 * Init supplies the list and the initial choice, the view binds to SelectedDataSourceGroup, and
 * OkCommand or CancelCommand close the dialog through DocumentOwner. IsResultOk is set only by
 * OkCommand, which is how an OK close is told apart from a cancel.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using LanroVik;
using ZenleTec.Modules.Entities.StockUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(ScreenGoodsSetDataSourceGroupViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScreenGoodsSetDataSourceGroupViewModel : TBViewModel, IDocumentContent
    { 
        [ImportingConstructor]
        public ScreenGoodsSetDataSourceGroupViewModel()
        {
            InitCommands();
        }

        public void Init(List<ScreenGoodsDataSourceGroup> listDataSourceGroup, StockUnitGoodsModel stockUnitGoodsModel)
        {
            ListDataSourceGroup = listDataSourceGroup;
            SelectedDataSourceGroup = stockUnitGoodsModel;
            // With no given model, the first group's model is chosen. With no model and an empty
            // list, the selection stays null.
            if (stockUnitGoodsModel == null && listDataSourceGroup.Count > 0)
            {
                SelectedDataSourceGroup = listDataSourceGroup[0].DataSourceGroup;
            }
        }
        public List<ScreenGoodsDataSourceGroup> ListDataSourceGroup { get; set; }

        public bool IsResultOk { get; private set; }

        public StockUnitGoodsModel SelectedDataSourceGroup
        {
            get { return GetProperty(() => SelectedDataSourceGroup); }
            set { SetProperty(() => SelectedDataSourceGroup, value); }
        }

        public Action<CancelEventArgs> OkAction { get; set; }

        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        private void InitCommands()
        {
            OkCommand = new DelegateCommand(Ok_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
        }

        private void Ok_Executed()
        {
            // Set before closing, so it is already true while the owner handles the close.
            IsResultOk = true;
            if (DocumentOwner != null)
                DocumentOwner.Close(this, true);
        }

        private void Cancel_Executed()
        {
            // Cancel closes the same way but leaves IsResultOk unchanged; SelectedDataSourceGroup
            // may still hold a choice the user changed before cancelling.
            if (DocumentOwner != null)
                DocumentOwner.Close(this, true);
        }

        /// <summary>
        /// Filled in by the hosting DevExpress document service. While it is null, OK and Cancel
        /// close nothing.
        /// </summary>
        public IDocumentOwner DocumentOwner { get; set; }
        /// <summary>
        /// Empty, so a close is never cancelled here.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        public object Title
        {
            get { return "策略雷达---设定关联的数据源分组"; }
        }
    }

    /// <summary>
    /// 数据源分组
    /// </summary>
    public class ScreenGoodsDataSourceGroup
    {
        public string GroupName { get; set; }
        public StockUnitGoodsModel DataSourceGroup { get; set; }
    }
}
