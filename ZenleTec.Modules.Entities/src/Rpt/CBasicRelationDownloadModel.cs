using DevExpress.Mvvm;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// Same state handling as the data download model, but with its own button text for syncing
    /// instruments.
    /// </summary>
    public class CBasicRelationDownloadModel : BindableBase
    {
        public CBasicRelationDownloadModel() { }
        public bool EnableClick
        {
            get { return GetProperty<bool>(() => EnableClick); }
            set { SetProperty<bool>(() => EnableClick, value); }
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
                // DownloadStr and UnDownloading are computed from Downloading, so changing
                // Downloading must notify them by name or the button text goes stale.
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
                // Setting progress also raises ProgressStr, which the view binds to.
                SetProperty<int>(() => DownloadProgress, value);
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
                if (UnDownloading)
                {
                    return "同步标的";
                }

                return "取消标的";
            }
        }

        [XmlIgnore]
        public string ProgressStr
        {
            get
            {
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
        /// Finishing sets progress to 100 and hides the queue whatever percent and queuePos say.
        /// </summary>
        public void Update(bool isFinish, int percent, int queuePos)
        {
            if (isFinish)
            {
                QueueDesc = string.Empty;
                QueueVisible = false;
                ProcessVisible = true;
                Downloading = false;
                DownloadProgress = 100;
                return;
            }

            DownloadProgress = percent;
            // A queuePos of 0 means not waiting, so the progress bar is shown and the queue
            // hidden.
            if (queuePos == 0)
            {
                QueueDesc = string.Empty;
                QueueVisible = false;
                ProcessVisible = true;
            }
            else
            {
                // The queue position shows only while percent is 0; once it moves the bar takes
                // over.
                if (percent == 0)
                {
                    QueueVisible = true;
                    ProcessVisible = false;
                    QueueDesc = string.Format("排队{0}", queuePos);
                }
                else
                {
                    QueueVisible = false;
                    ProcessVisible = true;
                    QueueDesc = string.Empty;
                }
            }
        }
    }
}
