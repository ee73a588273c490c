/*
 * Drives the position monitor grid. Its rows are the service's own PositionMonitorDatas list,
 * wrapped in a DevExpress RealTimeSource, which is why the grid hands back RealTimeProxyForObject
 * rows. InitData must run first; CheckLoadData then clears the rows once and asks the service to
 * push its settings and query. VisibleDatasChanged sums the rows the grid currently shows into
 * per-source totals for the service's button texts, and a double-click maps the proxy row back to
 * its data row and passes it to OpenSysPositionAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using ZenleTec.Modules.Entities.Trade;
using DevExpress.Mvvm;
using System.ComponentModel;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Interfaces.Insert;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Interfaces.Trade;

using CyvaNix.Common;
using ZenleTec.Modules.Entities.Tactic;
using DevExpress.Data;

namespace ZenleTec.Modules.Trade.Views
{
    [Export(typeof(PositionMonitorDataViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PositionMonitorDataViewModel : LanroVik.TBViewModel
    {
        /// <summary>
        /// Makes CheckLoadData act only once per view model instance.
        /// </summary>
        bool m_Loaded = false;
        [ImportingConstructor]
        public PositionMonitorDataViewModel(IPositionMonitorService service)
        {
            DoubleClickCommand = new DelegateCommand<object>(DoubleClick_Executed);
            PositionMonitorService = service;
        }

        public void InitData()
        {
            DataGridIndicatorModel = PositionMonitorService.DataGridIndicatorModel;
            PositionMonitorDatas = PositionMonitorService.PositionMonitorDatas;
            // The list is shared with the service, so clearing it clears the service's rows. A
            // single empty row is then left as a placeholder until CheckLoadData runs.
            PositionMonitorDatas.Clear();
            PositionMonitorDatas.Add(new PositionMonitorData());

            Datas = new RealTimeSource
            {
                DataSource = this.PositionMonitorDatas
            };
        }

        public BindingList<PositionMonitorData> PositionMonitorDatas { get; set; }

        public RealTimeSource Datas { get; set; }

        public GridIndicatorModel DataGridIndicatorModel { get; set; }

        public Action<PositionMonitorData> OpenSysPositionAction
        {
            get;
            set;
        }

        public IPositionMonitorService PositionMonitorService
        {
            get;
            set;
        }

        public void CheckLoadData()
        {
            if (m_Loaded)
                return;

            m_Loaded = true;
            // Removes the placeholder from InitData before the service fills the list. The query
            // is requested with the model's sync type and an argument of 3.
            PositionMonitorDatas.Clear();
            PositionMonitorService.SetAllConfigToCore();
            PositionMonitorService.CallQueryAfterNSec(PositionMonitorService.PositionMonitorModel.SyncModelType, 3);
        }

        public DelegateCommand<object> DoubleClickCommand { get; set; }

        void DoubleClick_Executed(object obj)
        {
            var hit = GetRowData(obj);
            if (hit == null)
                return;

            if (OpenSysPositionAction != null)
            {
                OpenSysPositionAction(hit);
            }
        }

        /// <summary>
        /// 获取双击行对应的数据
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public PositionMonitorData GetRowData(object obj)
        {
            var proxyData = obj as DevExpress.Data.RealTimeProxyForObject;
            if (proxyData == null)
                return null;

            // Fields are read by property name from the proxy's content; a value that is not of
            // the expected type makes the method return null.
            var account = proxyData.Content.FirstOrDefault(n => n.Key.Name == "accountId");
            var InvestorAccountID = account.Value as ZenleTec.Services.Model.TradeAccount.InvestorAccountID;
            if (InvestorAccountID == null)
                return null;

            var goods = proxyData.Content.FirstOrDefault(n => n.Key.Name == "goods");
            var goodsKey = goods.Value as ZenleTec.Services.Model.GoodsProperty.GoodsKey;

            if (goodsKey == null)
                return null;

            // Returns the first row that matches both the account and the goods, or null if none
            // does.
            return PositionMonitorDatas.FirstOrDefault(c => InvestorAccountID == c.accountId && goodsKey == c.goods);
        }

        public void VisibleDatasChanged(List<PositionMonitorData> lsDatas,string strFilter)
        {
            PositionMonitorService.FilterString = strFilter;
            PositionMonitorService.VisibleDatas = lsDatas;

            // All three totals start at zero, so an empty visible list still sends a summary of
            // zeros.
            NativeMonitorPosInfo accountSummary = GetEmptyPosInfo();
            NativeMonitorPosInfo strategySingalSummary = GetEmptyPosInfo();
            NativeMonitorPosInfo manualSummary = GetEmptyPosInfo();

            // For each row, the account, strategy-signal and manual long, short and net figures
            // each add to their own total. For example, two visible rows with accountMulti 2 and 3
            // give an account longPos of 5.
            foreach (var data in lsDatas)
            {
                accountSummary.longPos += data.accountMulti;
                accountSummary.shortPos += data.accountEmpty;
                accountSummary.netPos += data.accountWarehouse;

                strategySingalSummary.longPos += data.systemMulti;
                strategySingalSummary.shortPos += data.systemEmpty;
                strategySingalSummary.netPos += data.systemWarehouse;

                manualSummary.longPos += data.manualMulti;
                manualSummary.shortPos += data.manualEmpty;
                manualSummary.netPos += data.manualWarehouse;
            }
            NativeMonitorPositionSummary tmpNativeMonitorPositionSummary = new NativeMonitorPositionSummary();
            tmpNativeMonitorPositionSummary.accountSummary = accountSummary;
            tmpNativeMonitorPositionSummary.strategySingalSummary = strategySingalSummary;
            tmpNativeMonitorPositionSummary.manualSummary = manualSummary;

            PositionMonitorService.RefreshButtonTexts(tmpNativeMonitorPositionSummary);
        }

        private NativeMonitorPosInfo GetEmptyPosInfo()
        {
            return new NativeMonitorPosInfo()
            {
                longPos = 0,
                shortPos = 0,
                netPos = 0
            };
        }
    }

}
