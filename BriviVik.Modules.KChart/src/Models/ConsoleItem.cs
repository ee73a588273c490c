/*
 * Holds one chart-console row as bindable values and renders Info wrapped in a color tag chosen by
 * BgType. Six properties live in BindableBase's store, so bindings hear their changes. FormatInfo
 * is recomputed on every read.
 */
using DevExpress.Mvvm;
using System;

namespace BriviVik.Modules.KChart.Models
{
    /// <summary>
    /// K线图控制台属性行
    /// </summary>
    public class ConsoleItem : BindableBase
    {
        /// <summary>
        /// Plain backing field, outside the BindableBase store, so writing BgType raises no change
        /// notification.
        /// </summary>
        private EBgType bgType;

        public string InfoKey
        {
            get { return GetProperty(() => InfoKey); }
            set { SetProperty(() => InfoKey, value); }
        }

        public string InfoType
        {
            get { return GetProperty(() => InfoType); }
            set { SetProperty(() => InfoType, value); }
        }

        public string Info
        {
            get { return GetProperty(() => Info); }
            set { SetProperty(() => Info, value); }
        }

        public string FormatInfo
        {
            get
            {
                string color = string.Empty;
                // A BgType value outside the three named members leaves color empty, so FormatInfo
                // returns an empty string rather than the bare Info.
                switch (BgType)
                {
                    case EBgType.Black:
                        color = "<color=#FFCAD3DB>" + Info + "</color>";
                        break;

                    case EBgType.White:
                        color = "<color=#FF000000>" + Info + "</color>";
                        break;

                    case EBgType.MBlack:
                        color = "<color=#FFFFFFFF>" + Info + "</color>";
                        break;
                }
                return color;
            }
        }

        public string StratageName
        {
            get { return GetProperty(() => StratageName); }
            set { SetProperty(() => StratageName, value); }
        }

        public long LayerIndex
        {
            get { return GetProperty(() => LayerIndex); }
            set { SetProperty(() => LayerIndex, value); }
        }

        public DateTime? Time
        {
            get { return GetProperty(() => Time); }
            set { SetProperty(() => Time, value); }
        }

        public EBgType BgType { get => bgType; set => bgType = value; }

        /// <summary>
        /// Throws on a null ci. Each setter goes through SetProperty, which notifies only for
        /// values that differ. BgType is copied last, with no notification.
        /// </summary>
        public void SetConsoleItem(ConsoleItem ci)
        {
            InfoKey = ci.InfoKey;
            InfoType = ci.InfoType;
            Info = ci.Info;
            StratageName = ci.StratageName;
            LayerIndex = ci.LayerIndex;
            Time = ci.Time;
            BgType = ci.BgType;
        }
    }

    public enum EBgType
    {
        Black,
        White,
        MBlack,
    }
}
