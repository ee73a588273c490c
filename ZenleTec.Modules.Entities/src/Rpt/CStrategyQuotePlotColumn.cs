/*
 * Holds three helpers for strategy quote plotting: a column layout, a finish counter and a quote
 * data carrier. In the column layout, a negative number, an alignment of none or a null IsHide
 * means "not set". CheckCopyRealData overlays only the set fields of one layout onto another, so
 * layered settings can be merged. CStrategyQuoteData bundles a payload with its type, config and
 * config version.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public class CStrategyQuotePlotColumn {
        public CStrategyQuotePlotColumn() {
            Reset();
        }

        /// <summary>
        /// Puts every field in its "not set" state.
        /// </summary>
        public void Reset() {
            Index = -1;
            FontSize = -1;
            Width = -1;
            Digit = -1;
            IsHide = null;
            Align = Rpt.EStrategyQuoteColAlign.none;
        }

        public bool IsRealData() {
            // True when any field is set. FontSize 0 counts as unset, but Index, Width and Digit
            // of 0 count as set, which matches the tests in CheckCopyRealData.
            return !((Index < 0) && (FontSize <= 0) && (Width < 0) && (Digit < 0) && (Align == Rpt.EStrategyQuoteColAlign.none) && (!IsHide.HasValue));
        }

        /// <summary>
        /// Example: this Width 80 and src Width -1 keep 80, while src Width 0 gives 0. For
        /// FontSize, only a value above 0 is copied.
        /// </summary>
        public void CheckCopyRealData(CStrategyQuotePlotColumn src) {
            if (src.Index >= 0) {
                Index = src.Index;
            }

            if (src.FontSize > 0) {
                FontSize = src.FontSize;
            }

            if (src.Width >= 0) {
                Width = src.Width;
            }

            if (src.Digit >= 0) {
                Digit = src.Digit;
            }

            if (src.Align != Rpt.EStrategyQuoteColAlign.none) {
                Align = src.Align;
            }

            if (src.IsHide.HasValue) {
                IsHide = src.IsHide;
            }
        }

        public int Index { get; set; }
        public int FontSize { get; set; }
        public int Width { get; set; }
        public int Digit { get; set; }
        public Rpt.EStrategyQuoteColAlign Align { get; set; }
        public bool? IsHide { get; set; }

        public bool IsVisible {
            get {
                // A null IsHide means the column is visible.
                if(IsHide.HasValue ) {
                    return !IsHide.Value;
                }

                return true;
            }
        }
    }

    public class CStrategyQuoteFinishedData {
        /// <summary>
        /// True only after FinishedOne has been called at least twice; each call logs the new
        /// count.
        /// </summary>
        public bool IsFinished() {
            return (m_finishedTimes > 1);
        }

        public void FinishedOne() {
            m_finishedTimes++;
            CyvaNix.Log.Logger.Debug(string.Format( "CStrategyQuoteFinishedData.FinishedTimes {0}", m_finishedTimes));
        }

        private int m_finishedTimes = 0;
    }

    public class CStrategyQuoteData {
        /// <summary>
        /// Builds a QuotePlot entry. DataVersion is read from config here, so config must not be
        /// null. SolutionID stays 0 and RefID and DtDatas stay null.
        /// </summary>
        public CStrategyQuoteData( CStrategyQuoteFinishedData data, QuantReadTapeConfig config ) {
            FinishedData = data;
            Config = config;
            DataVersion = config.DataVersion;
            QuoteType = Rpt.EStrategyQuoteType.QuotePlot;
        }

        /// <summary>
        /// Leaves Config null and DataVersion 0, and marks SolutionID as -1.
        /// </summary>
        public CStrategyQuoteData(Rpt.EStrategyQuoteType type, object dt) {
            QuoteType = type;
            DtDatas = dt;
            SolutionID = -1;
        }

        /// <summary>
        /// Runs the type/payload constructor first, so its SolutionID of -1 is then overwritten by
        /// sid.
        /// </summary>
        public CStrategyQuoteData(int sid, string refid, QuantReadTapeConfig config,Rpt.EStrategyQuoteType type, object dt) : this(type, dt) {
            SolutionID = sid;
            RefID = refid;
            Config = config;
            DataVersion = config.DataVersion;
        }

        public int SolutionID { get; set; }
        public QuantReadTapeConfig Config { get; private set; }
        public ulong DataVersion { get; private set; }
        public string RefID { get; private set; }
        public Rpt.EStrategyQuoteType QuoteType { get; private set; }
        public object DtDatas { get; set; }
        public bool Geted { get; set; }
        public CStrategyQuoteFinishedData FinishedData { get; private set; }
    }
}
