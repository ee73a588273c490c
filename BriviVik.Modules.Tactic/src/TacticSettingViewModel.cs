namespace ZenleTec.Modules.Tactic.Views
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using ZenleTec.Modules.Entities.Tactic;
    using ZenleTec.Services.Tactic;
    using CyvaNix.Common;
    using LanroVik;
    using torsafen;
    using System;

    /// <summary>
    /// 公式参数设置窗口模型
    /// </summary>
    [Export(typeof(TacticSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TacticSettingViewModel : TBViewModel
    {
        /// <summary>
        /// The m_src func model.
        /// </summary>
        private CFuncModel m_srcFuncModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="TacticSettingViewModel"/> class.
        /// </summary>
        public TacticSettingViewModel() : base()
        {
            // Every section starts out with no flags set, so CopyToTactic writes nothing back
            // until a caller turns on the sections it wants saved.
            this.EnableSetting = new TacticEnableSetting();

            this.Parameters = new ObservableCollection<CTacticsParameter>();
            this.Lines = new ObservableCollection<CTacticsLineType>();
            this.Symbles = new ObservableCollection<CTacticsSymbleSetting>();

            // The option lists are built once per instance; with NonShared creation each dialog
            // gets its own copy.
            this.LineTypeList = NormalCommon.ToList(typeof(ETacticsLineType));
            this.LineWidthList = ImageConstInfos.GetLineWidthList();
            this.LineStyleList = ImageConstInfos.GetLineStyleList();
            this.SignalList = ImageConstInfos.GetSignalList();
            this.PriceList = ImageConstInfos.GetPriceList();
            this.SignalFlagList = ImageConstInfos.GetSignalFlagList();
        }

        /// <summary>
        /// Gets or sets the line type list.
        /// </summary>
        /// <value>
        /// The line type list.
        /// </value>
        public IList<KeyValuePair<Enum, string>> LineTypeList { get; private set; }

        /// <summary>
        /// Gets or sets the line width list.
        /// </summary>
        /// <value>
        /// The line width list.
        /// </value>
        public List<CTBImageInfo> LineWidthList { get; private set; }

        /// <summary>
        /// Gets or sets the line style list.
        /// </summary>
        /// <value>
        /// The line style list.
        /// </value>
        public List<CTBImageInfo> LineStyleList { get; private set; }

        /// <summary>
        /// Gets or sets the signal list.
        /// </summary>
        /// <value>
        /// The signal list.
        /// </value>
        public IList<CTBImageInfo> SignalList { get; private set; }

        /// <summary>
        /// Gets or sets the price list.
        /// </summary>
        /// <value>
        /// The price list.
        /// </value>
        public IList<CTBImageInfo> PriceList { get; private set; }

        /// <summary>
        /// Gets or sets the signal flag list.
        /// </summary>
        /// <value>
        /// The signal flag list.
        /// </value>
        public IList<KeyValuePair<ETacticsSignalFlag, string>> SignalFlagList { get; private set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public ObservableCollection<CTacticsParameter> Parameters { get; private set; }

        /// <summary>
        /// Gets or sets the lines.
        /// </summary>
        /// <value>
        /// The lines.
        /// </value>
        public ObservableCollection<CTacticsLineType> Lines { get; private set; }

        /// <summary>
        /// Gets or sets the symbles.
        /// </summary>
        /// <value>
        /// The symbles.
        /// </value>
        public ObservableCollection<CTacticsSymbleSetting> Symbles { get; private set; }

        /// <summary>
        /// Gets or sets the deal.
        /// </summary>
        /// <value>
        /// The deal.
        /// </value>
        public CTacticsDeal Deal
        {
            get { return this.GetProperty(() => Deal); }
            set { this.SetProperty(() => Deal, value); }
        }

        /// <summary>
        /// Gets or sets the enable setting.
        /// </summary>
        /// <value>
        /// The enable setting.
        /// </value>
        public TacticEnableSetting EnableSetting { get; set; }

        public string TacticCode { get; set; }

        /// <summary>
        /// Inits the specified tactics.
        /// </summary>
        /// <param name="tactics">The tactics.</param>
        public void Init(CFuncModel tactics)
        {
            // The source model is kept so that CopyToTactic with no argument writes back to the
            // same formula that was loaded here.
            m_srcFuncModel = tactics;
            TacticCode = tactics.Code;
            // Each collection is cleared before refilling, so calling Init again on the same
            // instance replaces the rows instead of appending to them.
            this.Parameters.Clear();
            foreach (NativeStrategyParam item in tactics.NativeStrategy.GetStrategyParam())
            {
                this.Parameters.Add(new CTacticsParameter(item));
            }

            this.Lines.Clear();
            foreach (NativePlotSetting item in tactics.NativeStrategy.GetPlotInfo())
            {
                this.Lines.Add(new CTacticsLineType(item));
            }

            this.Symbles.Clear();
            foreach (NativeSignalSetting item in tactics.NativeStrategy.GetSignalSettingInfo())
            {
                this.Symbles.Add(new CTacticsSymbleSetting(item));
            }

            // Deal is a notifying property, so replacing it here refreshes bindings; the three
            // collections are refilled in place instead.
            this.Deal = new CTacticsDeal(tactics.NativeStrategy.GetTradeLineSettingInfo());
        }

        /// <summary>
        /// Copies to tactic.
        /// </summary>
        /// <param name="tactics">The tactics.</param>
        public void CopyToTactic(CFuncModel tactics = null)
        {
            // When called without an argument this falls back to the model from Init; calling it
            // before Init leaves tactics null and the first enabled section throws.
            if (tactics == null)
            {
                tactics = m_srcFuncModel;
            }

            // Each section is written only when its flag is set, so unchecked sections keep their
            // current values in the engine.
            if (this.EnableSetting.EnableParam)
            {
                List<NativeStrategyParam> list = new List<NativeStrategyParam>();
                foreach (CTacticsParameter item in this.Parameters)
                {
                    list.Add(item.ConvertToDPR());
                }

                // The service is updated through the strategy key first, then the native strategy
                // object gets the same list, so both hold identical values.
                TacticService.Instance.UpdateFormulaParameters(tactics.NativeStrategyKey, list);
                tactics.NativeStrategy.UpdateParam(list.ToArray());
            }

            if (this.EnableSetting.EnableLines)
            {
                List<NativePlotSetting> list = new List<NativePlotSetting>();
                foreach (CTacticsLineType item in this.Lines)
                {
                    list.Add(item.ConvertToDPR());
                }

                TacticService.Instance.UpdatePlotSetting(tactics.NativeStrategyKey, list);
                tactics.NativeStrategy.UpdatePlotInfo(list.ToArray());
            }

            if (this.EnableSetting.EnableSymbles)
            {
                List<NativeSignalSetting> list = new List<NativeSignalSetting>();
                foreach (CTacticsSymbleSetting item in this.Symbles)
                {
                    list.Add(item.ConvertToDPR());
                }

                TacticService.Instance.UpdateSignalSetting(tactics.NativeStrategyKey, list);
                tactics.NativeStrategy.UpdateSignalSettingInfo(list.ToArray());
            }

            if (this.EnableSetting.EnableDeal)
            {
                // ConvertToDPR is called once for the service and again for the native strategy,
                // so each receives its own converted value.
                TacticService.Instance.UpdateTradeLineSetting(tactics.NativeStrategyKey, this.Deal.ConvertToDPR());
                tactics.NativeStrategy.UpdateTradeLineSettingInfo(this.Deal.ConvertToDPR());
            }
        }
    }
}
