using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{

    /// <summary>
    /// 代理运行(高频模式)界面--视图模型
    /// </summary>
    public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
    {
        #region 批量代理单元的操作和查询

        /// <summary>
        /// 获取当前选中的代码ID列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetSelectedRefIDs()
        {
            return ReadSelectedTradeUnit().Select(c => c.RefUnitID).ToList();
        }

        /// <summary>
        /// 读取代理当前选中的代理单元列表
        /// </summary>
        /// <param name="checkStatusWait">检测是否待定</param>
        /// <returns>符合条件的代理单元</returns>
        private List<PatternUnitModel> ReadSelectedTradeUnit(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            var dic = new Dictionary<PatternUnitModel, bool>();
            var _output = new List<PatternUnitModel>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded)
                    continue;
                // Several selected rows can point to the same unit; the dictionary keeps each unit
                // once and in the order first seen.
                if (!dic.ContainsKey(_TradeUnit.DataObject))
                {
                    dic.Add(_TradeUnit.DataObject, true);
                    _output.Add(_TradeUnit.DataObject);
                }
            }
            return _output;
        }

        /// <summary>
        /// 读取代理当前选中的代理单元树结构列表
        /// </summary>
        /// <param name="checkStatusWait">检测是否待定</param>
        /// <param name="checkStatusLoaded">检测是否已加载</param>
        /// <returns>符合条件的代理单元列表</returns>
        public List<PatternTreeUnitModel> ReadSelectedTradeTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            var dic = new Dictionary<PatternUnitModel, bool>();
            var _output = new List<PatternTreeUnitModel>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded)
                    continue;
                if (dic.ContainsKey(_TradeUnit.DataObject))
                    continue;

                if (_TradeUnit is PatternTreeUnitModel)
                {
                    dic.Add(_TradeUnit.DataObject, true);
                    _output.Add(_TradeUnit as PatternTreeUnitModel);
                }
                else
                {
                    // A selected row that is not a tree node is mapped to the tree node holding
                    // the same data object; if none is found the row is dropped.
                    var cc = TradeUnits.FirstOrDefault(c => c.DataObject == _TradeUnit.DataObject);
                    if (cc != null)
                    {
                        dic.Add(_TradeUnit.DataObject, true);
                        _output.Add(cc);
                    }
                }
            }
            // The result is ordered by Seq so later steps work through units in display order and
            // not in selection order.
            _output.Sort((a,b)=>
                a.Seq.CompareTo(b.Seq));
            return _output;
        }

        /// <summary>
        /// 读取所有动态代理单元列表
        /// </summary>
        /// <param name="checkStatusWait">检测是否待定</param>
        /// <param name="checkStatusLoaded">检测是否已加载</param>
        /// <returns>符合条件的代理单元列表</returns>
        private Dictionary<string, PatternTreeUnitModel> ReadAllDtTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            var dic = new Dictionary<string, PatternTreeUnitModel>();
            foreach (var _TradeUnit in TradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.IsStatuWait)
                    continue;
                if (checkStatusLoaded && !_TradeUnit.IsStatuLoaded)
                    continue;

                // Units are keyed by file name, so when two units share a file name only the first
                // in TradeUnits is kept.
                var key = _TradeUnit.DataObject.FileName;
                if (!dic.ContainsKey(key))
                    dic.Add(key, _TradeUnit);
            }
            return dic;
        }

        /// <summary>
        /// 读取代理当前选中的代理单元选中的商品设置
        /// </summary>
        /// <param name="checkStatusWait">检测状态待定</param>
        /// <param name="checkStatusLoaded">检测状态已加载</param>
        /// <param name="onlyUser">只获取用户自定义源(用于编辑)</param>
        /// <returns>符合条件的代理单元选中商品设置</returns>
        private List<CTradeUnitSelectedGoods> ReadTradeUnitSelectedGoods(bool checkStatusWait = false, bool checkStatusLoaded = false, bool onlyUser = false)
        {
            var dic = new Dictionary<int, CTradeUnitSelectedGoods>();
            var _output = new List<CTradeUnitSelectedGoods>();
            foreach (var _TradeUnit in SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;
                if (checkStatusLoaded && !_TradeUnit.DataObject.IsStatuLoaded)
                    continue;
                // With onlyUser, rows whose source is not Trade are dropped, which is how
                // SwitchGoods leaves formula-produced sources out.
                if (onlyUser && _TradeUnit.Source != eTradeGoodsSource.User)
                    continue;
                // A negative GoodsID marks a row that is the unit itself rather than one of its
                // goods, so it adds no goods to the result.
                if (_TradeUnit.GoodsID < 0)
                    continue;

                CTradeUnitSelectedGoods un;
                // Goods rows of one unit are grouped into a single entry keyed by the unit ID,
                // with entries kept in first-seen order, e.g. rows (unit 5, goods 1), (unit 5,
                // goods 2) give one entry holding goods 1 and 2.
                if (dic.ContainsKey(_TradeUnit.DataObject.ID))
                    un = dic[_TradeUnit.DataObject.ID];
                else
                {
                    un = new CTradeUnitSelectedGoods(_TradeUnit.DataObject);
                    dic.Add(_TradeUnit.DataObject.ID, un);
                    _output.Add(un);
                }
                //确保该代理单元的该传代码未添加
                un.SelectedGoodsIDListCheckAdd(_TradeUnit.GoodsID);
            }
            return _output;
        }

        /// <summary>
        /// 商品设置
        /// </summary>
        private void BatchSetting_Executed()
        {
            var _OpList =
                ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded == true).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The dialog is filled from the first unit's first goods setting only, so with several
            // units selected the dialog starts from that one and its values are then applied to
            // all.
            var item = _OpList[0].ReadFirstGoodsSetting();

            var batchSettingUC = new BatchSettingUC();
            var vm = batchSettingUC.ViewModel;
            vm.Init(item, _OpList[0].PatternUnit.ProgramTradeSetting);

            // The algorithm template is applied straight away when the dialog calls this action,
            // before and regardless of whether the dialog later returns OK.
            vm.AlgoSettingAction = () =>
            {
                WorkspaceIsChanged = true;
                PatternHighFreqService.SetAlgoTemplateSetting(_OpList, vm.AlgoSetting.Template);
            };
            FormOptions options = new FormOptions("代理运行--代理单元设置")
            {
                Owner = null,
                FormSize = batchSettingUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(batchSettingUC, options) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            WorkspaceIsChanged = true;
            // The term N value is reset before range settings are written into the data range, so
            // a range built from sample settings starts from a checked term value.
            if (vm.EnableBatchSettingModel.EnableTerm)
            {
                vm.DataRangeSetting.DataRange.CheckResetNValue();
            }
            if (vm.EnableBatchSettingModel.EnableRange)
            {
                vm.DataRangeSetting.SampleSettingToDataRange(true);
            }

            List<CTradeUnitSelectedGoods> opListUser = new List<CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> opListTrade = new List<CTradeUnitSelectedGoods>();
            foreach (var v in _OpList)
            {
                // Goods are split again by source here because the selection may mix user and
                // formula goods inside one unit; a unit with none of a kind adds nothing to that
                // batch.
                List<TradeGoodsModel> _Goods = v.PatternUnit.ReadSelectedGoodsList(v.SelectedGoodsIDList);

                CTradeUnitSelectedGoods op = new CTradeUnitSelectedGoods(v.PatternUnit);
                CTradeUnitSelectedGoods opTrade = new CTradeUnitSelectedGoods(v.PatternUnit);
                foreach (TradeGoodsModel tg in _Goods)
                {
                    if (tg.Source == eTradeGoodsSource.User)
                    {
                        op.SelectedGoodsIDList.Add(tg.ID);
                    }
                    else
                    {
                        opTrade.SelectedGoodsIDList.Add(tg.ID);
                    }
                }
                if (op.SelectedGoodsIDList.Count > 0)
                {
                    opListUser.Add(op);
                }
                if (opTrade.SelectedGoodsIDList.Count > 0)
                {
                    opListTrade.Add(opTrade);
                }
            }

            NativeError _NativeError = null;
            var goodsSetting = vm.GetGoodsSettingModel();
            // Formula-produced sources and user-defined sources are set in separate calls because
            // OnlyTrade limits what a formula source accepts; the trade batch must run first so
            // OnlyTrade ends as false for the user batch.
            if (opListTrade.Count > 0)
            {
                //公式产生代码时，仅能设置计划手数+入场价格规则+加仓价格规则
                vm.EnableBatchSettingModel.OnlyTrade = true;
                _NativeError = PatternHighFreqService.BatchSetting(opListTrade, vm.EnableBatchSettingModel, goodsSetting,
                     vm.ProgramTradeSetting);
            }

            if (opListUser.Count > 0)
            {
                vm.EnableBatchSettingModel.OnlyTrade = false;
                // When both batches run, this result replaces the one from the trade batch, so
                // only the last call's error is reported below.
                _NativeError = PatternHighFreqService.BatchSetting(opListUser, vm.EnableBatchSettingModel, goodsSetting,
                    vm.ProgramTradeSetting);
            }


            // NOT_SET is treated as no error, so the message is shown only for a real failure
            // code.
            if (_NativeError != null && _NativeError.no != NativeErrCode.EN_OK)
            {
                MessageBoxService.ShowMessage(string.Format("代理单元设置失败，原因:{0}", _NativeError.note), "提示", MessageButton.OK, MessageIcon.Information);
            }
            // This warning depends only on the SelectNotTrade flag and the presence of formula
            // sources, not on the result returned by BatchSetting.
            if (opListTrade.Count > 0 && vm.EnableBatchSettingModel.SelectNotTrade)
            {
                ClientMessage.ShowMessage("批量设置", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, string.Format("部分批量设置项失败，公式产生的数据源仅能设置以下项:{0}", vm.EnableBatchSettingModel.CanSetTradeDesc));
            }
        }

        /// <summary>
        /// 数据范围同步(主根之后的历史数据范围对齐)
        /// </summary>
        private void SyncByMainRange_Executed()
        {
            var _OpList =
                ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded == true).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (MessageBoxService.ShowMessage("确定要将选中子商品的数据范围同步为和它们主商品的数据范围一致？", "数据范围同步确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
                return;

            PatternHighFreqService.SyncByMainRange(_OpList);
            WorkspaceIsChanged = true;
        }
       
        /// <summary>
        /// 换合约/换品种
        /// </summary>
        private void SwitchGoods_Executed()
        {
            var _OpList =
                ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.PatternUnit.Loaded == true).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源(公式产生的数据源不可修改)！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            Action<object, InsertedEventArgs> cb = (obj, e) =>
            {
                // Only the first inserted goods is used as the switch target; if the callback
                // brings nothing, no change is made.
                if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
                {
                    var _Goods = e.InsertGoodsItems[0];
                    PatternHighFreqService.SwitchGoods(_OpList, _Goods.CodeID);
                }
            };
            ClientHelper.ShowInsertGoodsTactic(
                (ESearchType.Goods | ESearchType.TradeGoods), cb, true, true, true);
        }


        /// <summary>
        /// 关联下属商品(同步设置)
        /// </summary>
        private void AppendSubGoods_Executed()
        {
            // Only loaded units can take sub goods; this list is already free of duplicates and
            // sorted by Seq.
            var _OpList = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded == true).ToList();
            if (_OpList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var mService = ServiceLocator.Current.GetInstance<IModuleService>();

            var addTypeInfo = mService.ShowGoodsAppendSubView();
            if (addTypeInfo == null)
                return;

            //确定真实要关联的商品列表
            List<GoodsKey> design = new List<GoodsKey>();
            switch (addTypeInfo.AppendSubType)
            {
                case EScreenGoodsAppendSubType.DesignGoods:
                    design.AddRange(addTypeInfo.DesignGoods);
                    break;
                case EScreenGoodsAppendSubType.DesignPlate:
                    design.AddRange(addTypeInfo.DesignPlateGoods);
                    break;
            }

            // 确定真实的配置数据
            var arrs = new List<GoodsSettingModel>();

            var _CodeName = string.Empty;
            var _GoodsKey = string.Empty;

            var _GSrv = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            // 1. 设置商品
            foreach (GoodsKey tg in design)
            {
                _GoodsKey = GoodsPropertyService.Instance.GetCodeNameByCodeID(tg, ref _CodeName);
                // A default setting is built only when the lookup leaves the code name empty, and
                // it is named with the key string that the lookup returns.
                if (string.IsNullOrEmpty(_CodeName))
                {
                    var _GSetting = _GSrv.GetGoodsSettingModelFromDefault(tg);
                    _GSetting.GoodsName = _GoodsKey;
                    arrs.Add(_GSetting);
                }
            }

            // 修改的数据字典 
            var dict = new Dictionary<PatternUnitModel, List<GoodsSettingModel>>();
   
            foreach (var vv in _OpList)
            {
                // 关联商品配置
                switch (addTypeInfo.AppendSubType)
                {
                    case EScreenGoodsAppendSubType.DesignGoods:
                        if (vv.DataObject.Goods.Count < 1)
                            continue;
                        var _gs = vv.DataObject.Goods[0];
                        var _GSetting = _GSrv.GetGoodsSettingModelFromDefault(_gs.GoodsSetting.GoodsKey);
                        _GSetting.GoodsName = _gs.Abbr;
                        arrs = new List<GoodsSettingModel> {_GSetting};
                        break;
                    case EScreenGoodsAppendSubType.MainGoods:
                        if (vv.DataObject.Goods.Count < 1)
                            continue;
                        var _gs2 = vv.DataObject.Goods[0];
                        var _GoodsKey2 = new GoodsKey(_gs2.GoodsSetting.GoodsKey);
                        // The main-contract key starts as a copy of the unit's first goods key and
                        // is then filled in by the lookup.
                        GoodsPropertyService.Instance.GetMain000Or888CodeID(_gs2.GoodsSetting.GoodsKey, true, _GoodsKey2);
                        var _GSetting2 = _GSrv.GetGoodsSettingModelFromDefault(_GoodsKey2);
                        _GSetting2.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_GoodsKey2, ref _CodeName);
                        arrs = new List<GoodsSettingModel> { _GSetting2 };
                        break;
                    case EScreenGoodsAppendSubType.Main000Goods:
                        if (vv.DataObject.Goods.Count < 1)
                            continue;
                        var _gs3 = vv.DataObject.Goods[0];
                        var _GoodsKey3 = new GoodsKey(_gs3.GoodsSetting.GoodsKey);
                        GoodsPropertyService.Instance.GetMain999CodeID(_gs3.GoodsSetting.GoodsKey, _GoodsKey3);
                        var _GSetting3 = _GSrv.GetGoodsSettingModelFromDefault(_GoodsKey3);
                        _GSetting3.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_GoodsKey3, ref _CodeName);
                        arrs = new List<GoodsSettingModel> { _GSetting3 };
                        break;
                }
                var _gsArr = mService.GetAppendSubGoodsSettingModel(addTypeInfo.SelectTerms, arrs);
                // Only units that end up with at least one sub goods setting are put in the
                // dictionary, and each unit is added once because ReadSelectedTradeTreeUnits
                // already removes duplicates.
                if (_gsArr.Count > 0)
                {
                    dict.Add(vv.DataObject, _gsArr);
                }            
            }
            // If no unit has goods to link, the workspace is not marked as changed.
            if (dict.Count < 1)
                return;

            WorkspaceIsChanged = true;
            //遍历要操作的代理单元
            switch (addTypeInfo.AddType)
            {
                case EAddType.Cover:
                    foreach (var kv in dict)
                    {
                        CoverTradeGoods(new List<PatternUnitModel> { kv.Key }, kv.Value, addTypeInfo.IgnoreSameMain);
                    }
                    break;
                case EAddType.Add:
                    foreach (var kv in dict)
                    {
                        AppendTradeGoods(new List<PatternUnitModel> { kv.Key }, kv.Value, addTypeInfo.IgnoreSameMain);
                    }
                    break;
                case EAddType.Delete:
                    foreach (var kv in dict)
                    {
                        RemoveTradeGoods(new List<PatternUnitModel> { kv.Key }, kv.Value);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 设置数据源
        /// </summary>
        private void SetDataSource_Executed()
        {
        }
        #endregion
    }
}
