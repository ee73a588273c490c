using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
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

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternTradeViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// Returns one entry per distinct selected unit, with the same deduplication as
        /// ReadSelectedTradeUnit.
        /// </summary>
        public List<string> GetSelectedRefIDs()
        {
            //This routine used to get the ref ID of the ref-unit in the selected list.
            return (from c in this.ReadSelectedTradeUnit()
                    select(c.RefUnitID)
                   ).ToList();
        }

        /// <summary>
        /// Both filters are off by default. When on, they drop units that are not waiting or not
        /// loaded.
        /// </summary>
        private List<PatternUnitModel> ReadSelectedTradeUnit(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<PatternUnitModel, bool> _IDCheckList = new Dictionary<PatternUnitModel, bool>();
            List<PatternUnitModel> _OpList = new List<PatternUnitModel>();

            foreach (PatternBaseModel _TradeUnit in this.SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;

				if (checkStatusLoaded && _TradeUnit.DataObject.IsStatuLoaded == false)
					continue;

                // Several selected rows can belong to the same unit. Only the first row per
                // DataObject is kept, in selection order.
                if (_IDCheckList.ContainsKey(_TradeUnit.DataObject))
                    continue;
                _IDCheckList.Add(_TradeUnit.DataObject, true);

                _OpList.Add(_TradeUnit.DataObject);
            }

            return _OpList;
        }
        public List<PatternTreeUnitModel> ReadSelectedTradeTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<PatternUnitModel, bool> _IDCheckList = new Dictionary<PatternUnitModel, bool>();
            List<PatternTreeUnitModel> _OpList = new List<PatternTreeUnitModel>();

            foreach (PatternBaseModel _TradeUnit in this.SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;

				if (checkStatusLoaded && _TradeUnit.DataObject.IsStatuLoaded == false)
					continue;

				if (_IDCheckList.ContainsKey(_TradeUnit.DataObject))
                    continue;

                // Rows that are not tree nodes are mapped to their tree node by DataObject. If no
                // node is found, the row is dropped and its unit is not marked as seen, so a later
                // row of the same unit can still add it.
                if (_TradeUnit is PatternTreeUnitModel)
                {
                    _IDCheckList.Add(_TradeUnit.DataObject, true);
                    _OpList.Add(_TradeUnit as PatternTreeUnitModel);
                }
                else
                {
                    var _TreeUnit = this.TradeUnits.FirstOrDefault(c => c.DataObject == _TradeUnit.DataObject);
                    if (_TreeUnit != null)
                    {
                        _IDCheckList.Add(_TradeUnit.DataObject, true);
                        _OpList.Add(_TreeUnit);
                    }
                }
            }

            //排序
            _OpList.Sort(delegate (PatternTreeUnitModel a, PatternTreeUnitModel b)
            { return a.Seq.CompareTo(b.Seq); });

            return _OpList;
        }

        private Dictionary<string, PatternTreeUnitModel> ReadAllDtTreeUnits(bool checkStatusWait = false, bool checkStatusLoaded = false)
        {
            Dictionary<string, PatternTreeUnitModel> _DicList = new Dictionary<string, PatternTreeUnitModel>();

            foreach (PatternTreeUnitModel _TradeUnit in this.TradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.IsStatuWait)
                    continue;

                if (checkStatusLoaded && _TradeUnit.IsStatuLoaded == false)
                    continue;

                // Units are keyed by FileName, and the first unit with a given name wins. Later
                // duplicates are ignored.
                string _Key = _TradeUnit.DataObject.FileName;

                //增加判断，获取KEY原始数据来获取内存对象
                if (!_DicList.ContainsKey(_Key))
                {
                    _DicList.Add(_Key, _TradeUnit);
                } //增加判断
            }

            return _DicList;
        }

        private List<CTradeUnitSelectedGoods> ReadTradeUnitSelectedGoods(
            bool checkStatusWait = false,
            bool checkStatusLoaded = false, bool bOnlyUser = false)
        {
            Dictionary<int, CTradeUnitSelectedGoods> _TradeUnitList = new Dictionary<int, CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> _ListOp = new List<CTradeUnitSelectedGoods>();
            CTradeUnitSelectedGoods _TradeUnitSelectedGoods;

            foreach (PatternBaseModel _TradeUnit in this.SelectedTradeUnits)
            {
                if (checkStatusWait && !_TradeUnit.DataObject.IsStatuWait)
                    continue;

				if (checkStatusLoaded && _TradeUnit.DataObject.IsStatuLoaded == false)
					continue;

				if (bOnlyUser && _TradeUnit.Source != eTradeGoodsSource.User)
                    continue;

                // Rows with a negative GoodsID carry no instrument and are skipped.
                if (_TradeUnit.GoodsID < 0)
                    continue;

                // Rows are grouped by unit ID. For example, three selected instrument rows under
                // two units give two entries, one holding two goods IDs.
                if (_TradeUnitList.ContainsKey(_TradeUnit.DataObject.ID))
                {
                    _TradeUnitSelectedGoods = _TradeUnitList[_TradeUnit.DataObject.ID];
                }
                else
                {

                    _TradeUnitSelectedGoods = new CTradeUnitSelectedGoods(_TradeUnit.DataObject);
                    _TradeUnitList.Add(_TradeUnit.DataObject.ID, _TradeUnitSelectedGoods);
                    _ListOp.Add(_TradeUnitSelectedGoods);
                }

                _TradeUnitSelectedGoods.SelectedGoodsIDListCheckAdd(_TradeUnit.GoodsID);
            }

            return _ListOp;
        }

        private void BatchSetting_Executed()
        {
            // Only loaded units are offered for batch editing. If all selected units are unloaded,
            // the user sees the prompt below.
            List<CTradeUnitSelectedGoods> _OpList =
                        this.ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded == true).ToList();

            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }


            //这里拿参考数据或者第一个检验单元的商品设置来作为公式入参的模板
            //不管当前设置的是那个数据源。
            GoodsSettingModel _GoodsSetting = _OpList[0].ReadFirstGoodsSetting();
            //window
            BatchSettingUC _batchSettingStepUC = new BatchSettingUC();
            BatchSettingViewModel _batchSettingViewModel = _batchSettingStepUC.ViewModel;
            _batchSettingViewModel.Init(_GoodsSetting, _OpList[0].PatternUnit.ProgramTradeSetting);
            //因为界面换顾问的时机是拿不到，所以要临时拿
            _batchSettingViewModel.AlgoSettingAction = new System.Action(() =>
                {
                //替换批量设置的公式参数面板
                WorkspaceIsChanged = true;
                    // The workspace is marked modified as soon as the algo template is swapped.
                    // This happens inside the dialog, so a later Cancel does not undo it.
                    this.PatternTradeService.SetAlgoTemplateSetting(_OpList, _batchSettingViewModel.AlgoSetting.Template);
                });



            FormOptions _FormOptions = new FormOptions("模式运行--模式单元设置")
            {
                Owner = null,
                FormSize = _batchSettingStepUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };


            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(_batchSettingStepUC, _FormOptions) != System.Windows.Forms.DialogResult.OK)
                return;

            // The workspace is marked modified once OK is pressed. This happens before the checks
            // and batch calls, so it stays set even if BatchSetting fails.
            WorkspaceIsChanged = true;
            //止损、止赢、时间周期、滑点的合法性检测
            if (_batchSettingViewModel.EnableBatchSettingModel.EnableTerm)
                _batchSettingViewModel.DataRangeSetting.DataRange.CheckResetNValue();

            //抽样也转成统一的数据范围
            if (_batchSettingViewModel.EnableBatchSettingModel.EnableRange)
                _batchSettingViewModel.DataRangeSetting.SampleSettingToDataRange(true);

            List<CTradeUnitSelectedGoods> _ListGoods = new List<CTradeUnitSelectedGoods>();
            List<CTradeUnitSelectedGoods> _ListSpecGoods = new List<CTradeUnitSelectedGoods>();
            foreach (var _CTradeUnitSelectedGoods in _OpList)
            {
                //把每个单元设置的商品集也分开，因为他们是两种数据源
                List<TradeGoodsModel> _Goods = _CTradeUnitSelectedGoods.PatternUnit.ReadSelectedGoodsList(_CTradeUnitSelectedGoods.SelectedGoodsIDList);
                var _dictU = new CTradeUnitSelectedGoods(_CTradeUnitSelectedGoods.PatternUnit);
                var _dictS = new CTradeUnitSelectedGoods(_CTradeUnitSelectedGoods.PatternUnit);
                foreach (var _TradeGoodsModel in _Goods)
                {
                    if (_TradeGoodsModel.Source == eTradeGoodsSource.User)
                        _dictU.SelectedGoodsIDList.Add(_TradeGoodsModel.ID);
                    else
                        _dictS.SelectedGoodsIDList.Add(_TradeGoodsModel.ID);
                }
                if (_dictU.SelectedGoodsIDList.Count > 0)
                    _ListGoods.Add(_dictU);
                if (_dictS.SelectedGoodsIDList.Count > 0)
                    _ListSpecGoods.Add(_dictS);
            }
            //只批量规定的数据源
            NativeError _NativeError = null;
            var _GoodsSettingModel = _batchSettingViewModel.GetGoodsSettingModel();
            if (_ListSpecGoods.Count > 0)
            {
                //设置时暗示下，否则会有个别策略（如：走势强弱）的描述合法性校验有问题
                _batchSettingViewModel.EnableBatchSettingModel.OnlyTrade = true;

                _NativeError = PatternTradeService.BatchSetting(_ListSpecGoods, _batchSettingViewModel.EnableBatchSettingModel
                    , _GoodsSettingModel, _batchSettingViewModel.ProgramTradeSetting);
            }

            //只批量用户数据源的模式单元
            if (_ListGoods.Count > 0)
            {
                _batchSettingViewModel.EnableBatchSettingModel.OnlyTrade = false;

                _NativeError = this.
                    PatternTradeService.BatchSetting(_ListGoods, _batchSettingViewModel.EnableBatchSettingModel
                    , _GoodsSettingModel, _batchSettingViewModel.ProgramTradeSetting);
            }

            // Only the result of the last BatchSetting call that ran is checked here. When both
            // lists are non-empty, the error from the formula-source call is replaced by the
            // user-source call's result.
            if (_NativeError != null && _NativeError.no != NativeErrCode.EN_OK)
                this.MessageBoxService.ShowMessage(
                    string.Format("模式单元设置失败，原因:{0}", _NativeError.note), "提示",
                    MessageButton.OK, MessageIcon.Information);


            // This notice is shown only when formula-source units were part of the batch and
            // SelectNotTrade is set. Formula-source data sources accept only the items listed in
            // CanSetTradeDesc.
            if (_ListSpecGoods.Count > 0 && _batchSettingViewModel.EnableBatchSettingModel.SelectNotTrade)
                ClientMessage.ShowMessage("批量设置",
                                  ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                 string.Format("部分批量设置项失败，公式产生的数据源仅能设置以下项:{0}", _batchSettingViewModel.EnableBatchSettingModel.CanSetTradeDesc));
        }

        private void SyncByMainRange_Executed()
        {
            List<CTradeUnitSelectedGoods> _OpList =
                        this.ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded == true).ToList();

            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }

            MessageResult _MessageResult = this.MessageBoxService.ShowMessage("确定要将选中子商品的数据范围同步为和它们主商品的数据范围一致？", "数据范围同步确认",
                MessageButton.OKCancel, MessageIcon.Question);
            if (_MessageResult != MessageResult.OK)
                return;

            // Unlike the other commands, this one marks the workspace modified only after the sync
            // call returns.
            this.PatternTradeService.SyncByMainRange(_OpList);

            WorkspaceIsChanged = true;
        }

        private void SwitchGoods_Executed()
        {
            List<CTradeUnitSelectedGoods> _OpList =
                this.ReadTradeUnitSelectedGoods(false, false, true).Where(c => c.PatternUnit.Loaded == true).ToList();

            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源(公式产生的数据源不可修改)！", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }

            Action<Object, InsertedEventArgs> _CallBack = (obj, e) =>
                {
                    // Only the first inserted instrument is used. An empty or null selection does
                    // nothing.
                    if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
                        this.PatternTradeService.SwitchGoods(_OpList, e.InsertGoodsItems[0].CodeID);
                };

            {
                ClientHelper.ShowInsertGoodsTactic(ESearchType.ValidGoods, _CallBack, true, true, true);
            }
        }

        private void AppendSubGoods_Executed()
        {
            List<PatternTreeUnitModel> _OpList =
                this.ReadSelectedTradeTreeUnits().Where(c => (c.DataObject.Loaded == true)).ToList();
            if (_OpList.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示",
                    MessageButton.OK, MessageIcon.Information);
                return;
            }

            //窗口
            IModuleService _CModuleService = ServiceLocator.Current.GetInstance<IModuleService>();

            ScreenGoodsAppendSubModel _Model = _CModuleService.ShowGoodsAppendSubView();
            if (_Model == null)
                return;

            var _ListGoods = new List<GoodsKey>();
            switch (_Model.AppendSubType)
            {
                case EScreenGoodsAppendSubType.DesignGoods:
                    _ListGoods.AddRange(_Model.DesignGoods);
                    break;
                case EScreenGoodsAppendSubType.DesignPlate:
                    _ListGoods.AddRange(_Model.DesignPlateGoods);
                    break;
            }
            List<GoodsSettingModel> _GoodsKeyList = new List<GoodsSettingModel>();

			// _strMainName is passed by ref and reused across iterations. Only keys for which it
			// comes back empty are added to the candidate list.
			var _strMainName = string.Empty;
			var _strSubName = string.Empty;
			var _GoodsSettingService = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            foreach(var _GoodsKey in _ListGoods)
            {
                _strSubName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_GoodsKey, ref _strMainName);
                if (string.IsNullOrEmpty(_strMainName))
                {
                    var _GoodsSetting = _GoodsSettingService.GetGoodsSettingModelFromDefault(_GoodsKey, false);
                    _GoodsSetting.GoodsName = _strSubName;
                    _GoodsKeyList.Add(_GoodsSetting);
                }
            }
            
            //用来保存每个模型单元的增量字典
            var _TradeGoodsDict = new Dictionary<PatternUnitModel, List<GoodsSettingModel>>();
            foreach (PatternTreeUnitModel _TradeUnit in _OpList)
            {
                List<GoodsSettingModel> _GoodsList;
                // In the auto-match, statistics and main-contract modes, _GoodsKeyList is rebuilt
                // for each unit from its first instrument. In the designated and plate modes, one
                // list built above is shared by every unit.
                if (_Model.AppendSubType == EScreenGoodsAppendSubType.MainGoods)
                {
                    // Units with no instruments are skipped in these modes, because the new key is
                    // derived from Goods[0].
                    if (_TradeUnit.DataObject.Goods.Count < 1)
                        continue;
                    var _TradeGoods = _TradeUnit.DataObject.Goods[0];

                    //从服务端获取默认的商品设置
                    var _GoodsSetting = _GoodsSettingService.GetGoodsSettingModelFromDefault(_TradeGoods.GoodsSetting.GoodsKey, false);
                    _GoodsSetting.GoodsName = _TradeGoods.Abbr;
                    _GoodsKeyList = new List<GoodsSettingModel>() { _GoodsSetting };
                }
                else if (_Model.AppendSubType == EScreenGoodsAppendSubType.Main999Goods)
                {
                    if (_TradeUnit.DataObject.Goods.Count < 1)
                        continue;
                    TradeGoodsModel _OldTradeGoods = _TradeUnit.DataObject.Goods[0];
                    GoodsKey _newGoodsKey = new GoodsKey(_OldTradeGoods.GoodsSetting.GoodsKey);
                    GoodsPropertyService.Instance.GetMain000Or888CodeID(_OldTradeGoods.GoodsSetting.GoodsKey, true, _newGoodsKey);
                    //从服务端获取默认的商品设置
					var _GoodsSetting = _GoodsSettingService.GetGoodsSettingModelFromDefault(_newGoodsKey, false);
					_GoodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_newGoodsKey,ref _strMainName);
					_GoodsKeyList = new List<GoodsSettingModel>() { _GoodsSetting };
                }
                else if (_Model.AppendSubType == EScreenGoodsAppendSubType.Main000Goods)
                {

                    if (_TradeUnit.DataObject.Goods.Count < 1)
                        continue;
                    TradeGoodsModel _OldTradeGoods = _TradeUnit.DataObject.Goods[0];
                    GoodsKey _newGoodsKey = new GoodsKey(_OldTradeGoods.GoodsSetting.GoodsKey);
                    GoodsPropertyService.Instance.GetMain999CodeID(_OldTradeGoods.GoodsSetting.GoodsKey, _newGoodsKey);

                    //从服务端获取默认的商品设置
					var _GoodsSetting = _GoodsSettingService.GetGoodsSettingModelFromDefault(_newGoodsKey, false);
					_GoodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(_newGoodsKey, ref  _strMainName);
					_GoodsKeyList = new List<GoodsSettingModel>() { _GoodsSetting };

                }

                // The candidate settings are filtered by the chosen terms. A unit whose result is
                // empty gets no entry and is left unchanged.
                _GoodsList = _CModuleService.GetAppendSubGoodsSettingModel(_Model.SelectTerms, _GoodsKeyList);

                if (_GoodsList.Count > 0)
                //把增量商品添加到字典中去
                    _TradeGoodsDict.Add(_TradeUnit.DataObject, _GoodsList);
            }

            // Nothing to apply, so the workspace is not marked modified.
            if(_TradeGoodsDict.Count<1)
                return;
            

            this.WorkspaceIsChanged = true;

            //根据自动匹配和指定商品方式决定替换追加还是去掉
            switch (_Model.AddType)
            {
                // Each unit is processed on its own with only its own goods list, so units never
                // receive another unit's candidates.
                case EAddType.Cover:
                    {
                        foreach (var _add in _TradeGoodsDict)
                        {
                            CoverTradeGoods(new List<PatternUnitModel> { _add.Key }, _add.Value, _Model.IgnoreSameMain);
                        }
                    }
                    break;
                case EAddType.Add:
                    {
                        foreach (var _add in _TradeGoodsDict)
                        {
                            AppendTradeGoods(new List<PatternUnitModel> { _add.Key }, _add.Value, _Model.IgnoreSameMain);
                        }
                    }
                    break;
                case EAddType.Delete:
                    {
                        foreach (var _add in _TradeGoodsDict)
                        {
                            RemoveTradeGoods(new List<PatternUnitModel> { _add.Key }, _add.Value);
                        }
                    }
                    break;
            }
        }

        private void SetDataSource_Executed()
   {
   }
    }
}
