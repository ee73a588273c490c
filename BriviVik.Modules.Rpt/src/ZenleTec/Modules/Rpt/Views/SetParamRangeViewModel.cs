/*
 * Backs a dialog that edits how one optimization parameter is varied: either a single fixed
 * original value, or a sequence of arithmetic, geometric, Fibonacci, percent-based or custom-list
 * type. Init loads the parameter's stored sequence settings into bindable properties. Groups with
 * nothing stored keep the constructor defaults, and the arithmetic range can come from the
 * compiled strategy. The SequenceType setter switches which group of inputs is visible. The
 * percent-based inputs regenerate their Min, Max and Step through CreateProgressiveDiffStep, but
 * only after Init has finished loading. OK validates the active group, writes it back into the
 * parameter and exposes the outcome through bResultOK.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services;
using CyvaNix.Common;
using torsafen;
using BriviVik.Modules.Common;
using Microsoft.Practices.ServiceLocation;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// Exported to MEF with a NonShared policy, so each import gets a fresh instance with its own
    /// m_Parameter and result.
    /// </summary>
    [Export(typeof(SetParamRangeViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class SetParamRangeViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// The parameter being edited. Init sets it, and OK writes to it. Restore and
        /// RestoreProgressiveDiffBaseValue read from it. The commands dereference it, so Init must
        /// run first.
        /// </summary>
        private COptimizeParameter m_Parameter;
        /// <summary>
        /// Outcome exposed by bResultOK. It is true only after OK passes validation and writes
        /// back, and false after Cancel.
        /// </summary>
        private bool m_bResultOK;
        /// <summary>
        /// Guard for CreateProgressiveDiffStep. While false, the progressive setters fired by the
        /// constructor and by Init's loading do not regenerate Min, Max and Step, so stored values
        /// are not overwritten mid-load.
        /// </summary>
        private bool m_ArgsInited = false;

        /// <summary>
        /// Fills every input group with defaults so groups absent from the stored config still show
        /// usable values. The progressive defaults agree with generation: base 50 at rate 50 gives
        /// bounds 25 and 75.
        /// </summary>
        public SetParamRangeViewModel()
        {
            this.FixedTitle = "优化参数设置";

            RestoreProgressiveDiffBaseValueCommand = new DelegateCommand(RestoreProgressiveDiffBaseValue_Executed);
            CreateProgressiveDiffStepCommand = new DelegateCommand(CreateProgressiveDiffStep_Executed);
            RestoreCommand = new DelegateCommand(Restore_Executed);
            OKCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);

            SequenceTypeList = NativeEnumCommon.NativeEnumToList(typeof(NativeSequenceType), EDesciptionType.Name);
            SequenceType = NativeSequenceType.ARITHMETIC_PROGRESSION;

            Min = 10;
            Max = 100;
            Step = 1;

            GEOMETRICBeginSeq = 1;
            GEOMETRICEndSeq = 10;
            GEOMETRICFirst = 1;
            GEOMETRICRate = 2;

            FIBONACCIBeginSeq = 2;
            FIBONACCIEndSeq = 10;
            FIBONACCIRate = 1;

            ProgressiveDiffBaseValue = 50;
            ProgressiveDiffRate = 50;
            ProgressiveDiffSample = 10;
            ProgressiveDiffDigit = 2;
            ProgressiveDiffMin = 25;
            ProgressiveDiffMax = 75;
            ProgressiveDiffStep = 5;
        }

        /// <summary>
        /// Loads param into the inputs. strategyCode names the strategy whose compiled defaults are
        /// used when no arithmetic range was stored. Each case reads only when the stored list is
        /// long enough; otherwise the constructor defaults stay for that group.
        /// </summary>
        public void Init(COptimizeParameter param,string strategyCode)
        {
            m_Parameter = param;

            // Setting this false also sets EnableRange true through its setter, so the range
            // inputs start enabled.
            this.EnableOrignal = false;
            // The base value starts at the original value. Because m_ArgsInited is still false,
            // this setter does not regenerate the progressive range yet.
            this.ProgressiveDiffBaseValue = this.Orignal = m_Parameter.Orignal;

            this.SequenceType = param.NumericArgConfig.SequenceType;

            // Only the arithmetic branch sets this. Every other type, and an arithmetic list
            // shorter than three values, falls through to the strategy defaults below.
            bool bSetRange = false;

            switch (this.SequenceType)
            {
                case NativeSequenceType.ARITHMETIC_PROGRESSION:
                    if (param.NumericArgConfig.SequenceConfigValues.Count >= 3)
                    {
                        this.Min = param.NumericArgConfig.SequenceConfigValues[0];
                        this.Max = param.NumericArgConfig.SequenceConfigValues[1];
                        this.Step = param.NumericArgConfig.SequenceConfigValues[2];
                        bSetRange = true;
                    }
                    break;

                case NativeSequenceType.GEOMETRIC_PROGRESSION:
                    if (param.NumericArgConfig.SequenceConfigValues.Count >= 2)
                    {
                        this.GEOMETRICFirst = param.NumericArgConfig.SequenceConfigValues[0];
                        this.GEOMETRICRate = param.NumericArgConfig.SequenceConfigValues[1];
                        this.GEOMETRICBeginSeq = param.NumericArgConfig.BeginSeq;
                        this.GEOMETRICEndSeq = param.NumericArgConfig.EndSeq;
                    }
                    break;

                case NativeSequenceType.FIBONACCI_SEQUENCE:
                    if (param.NumericArgConfig.SequenceConfigValues.Count >= 1)
                    {
                        this.FIBONACCIRate = param.NumericArgConfig.SequenceConfigValues[0];
                        this.FIBONACCIBeginSeq = param.NumericArgConfig.BeginSeq;
                        this.FIBONACCIEndSeq = param.NumericArgConfig.EndSeq;
                    }
                    break;

                case NativeSequenceType.PERCENT_PROGRESSION: 
                    // The seven stored values are in the order OK writes them: base, rate, sample
                    // count, digits, min, max, step.
                    if (param.NumericArgConfig.SequenceConfigValues.Count >= 7)
                    {
                        this.ProgressiveDiffBaseValue = param.NumericArgConfig.SequenceConfigValues[0];
                        // Convert.ToInt64 rounds a double to the nearest whole number, with halves
                        // going to the even one, so a stored 2.5 becomes 2.
                        this.ProgressiveDiffRate = Convert.ToInt64(param.NumericArgConfig.SequenceConfigValues[1]);
                        this.ProgressiveDiffSample = Convert.ToInt64(param.NumericArgConfig.SequenceConfigValues[2]);
                        this.ProgressiveDiffDigit = Convert.ToInt64(param.NumericArgConfig.SequenceConfigValues[3]);
                        this.ProgressiveDiffMin = param.NumericArgConfig.SequenceConfigValues[4];
                        this.ProgressiveDiffMax = param.NumericArgConfig.SequenceConfigValues[5];
                        this.ProgressiveDiffStep = param.NumericArgConfig.SequenceConfigValues[6];
                    }
                    break;

                default:
                    // Any type other than the four named ones shows its values joined with comma
                    // and space. OK's parser accepts this form back, e.g. 1, 2.5, 4.
                    this.StrArrayNums = string.Join(", ", param.NumericArgConfig.SequenceConfigValues);
                    break;
            }
          
            // From here on, changes to the progressive inputs regenerate their range.
            m_ArgsInited = true;
            
            // For types other than the percent one, the progressive range is generated from the
            // base value set above; the percent type keeps its stored min, max and step. Any
            // message returned here is discarded.
            if(SequenceType!=NativeSequenceType.PERCENT_PROGRESSION)
                CreateProgressiveDiffStep();

            //策略对象里的参数优化范围取默认值
            if (!bSetRange && !string.IsNullOrEmpty(strategyCode))
            {
                // Fetches the strategy by code. Its parameter optimize list is consulted only when
                // the strategy and its native object exist and it reports being compiled.
                CFuncModel strategy = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy(strategyCode, true, "");
                if (strategy!=null &&
                    strategy.NativeStrategy != null &&
                    strategy.IsCompile)
                {
                    // Matches by name with string.Compare equal to 0. The first match wins, and no
                    // match leaves the current Min, Max and Step.
                    NativeStrategyParamOptimize npo = strategy.NativeStrategy.GetStrategyParamOptimize().FirstOrDefault(c => string.Compare(c.param.strName, param.Name) == 0);

                    if (npo != null)
                    {
                        // These overwrite the arithmetic inputs regardless of the active
                        // SequenceType.
                        Min = npo.dMin;
                        Max = npo.dMax;
                        Step = npo.dStep;
                    }
                }
            }
        }

        public DelegateCommand RestoreProgressiveDiffBaseValueCommand { get; set; }
        public DelegateCommand CreateProgressiveDiffStepCommand { get; set; }
        public DelegateCommand RestoreCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        /// <summary>
        /// Either stores the fixed original value, or validates the visible group and replaces the
        /// parameter's sequence config. Every failed check shows a warning and returns before
        /// m_bResultOK is set, so the result stays as it was.
        /// </summary>
        private void OK_Executed()
        {
            if (EnableOrignal)
            {
                m_Parameter.EnabledOrignal = this.EnableOrignal;
                m_Parameter.Orignal = this.Orignal;
                // StrValue is rebuilt from the newly set original through GetOrignalString.
                m_Parameter.StrValue = m_Parameter.GetOrignalString();
            }
            else
            {
                switch (this.SequenceType)
                {
                    case NativeSequenceType.ARITHMETIC_PROGRESSION:
                        // Rejects any step below 0.000001, which includes zero and negatives.
                        if (Step<0.000001)
                        {
                            MessageBoxService.ShowMessage("等差数列：步长必须大于等于0.000001, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                            return;
                        }
                        // Min+Step may exceed Max only within the 0.000001 tolerance given to
                        // IsZero. Example: Min 10, Max 10, Step 1 gives 1 and is rejected; Max 11
                        // gives 0 and passes.
                        if (!NormalCommon.IsZero(Min+Step - Max, 0.000001))
                        {
                            if(Min+Step - Max>0)
                            {
                                MessageBoxService.ShowMessage("等差数列：最小值加步长必须小于等于最大值, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                                return;
                            }
                        }
                        // Stored in the order Init reads back: min, max, step, with the step
                        // passed through GetDoubleRound at 6 digits.
                        m_Parameter.NumericArgConfig.SequenceConfigValues = new List<double>() { Min, Max, NormalCommon.GetDoubleRound(Step, 6) };
                        break;

                    case NativeSequenceType.GEOMETRIC_PROGRESSION:
                        // The end index must be strictly greater than the begin index; equal
                        // indices are refused.
                        if (GEOMETRICBeginSeq >= GEOMETRICEndSeq)
                        {
                            MessageBoxService.ShowMessage("等比数列：截至项序号需大于起始项序号, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                            return;
                        }
                        if (NormalCommon.IsZero(this.GEOMETRICFirst, 0.000001))
                        {
                            MessageBoxService.ShowMessage("等比数列：首项不能为0, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                            return;
                        }
                        // The second test catches both 1 and -1 by checking whether the absolute
                        // rate minus 1 is near zero.
                        if (NormalCommon.IsZero(this.GEOMETRICRate, 0.000001) ||
                            NormalCommon.IsZero((Math.Abs(this.GEOMETRICRate) - 1), 0.000001))
                        {
                            MessageBoxService.ShowMessage("等比数列：比率不能为0、1、-1, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                            return;
                        }
                        m_Parameter.NumericArgConfig.SequenceConfigValues = new List<double>()
                        {
                            this.GEOMETRICFirst,this.GEOMETRICRate
                        };
                        m_Parameter.NumericArgConfig.BeginSeq = this.GEOMETRICBeginSeq;
                        m_Parameter.NumericArgConfig.EndSeq = this.GEOMETRICEndSeq;
                        break;

                    case NativeSequenceType.FIBONACCI_SEQUENCE:
                        // Same strict begin and end rule as the geometric case. Only the scale
                        // factor goes into the value list.
                        if (FIBONACCIBeginSeq >= FIBONACCIEndSeq)
                        {
                            MessageBoxService.ShowMessage("斐波那契数列：截至项序号需大于起始项序号, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                            return;
                        }
                        if (NormalCommon.IsZero(this.FIBONACCIRate, 0.000001))
                        {
                            MessageBoxService.ShowMessage("斐波那契数列：比例因子不能为0, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                            return;
                        }
                        m_Parameter.NumericArgConfig.SequenceConfigValues = new List<double>()
                        {
                            this.FIBONACCIRate
                        };
                        m_Parameter.NumericArgConfig.BeginSeq = this.FIBONACCIBeginSeq;
                        m_Parameter.NumericArgConfig.EndSeq = this.FIBONACCIEndSeq;
                        break;

                    case NativeSequenceType.PERCENT_PROGRESSION:
                        // Same step and min-plus-step checks as the arithmetic case, applied to
                        // the progressive min, max and step.
                        if (ProgressiveDiffStep < 0.000001)
                        {
                            MessageBoxService.ShowMessage("递进等差数列：步长必须大于等于0.000001, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                            return;
                        }
                        if (!NormalCommon.IsZero(ProgressiveDiffMin + ProgressiveDiffStep - ProgressiveDiffMax, 0.000001))
                        {
                            if (ProgressiveDiffMin + ProgressiveDiffStep - ProgressiveDiffMax > 0)
                            {
                                MessageBoxService.ShowMessage("递进等差数列：最小值加步长必须小于等于最大值, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                                return;
                            }
                        }
                        // The order must match Init's PERCENT_PROGRESSION reader: base, rate,
                        // sample, digits, min, max, step. Rate, sample and digits are whole
                        // numbers widened to double.
                        m_Parameter.NumericArgConfig.SequenceConfigValues = new List<double>() {
                            ProgressiveDiffBaseValue,ProgressiveDiffRate,ProgressiveDiffSample,ProgressiveDiffDigit,ProgressiveDiffMin,ProgressiveDiffMax,
                            NormalCommon.GetDoubleRound(ProgressiveDiffStep, 6)
                        };
                        break;


                    default:
                        if (string.IsNullOrEmpty(StrArrayNums))
                        {
                            MessageBoxService.ShowMessage("自定义数组：数组内容为空, 请重新设置，以英文下逗号分隔", "提示", MessageButton.OK, MessageIcon.Warning);
                            return;
                        }

                        // Drops spaces, turns CRLF line breaks into commas, and splits on both the
                        // ASCII comma and the full-width comma. Example: 1, 2，3 becomes the pieces
                        // 1, 2 and 3.
                        string[] arrNums = StrArrayNums.Trim().Replace(" ","").Replace("\r\n", ",").Split(new char[] { ',', '，' });
                        List<double> listNums = new List<double>();

                        double dNum = 0;
                        foreach (string strNum in arrNums)
                        {
                            // Empty pieces from doubled or trailing separators are skipped, so
                            // 1,,2, yields 1 and 2.
                            if (string.IsNullOrEmpty(strNum)) continue;

                            // double.TryParse here uses the current culture's number format. The
                            // first bad piece aborts the whole save.
                            if (!double.TryParse(strNum, out dNum))
                            {
                                MessageBoxService.ShowMessage(string.Format("自定义数组：{0}不是有效数字, 请重新设置",strNum), "提示", MessageButton.OK, MessageIcon.Warning);
                                return;
                            }
                            // Each value's magnitude is capped at 1e9, so 1000000000 passes and
                            // 1000000001 fails.
                            if (Math.Abs(dNum) > 1000000000)
                            {
                                MessageBoxService.ShowMessage(string.Format("自定义数组：{0}绝对值不能超过10亿, 请重新设置", strNum), "提示", MessageButton.OK, MessageIcon.Warning);
                                return;
                            }

                            listNums.Add(dNum);
                        }

                        // Reached when the text held only separators, e.g. a lone comma.
                        if (listNums.Count < 1)
                        {
                            MessageBoxService.ShowMessage("自定义数组：未解析到有效数字, 请重新设置", "提示", MessageButton.OK, MessageIcon.Warning);
                            return;
                        }

                        m_Parameter.NumericArgConfig.SequenceConfigValues = listNums;
                        break;
                }

             
                // Each case writes its values only after all its checks pass, and the type is
                // written after that. A rejected edit therefore changes neither the stored type
                // nor the stored values.
                this.m_Parameter.NumericArgConfig.SequenceType = this.SequenceType;

                this.m_Parameter.EnabledStep = true;
                // StrValue is built from the view model's Orignal and the parameter's DataType,
                // even though a range is in use.
                this.m_Parameter.StrValue = COptimizeParameter.GetNumricString(this.Orignal,m_Parameter.DataType);
            }

            // Runs on both branches, so the parameter's description is refreshed for whichever
            // mode was saved.
            m_Parameter.RefreshNumericArgConfigDesc();

            m_bResultOK = true;
        }

        /// <summary>
        /// Only records the negative result; no parameter field is touched.
        /// </summary>
        private void Cancel_Executed()
        {
            m_bResultOK = false;
        }
		/// <summary>
		/// Runs ClientHelper.RestoreParamOptimizeSetting on a new COptimizeParameter built from
		/// m_Parameter. Only if that returns true are the result's mode, type, original value and
		/// first three values shown in the inputs.
		/// </summary>
		private void Restore_Executed()
		{
            COptimizeParameter param = new COptimizeParameter(m_Parameter);
            List<COptimizeParameter> list = new List<COptimizeParameter>();
            list.Add(param);
            if (!BriviVik.Modules.Common.ClientHelper.RestoreParamOptimizeSetting(list, true)) return;

            this.EnableOrignal = param.EnabledOrignal;
            // The type is assigned only when it differs, which avoids re-raising the five
            // visibility notifications.
            if (SequenceType != param.NumericArgConfig.SequenceType)
            {
                SequenceType = param.NumericArgConfig.SequenceType;
            }
            this.Orignal = param.Orignal;
            // The first three restored values fill the arithmetic Min, Max and Step, whatever the
            // restored type is.
            this.Min = param.NumericArgConfig.SequenceConfigValues[0];
            this.Max = param.NumericArgConfig.SequenceConfigValues[1];
            this.Step = param.NumericArgConfig.SequenceConfigValues[2];
		}

        /// <summary>
        /// Resets the base to the parameter's stored original. The setter then regenerates the
        /// progressive range.
        /// </summary>
        private void RestoreProgressiveDiffBaseValue_Executed()
        {
            this.ProgressiveDiffBaseValue = m_Parameter.Orignal;
        }

        /// <summary>
        /// Button handler for regeneration. Unlike the property setters, it shows any message that
        /// is returned.
        /// </summary>
        private void CreateProgressiveDiffStep_Executed()
        {
            string strMsg = this.CreateProgressiveDiffStep();
            if (!string.IsNullOrEmpty(strMsg))
            {
                MessageBoxService.ShowMessage(strMsg, "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
        }

        /// <summary>
        /// Derives the progressive min, max and step from base, rate, sample count and digits. It
        /// writes them only when every check passes; otherwise it returns a message and leaves them
        /// unchanged. Example: base 50, rate 50, sample 10, digits 2 give amplitude 25, bounds 25
        /// and 75, and a raw step of 50/9, about 5.556, stored as 5.56.
        /// </summary>
        private string CreateProgressiveDiffStep()
        {
            // Returns empty without computing until Init has finished loading.
            if (!m_ArgsInited)
                return string.Empty;

            int nDigit = Convert.ToInt32(ProgressiveDiffDigit);

            // Rate is a percentage of the base value, so a base of 50 at rate 50 gives 25 on each
            // side.
            double dDeltaAmplitude = this.ProgressiveDiffBaseValue * this.ProgressiveDiffRate / 100.0;

            double dMin = NormalCommon.GetDoubleRound(this.ProgressiveDiffBaseValue - dDeltaAmplitude, nDigit);

            // Both bounds must lie within DefineHelper's TacParameterMin and TacParameterMax.
            if (dMin > DefineHelper.Instance.TacParameterMax ||
                dMin < DefineHelper.Instance.TacParameterMin)
                return "最大值或最小值超限，请重新设置后生成！";
            

            double dMax = NormalCommon.GetDoubleRound(this.ProgressiveDiffBaseValue + dDeltaAmplitude, nDigit);

            if (dMax > DefineHelper.Instance.TacParameterMax ||
                dMax < DefineHelper.Instance.TacParameterMin)
                return "最大值或最小值超限，请重新设置后生成！";
           
            // If the base value is negative, Min comes out above Max, so the two are swapped to
            // keep dBottom as the lower bound and dTop as the upper.
            double dTop = Math.Max(dMin, dMax);
            double dBottom = Math.Min(dMin, dMax);

            // Sample count is the number of points across the range, so there are sample-1 gaps
            // between bottom and top.
            double dStep = (dTop - dBottom) / (ProgressiveDiffSample - 1);
            if (dStep > 100000000)
                return "步长不能超出1亿，请重新设置后生成！";

            // The smallest step expressible at nDigit decimals: 2 digits gives 0.01.
            double d = Math.Pow(0.1, nDigit);

            // A step below that unit is raised to it, e.g. 0.004 at 2 digits becomes 0.01.
            // Otherwise it is rounded to nDigit places.
            if (dStep < d)
            {
                dStep = d;
            }
            else
            {
                dStep = NormalCommon.GetDoubleRound(dStep, nDigit);
            }

            // If one step already overshoots the top, fewer than two values would be tried, so
            // generation is refused. Base 0 makes bottom and top both 0 and is refused this way.
            if (dBottom + dStep > dTop)
            {
                return "生成的配置优化次数不够2条，请重新设置后生成！";
            }

            this.ProgressiveDiffMin = dBottom;
            this.ProgressiveDiffMax = dTop;
            this.ProgressiveDiffStep = dStep;

            return string.Empty;
        }

        /// <summary>
        /// True only after a successful OK. Cancel sets it false, and a failed OK leaves it as it
        /// was.
        /// </summary>
        public bool bResultOK
        {
            get
            {
                return m_bResultOK;
            }
        }

        /// <summary>
        /// Chooses the fixed original value over a range. The setter updates EnableRange first,
        /// keeping it the inverse of this value.
        /// </summary>
        public bool EnableOrignal
        {
            get { return GetProperty(() => EnableOrignal); }
            set 
            {
                EnableRange = !value;
                SetProperty(() => EnableOrignal, value); 
            }
        }

        public bool EnableRange
        {
            get { return GetProperty(() => EnableRange); }
            set
            {
                SetProperty(() => EnableRange, value);
            }
        }

        public double Orignal
        {
            get { return GetProperty(() => Orignal); }
            set { SetProperty(() => Orignal, value); }
        }

        public IList<KeyValuePair<Enum, string>> SequenceTypeList { get; set; }

        /// <summary>
        /// Changing the type raises change notifications for all five visibility flags, since each
        /// is computed from this value.
        /// </summary>
        public NativeSequenceType SequenceType
        {
            get { return GetProperty(() => SequenceType); }
            set 
            { 
                SetProperty(() => SequenceType, value);
                RaisePropertyChanged("ARITHMETICVisibility");
                RaisePropertyChanged("GEOMETRICVisibility");
                RaisePropertyChanged("FIBONACCIVisibility");
                RaisePropertyChanged("CUSTOMVisibility");
                RaisePropertyChanged("ProgressiveDiffVisibility");
            }
        }

        /// <summary>
        /// Each visibility flag is true for exactly one sequence type, so at most one input group
        /// shows at a time.
        /// </summary>
        public bool ARITHMETICVisibility
        {
            get
            {
                if (this.SequenceType != NativeSequenceType.ARITHMETIC_PROGRESSION)
                    return false;
                return true;
            }
        }

        public bool GEOMETRICVisibility
        {
            get 
            {
                if (this.SequenceType != NativeSequenceType.GEOMETRIC_PROGRESSION)
                    return false;
                return true;
            }
        }

        public bool FIBONACCIVisibility
        {
            get 
            {
                if (this.SequenceType != NativeSequenceType.FIBONACCI_SEQUENCE)
                    return false;
                return true;
            }
        }

        public bool CUSTOMVisibility
        {
            get 
            {
                // Only CUSTOM_SEQUENCE shows the list input, while Init and OK treat every type
                // outside the four named ones as a custom list.
                if (this.SequenceType != NativeSequenceType.CUSTOM_SEQUENCE)
                    return false;
                return true;
            }
        }

        public bool ProgressiveDiffVisibility
        {
            get 
            {
                if (this.SequenceType != NativeSequenceType.PERCENT_PROGRESSION)
                    return false;
                return true;
            }
        }

        public double Min
        {
            get { return GetProperty(() => Min); }
            set { SetProperty(() => Min, value); }
        }

        public double Max
        {
            get { return GetProperty(() => Max); }
            set { SetProperty(() => Max, value); }
        }

        public double Step
        {
            get { return GetProperty(() => Step); }
            set { SetProperty(() => Step, value); }
        }

        public System.UInt64 GEOMETRICBeginSeq
        {
            get { return GetProperty(() => GEOMETRICBeginSeq); }
            set { SetProperty(() => GEOMETRICBeginSeq, value); }
        }

        public System.UInt64 GEOMETRICEndSeq
        {
            get { return GetProperty(() => GEOMETRICEndSeq); }
            set { SetProperty(() => GEOMETRICEndSeq, value); }
        }

        public double GEOMETRICFirst
        {
            get { return GetProperty(() => GEOMETRICFirst); }
            set { SetProperty(() => GEOMETRICFirst, value); }
        }

        public double GEOMETRICRate
        {
            get { return GetProperty(() => GEOMETRICRate); }
            set { SetProperty(() => GEOMETRICRate, value); }
        }

        public System.UInt64 FIBONACCIBeginSeq
        {
            get { return GetProperty(() => FIBONACCIBeginSeq); }
            set { SetProperty(() => FIBONACCIBeginSeq, value); }
        }

        public System.UInt64 FIBONACCIEndSeq
        {
            get { return GetProperty(() => FIBONACCIEndSeq); }
            set { SetProperty(() => FIBONACCIEndSeq, value); }
        }

        public double FIBONACCIRate
        {
            get { return GetProperty(() => FIBONACCIRate); }
            set { SetProperty(() => FIBONACCIRate, value); }
        }
        /// <summary>
        /// Base, rate, sample count and digits each regenerate the progressive range when set. The
        /// returned message is dropped, so invalid inputs silently keep the previous min, max and
        /// step.
        /// </summary>
        public double ProgressiveDiffBaseValue
        {
            get { return GetProperty(() => ProgressiveDiffBaseValue); }
            set
            {
                SetProperty(() => ProgressiveDiffBaseValue, value);
                CreateProgressiveDiffStep();
            }
        }

        /// <summary>
        /// Percent of the base value, used as the half-width of the range.
        /// </summary>
        public long ProgressiveDiffRate
        {
            get { return GetProperty(() => ProgressiveDiffRate); }
            set
            {
                SetProperty(() => ProgressiveDiffRate, value);
                CreateProgressiveDiffStep();
            }
        }

        /// <summary>
        /// Number of points across the range. The step divides the width by this value minus one.
        /// </summary>
        public long ProgressiveDiffSample
        {
            get { return GetProperty(() => ProgressiveDiffSample); }
            set
            {
                SetProperty(() => ProgressiveDiffSample, value);
                CreateProgressiveDiffStep();
            }
        }

        /// <summary>
        /// Decimal places for rounding the bounds and step. It also sets the minimum step to 10 to
        /// the power of minus this value.
        /// </summary>
        public long ProgressiveDiffDigit
        {
            get { return GetProperty(() => ProgressiveDiffDigit); }
            set
            {
                SetProperty(() => ProgressiveDiffDigit, value);
                CreateProgressiveDiffStep();
            }
        }

        /// <summary>
        /// Min, max and step do not regenerate in their own setters. Hand edits therefore stick
        /// until one of the four generating inputs changes.
        /// </summary>
        public double ProgressiveDiffMin
        {
            get { return GetProperty(() => ProgressiveDiffMin); }
            set
            {
                SetProperty(() => ProgressiveDiffMin, value);
            }
        }

        public double ProgressiveDiffMax
        {
            get { return GetProperty(() => ProgressiveDiffMax); }
            set
            {
                SetProperty(() => ProgressiveDiffMax, value);
            }
        }

        public double ProgressiveDiffStep
        {
            get { return GetProperty(() => ProgressiveDiffStep); }
            set 
            {
                SetProperty(() => ProgressiveDiffStep, value);
            }
        }

        /// <summary>
        /// Free text for the custom list, parsed by OK. Init fills it for types outside the four
        /// named ones.
        /// </summary>
        public string StrArrayNums
        {
            get { return GetProperty(() => StrArrayNums); }
            set { SetProperty(() => StrArrayNums, value); }
        }


        /// <summary>
        /// Set once in the constructor and also served as the document Title.
        /// </summary>
        public string FixedTitle
        {
            get;
            private set;
        }

        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves e unchanged, so closing is never cancelled here.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {

        }

        public void OnDestroy()
        {

        }

        public object Title
        {
            get
            {
                return this.FixedTitle;
            }
        }
    }
}
