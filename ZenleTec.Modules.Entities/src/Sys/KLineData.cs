/*
 * Defines the data holders for viewing and moving bar data. KLineData turns a native bar into
 * display values, with a time string whose precision follows the bar period. The export,
 * import-result, download and delete types carry the settings and outcome of those operations for
 * binding. The download and delete models track progress: each EndOne call advances Progress, and
 * once Progress passes 99.999 its setter clears the busy flag. After that, further EndOne calls
 * are ignored. Begin resets progress and errors but does not set the busy flag, so the caller must
 * set it before results arrive.
 */
using System;
using System.Windows.Forms;
using torsafen;
using DevExpress.Mvvm;
using System.Collections.Generic;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Sys
{
    public class KLineData
    {
        public KLineData()
        {
        }
        public KLineData(NativeKLineData data, NativeTimeType type)
        {
            DateTime = NormalCommon.UnixMillTimeToDateTime(data.Time);
            OpenInt = data.OpenInt;
            // T1 is tested first and shows milliseconds, separated by a colon. The remaining
            // branches are tested from D1 down, so a type at or above D1 shows the date only, even
            // though it also passes the later H1 and M1 tests.
            if (type == NativeTimeType.T1)
            {
                Time = DateTime.ToString("yyyy/MM/dd HH:mm:ss:fff");
            }
            else if (type >= NativeTimeType.D1)
            {
                Time = DateTime.ToString("yyyy/MM/dd");
            }
            else if (type >= NativeTimeType.H1)
            {
                Time = DateTime.ToString("yyyy/MM/dd HH");
            }
            else if (type >= NativeTimeType.M1)
            {
                Time = DateTime.ToString("yyyy/MM/dd HH:mm");
            }
            else
            {
                // Types below M1, other than T1, show seconds.
                Time = DateTime.ToString("yyyy/MM/dd HH:mm:ss");
            }

            Open = data.OpenPrice;
            Close = data.ClosePrice;
            High = data.HighPrice;
            Low = data.LowPrice;
            Vol = data.Vol;
        }

        public DateTime DateTime { get; set; }
        public string Time { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public long Vol { get; set; }
        public long OpenInt { get; set; }
    }

    /// <summary>
    /// Plain auto-properties on a BindableBase raise no change notification. Only properties backed
    /// by GetProperty/SetProperty do, which in the export model means only DirPath.
    /// </summary>
    public class KLineDataExportFileName:BindableBase
    {
        public KLineDataExportFileName()
        {
        }
        public KLineDataExportFileName(GoodsKey goods,string filename)
        {
            GoodsKey = goods;
            FileName = filename;
        }

        public GoodsKey GoodsKey { get; set; }
        public string FileName { get; set; }
    }
    public class KLineDataExportModel : BindableBase
    {
        public KLineDataExportModel()
        {
            // Both dates start at today. The goods list starts empty, so callers can add to it
            // directly.
            StartDate = System.DateTime.Today;
            EndDate = System.DateTime.Today;

            srcGoods = new List<KLineDataExportFileName>();
        }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string DirPath
        {
            get { return GetProperty(() => DirPath); }
            set { SetProperty(() => DirPath, value); }
        }        

        public List<KLineDataExportFileName> srcGoods { get; set; }
        public EOriginalDataTerm srcTerm { get; set; }
    }

    public class KLineDataImportResult
    {
        public KLineDataImportResult()
        {
            // Starts with an empty list, so an import result can be filled or returned without a
            // null check.
            Datas = new List<KLineData>();
        }
        public List<KLineData> Datas { get; set; }
        public GoodsKey GoodsKey { get; set; }
        public EOriginalDataTerm term { get; set; }
        public string Msg { get; set; }
    }

    public class KLineDataDownloadModel : BindableBase
    {
        public KLineDataDownloadModel()
        {
            // A new download defaults to bar data, today for both dates, forward time selection
            // and the futures category.
            Type = EDownloadDataType.KLine;
            StartDate = System.DateTime.Today;
            EndDate = System.DateTime.Today;

            ErrorMsgs = new List<string>();

            TimeSelectedType = ETimeSelectedType.Forward;

            SelectedBigCategory=NativeCategory.CategoryFutures;
        }

        /// <summary>
        /// A plain property that the Progress setter resets to None when a download completes.
        /// </summary>
        public EDataDoing DataDoing { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime SelectedDateTime { get; set; }
        public EDownloadDataType Type
        {
            get { return GetProperty(() => Type); }
            set { SetProperty(() => Type, value); }
        }
        /// <summary>
        /// 长周期，Daily，Weekly，Monthly
        /// </summary>
	    public EDownloadDataTerm Term
        {
            get { return GetProperty(() => Term); }
            set { SetProperty(() => Term, value); }
        }
		/// <summary>
		/// 数据源类型，nu-tick,Original-Quote
		/// </summary>
	    public EDownloadDataCategory Category
        {
            get { return GetProperty(() => Category); }
            set { SetProperty(() => Category, value); }
        }

		public string CategoryCode { get; set; }
		public string CategoryText { get; set; }
		public GoodsKey GoodsKey { get; set; }
		public string GoodsText { get; set; }
        public int ReqID { get; set; }
        public int DeleteReqID { get; set; }

        /// <summary>
        /// Used only by the count-based Begin(int) and EndOne(bool, string) pair.
        /// </summary>
        public double TotalValue { get; set; }
        public int EndValue { get; set; }

        public double Progress
        {
            get { return GetProperty(() => Progress); }
            set 
            { 
                SetProperty(() => Progress, value);
                // strProgress is derived from Progress, so its notification has to be raised by
                // hand.
                this.RaisePropertyChanged(() => strProgress);
                // A tolerance below 100 treats floating results that land just short of 100 as
                // complete, and ends the download state.
                if (Progress > 99.999)
                {
                    this.IsDownloading = false;
                    this.DataDoing = EDataDoing.None;
                }
            }
        }
        public string strProgress
        {
            // "F" gives two decimals in the current culture. For example, 37.5 is shown as 37.50%.
            get { return string.Format("{0:F}%", Progress); }
        }
        public bool IsDownloading
        {
            get { return GetProperty(() => IsDownloading); }
            set 
            { 
                SetProperty(() => IsDownloading, value);
                // EnableDownload is the inverse of IsDownloading and is refreshed with it.
                this.RaisePropertyChanged(() => EnableDownload);
            }
        }
        public bool EnableDownload
        {
            get { return !IsDownloading; }
        }

        public bool IsHaveDownload { get; set; }
        public List<string> ErrorMsgs { get; private set; }

        #region 美股数据相关下载参数
        /// <summary>
        /// Resets progress and errors only. IsDownloading must be set true separately, or every
        /// EndOne call returns early.
        /// </summary>
        public void Begin()
        {
            Progress = 0;
            ErrorMsgs.Clear();
        }
        public void EndOne(bool bLast, string strError,double dProgress)
        {
            if (!IsDownloading)
            {
                return;
            }
            if (bLast)
            {
                Progress = 100.0;
            }
            else
            {
                Progress = dProgress;
            }
            // The busy check happens first, so the last call's error is still recorded even though
            // setting Progress to 100 has just cleared IsDownloading.
            if (!string.IsNullOrWhiteSpace(strError))
            {
                ErrorMsgs.Add(strError);
            }
        }

        #endregion

        #region 一般状况数据下载参数
        public void Begin(int nTotal)
        {
            // Sets the expected number of items for the counting EndOne below.
            TotalValue = nTotal;
            EndValue = 0;
            Progress = 0;
            ErrorMsgs.Clear();
        }
        public void EndOne(bool bLast, string strError)
        {
            if (!IsDownloading)
            {
                return;
            }
            EndValue++;
            if (bLast)
            {
                Progress = 100.0;
            }
            else
            {
                // EndValue × 100 is an integer, but dividing by the double total gives a fraction.
                // With Begin(8), the third call gives 300 / 8 = 37.5. With a total of 0, the
                // division gives positive infinity, which the Progress setter treats as complete.
                Progress = EndValue * 100 / TotalValue;
            }

            if (!string.IsNullOrWhiteSpace(strError))
            {
                ErrorMsgs.Add(strError);
            }
        }
        #endregion

		#region 时间选择与品种参数
        public ETimeSelectedType TimeSelectedType
        {
            get { return GetProperty(() => TimeSelectedType); }
            set { SetProperty(() => TimeSelectedType, value); }
        }
        public bool IsNext
        {
            get { return TimeSelectedType == ETimeSelectedType.Backward; }
            // true maps to Backward and false to Forward. Writing through TimeSelectedType raises
            // its notification, but no separate notification is raised for IsNext.
            set { TimeSelectedType = value?ETimeSelectedType.Backward : ETimeSelectedType.Forward; }
        }

        public NativeCategory SelectedBigCategory
        {
            get { return GetProperty(() => SelectedBigCategory); }
            set { SetProperty(() => SelectedBigCategory, value); }
        }
		#endregion
    }
    public class KLineDataDeleteModel : BindableBase
    {
        public KLineDataDeleteModel()
        {
            Type = EDownloadDataType.KLine;
            StartDate = System.DateTime.Today;
            EndDate = System.DateTime.Today;

            ErrorMsgs = new List<string>();

            TimeSelectedType = ETimeSelectedType.Forward;

            SelectedBigCategory = NativeCategory.CategoryFutures;
        }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime SelectedDateTime { get; set; }
		public EDownloadDataType Type
		{
			get { return GetProperty(() => Type); }
			set { SetProperty(() => Type, value); }
		}
		/// <summary>
		/// 长周期，Daily，Weekly，Monthly
		/// </summary>
		public EDownloadDataTerm Term
		{
			get { return GetProperty(() => Term); }
			set { SetProperty(() => Term, value); }
		}
		/// <summary>
		/// 数据源类型，nu-tick,Original-Quote
		/// </summary>
		public EDownloadDataCategory Category
		{
			get { return GetProperty(() => Category); }
			set { SetProperty(() => Category, value); }
		}

        public string CategoryCode { get; set; }
        public string CategoryText { get; set; }
        public GoodsKey GoodsKey { get; set; }
        public string GoodsText { get; set; }
        public int ReqID { get; set; }

        public double Progress
        {
            get { return GetProperty(() => Progress); }
            set
            {
                SetProperty(() => Progress, value);
                this.RaisePropertyChanged(() => strProgress);
                // Completion clears IsDeleting. Unlike the download model, no DataDoing state is
                // reset here.
                if (Progress > 99.999)
                {
                    this.IsDeleting = false;
                }
            }
        }
        public string strProgress
        {
            get { return string.Format("{0:F}%", Progress); }
        }
        public bool IsDeleting
        {
            get { return GetProperty(() => IsDeleting); }
            set
            {
                SetProperty(() => IsDeleting, value);
                this.RaisePropertyChanged(() => EnableDelete);
            }
        }
        public bool EnableDelete
        {
            get { return !IsDeleting; }
        }

        public bool IsHaveDeleted { get; set; }
        public List<string> ErrorMsgs { get; private set; }

        #region 美股数据相关下载参数
        public void Begin()
        {
            Progress = 0;
            ErrorMsgs.Clear();
        }
        /// <summary>
        /// Works like the caller-supplied-progress EndOne of the download model, but is gated on
        /// IsDeleting.
        /// </summary>
        public void EndOne(bool bLast, string strError, double dProgress)
        {
            if (!IsDeleting)
            {
                return;
            }
            if (bLast)
            {
                Progress = 100.0;
            }
            else
            {
                Progress = dProgress;
            }
            if (!string.IsNullOrWhiteSpace(strError))
            {
                ErrorMsgs.Add(strError);
            }
        }

        #endregion

        #region 时间选择与品种参数
        public ETimeSelectedType TimeSelectedType
        {
            get { return GetProperty(() => TimeSelectedType); }
            set { SetProperty(() => TimeSelectedType, value); }
        }

        public NativeCategory SelectedBigCategory
        {
            get { return GetProperty(() => SelectedBigCategory); }
            set { SetProperty(() => SelectedBigCategory, value); }
        }
        #endregion
    }
}
