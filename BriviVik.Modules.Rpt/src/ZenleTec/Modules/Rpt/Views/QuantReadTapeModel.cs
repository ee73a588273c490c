/*
 * Backs a quant tape-reading document as a view model that hands nearly all state to two injected
 * services. The data service holds the table, a nested per-cell flag dictionary, the current
 * config and the row operations. The manager service registers, loads, renames and removes configs
 * by name and ID. The view reports its selected rows through SetSelectRows, which drives
 * EnableDelete, DeleteDatas and Add2Custom. Refresh appends the config's current refresh item to
 * the table. Config must be non-null before setting Name or calling LoadConfig, SetWithModule,
 * ShowRename or ClearDatas, because these dereference it without a check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Rpt;
using CyvaNix;
using torsafen;
using BriviVik.Common.CustomQuote;
using LanroVik;
using BriviVik.Common.Interface;
using DevExpress.XtraEditors;
using ZenleTec.Services.GoodsProperty;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// NonShared makes the container build a new instance for each import, so each document gets
    /// its own selection state.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(ZenleTec.Modules.Rpt.Views.QuantReadTapeModel))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class QuantReadTapeModel : ZenleTec.Modules.Interfaces.DocumentModuleViewModel
    {
        private IQuantReadTapeService m_service;
        private IQuantReadTapeManagerService m_managerService;
        /// <summary>
        /// Replaced wholesale by SetSelectRows. Assigning the field directly skips the EnableDelete
        /// change notification.
        /// </summary>
        public List<DataRow> SelectRows = new List<DataRow>();
        public bool EnableName { get; set; } = true;
        private AddToCustQuoteViewModel addToCustQuoteViewModel = new AddToCustQuoteViewModel();
        [System.ComponentModel.Composition.ImportingConstructor]
        public QuantReadTapeModel(IQuantReadTapeService service,IQuantReadTapeManagerService managerService)
        {
            this.m_service = service;
            this.m_managerService = managerService;
        }

        /// <summary>
        /// Reads through to the service each time, so the model never holds a separate copy of the
        /// table reference.
        /// </summary>
        public DataTable DataTableItems => m_service.DataTableItems;

        public Dictionary<string, Dictionary<string, bool>> DicUpOrDownCells => m_service.DicUpOrDownCells;
        public void SetSelectRows(List<DataRow> rows)
        {
            SelectRows = rows;
            // EnableDelete is computed from SelectRows, so its change has to be raised by hand.
            RaisePropertyChanged(nameof(EnableDelete));
        }
        public QuantReadTapeConfig Config
        {
            get { return m_service.Config; }
            set { m_service.Config = value; }
        }
        public Action RefreshCaptionAction { get; set; }

        public string Name
        {
            get
            {
                if (Config != null)
                {
                    return Config.Name;
                }

                return string.Empty;
            }

            set
            {
                // Unlike the getter, the setter has no null check on Config.
                Config.Name = value;
                RaisePropertyChanged(nameof(Name));
                // The caption callback runs after the property notification, so the caption reads
                // the new name.
                RefreshCaptionAction?.Invoke();
            }
        }

        public bool EnableDelete => SelectRows.Count > 0;

        public Action<List<DataRow>> ShowKChartAction { get; private set; }
        public void SetWithModule(string moduleName, Action<List<DataRow>> showKChartAction)
        {
            ShowKChartAction = showKChartAction;
            // Registers the config under the module name before Name is reassigned. Setting Name
            // to its own value still raises the notification and refreshes the caption. Name
            // editing is then turned off.
            m_managerService.SetModuleConfig(moduleName, Config);
            this.Name = Config.Name;
            EnableName = false;
        }
        public void LoadConfig(string name, string id, QuantReadTapeConfig quantReadTapeConfig)
        {
            // An empty or null id falls back to the name. For example, name "A" with id "" gives
            // ID "A".
            if (string.IsNullOrEmpty(id))
            {
                id = name;
            }
            // Despite its name, preName holds the old ID, and preTablename holds the old Name.
            // Both are captured before being overwritten so the manager can find the previous
            // entry.
            var preName = Config.ID;
            var preTablename = Config.Name;
            Config.Name = name;
            Config.ID = id;
            //继承代码关系
            if (quantReadTapeConfig != null)
            {
                // Merges the inherited reference IDs into the existing set, adding only those not
                // already present and keeping the current ones.
                foreach (var item in quantReadTapeConfig.HsRefIDs)
                {
                    if (!Config.HsRefIDs.Contains(item))
                    {
                        Config.HsRefIDs.Add(item);
                    }
                }
            }
            // Runs after the new name, ID and reference IDs are written into Config, so the
            // service loads the updated config.
            m_managerService.LoadService(preName, preTablename, Config);
            RaisePropertyChanged(nameof(Name));
            RefreshCaptionAction?.Invoke();
        }

        public void RemoveName()
        {
            m_managerService.RemoveName(Name);
        }

        public void ShowRename()
        {
            var uc = new QuantReadTapeRenameUC();
            // The dialog starts from the current name.
            uc.Init(Name);
            var data = new FormOptions("量化看盘修改名称")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            var dialogResult = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(uc,data);
            // A cancelled or closed dialog leaves the name unchanged.
            if (dialogResult != DialogResult.OK)
            {
                return;
            }
            // The new name comes from the manager service's LastName, not from the dialog control.
            var lastName = m_managerService.LastName;
            // ChangeName must run before Name is reassigned so it receives the old name.
            m_managerService.ChangeName(Name, lastName);
            Name = lastName;
           
        }

        public void DeleteDatas()
        {
            var datas = SelectRows;
            // A null or empty selection does nothing.
            if (datas == null || datas.Count < 1)
            {
                return;
            }

            m_service.DeleteRows(datas);
        }

        public void ClearDatas()
        {
            // The config's pending refresh data is cleared before the table, so Refresh cannot
            // re-add items that were just cleared.
            Config.RefreshData.ClearData();
            m_service.ClearDatas();
        }
        public void Refresh()
        {
            var item = Config.RefreshData.GetCurrent();
            // No current item means nothing to add.
            if (item != null)
            {
                try
                {
                    m_service.AddData(item);
                }
                catch (Exception e)
                {
                    // A failing add is logged at info level and swallowed, so CheckResetCurrent
                    // still runs afterward.
                    CyvaNix.Log.Logger.Info(e.Message);
                }
                Config.RefreshData.CheckResetCurrent();
            }
        }
        public void ShowKChart(string row, string col)
        {
            // Both the row key and the column key are needed to look up a solution ID.
            if (string.IsNullOrEmpty(row) || string.IsNullOrEmpty(col))
            {
                return;
            }
            CNativeTradeSolution cNativeTradeSolution = CNativeTradeSolution.GetTradeSolution(m_service.GetSolutionID(row, col));
            if (cNativeTradeSolution == null)
            {
                return;
            }
            TradeUnitModel tradeUnitModel = new TradeUnitModel(cNativeTradeSolution);
            // The native solution is disposed as soon as the trade unit model is built from it, so
            // only the model is passed on.
            cNativeTradeSolution.Dispose();
            cNativeTradeSolution = null;
            // A solution with no goods opens no chart.
            if (tradeUnitModel.Goods.Count == 0)
            {
                return;
            }
            ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowKChartUserControl(tradeUnitModel, ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType.ByGoodsSetting, false);
        }
        public void Add2Custom(CustomQuoteItem customQuoteItem)
        {
            var datas = SelectRows;
            if (datas == null || datas.Count < 1)
            {
                MessageBoxService.ShowMessage("未选择数据！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var codes = new HashSet<string>();
            foreach (var row in datas)
            {
                // The first column is taken as the code. Non-string or empty values are skipped,
                // and repeats are kept only once.
                var code = row[0] as string;
                if (string.IsNullOrEmpty(code))
                {
                    continue;
                }
                if (codes.Contains(code))
                {
                    continue;
                }
                codes.Add(code);
            }
            var codeids = new List<NativeCodeID>();
            foreach (var item in codes)
            {
                NativeCodeID cid = GoodsPropertyService.Instance.GetCodeidByCodeExchange(item);
                // Codes whose lookup gives an empty code, or an exchange or category of -1, are
                // dropped.
                if (string.IsNullOrEmpty(cid.code) || (int)cid.exch == -1 || (int)cid.category == -1)
                {
                    continue;
                }
                codeids.Add(cid);
            }
            // If every selected code was dropped, a message is shown instead of adding anything.
            if (codeids.Count == 0)
            {
                MessageBoxService.ShowMessage("未选择有效数据！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteItem.ID, codeids, false, false, true); ;
        }
    }

}
