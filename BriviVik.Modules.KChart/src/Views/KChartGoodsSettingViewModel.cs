/*
 * Runs the goods settings dialog of the K-line chart. A list view model supplies the current
 * goods; each time it changes, five child view models are re-initialised with that goods' own
 * setting objects, and the algorithm, delegate and aim settings are pointed at them. Nine
 * sub-setting objects of the current goods are subscribed for PropertyChanged, and each change is
 * copied by reflection onto the same property of every other selected goods, so one edit applies
 * to the whole selection. Set-to-default commands write the shown values into the global system
 * settings and save them, while restore commands pull those globals back into the current and
 * other selected goods with m_bRestoring held so the per-property copying stays quiet; Init must
 * run first, and IsResultOK is read once the view closes.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torsafen;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Trade.Views;
using ZenleTec.Modules.Trade.Views.TradeCenter;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using CyvaNix.Log;
using ZenleTec.Services.Quote;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// K线图合约设置视图模型
    /// </summary>
    [Export(typeof(KChartGoodsSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class KChartGoodsSettingViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// The goods whose nine sub-setting objects currently have this class's PropertyChanged
        /// handlers attached; SetLastPropertyModel keeps at most one goods subscribed at a time, so
        /// only edits to the current goods are fanned out to the other selections.
        /// </summary>
        private GoodsSettingModel m_LastPropertyModel;
        /// <summary>
        /// While true, OnPropertyChanged drops every change. The restore commands set it around
        /// their bulk copies, which write to the current goods and then to each other selected
        /// goods explicitly, so per-property propagation would only repeat that work one property
        /// at a time.
        /// </summary>
        bool m_bRestoring = false;

        /// <summary>
        /// MEF builds the child view models and the service; the constructor hooks the two
        /// callbacks this class depends on, the list's current-goods change and the mapping view's
        /// goods-list change, before anything else can fire them.
        /// </summary>
        [ImportingConstructor]
        public KChartGoodsSettingViewModel( GoodsSettingListViewModel goodsSettingListViewModel,
                                            GoodsDataRangeSettingViewModel goodsDataRangeSettingViewModel,
                                            GoodsTradeSettingViewModel tradenewSettingViewModel,
                                            GoodsPropertyViewModel goodsPropertyViewModel,
                                            GoodsLineStyleViewModel goodsLineStyleViewModel,
                                            IGoodsSettingService goodsSettingService,
                                            GoodsMappingSettingViewModel mappingSettingViewModel)
        {
            Title = "商品设置";

            GoodsSettingListViewModel = goodsSettingListViewModel;
            // Every time the list reports a new current goods, HandleCurrentGoodsChanged rebinds
            // the child panels and moves the PropertyChanged subscriptions to that goods.
            GoodsSettingListViewModel.CurrentChangedAction = HandleCurrentGoodsChanged;
            GoodsSettingService = goodsSettingService;

            DataRangeSettingViewModel = goodsDataRangeSettingViewModel;
            TradeSettingViewModel = tradenewSettingViewModel;
            GoodsPropertyViewModel = goodsPropertyViewModel;
            GoodsLineStyleViewModel = goodsLineStyleViewModel;
            MappingSettingViewModel = mappingSettingViewModel;
            // Mapping-goods list edits are not forwarded by the reflection copy in
            // OnPropertyChanged; this callback copies the list to the other selected goods
            // instead.
            MappingSettingViewModel.MappingGoodsChangedAction = OnMappingGoodsChanged;

            // Placeholder objects, so that bindings and commands have something to work on before
            // a goods is selected; HandleCurrentGoodsChanged later replaces AlgoSetting,
            // DelegateSetting and TradeAimSetting with the current goods' own instances.
            // ProgramTradeSetting is never replaced, only filled by Init.
            ProgramTradeSetting = new CProgramTradeSetting();
            AlgoSetting = new GoodsAlgorithmTradeSetting();
            DelegateSetting = new GoodsDelegateSetting();
            TradeAimSetting = new GoodsTradeAimSetting();
            InitCommands();
        }

        public Func<List<GoodsSettingModel>> GetSelectModelsFunc { get; set; }

        /// <summary>
        /// 关闭回调
        /// </summary>
        public Action CloseViewAction { get; set; }

        /// <summary>
        /// 数据同步回调
        /// </summary>
        public Action<int> DataChangedAction { get; set; }

        /// <summary>
        /// Must be called before the dialog is shown. The result flag is cleared so an earlier OK
        /// does not leak into this session, and the caller's program-trade setting is copied into
        /// this instance's own object, so the ignore, extended and unit panels edit that copy
        /// rather than the caller's object.
        /// </summary>
        public void Init(List<GoodsSettingModel> models, int locateIndex, CProgramTradeSetting setting)
        {
            IsResultOK = false;
            if (setting != null)
                ProgramTradeSetting.CopyFrom(setting);
            // Loading the list and locating the given index is what leads, through
            // CurrentChangedAction, to the first HandleCurrentGoodsChanged and the first round of
            // subscriptions.
            GoodsSettingListViewModel.Reset(models, locateIndex);
        }

        /// <summary>
        /// Rebinds every panel to the newly current goods. The K-chart flags are raised first
        /// because they read straight through to the current goods and have no store of their own,
        /// and subscriptions move before the early exits so propagation always follows the current
        /// goods.
        /// </summary>
        void HandleCurrentGoodsChanged()
        {
            RaiseKChartDataPropertyChanged();

            var setting = GoodsSettingListViewModel.CurrentGoods;
            SetLastPropertyModel(setting);

            // If the data-range panel already holds this goods' own DataRangeSetting object, the
            // panels are taken as already bound to it and re-initialising them is skipped.
            if (setting != null && setting.DataRangeSetting == DataRangeSettingViewModel.DataRangeSetting)
                return;

            if (setting == null)
            {
                // A null current goods while the list still has items is treated as a passing
                // state and ignored; only a truly empty list leads to a blank model and a cleared
                // property panel below, so the panels never keep showing a goods that is gone.
                if (GoodsSettingListViewModel.GoodsItems.Count > 0)
                    return;
                setting = new GoodsSettingModel();
                GoodsPropertyViewModel.Init(null, 0, 0);
            }
            else
            {
                // 合约属性
                NativeCodeProperty codeProperty = new NativeCodeProperty();
                // GetCodeProperty reports success with a null or empty string and failure with a
                // message. Only on success are the latest upper and lower price limits read and
                // passed with the properties; on failure a warning is logged and the property
                // panel keeps what it showed before.
                if (string.IsNullOrEmpty(GoodsPropertyService.Instance.GetCodeProperty(setting.GoodsKey, ref codeProperty)))
                {
                    NativeDepthMarketData lastData = new NativeDepthMarketData();
                    QuoteService.Instance.GetLastMarketData(setting.GoodsKey, ref lastData);
                    GoodsPropertyViewModel.Init(codeProperty, lastData.upperLimit, lastData.lowerLimit);
                }
                else
                {
                    CyvaNix.Log.Logger.Warn(string.Format("读取合约:{0}的合约属性失败", setting.GoodsCode));
                }
            }

            // 显示周期
            DataRangeSettingViewModel.Init(setting.DataRangeSetting, false, true, true, "周期范围设置");
            // The data-range panel needs an explicit refresh after Init; the other panels are just
            // re-initialised.
            DataRangeSettingViewModel.RefreshUI();
            // 交易设置
            TradeSettingViewModel.Init(setting.TradeSetting, false, false);
            // 样式设置
            GoodsLineStyleViewModel.Init(setting.GoodsLineSetting);
            // 委托映射
            MappingSettingViewModel.Init(setting.MappingSetting, true);

            // The bound properties are set to the goods' own objects, not copies, so edits in the
            // algorithm, delegate and aim panels land directly in the current goods and, through
            // the subscriptions, reach the other selected goods.
            AlgoSetting = setting.AlgoTradeSetting;
            DelegateSetting = setting.DelegateSetting;
            TradeAimSetting = setting.AimSetting;

            // 同步主界面参数
            DataChangedAction?.Invoke(7);
        }

        /// <summary>
        /// Returns the goods that edits must be copied to: the selected goods minus the current
        /// one. It returns null when there is no current goods, no selection callback, or an empty
        /// selection. For example, with A, B and C selected and B current, the result is A and C.
        /// With only the current goods selected, an empty list comes back, and every caller treats
        /// that as nothing to do.
        /// </summary>
        List<GoodsSettingModel> GetSelectGoodsExpCurrent()
        {
            var current = GoodsSettingListViewModel?.CurrentGoods;
            if (current == null) return null;
            var goodsList = GoodsSettingListViewModel.GetSelectGoodsFunc?.Invoke();
            if (goodsList == null || goodsList.Count == 0) return null;
            // This removes the current goods from the list object the selection callback returned;
            // if the current goods is not in that list, nothing is removed.
            goodsList.Remove(current);
            return goodsList;
        }

        /// <summary>
        /// Copies one changed property from the current goods to each other selected goods. The
        /// change type picks the sub-setting class; the property is found by name on that class,
        /// its new value is read from the sender, and it is written to the same sub-setting of
        /// every other model. Example: a TradeSetting change of CurrentPercent sets CurrentPercent
        /// on each other goods' TradeSetting. Names with no matching public property, and read-only
        /// or computed properties, are skipped without error.
        /// </summary>
        void OnPropertyChanged(EGoodsSettingChangeType changeType, object changeObj, string changName)
        {
            // Restore commands update the other goods themselves, so reacting here would copy each
            // property a second time.
            if (m_bRestoring) return;

            var modelList = GetSelectGoodsExpCurrent();
            if (modelList == null || modelList.Count == 0) return;

            PropertyInfo prop = null;
            // Each case differs only in the declared type it looks up and the sub-setting object
            // it writes. A change type missing from this switch is ignored, so a new sub-setting
            // needs both a case here and a subscription in SetLastPropertyModel.
            switch (changeType)
            {
                case EGoodsSettingChangeType.DataRangeSetting:
                    prop = typeof(DataRangeSetting).GetProperty(changName);
                    if (prop != null && prop.CanWrite)
                    {
                        // The value is read once from the object that raised the event, so every
                        // target receives the same value.
                        object value = prop.GetValue(changeObj);
                        foreach (var model in modelList)
                            prop.SetValue(model.DataRangeSetting, value);
                    }
                    break;
                case EGoodsSettingChangeType.DataRange:
                    prop = typeof(DataRange).GetProperty(changName);
                    if (prop != null && prop.CanWrite)
                    {
                        object value = prop.GetValue(changeObj);
                        foreach (var model in modelList)
                            prop.SetValue(model.DataRangeSetting.DataRange, value);
                    }
                    break;
                case EGoodsSettingChangeType.DataSetting:
                    prop = typeof(KChartGoodsDataSetting).GetProperty(changName);
                    if (prop != null && prop.CanWrite)
                    {
                        object value = prop.GetValue(changeObj);
                        foreach (var model in modelList)
                            prop.SetValue(model.KChartGoodsDataSetting, value);
                    }
                    break;
                case EGoodsSettingChangeType.TradeSetting:
                    prop = typeof(GoodsTradeSetting).GetProperty(changName);
                    if (prop != null && prop.CanWrite)
                    {
                        object value = prop.GetValue(changeObj);
                        foreach (var model in modelList)
                            prop.SetValue(model.TradeSetting, value);
                    }
                    break;
                case EGoodsSettingChangeType.AimSetting:
                    prop = typeof(GoodsTradeAimSetting).GetProperty(changName);
                    if (prop != null && prop.CanWrite)
                    {
                        object value = prop.GetValue(changeObj);
                        foreach (var model in modelList)
                            prop.SetValue(model.AimSetting, value);
                    }
                    break;
                case EGoodsSettingChangeType.DelegateSetting:
                    prop = typeof(GoodsDelegateSetting).GetProperty(changName);
                    if (prop != null && prop.CanWrite)
                    {
                        object value = prop.GetValue(changeObj);
                        foreach (var model in modelList)
                            prop.SetValue(model.DelegateSetting, value);
                    }
                    break;
                case EGoodsSettingChangeType.MappingSetting:
                    prop = typeof(GoodsMappingSetting).GetProperty(changName);
                    if (prop != null && prop.CanWrite)
                    {
                        object value = prop.GetValue(changeObj);
                        foreach (var model in modelList)
                            prop.SetValue(model.MappingSetting, value);
                    }
                    break;
                case EGoodsSettingChangeType.GoodsLineSetting:
                    prop = typeof(GoodsLineSetting).GetProperty(changName);
                    if (prop != null && prop.CanWrite)
                    {
                        object value = prop.GetValue(changeObj);
                        foreach (var model in modelList)
                            prop.SetValue(model.GoodsLineSetting, value);
                    }
                    break;
                case EGoodsSettingChangeType.AlgoTradeSetting:
                    prop = typeof(GoodsAlgorithmTradeSetting).GetProperty(changName);
                    if (prop != null && prop.CanWrite)
                    {
                        object value = prop.GetValue(changeObj);
                        foreach (var model in modelList)
                            prop.SetValue(model.AlgoTradeSetting, value);
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves the PropertyChanged subscriptions from the previously tracked goods to the given
        /// one. Detaching first means the old goods can no longer push edits to the new selection,
        /// and the same-goods check avoids a second attach that would make each handler fire twice
        /// per change. Passing null just detaches everything.
        /// </summary>
        public void SetLastPropertyModel(GoodsSettingModel setting)
        {
            if (setting == m_LastPropertyModel) return;
            if (m_LastPropertyModel != null)
            {
                // The detach list must match the attach list below handler for handler, or a stale
                // handler would keep propagating edits from a goods that is no longer current.
                m_LastPropertyModel.DataRangeSetting.PropertyChanged -= DataRangeSetting_PropertyChanged;
                m_LastPropertyModel.DataRangeSetting.DataRange.PropertyChanged -= DataRange_PropertyChanged;
                m_LastPropertyModel.KChartGoodsDataSetting.PropertyChanged -= KChartGoodsDataSetting_PropertyChanged;
                m_LastPropertyModel.TradeSetting.PropertyChanged -= TradeSetting_PropertyChanged;
                m_LastPropertyModel.AimSetting.PropertyChanged -= AimSetting_PropertyChanged;
                m_LastPropertyModel.DelegateSetting.PropertyChanged -= DelegateSetting_PropertyChanged;
                m_LastPropertyModel.GoodsLineSetting.PropertyChanged -= GoodsLineSetting_PropertyChanged;
                m_LastPropertyModel.MappingSetting.PropertyChanged -= MappingSetting_PropertyChanged;
                m_LastPropertyModel.AlgoTradeSetting.PropertyChanged -= AlgoTradeSetting_PropertyChanged;
                m_LastPropertyModel = null;
            }

            if (setting != null)
            {
                m_LastPropertyModel = setting;
                m_LastPropertyModel.DataRangeSetting.PropertyChanged += DataRangeSetting_PropertyChanged;
                // DataRange is subscribed as the object it is right now; a DataRange object
                // assigned later would not be listened to until the goods is tracked again.
                m_LastPropertyModel.DataRangeSetting.DataRange.PropertyChanged += DataRange_PropertyChanged;
                m_LastPropertyModel.KChartGoodsDataSetting.PropertyChanged += KChartGoodsDataSetting_PropertyChanged;
                m_LastPropertyModel.TradeSetting.PropertyChanged += TradeSetting_PropertyChanged;
                m_LastPropertyModel.AimSetting.PropertyChanged += AimSetting_PropertyChanged;
                m_LastPropertyModel.DelegateSetting.PropertyChanged += DelegateSetting_PropertyChanged;
                m_LastPropertyModel.GoodsLineSetting.PropertyChanged += GoodsLineSetting_PropertyChanged;
                m_LastPropertyModel.MappingSetting.PropertyChanged += MappingSetting_PropertyChanged;
                m_LastPropertyModel.AlgoTradeSetting.PropertyChanged += AlgoTradeSetting_PropertyChanged;
            }
        }

        /// <summary>
        /// Invoked after each data-range property change and at the end of a data-range restore, so
        /// the host can refresh its term selections.
        /// </summary>
        public Action RefreshSelectTermsAction { get; set; }

        /// <summary>
        /// The only change handler with a second step: after propagating, it asks the host to
        /// refresh its term selection, since the data range decides which terms apply.
        /// </summary>
        void DataRange_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(EGoodsSettingChangeType.DataRange, sender, e.PropertyName);
            RefreshSelectTermsAction?.Invoke();
        }

        /// <summary>
        /// The remaining handlers simply tag the sender with its change type and defer to
        /// OnPropertyChanged, which does the copying.
        /// </summary>
        void AimSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(EGoodsSettingChangeType.AimSetting, sender, e.PropertyName);
        }

        void KChartGoodsDataSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(EGoodsSettingChangeType.DataSetting, sender, e.PropertyName);
        }

        void AlgoTradeSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(EGoodsSettingChangeType.AlgoTradeSetting, sender, e.PropertyName);
        }

        void MappingSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(EGoodsSettingChangeType.MappingSetting, sender, e.PropertyName);
        }

        void GoodsLineSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(EGoodsSettingChangeType.GoodsLineSetting, sender, e.PropertyName);
        }

        void DelegateSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(EGoodsSettingChangeType.DelegateSetting, sender, e.PropertyName);
        }

        void TradeSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(EGoodsSettingChangeType.TradeSetting, sender, e.PropertyName);
        }

        void DataRangeSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(EGoodsSettingChangeType.DataRangeSetting, sender, e.PropertyName);
        }

        public int SelectedIndex
        {
            get { return GetProperty(() => SelectedIndex); }
            set { SetProperty(() => SelectedIndex, value); }
        }

        /// <summary>
        /// 是否能选择用户当前合约
        /// </summary>
        public bool EnableUserChange
        {
            // Only user-sourced goods can be changed by the user; with no current goods the
            // control stays enabled.
            get { return GoodsSettingListViewModel.CurrentGoods == null || GoodsSettingListViewModel.CurrentGoods.Source == eTradeGoodsSource.User; }
        }

        #region 绑定属性设置
        // 合约标准相属性服务
        public IGoodsSettingService GoodsSettingService { get; private set; }

        /// <summary>
        /// Exposed for binding but not assigned anywhere in this class, so it reads null here.
        /// </summary>
        public GoodsSettingModel CurrentModel { get; private set; }

        public GoodsSettingListViewModel GoodsSettingListViewModel { get; set; }

        public GoodsDataRangeSettingViewModel DataRangeSettingViewModel { get; set; }

        public GoodsTradeSettingViewModel TradeSettingViewModel { get; set; }

        public GoodsPropertyViewModel GoodsPropertyViewModel { get; set; }

        public GoodsLineStyleViewModel GoodsLineStyleViewModel { get; set; }

        public GoodsMappingSettingViewModel MappingSettingViewModel { get; set; }

        public GoodsAlgorithmTradeSetting AlgoSetting
        {
            get { return GetProperty(() => AlgoSetting); }
            set { SetProperty(() => AlgoSetting, value); }
        }

        public GoodsDelegateSetting DelegateSetting
        {
            get { return GetProperty(() => DelegateSetting); }
            set { SetProperty(() => DelegateSetting, value); }
        }

        public GoodsTradeAimSetting TradeAimSetting
        {
            get { return GetProperty(() => TradeAimSetting); }
            set { SetProperty(() => TradeAimSetting, value); }
        }

        /// <summary>
        /// Shared by the whole dialog rather than kept per goods; Init copies the caller's setting
        /// into it, and the three properties below read through to its parts each time they are
        /// accessed.
        /// </summary>
        public CProgramTradeSetting ProgramTradeSetting { get; set; }
        public CProgramTradeIgnoreSetting ProgramTradeIgnoreSetting
        {
            get { return ProgramTradeSetting.IgnoreSetting; }
        }
        public CProgramTradeExSetting ProgramTradeExSetting
        {
            get { return ProgramTradeSetting.ExSetting; }
        }
        public CTradeUnitTradeSetting UnitTradeSetting
        {
            get { return ProgramTradeSetting.UnitSetting; }
        }
        /// <summary>
        /// Cleared by Init and Cancel and set only by OK, so the caller can tell a confirmed close
        /// from a cancelled one.
        /// </summary>
        public bool IsResultOK { get; set; }
        #endregion

        #region K线图设置对话框
        /// <summary>
        /// K线时长标识
        /// </summary>
        public IList<KeyValuePair<Enum, string>> KChartDataRanges
        {
            // Builds a new enum-to-display-text list on each read.
            get { return NormalCommon.ToList(typeof(EKChartDataRange)); }
        }

        /// <summary>
        /// K线日初始时间显示标识
        /// </summary>
        public IList<KeyValuePair<Enum, string>> KCutTradeTimeFlags
        {
            get { return NormalCommon.ToList(typeof(EKCutTradeTimeFlag)); }
        }

        /// <summary>
        /// 初始时间显示标识提示
        /// </summary>
        /// <returns></returns>
        public string GetKCutTradeTimeFlagTip()
        {
            // Gives the tip for the flag of the current goods, or for the Normal flag when there
            // is none.
            return KChartGoodsDataSetting.KCutTradeTimeFlagToTip(KCutTradeTimeFlag);
        }

        /// <summary>
        /// The K-chart flags below have no store of their own; they read through to the current
        /// goods. Binding therefore has to be told by name that they changed whenever the current
        /// goods switches or a restore rewrites them. These strings must match the property names
        /// exactly.
        /// </summary>
        void RaiseKChartDataPropertyChanged()
        {
            RaisePropertyChanged("eKChartDataRange");
            RaisePropertyChanged("EnableCC");
            RaisePropertyChanged("EnableUserChange");
            RaisePropertyChanged("FormerRights");
            RaisePropertyChanged("EnableKCutTradeTime");
            RaisePropertyChanged("KCutTradeTimeFlag");
            RaisePropertyChanged("EnableKCutShowEndTime");
        }

        /// <summary>
        /// K线前复权
        /// </summary>
        public bool FormerRights
        {
            // These K-chart properties share one pattern: reads fall back to false, All or Normal
            // when no goods is current, and writes are dropped then. Writes go into the current
            // goods' KChartGoodsDataSetting, which is subscribed, so they also reach the other
            // selected goods when that object raises PropertyChanged.
            get { return GoodsSettingListViewModel.CurrentGoods != null && GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.FormerRights; }
            set
            {
                if (GoodsSettingListViewModel.CurrentGoods != null)
                    GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.FormerRights = value;
            }
        }

        /// <summary>
        /// K线时长标识
        /// </summary>
        public EKChartDataRange eKChartDataRange
        {
            get
            {
                if (GoodsSettingListViewModel.CurrentGoods != null)
                    return GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.eKChartDataRange;
                return EKChartDataRange.All;
            }
            set
            {
                if (GoodsSettingListViewModel.CurrentGoods != null)
                    GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.eKChartDataRange = value;
            }
        }

        /// <summary>
        ///  处理合约连续
        /// </summary>
        public bool EnableCC
        {
            get { return GoodsSettingListViewModel.CurrentGoods != null && GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.EnableCC; }
            set
            {
                if (GoodsSettingListViewModel.CurrentGoods != null)
                    GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.EnableCC = value;
            }
        }

        /// <summary>
        /// K线日初始时间显示标识开关
        /// </summary>
        public bool EnableKCutTradeTime
        {
            get { return GoodsSettingListViewModel.CurrentGoods != null && GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.EnableKCutTradeTime; }
            set
            {
                if (GoodsSettingListViewModel.CurrentGoods != null)
                    GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.EnableKCutTradeTime = value;
            }
        }

        /// <summary>
        /// K线日初始时间显示标识
        /// </summary>
        public EKCutTradeTimeFlag KCutTradeTimeFlag
        {
            get
            {
                if (GoodsSettingListViewModel.CurrentGoods != null)
                    return GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.KCutTradeTimeFlag;
                return EKCutTradeTimeFlag.Normal;
            }
            set
            {
                if (GoodsSettingListViewModel.CurrentGoods != null)
                    GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.KCutTradeTimeFlag = value;
            }
        }

        /// <summary>
        /// K线日切显示结束时间开关
        /// </summary>
        public bool EnableKCutShowEndTime
        {
            get { return GoodsSettingListViewModel.CurrentGoods != null && GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.EnableKCutShowEndTime; }
            set
            {
                if (GoodsSettingListViewModel.CurrentGoods != null)
                    GoodsSettingListViewModel.CurrentGoods.KChartGoodsDataSetting.EnableKCutShowEndTime = value;
            }
        }
        #endregion

        #region Commands创建相关
        /// <summary>
        /// 数据范围默认值
        /// </summary>
        public DelegateCommand DataRangeSetToDefaultCommand { get; set; }

        /// <summary>
        /// 数据范围设置还原
        /// </summary>
        public DelegateCommand DataRangeRestoreCommand { get; set; }

        /// <summary>
        /// 交易设置默认值
        /// </summary>
        public DelegateCommand TradeSetToDefaultCommand { get; set; }

        /// <summary>
        /// 交易设置还原
        /// </summary>
        public DelegateCommand TradeRestoreCommand { get; set; }

        /// <summary>
        /// 交易设置算法交易
        /// </summary>
        public DelegateCommand AlgoSettingCommand { get; set; }

        /// <summary>
        /// 委托映射设置默认值
        /// </summary>
        public DelegateCommand OrderSetToDefaultCommand { get; set; }

        /// <summary>
        /// 委托映射设置还原
        /// </summary>
        public DelegateCommand OrderRestoreCommand { get; set; }

        /// <summary>
        /// 线型设置默认值
        /// </summary>
        public DelegateCommand StyleSetToDefaultCommand { get; set; }

        /// <summary>
        /// 线型设置还原
        /// </summary>
        public DelegateCommand StyleRestoreCommand { get; set; }

        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CancelCommand { get; set; }

        /// <summary>
        /// Each command runs its handler with no can-execute check, so every handler deals with a
        /// missing current goods itself.
        /// </summary>
        void InitCommands()
        {
            DataRangeSetToDefaultCommand = new DelegateCommand(DataRangeSetToDefault_Executed);
            DataRangeRestoreCommand = new DelegateCommand(DataRangeRestore_Executed);
            TradeSetToDefaultCommand = new DelegateCommand(TradeSetToDefault_Executed);
            TradeRestoreCommand = new DelegateCommand(TradeRestore_Executed);
            AlgoSettingCommand = new DelegateCommand(AlgoSetting_Executed);
            OrderSetToDefaultCommand = new DelegateCommand(OrderSetToDefault_Executed);
            OrderRestoreCommand = new DelegateCommand(OrderRestore_Executed);
            StyleSetToDefaultCommand = new DelegateCommand(StyleSetToDefault_Executed);
            StyleRestoreCommand = new DelegateCommand(StyleRestore_Executed);
            OKCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
        }

        /// <summary>
        /// 数据范围默认值
        /// </summary>
        void DataRangeSetToDefault_Executed()
        {
            // The data-range defaults are written through the service only for the parts the panel
            // has enabled; with neither enabled nothing is saved below.
            if (DataRangeSettingViewModel.EnableTerm)
                GoodsSettingService.SetToDefaultCommoditySettingsEntity(DataRangeSettingViewModel.DataRangeSetting, EDataRangeCopyFlag.Range);
            if (DataRangeSettingViewModel.EnableRange)
                GoodsSettingService.SetToDefaultCommoditySettingsEntity(DataRangeSettingViewModel.DataRangeSetting, EDataRangeCopyFlag.Range);
            // The six K-chart flags shown for the current goods are copied into the global K-chart
            // setting object. This happens even when nothing is saved, so the values remain in
            // memory for the rest of the session.
            var quoteSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting;
            quoteSetting.FormerRights = FormerRights;
            quoteSetting.eKChartDataRange = eKChartDataRange;
            quoteSetting.EnableCC = EnableCC;
            quoteSetting.EnableKCutTradeTime = EnableKCutTradeTime;
            quoteSetting.KCutTradeTimeFlag = KCutTradeTimeFlag;
            quoteSetting.EnableKCutShowEndTime = EnableKCutShowEndTime;

            if (DataRangeSettingViewModel.EnableTerm || DataRangeSettingViewModel.EnableRange)
                SysGlobals.SaveSysQuoteSettings();
        }

        /// <summary>
        /// 数据范围恢复到标准设置
        /// </summary>
        void DataRangeRestore_Executed()
        {
            // Restores the current goods' data range and K-chart flags from the global defaults,
            // then applies the same to every other selected goods. The flag is set first so that
            // the flag setters and range copies below do not trigger per-property propagation on
            // top of the explicit loop.
            m_bRestoring = true;
            var dataRangeSetting = GoodsSettingService.GetDataRangeSettingFromDefault();
            DataRangeSettingViewModel.DataRangeSetting.DataRange.CopyFrom(dataRangeSetting.DataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Range);
            // The sample settings are rebuilt from the newly copied range so the two parts of the
            // setting agree.
            DataRangeSettingViewModel.DataRangeSetting.SampleSettingFromDataRange();
            DataRangeSettingViewModel.RefreshUI();
            FormerRights = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.FormerRights;
            eKChartDataRange = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.eKChartDataRange;
            EnableCC = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.EnableCC;
            EnableKCutTradeTime = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.EnableKCutTradeTime;
            KCutTradeTimeFlag = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.KCutTradeTimeFlag;
            EnableKCutShowEndTime = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting.EnableKCutShowEndTime;
            // The flags were assigned through the read-through properties, so binding is told
            // explicitly that they changed.
            RaiseKChartDataPropertyChanged();
            DataChangedAction?.Invoke(1);

            var modelList = GetSelectGoodsExpCurrent();
            if (modelList != null)
            {
                foreach (var model in modelList)
                {
                    model.DataRangeSetting.DataRange.CopyFrom(dataRangeSetting.DataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Range);
                    model.DataRangeSetting.SampleSettingFromDataRange();
                    // The other goods receive the global K-chart setting directly with a bulk copy
                    // instead of going through the six properties, which only reach the current
                    // goods.
                    model.KChartGoodsDataSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.KChartGoodsDataSetting, false);
                }
            }
            // Cleared before the term refresh so that edits made after it propagate normally
            // again.
            m_bRestoring = false;
            RefreshSelectTermsAction?.Invoke();
        }

        /// <summary>
        /// 交易设置默认值
        /// </summary>
        void TradeSetToDefault_Executed()
        {
            // With no current goods the category id stays at its default value and the dialog and
            // saved defaults work on that.
            var categoryId = new NativeCategoryID();
            var setting = GoodsSettingListViewModel.CurrentGoods;
            if (setting != null)
                GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(setting.GoodsKey, ref categoryId, false);

            var setFlagUC = new CategorySetFlagSettingUC();
            var setFlagVM = setFlagUC.ViewModel;
            setFlagVM.Init(categoryId.BigCategory);
            // The user chooses in this dialog which category scope the defaults apply to;
            // cancelling leaves every global setting untouched.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(setFlagUC, new FormOptions("设为默认选项", setFlagUC.Size, true, null)) != DialogResult.OK)
                return;
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.SetCategoryTradeSetting(categoryId,
                                                                                                                        setFlagVM.SetFlag,
                                                                                                                        null,
                                                                                                                        TradeSettingViewModel.TradeSetting,
                                                                                                                        true, true, true);
            // CurrentPercent is stored separately on the overall default, not only within the
            // category.
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent = TradeSettingViewModel.TradeSetting.CurrentPercent;
            SysGlobals.SaveSysTradeSettings();
            // After saving, the risk-management setting is handed to the system setting service so
            // the balance-position-after-limit setting is applied again with the new values.
            ServiceLocator.Current.GetInstance<ISysSettingService>().SetBanlancePositionAfterLimit(SysGlobals.GlSysSettings.SysTradeSettings.RiskManageSetting);
        }

        /// <summary>
        /// 交易设置还原
        /// </summary>
        void TradeRestore_Executed()
        {
            // Restores trade settings from the category defaults. The current goods is restored
            // first and then each other selected goods, and each goods looks up its own category,
            // so a multi-selection across categories gets a different default for each goods.
            // CurrentPercent always comes from the overall default.
            m_bRestoring = true;
            var categoryId = new NativeCategoryID();
            var setting = GoodsSettingListViewModel.CurrentGoods;
            if (setting != null)
                GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(setting.GoodsKey, ref categoryId, false);
            var categorySetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryId);
            TradeSettingViewModel.TradeSetting.CopyFrom(categorySetting.DefaultTradeSetting, true, true, true);
            TradeSettingViewModel.TradeSetting.CurrentPercent = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;
            // The panel is re-initialised with the current goods' own TradeSetting, or with its
            // existing setting when no goods is current.
            TradeSettingViewModel.Init(setting != null ? setting.TradeSetting : TradeSettingViewModel.TradeSetting, false, false);
            DataChangedAction?.Invoke(2);

            var modelList = GetSelectGoodsExpCurrent();
            if (modelList != null)
            {
                foreach (var model in modelList)
                {
                    // The same categoryId variable is passed by reference and refilled for each
                    // goods before its category setting is fetched.
                    GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(model.GoodsKey, ref categoryId, false);
                    categorySetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryId);
                    model.TradeSetting.CopyFrom(categorySetting.DefaultTradeSetting, true, true, true);
                    model.TradeSetting.CurrentPercent = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting.CurrentPercent;
                }
            }
            m_bRestoring = false;
        }

        /// <summary>
        /// 交易设置算法交易
        /// </summary>
        void AlgoSetting_Executed()
        {
            // Nothing happens unless algorithm trading is enabled for the current goods.
            if (!AlgoSetting.EnableAlgo)
                return;

            // A setting that has never been initialised is seeded from the system's default
            // algorithm template before the editor opens, so the editor starts from that template
            // rather than an empty one.
            if (!AlgoSetting.HaveInited)
            {
                var sysSettingService = ServiceLocator.Current.GetInstance<ISysSettingService>();
                AlgoSetting.UpdateTemplateSetting(sysSettingService.SystemSetting.AlgoCenterSetting.GetDefaultTemplateSetting().AlgorithmTradeTemplate);
            }

            var frm = new AlgorithmTradeOptionsUC();
            var vm = frm.ViewModel;
            vm.Init(AlgoSetting.Template, string.Empty, false);
            var option = new FormOptions(vm.FixedTitle)
            {
                Owner = null,
                FormSize = frm.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
                StartPosition = FormStartPosition.CenterScreen
            };
            // Only on OK is the edited template applied, first to the current goods and then to
            // every other selected goods; cancelling leaves them all unchanged.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(frm, option) != DialogResult.OK)
                return;
            AlgoSetting.UpdateTemplateSetting(vm.AlgoTradeSetting);
            var modelList = GetSelectGoodsExpCurrent();
            if (modelList != null)
            {
                foreach (var model in modelList)
                    model.AlgoTradeSetting.UpdateTemplateSetting(vm.AlgoTradeSetting);
            }
        }

        /// <summary>
        /// Gives each other selected goods a new list of mapping entries, with a new
        /// CTacticsGoodsMappingSetting built from each entry of the current goods' mapping.
        /// </summary>
        void OnMappingGoodsChanged()
        {
            var modelList = GetSelectGoodsExpCurrent();
            if (modelList != null)
            {
                foreach (var model in modelList)
                    model.MappingSetting.MappingGoods = MappingSettingViewModel.MappingSetting.MappingGoods.Select(c => new CTacticsGoodsMappingSetting(c)).ToList();
            }
        }

        /// <summary>
        /// 委托映射设置默认值
        /// </summary>
        void OrderSetToDefault_Executed()
        {
            // Same category-scope dialog as the trade defaults, but here the mapping, aim, ignore,
            // extended and unit settings become the global defaults, and the delegate setting is
            // stored for the chosen category with no trade setting passed.
            var categoryId = new NativeCategoryID();
            var setting = GoodsSettingListViewModel.CurrentGoods;
            if (setting != null)
                GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(setting.GoodsKey, ref categoryId, false);

            var setFlagUC = new CategorySetFlagSettingUC();
            var setFlagVM = setFlagUC.ViewModel;
            setFlagVM.Init(categoryId.BigCategory);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(setFlagUC, new FormOptions("设为默认选项", setFlagUC.Size, true, null)) != DialogResult.OK)
                return;

            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.MappingSetting.CopyFrom(MappingSettingViewModel.MappingSetting);
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.AimSetting.CopyFrom(TradeAimSetting);
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.IgnoreSetting.CopyFrom(ProgramTradeIgnoreSetting);
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ProgramTradeExSetting.CopyFrom(ProgramTradeExSetting);
            // The unit trade setting feeds two globals: it updates the tactic trade setting and is
            // copied into the global unit trade setting.
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting.Update(UnitTradeSetting);
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.UnitTradeSetting.CopyFrom(UnitTradeSetting);
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting
                .SetCategoryTradeSetting(categoryId,
                                            setFlagVM.SetFlag,
                                            DelegateSetting,
                                            null,
                                            false, false, false);

            SysGlobals.SaveSysTradeSettings();
        }

        /// <summary>
        /// 委托映射设置还原
        /// </summary>
        void OrderRestore_Executed()
        {
            // Restores the mapping, aim, ignore, extended and unit settings from the globals and
            // the delegate setting from the category default. For the other selected goods only
            // mapping and delegate settings are restored, since the ignore, extended and unit
            // settings belong to the dialog as a whole, not to each goods.
            m_bRestoring = true;
            MappingSettingViewModel.MappingSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.MappingSetting);
            TradeAimSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.AimSetting);
            ProgramTradeIgnoreSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.IgnoreSetting);
            ProgramTradeExSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ProgramTradeExSetting);
            UnitTradeSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.UnitTradeSetting);
            var categoryId = new NativeCategoryID();
            var setting = GoodsSettingListViewModel.CurrentGoods;
            if (setting != null)
                GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(setting.GoodsKey, ref categoryId, false);
            var categorySetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryId);
            DelegateSetting.CopyFrom(categorySetting.DefaultDelegateSetting);
            // Re-initialising the panel makes it show the restored mapping of the current goods,
            // or its own setting when no goods is current.
            MappingSettingViewModel.Init(setting != null ? setting.MappingSetting : MappingSettingViewModel.MappingSetting, true);
            DataChangedAction?.Invoke(4);

            var modelList = GetSelectGoodsExpCurrent();
            if (modelList != null)
            {
                foreach (var model in modelList)
                {
                    model.MappingSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.MappingSetting);
                    // Each other goods gets the delegate default of its own category, not that of
                    // the current goods.
                    GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(model.GoodsKey, ref categoryId, false);
                    categorySetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryId);
                    model.DelegateSetting.CopyFrom(categorySetting.DefaultDelegateSetting);
                }
            }
            m_bRestoring = false;
        }

        /// <summary>
        /// 线型设置默认值
        /// </summary>
        void StyleSetToDefault_Executed()
        {
            // The line style shown is written through the service as the default and the trade
            // settings are saved.
            GoodsSettingService.SetToDefaultGoodsLineSetting(GoodsLineStyleViewModel.GoodsLineSetting);
            SysGlobals.SaveSysTradeSettings();
        }

        /// <summary>
        /// 线型设置还原
        /// </summary>
        void StyleRestore_Executed()
        {
            // Restores the default line style into the panel's setting, which is the current
            // goods' own line setting after a goods switch, and then into each other selected
            // goods, with propagation held off during the copies.
            m_bRestoring = true;
            var setting = GoodsSettingService.GetGoodsLineSettingFromDefault();
            GoodsLineStyleViewModel.GoodsLineSetting.CopyFrom(setting);
            GoodsLineStyleViewModel.Init(GoodsLineStyleViewModel.GoodsLineSetting);

            var modelList = GetSelectGoodsExpCurrent();
            if (modelList != null)
            {
                foreach (var model in modelList)
                    model.GoodsLineSetting.CopyFrom(setting);
            }
            m_bRestoring = false;
        }

        /// <summary>
        /// 确定键，保存设置数据
        /// </summary>
        void OK_Executed()
        {
            // Pending goods changes in the list are checked before the result is marked OK, so the
            // caller never sees a confirmed result before that step has run.
            GoodsSettingListViewModel.CheckGoodsChanged();
            IsResultOK = true;
            CloseView();
        }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        void Cancel_Executed()
        {
            IsResultOK = false;
            CloseView();
        }

        /// <summary>
        /// A caller-supplied close action takes priority over the document owner; with neither set,
        /// the result flag changes but the view stays open.
        /// </summary>
        void CloseView()
        {
            if (CloseViewAction != null)
            {
                CloseViewAction();
                return;
            }

            if (DocumentOwner != null)
                DocumentOwner.Close(this, true);
        }
        #endregion

        #region IDocumentContent
        public IDocumentOwner DocumentOwner { get; set; }
        /// <summary>
        /// e.Cancel is left untouched, so closing the document is never vetoed from here.
        /// </summary>
        public void OnClose(CancelEventArgs e) { }
        public void OnDestroy() { }
        /// <summary>
        /// Set once in the constructor and shown as the document header.
        /// </summary>
        public object Title { get; private set; }
        #endregion
    }
}
