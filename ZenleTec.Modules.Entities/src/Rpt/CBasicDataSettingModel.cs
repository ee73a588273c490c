/*
 * Holds one basic-data query setting: the query type, the slice time or begin/end period, a
 * show-all flag, and the chosen group, code and key lists. It also carries two download state
 * models. The scalar settings are XML attributes and the three lists are named arrays. ReqID and
 * both download models are excluded from XML. CopyFrom loads another setting into this one.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using torsafen;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CBasicDataSettingModel : BindableBase
    {
        public CBasicDataSettingModel()
        {
            GroupItems = new List<CBasicDataSettingGroup>();
            CodeItems = new List<CBasicDataSettingCode>();
            KeyItems = new List<CBasicDataSettingKey>();

            // Both download models start clickable with the progress area shown and the queue text
            // hidden.
            DownloadModel = new CBasicDataDownloadModel() { EnableClick = true, ProcessVisible = true };
            RelationDownload = new CBasicRelationDownloadModel() { EnableClick = true, ProcessVisible = true };
        }

        /// <summary>
        /// ReqID is not copied. The download models are assigned by reference, so afterwards both
        /// settings share the same state objects. The lists keep their own instances but hold the
        /// same item objects as src.
        /// </summary>
        public void CopyFrom(CBasicDataSettingModel src)
        {
            QueryType = src.QueryType;
            SliceTime = src.SliceTime;
            BeginTime = src.BeginTime;
            EndTime = src.EndTime;
            EnableEndTime = src.EnableEndTime;
            DownloadModel = src.DownloadModel;
            RelationDownload = src.RelationDownload;
            ShowAllCodes = src.ShowAllCodes;

            // Each list is cleared before AddRange, so passing this object as src would empty its
            // own lists. A null list in src makes AddRange throw ArgumentNullException.
            GroupItems.Clear();
            GroupItems.AddRange(src.GroupItems);
            CodeItems.Clear();
            CodeItems.AddRange(src.CodeItems);
            KeyItems.Clear();
            KeyItems.AddRange(src.KeyItems);
        }

        [XmlAttribute]
        public EBasicQueryType QueryType
        {
            get { return GetProperty<EBasicQueryType>(() => QueryType); }
            set { SetProperty<EBasicQueryType>(() => QueryType, value); }
        }

        [XmlIgnore]
        public bool IsDesQuery
        {
            // Setting false always selects Slice, so any other query type collapses to Slice.
            // Changing QueryType raises no notice for IsDesQuery.
            get { return (QueryType == EBasicQueryType.Des); }
            set { QueryType = value ? EBasicQueryType.Des : EBasicQueryType.Slice; }
        }

        #region 数据查询时间段 切片[为进去时代码表的时间]  回报时时段，一次下载，可本地筛选
        [XmlAttribute]
        public DateTime SliceTime
        {
            get { return GetProperty<DateTime>(()=>SliceTime); }
            set { SetProperty<DateTime>(()=>SliceTime,value); }
        }

        [XmlAttribute]
        public DateTime BeginTime
        {
            get { return GetProperty<DateTime>(()=>BeginTime); }
            set { SetProperty<DateTime>(()=>BeginTime,value); }
        }

        [XmlAttribute]
        public DateTime EndTime
        {
            get { return GetProperty<DateTime>(()=>EndTime); }
            set { SetProperty<DateTime>(()=>EndTime,value); }
        }

        [XmlAttribute]
        public bool EnableEndTime
        {
            get { return GetProperty<bool>(()=>EnableEndTime); }
            set { SetProperty<bool>(()=>EnableEndTime,value); }
        }
        #endregion

        #region 查询指标
        /// <summary>
        /// ReqID is not serialized and CopyFrom leaves it unchanged.
        /// </summary>
        [XmlIgnore]
        public int ReqID { get; set; }

        [XmlIgnore]
        public CBasicDataDownloadModel DownloadModel { get; set; }

        [XmlIgnore]
        public CBasicRelationDownloadModel RelationDownload { get; set; }
        #endregion


        [XmlAttribute]
        public bool ShowAllCodes
        {
            get { return GetProperty<bool>(() => ShowAllCodes); }
            set { SetProperty<bool>(() => ShowAllCodes, value); }
        }


        #region 选中的指标组合
        /// <summary>
        /// The XML reads back as a GroupItems element holding one GroupItem element per entry;
        /// CodeItems and KeyItems follow the same pattern.
        /// </summary>
        [XmlArray("GroupItems"), XmlArrayItem("GroupItem")]
        public List<CBasicDataSettingGroup> GroupItems { get; set; }

        [XmlArray("CodeItems"), XmlArrayItem("CodeItem")]
        public List<CBasicDataSettingCode> CodeItems { get; set; }

        [XmlArray("KeyItems"), XmlArrayItem("KeyItem")]
        public List<CBasicDataSettingKey> KeyItems { get; set; }
        #endregion
    }
}
