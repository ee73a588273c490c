/*
 * Represents one K-line series on a chart. It keeps the instrument code, period, layer, order and
 * drawing colours, and it forwards history updates, live updates, clearing and style changes to
 * the owning chart with itself as the key. It also holds an observable collection of bindable bar
 * rows, which it empties on ClearData and on Dispose. The nested row type copies a K-line record
 * into change-notifying properties and derives a DateTime from the timestamp.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using BriviVik.Modules.KChart.Interface;
using System.Drawing;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.TradeUnit;
using System;
using ZenleTec.Modules.Entities.KChart;


namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// K线图形
    /// </summary>
    public class CKLineGraph : IDisposable
    {
        private bool disposedValue;
        public torsafen.NativeCodeID GoodsCode { get; private set; }
        public ETerm Term { get; private set; }
        /// <summary>
        /// The constructor does not set this property or the four colours. KLineType stays at the
        /// enum's default and the colours stay Color.Empty until SetStyle is called.
        /// </summary>
        public EKLineType KLineType { get; private set; }

        public System.Drawing.Color UpColor { get; private set; }
        public System.Drawing.Color DownColor { get; private set; }
        public System.Drawing.Color UDcolor { get; private set; }
        public System.Drawing.Color DDcolor { get; private set; }
        public int TermValue { get; private set; }
        internal IKLineChart Owner { get; private set; }
        public int LayerId { get; private set; }
        public int Seq { get; set; }

        /// <summary>
        /// K线小数点位数
        /// </summary>
        public int Digits { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CKLineGraph(IKLineChart owner, int layerid, int seq, torsafen.NativeCodeID goods, ETerm term, int termValue,int digits)
        {
            Owner = owner;
            this.LayerId = layerid;
            this.Seq = seq;
            GoodsCode = goods;
            Term = term;
            TermValue = termValue;

            // The collection is created once here, and this class empties it in place rather than
            // replacing it. Bindings to it therefore stay valid unless an outside caller assigns a
            // new collection through the public setter.
            KLineDatas = new System.Collections.ObjectModel.ObservableCollection<UIKLine>();

            Digits = digits;
        }

        public System.Collections.ObjectModel.ObservableCollection<UIKLine> KLineDatas { get; set; }

        /// <summary>
        /// The new code, period and period value are stored before Owner.ChangeGraph runs, so the
        /// owner reads the updated values from this instance. Reversing the order would redraw with
        /// the old ones.
        /// </summary>
        public void ChangeGraph(torsafen.NativeCodeID goods, ETerm term, int tvalue)
        {
            GoodsCode = goods;
            Term = term;
            TermValue = tvalue;
            Owner.ChangeGraph(this);
        }

        public void UpdateHistoryDataToGraph(List<KLineDataModel> klines)
        {
            Owner.UpdateHistoryDataToGraph(this, klines);
        }

        public void UpdateMarketDataToGraph(List<KLineDataModel> klines)
        {
            Owner.UpdateMarketDataToGraph(this, klines);
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData()
        {
            // Local rows are emptied before the owner is asked to clear its drawing.
            KLineDatas.Clear();
            Owner.ClearData(this);
        }

        public void SetStyle(EKLineType klinestyle, Color upcolor, Color downcolor, Color udcolor, Color ddcolor)
        {
            // The values are stored first, so the properties match what the owner is told to draw.
            this.KLineType = klinestyle;
            this.UpColor = upcolor;
            this.DownColor = downcolor;
            this.UDcolor = udcolor;
            this.DDcolor = ddcolor;
            Owner.SetStyle(this, klinestyle, upcolor, downcolor, udcolor, ddcolor);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the first call does this; after it, the forwarding methods meet a null
                    // Owner.
                    this.KLineDatas.Clear();
                    Owner = null;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }


        /// <summary>
        /// Each setter goes through BindableBase.SetProperty, which raises PropertyChanged for that
        /// property when the value changes.
        /// </summary>
        public class UIKLine : BindableBase
        {

            public UIKLine()
            {

            }

            /// <summary>
            /// Copies the seven fields of one K-line record. The record must not be null.
            /// </summary>
            public UIKLine(KLineDataModel kline)
            {
                this.Time = kline.time;
                this.Close = kline.close;
                this.High = kline.high;
                this.Low = kline.low;
                this.Open = kline.open;
                this.Openint = kline.openint;
                this.Vol = kline.vol;
            }

            public double Time { get => GetProperty(() => Time); set => SetProperty(() => Time, value); }

            /// <summary>
            /// Recomputed on every read from Time, which is truncated to long first, so 1.9 is
            /// treated as 1. No change notice is raised for this property when Time changes.
            /// </summary>
            public DateTime DateTime => CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime((long)Time);

            public long Vol { get => GetProperty(() => Vol); set => SetProperty(() => Vol, value); }

            public long Openint { get => GetProperty(() => Openint); set => SetProperty(() => Openint, value); }

            public double Close { get => GetProperty(() => Close); set => SetProperty(() => Close, value); }

            public double Open { get => GetProperty(() => Open); set => SetProperty(() => Open, value); }

            public double High { get => GetProperty(() => High); set => SetProperty(() => High, value); }

            public double Low { get => GetProperty(() => Low); set => SetProperty(() => Low, value); }

        }
    }
}
