/*
 * Tracks one sync run for display: whether it is running, its percent, and whether a queue
 * position or a progress bar is shown. Setting Downloading or DownloadProgress also raises change
 * notices for the derived UnDownloading, DownloadStr and ProgressStr, so bound views refresh them.
 * Update is the entry that turns a progress report (finished flag, percent, queue position) into
 * these properties. Update only ever sets Downloading to false, on finish.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CBasicDataDownloadModel : BindableBase
    {
        public CBasicDataDownloadModel() { }
        public bool EnableClick
        {
            get{ return GetProperty<bool>(()=>EnableClick);}
            set{ SetProperty<bool>(()=>EnableClick,value);}
        }

        public bool Downloading
        {
            get
            {
                return GetProperty<bool>(() => Downloading);
            }
            set
            {
                SetProperty<bool>(() => Downloading, value);
                // UnDownloading and DownloadStr have no stored value and are computed from
                // Downloading, so without these notices a bound label would keep its old text.
                RaisePropertyChanged("UnDownloading");
                RaisePropertyChanged("DownloadStr");
            }
        }
        public bool UnDownloading
        {
            get { return !Downloading; }
        }

        public int DownloadProgress
        {
            get { return GetProperty<int>(() => DownloadProgress); }
            set
            {
                SetProperty<int>(() => DownloadProgress, value);
                // ProgressStr is computed from DownloadProgress and needs its own notice to
                // refresh.
                RaisePropertyChanged("ProgressStr");
            }
        }

        public int ReqID { get; set; }

        public bool IsViewDownload { get; set; }
        #region extend
        [XmlIgnore]
        public string DownloadStr
        {
            get
            {
                // Shows the sync label while idle and the cancel label while a run is in progress.
                if (UnDownloading)
                {
                    return "同步";
                }

                return "取消同步";
            }
        }

        [XmlIgnore]
        public string ProgressStr
        {
            get
            {
                // A DownloadProgress of 42 gives "42%"; values outside 0–100 are printed as they
                // are.
                return string.Format("{0}%", DownloadProgress);
            }
        }

        [XmlIgnore]
        public string QueueDesc
        {
            get { return GetProperty<string>(() => QueueDesc); }
            set { SetProperty<string>(() => QueueDesc, value); }
        }

        [XmlIgnore]
        public bool QueueVisible
        {
            get { return GetProperty<bool>(() => QueueVisible); }
            set { SetProperty<bool>(() => QueueVisible, value); }
        }

        [XmlIgnore]
        public bool ProcessVisible
        {
            get { return GetProperty<bool>(() => ProcessVisible); }
            set { SetProperty<bool>(() => ProcessVisible, value); }
        }
        #endregion

        /// <summary>
        /// A finished report overrides percent and queuePos. Otherwise percent is stored and the
        /// queue text is shown only while waiting with no progress. For example, Update(false, 0,
        /// 3) hides the progress bar and shows "排队3", and Update(false, 25, 3) shows the bar at
        /// 25%.
        /// </summary>
        public void Update(bool isFinish, int percent, int queuePos)
        {
            if (isFinish)
            {
                QueueDesc = string.Empty;
                QueueVisible = false;
                ProcessVisible = true;
                Downloading = false;
                // On finish, the bar is forced to 100 whatever percent was passed.
                DownloadProgress = 100;
                return;
            }

            DownloadProgress = percent;
            // A queue position of 0 means the run is not waiting, so the bar is shown and the
            // queue text is cleared.
            if (queuePos == 0)
            {
                QueueDesc = string.Empty;
                QueueVisible = false;
                ProcessVisible = true;
            }
            else
            {
                if (percent == 0)
                {
                    QueueVisible = true;
                    ProcessVisible = false;
                    QueueDesc = string.Format("排队{0}", queuePos);
                }
                else 
                {
                    // Once percent is nonzero, work has started, so the bar replaces the queue
                    // text even if a queue position is still reported.
                    QueueVisible = false;
                    ProcessVisible = true;
                    QueueDesc = string.Empty;
                }
            }
        }
    }
}
