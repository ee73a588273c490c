/*
 * Keeps one shared DataRangeSetting in step with two editors and the composite that holds them.
 * GoodsTermSettingViewModel turns the model's DataRange Term, NValue and EnableNValue into a
 * single ESettingTerm choice plus an N value, and writes the user's choice back.
 * GoodsRangeSettingViewModel switches the range type away from BEGINEND while detail setting is
 * hidden. GoodsDataRangeSettingViewModel creates both children and its Init hands all three the
 * same model instance, so an edit made through either child lands in that model.
 */
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Common;
using ZenleTec.Services.Model;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;

namespace BriviVik.Modules.Common.ViewModels
{
    #region 周期设置
    /// <summary>
    /// MEF export with NonShared creation, so each import gets its own instance and state.
    /// </summary>
    [Export(typeof(GoodsTermSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class GoodsTermSettingViewModel : TBViewModel
    {
        [ImportingConstructor]
        public GoodsTermSettingViewModel()
        {
            DataRangeSetting = new DataRangeSetting();
            // isIniting is still false here, so this setter also writes NValue = 1 into the fresh
            // model's DataRange.
            CurrentNValue = 1;
        }

        /// <summary>
        /// Only reads the model into CurrentTerm and CurrentNValue; the isIniting guard in
        /// InitTermNValue stops those setters from writing back.
        /// </summary>
        public void Init(DataRangeSetting model)
        {
            DataRangeSetting = model;
            InitTermNValue();
        }

        /// <summary>
        /// Re-reads a model that was changed elsewhere, without replacing the model.
        /// </summary>
        public void RefreshUI()
        {
            InitTermNValue();
        }

        #region 属性
        public DataRangeSetting DataRangeSetting
        {
            get { return GetProperty(() => DataRangeSetting); }
            set { SetProperty(() => DataRangeSetting, value); }
        }
        #endregion

        #region 周期设置
        /// <summary>
        /// While true, the CurrentTerm and CurrentNValue setters update only view state and leave
        /// DataRange alone.
        /// </summary>
        private bool isIniting;
        public ESettingTerm CurrentTerm
        {
            get { return GetProperty(() => CurrentTerm); }
            set
            {
                // Every user change of term rewrites DataRange Term, NValue and EnableNValue
                // through RefreshByTermChange.
                SetProperty(() => CurrentTerm, value);
                RefreshByTermChange();
            }
        }

        public int CurrentNValue
        {
            get { return GetProperty(() => CurrentNValue); }
            set
            {
                // Writes NValue straight into DataRange without checking the current term or
                // EnableNValue.
                SetProperty(() => CurrentNValue, value);
                RefreshByNValueChange();
            }
        }

        public bool EnableNValue
        {
            get { return GetProperty(() => EnableNValue); }
            set { SetProperty(() => EnableNValue, value); }
        }

        private void InitTermNValue()
        {
            // These defaults remain when Term matches no case below, and nValue stays 3 for the
            // fixed terms such as S10 or M5, so the disabled N box shows 3.
            ESettingTerm term = ESettingTerm.Tick; int nValue = 3;
            switch (DataRangeSetting.DataRange.Term)
            {
                case ETerm.Tick:
                    // With EnableNValue set, any NValue gives the N variant; for example Minitus
                    // with NValue 5 becomes MN with N 5, not M5.
                    if (DataRangeSetting.DataRange.EnableNValue)
                    {
                        term = ESettingTerm.SN;
                        nValue = DataRangeSetting.DataRange.NValue;
                    }
                    else
                    {
                        // Without EnableNValue, only the listed values map to fixed terms; for
                        // example Minitus with NValue 7 falls to MN with CurrentNValue 7.
                        switch (DataRangeSetting.DataRange.NValue)
                        {
                            case 10:
                                term = ESettingTerm.S10;
                                break;
                            default:
                                term = ESettingTerm.SN;
                                nValue = DataRangeSetting.DataRange.NValue;
                                break;
                        }
                    }
                    break;
                case ETerm.Minitus:
                    if (DataRangeSetting.DataRange.EnableNValue)
                    {
                        term = ESettingTerm.MN;
                        nValue = DataRangeSetting.DataRange.NValue;
                    }
                    else
                    {
                        switch (DataRangeSetting.DataRange.NValue)
                        {
                            case 1:
                                term = ESettingTerm.M1;
                                break;
                            case 5:
                                term = ESettingTerm.M5;
                                break; ;
                            case 15:
                                term = ESettingTerm.M15;
                                break;
                            case 30:
                                term = ESettingTerm.M30;
                                break;
                            default:
                                term = ESettingTerm.MN;
                                nValue = DataRangeSetting.DataRange.NValue;
                                break;
                        }
                    }
                    break;
                case ETerm.Hour:
                    // Hour ignores EnableNValue: NValue 4 gives H4 and every other value, such as
                    // 2, gives H1.
                    term = DataRangeSetting.DataRange.NValue == 4 ? ESettingTerm.H4 : ESettingTerm.H1;
                    break;
                case ETerm.Day:
                    if (DataRangeSetting.DataRange.EnableNValue)
                    {
                        term = ESettingTerm.DN;
                        nValue = DataRangeSetting.DataRange.NValue;
                    }
                    else
                    {
                        switch (DataRangeSetting.DataRange.NValue)
                        {
                            case 1:
                                term = ESettingTerm.D1;
                                break;
                            default:
                                term = ESettingTerm.DN;
                                nValue = DataRangeSetting.DataRange.NValue;
                                break;
                        }
                    }
                    break;
                case ETerm.Week:
                    term = ESettingTerm.Week;
                    break;
                case ETerm.Month:
                    term = ESettingTerm.Month;
                    break;
            }

            // EnableNValue is still recalculated during this pass, because RefreshByTermChange
            // sets it before checking the guard.
            isIniting = true;
            // N is set before the term, so by the time the term setter runs, CurrentNValue already
            // holds the value read from the model.
            CurrentNValue = nValue;
            CurrentTerm = term;
            isIniting = false;
        }

        private void RefreshByTermChange()
        {
            // Only the three N variants let the user type a count; every preset fixes the count
            // itself.
            EnableNValue = CurrentTerm == ESettingTerm.SN || CurrentTerm == ESettingTerm.MN || CurrentTerm == ESettingTerm.DN;
            if (isIniting)
            {
                return;
            }
            DataRangeSetting.DataRange.EnableNValue = EnableNValue;
            // nValue 1 covers M1, H1, D1, Week, Month and the default case; an unmatched term,
            // ESettingTerm.Tick included, is stored as Tick with NValue 1.
            var term = ETerm.Tick; int nValue = 1;
            switch (CurrentTerm)
            {
                case ESettingTerm.S10:
                    term = ETerm.Tick; nValue = 10;
                    break;
                case ESettingTerm.SN:
                    // The N variants copy the current N box value, so a count typed earlier
                    // carries over to the new term.
                    term = ETerm.Tick; nValue = CurrentNValue;
                    break;
                case ESettingTerm.M1:
                    term = ETerm.Minitus;
                    break;
                case ESettingTerm.M5:
                    term = ETerm.Minitus; nValue = 5;
                    break;
                case ESettingTerm.M15:
                    term = ETerm.Minitus; nValue = 15;
                    break;
                case ESettingTerm.M30:
                    term = ETerm.Minitus; nValue = 30;
                    break;
                case ESettingTerm.H1:
                    term = ETerm.Hour;
                    break;
                case ESettingTerm.H4:
                    term = ETerm.Hour; nValue = 4;
                    break;
                case ESettingTerm.MN:
                    term = ETerm.Minitus; nValue = CurrentNValue;
                    break;
                case ESettingTerm.D1:
                    term = ETerm.Day;
                    break;
                case ESettingTerm.DN:
                    term = ETerm.Day; nValue = CurrentNValue;
                    break;
                case ESettingTerm.Week:
                    term = ETerm.Week;
                    break;
                case ESettingTerm.Month:
                    term = ETerm.Month;
                    break;
                default:
                    break;
            }
            DataRangeSetting.DataRange.Term = term;
            DataRangeSetting.DataRange.NValue = nValue;
        }

        private void RefreshByNValueChange()
        {
            if (isIniting)
            {
                return;
            }
            // For example, typing 8 while MN is selected stores NValue 8 and leaves Term as
            // Minitus.
            DataRangeSetting.DataRange.NValue = CurrentNValue;
        }

        public IList<KeyValuePair<Enum, string>> Terms
        {
            // A new list is built on every read of this property.
            get { return NormalCommon.ToList(typeof(ESettingTerm)); }//项数变化时，需要与xaml上映射关系还原
        }
        #endregion
    }
    #endregion

    #region 分片范围设置
    /// <summary>
    /// MEF export with NonShared creation, like the term view model.
    /// </summary>
    [Export(typeof(GoodsRangeSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class GoodsRangeSettingViewModel : TBViewModel
    {
        [ImportingConstructor]
        public GoodsRangeSettingViewModel()
        {
            DataRangeSetting = new DataRangeSetting();
        }

        public void Init(DataRangeSetting model, bool bEnableDetailSetting = false)
        {
            DataRangeSetting = model;
            DetailSettingVisible = bEnableDetailSetting;
            // DetailSettingVisible must be assigned first, because the reset reads it to decide
            // whether to change RangeType.
            ResetDetailSettingWithVisible();
            // Fires after the model is assigned and any range-type change is done, so the handler
            // sees the final state.
            DataChangedAction?.Invoke();
        }
        /// <summary>
        /// Reapplies the visibility rule to the current model and then tells the listener that the
        /// radio choice may have changed.
        /// </summary>
        public void RefreshUI()
        {
            ResetDetailSettingWithVisible();
            if (RadioChangedAction != null)
            {
                RadioChangedAction();
            }
        }
        public Action DataChangedAction { get; set; }//数据变更事件
        public Action RadioChangedAction { get; set; }//单选框变更事件

        #region 属性
        public DataRangeSetting DataRangeSetting
        {
            get { return GetProperty(() => DataRangeSetting); }
            set { SetProperty(() => DataRangeSetting, value); }
        }

        public bool DetailSettingVisible
        {
            get { return GetProperty(() => DetailSettingVisible); }
            set { SetProperty(() => DetailSettingVisible, value); }
        }
        #endregion
        public IList<KeyValuePair<Enum, string>> RangeUnits
        {
            get { return NormalCommon.ToList(typeof(ERangeUnit)); }//项数变化时，需要与xaml上映射关系还原
        }

        /// <summary>
        /// When detail setting is hidden, BEGINEND is replaced with SAMPLESIZE and every other
        /// range type is kept; when it is shown, nothing changes.
        /// </summary>
        private void ResetDetailSettingWithVisible()
        {
            if (DetailSettingVisible)
            {
                return;
            }
            if (DataRangeSetting.RangeType == NativeDataRangeType.BEGINEND)
            {
                DataRangeSetting.RangeType = NativeDataRangeType.SAMPLESIZE;
            }
        }
    }
    #endregion

    #region IDataRangeSetting
    [System.ComponentModel.Composition.Export(typeof(GoodsDataRangeSettingViewModel))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class GoodsDataRangeSettingViewModel : TBViewModel
    {
        [System.ComponentModel.Composition.ImportingConstructor]
        public GoodsDataRangeSettingViewModel()
        {
            // The children start with their own default models, which are separate from this one
            // until Init passes the shared model to them.
            this.GoodsTermSettingViewModel = new GoodsTermSettingViewModel();
            this.GoodsRangeSettingViewModel = new GoodsRangeSettingViewModel();
            DataRangeSetting = new DataRangeSetting();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="bEnableDetailSetting">是否允许进行详细设置</param>
        public void Init(DataRangeSetting model, bool bEnableDetailSetting = false, bool enableTerm = false, bool enableRange = false, string headerTitle = "周期范围设置")
        {
            DataRangeSetting = model;
            // The term child loads first, so the range child's DataChangedAction, raised at the
            // end of Init, runs after the term values have been read.
            this.GoodsTermSettingViewModel.Init(model);
            EnableTerm = enableTerm;
            EnableRange = enableRange;
            HeaderTitle = headerTitle;
            EnableTerm = true;
            EnableRange = true;
            CheckTitleVisible = false;
            LableTitleVisible = true;
            // Receives the same model instance, so RangeType changes made here are visible through
            // DataRangeSetting.
            this.GoodsRangeSettingViewModel.Init(model, bEnableDetailSetting);
        }

        /// <summary>
        /// Both children re-read the shared model; neither call replaces it.
        /// </summary>
        public void RefreshUI()
        {
            this.GoodsTermSettingViewModel.RefreshUI();
            this.GoodsRangeSettingViewModel.RefreshUI();
        }

        #region 属性
        //子模型
        public GoodsTermSettingViewModel GoodsTermSettingViewModel { get; set; }
        public GoodsRangeSettingViewModel GoodsRangeSettingViewModel { get; set; }
        //数据
        public DataRangeSetting DataRangeSetting
        {
            get { return GetProperty(() => DataRangeSetting); }
            set { SetProperty(() => DataRangeSetting, value); }
        }
        //辅助属性
        public string HeaderTitle
        {
            get { return GetProperty(() => HeaderTitle); }
            set { SetProperty(() => HeaderTitle, value); }
        }

        public bool EnableTerm
        {
            get { return GetProperty(() => EnableTerm); }
            set { SetProperty(() => EnableTerm, value); }
        }

        public bool EnableRange
        {
            get { return GetProperty(() => EnableRange); }
            set { SetProperty(() => EnableRange, value); }
        }

        public bool CheckTitleVisible
        {
            get { return GetProperty(() => CheckTitleVisible); }
            set { SetProperty(() => CheckTitleVisible, value); }
        }

        public bool LableTitleVisible
        {
            get { return GetProperty(() => LableTitleVisible); }
            set { SetProperty(() => LableTitleVisible, value); }
        }
        #endregion
    }
    #endregion
}
