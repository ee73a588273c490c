/*
 * Describes one optimization report task: its optimize settings, report calculation settings, view
 * info, and a trade unit whose goods list forms the task's data layers. One constructor builds a
 * new task from caller goods and settings. The other rebuilds a task from a native task profile.
 * Both constructors then call RefreshChildLayers and RefreshDataRanges in that order. The first
 * goods becomes the main layer, mirrored into Code, DataRangeDesc and BarCount, and every later
 * goods goes into ChildLayers. The Read methods turn non-Formular goods into native arrays, and
 * GetAllPropertyFromViewInfo copies ViewInfo into the bindable properties.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

using torsafen;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class COptimizeRptArgs : UnitNameBaseModel, IOptimizeLayerData
    {
        /// <summary>
        /// Not serialized, because RefreshChildLayers rebuilds it from TradeUnitConfig.Goods.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<TradeGoodsModel> ChildLayers { get; set; } = new ObservableCollection<TradeGoodsModel>();

        public COptimizeRptArgs(string groupname,string unitname,List<TradeGoodsModel> goods, CNativeTradeSolution tradeSolution,
        COptimizeSetting optimizeSetting,
        ReportCalcSetting calcSetting, CTacticTradeSetting tacticTradeSetting)
        {
            // Every new task gets a fresh RefID, so two tasks built from the same inputs still
            // differ.
            var taskid = Guid.NewGuid();
            RefID = taskid.ToString();
            TradeSolution = tradeSolution;
            OptimizeSetting = optimizeSetting;
            // Called before ViewInfo reads UserOptTargetsEx from the setting below.
            OptimizeSetting.GetUserOptimizeTargets(OptimizeSetting.OptimizeLayers.FirstOrDefault());
            // A new ReportCalcSetting is built from calcSetting instead of keeping calcSetting
            // itself. Later Update calls therefore act on this new object.
            ReportCalcSetting = new ReportCalcSetting(calcSetting);
            ViewInfo = new COptimizeRptViewInfo();
            ViewInfo.UserOptTargetsEx = OptimizeSetting.UserOptTargetsEx;
            ViewInfo.nTarget = optimizeSetting.nTarget;
            GroupName = OptimizeSetting.GroupName = groupname;
            UnitName = OptimizeSetting.UnitName = unitname;
            ViewInfo.TaskName = optimizeSetting.Code;
            // Joins the setting's file name and the creation time with an underscore. For a file
            // name "opt", the result is "opt_" followed by the time in yyyy/MM/dd HH:mm:ss form,
            // slashes and colons included.
            ViewInfo.DataPath = string.Format("{0}_{1}", OptimizeSetting.FileName, ViewInfo.CreateTime.ToString("yyyy/MM/dd HH:mm:ss"));

            TradeUnitConfig = new TradeUnitModel();

            // Adds one null placeholder per source goods so the parallel loop can write each copy
            // into its own slot by index. This keeps the copies in source order whichever thread
            // finishes first.
            foreach(var g in goods)
            {
                TradeUnitConfig.Goods.Add(default(TradeGoodsModel));
            }

            System.Threading.Tasks.Parallel.For(0, goods.Count, index =>
            {
                TradeUnitConfig.Goods[index] = new TradeGoodsModel(goods[index]);
            });

            // ChildLayers must be rebuilt before RefreshDataRanges, because that method walks
            // ChildLayers to refresh each child's range text.
            RefreshChildLayers();
		    RefreshDataRanges();

            // Runs after the goods exist, so the trade unit and the report calculation settings
            // both take the tactic settings.
            CopyTacticTradeSetting(tacticTradeSetting);
            // Code is taken from the caller's list. When that list is empty, Code keeps whatever
            // RefreshChildLayers left.
            var firstgoods = goods.FirstOrDefault();
            if (firstgoods != null)
            {
                Code = ViewInfo.Code = firstgoods.Code;
            }

        }
        /// <summary>
        /// Rebuilds a stored task from its native profile. Status, counts, paths, names and times
        /// are copied into ViewInfo. The goods list is recreated from the profile's instrument
        /// infos.
        /// </summary>
        public COptimizeRptArgs(NativeOptTaskProfile taskProfile)
        {
            var taskid = Guid.NewGuid();
            RefID = taskid.ToString();
            TaskProfile = taskProfile;
            OptimizeSetting = new COptimizeSetting(taskProfile.opt_profile);
            ReportCalcSetting = new ReportCalcSetting();
            ReportCalcSetting.CopyFrom(taskProfile.opt_profile.report_setting);
            ViewInfo = new COptimizeRptViewInfo();
            ViewInfo.UserOptTargetsEx = OptimizeSetting.UserOptTargetsEx;
            ViewInfo.TaskState = taskProfile.basic_profile.opt_status.status;
            ViewInfo.RunNum = taskProfile.basic_profile.opt_status.tested_count;
            ViewInfo.Progress = (long)taskProfile.basic_profile.opt_status.progress;
            ViewInfo.TotalNum = taskProfile.basic_profile.opt_status.total_count;
            TaskID = taskProfile.basic_profile.task_info.task_id;
            CopyNameFrom(taskProfile.opt_profile.group_key);
            ViewInfo.DataPath = taskProfile.basic_profile.task_info.data_dir;
            ViewInfo.TaskName = taskProfile.basic_profile.task_info.task_name;
            ViewInfo.FinishedTime = taskProfile.basic_profile.task_info.finish_time;
            ViewInfo.ResultCount = taskProfile.basic_profile.task_info.filter_count;
            CreateTimeDesc = taskProfile.basic_profile.task_info.create_time;
            // The stored flag text is turned back into a target index. The same value goes to both
            // the setting and the view.
            ViewInfo.nTarget = OptimizeSetting.nTarget = GetOptimizeDescIndex(taskProfile.opt_profile.str_opt_flag, OptimizeSetting.userOptimizeTargetLists);
            ViewInfo.OptimitalTemplateDesc = taskProfile.basic_profile.task_info.note;
            ViewInfo.ElapsedSec = ViewInfo.MillSecToIntSec(taskProfile.basic_profile.opt_status.time_used);
            TradeUnitConfig = new TradeUnitModel();
            // The strategy trade setting from the profile is pushed into the program unit setting
            // and the report calculation settings, so all three start from the same values.
            TradeUnitConfig.StrategyTradeSetting.TradeSetting = new CTacticTradeSetting(taskProfile.sln_profile.stratTradeSetting);
            TradeUnitConfig.ProgramTradeSetting.UnitSetting.Update(TradeUnitConfig.StrategyTradeSetting.TradeSetting);
            ReportCalcSetting.Update(TradeUnitConfig.StrategyTradeSetting.TradeSetting);
            // Adds one goods per instrument info in profile order. The first one becomes the main
            // layer.
            foreach (var d in taskProfile.sln_profile.instrumentInfos)
            {
                var setting = new GoodsSettingModel();
                setting.DataRangeSetting.DataRange = new DataRange(d.dataRange);
                // Sample settings are derived only after the data range has been assigned.
                setting.DataRangeSetting.SampleSettingFromDataRange();
                setting.KChartGoodsDataSetting = new KChartGoodsDataSetting(d.dataRange.flag, d.layerFlag);
                setting.TradeSetting = new GoodsTradeSetting(d.instrumentTradeSetting);
                TradeUnitConfig.Goods.Add(new TradeGoodsModel(setting));

            }

            RefreshChildLayers();
            RefreshDataRanges();
        }

        /// <summary>
        /// Maps an optimize target text to an index. User targets are numbered after the built-in
        /// ones: if GetMaxTargetCount returns 10 and the text is the second entry of userList, the
        /// result is 11. Any other text is converted as a native optimize flag.
        /// </summary>
        public static int GetOptimizeDescIndex(string targetDesc, List<string> userList)
        {
            int nResult = 9;
            int nIndex = userList.IndexOf(targetDesc);
            if (nIndex >= 0)
            {
                nResult = COptimizeSetting.GetMaxTargetCount() + nIndex;
            }
            else
            {                
                nResult = (int)CNativeEnumConvert.ConvertToOptimizeFlag(targetDesc);
            }
            return nResult;
        }
        
        /// <summary>
        /// Formular goods are skipped, so the positions in the returned array follow the
        /// non-Formular goods and not Goods indices. ReadDataRangeList and
        /// ReadInstrumentTradeSettingList filter the same way, so the three arrays line up entry by
        /// entry.
        /// </summary>
        public int[] ReadLayerFlagList()
        {
            var goods = TradeUnitConfig.Goods.Where(c => c.Source != eTradeGoodsSource.Formular ).ToList();
            var result = new int[goods.Count];
            
            for (int i = 0; i < goods.Count; i++)
            {
                // Each value is read from a GoodsSettingModel built from the goods' GoodsSetting.
                var setting = new GoodsSettingModel(goods[i].GoodsSetting);
                result[i] = setting.KChartGoodsDataSetting.GetLayerFlag();
            }
            return result;
        }
        public NativeDataRange[] ReadDataRangeList()
        {
            var goods = TradeUnitConfig.Goods.Where(c => c.Source != eTradeGoodsSource.Formular ).ToList();
            var result = new NativeDataRange[goods.Count];
            for (int i = 0; i < goods.Count; i++)
            {
                var setting = new GoodsSettingModel(goods[i].GoodsSetting);
                result[i] = setting.DataRangeSetting.DataRange.ConverToNative(setting.KChartGoodsDataSetting, true, true);
            }
            return result;
        }
        public NativeInstrumentTradeSetting[] ReadInstrumentTradeSettingList()
        {
            var goods = TradeUnitConfig.Goods.Where(c => c.Source != eTradeGoodsSource.Formular).ToList();
            var result = new NativeInstrumentTradeSetting[goods.Count];
            for (int i = 0; i < goods.Count; i++)
            {
                var setting = new GoodsSettingModel(goods[i].GoodsSetting);
                result[i] = setting.TradeSetting.ConvertToNativeInstrumentTradeSetting();
            }
            return result;
        }

        /// <summary>
        /// Runtime ordering only, not persisted.
        /// </summary>
        [XmlIgnore]
        public int Seq { get { return GetProperty(() => Seq); } set { SetProperty(() => Seq, value); } }
        [XmlAttribute]
        public string TaskID { get; set; }
        [XmlAttribute]
        public string RefID { get; set; }
        [XmlAttribute]
        public string CreateTimeDesc
        {
            // When the stored text is null or empty, it is generated from ViewInfo.CreateTime and
            // stored. The first read therefore fixes the value, and ViewInfo must already be set.
            get
            {
                var result = GetProperty(() => CreateTimeDesc);
                if (string.IsNullOrEmpty(result))
                {
                    ResetCreateTimeDesc();
                    result = GetProperty(() => CreateTimeDesc);
                }
                return result;
            }
            set
            {
                SetProperty(() => CreateTimeDesc, value);
            }
        }
        /// <summary>
        /// Overwrites any stored text with ViewInfo.CreateTime in the same format used for
        /// DataPath.
        /// </summary>
        public void ResetCreateTimeDesc()
        {
            var desc = ViewInfo.CreateTime.ToString("yyyy/MM/dd HH:mm:ss");
            SetProperty(() => CreateTimeDesc, desc);
        }
        /// <summary>
        /// The properties from here to DataRangeDesc are bindable copies of ViewInfo values, filled
        /// by GetAllPropertyFromViewInfo.
        /// </summary>
        public NativeOptimizeStatus TaskState { get; set; }
        public long TotalNum { get { return GetProperty(() => TotalNum); } set { SetProperty(() => TotalNum, value); } }
        public long RunNum { get { return GetProperty(() => RunNum); } set { SetProperty(() => RunNum, value); } }
        public double Progress { get { return GetProperty(() => Progress); } set { SetProperty(() => Progress, value); } }
        public string Percent { get { return GetProperty(() => Percent); } set { SetProperty(() => Percent, value); } }
        public int Target { get; set; }
        public string TaskStateDesc { get { return GetProperty(() => TaskStateDesc); } set { SetProperty(() => TaskStateDesc, value); } }
        public string ElapsedDesc { get { return GetProperty(() => ElapsedDesc); } set { SetProperty(() => ElapsedDesc, value); } }
        public string TargetDesc { get { return GetProperty(() => TargetDesc); } set { SetProperty(() => TargetDesc, value); } }
        public string Code { get { return GetProperty(() => Code); } set { SetProperty(() => Code, value); } }
        public string DataRangeDesc { get { return GetProperty(() => DataRangeDesc); } set { SetProperty(() => DataRangeDesc, value); } }

        /// <summary>
        /// 设置标的回测开始-结束日期
        /// </summary>
        public void SetDataRangeBeginEnd(long beginTime, long endTime)
        {
            // Only ViewInfo and the main goods receive the new range. Child layers keep their own
            // ranges.
            ViewInfo.SetDataRangeBeginEnd(beginTime, endTime);
            var firsgoods = TradeUnitConfig.Goods.FirstOrDefault();
            if (firsgoods != null)
            {
                firsgoods.SetDataRangeBeginEnd(beginTime, endTime);
            }
        }

        /// <summary>
        /// 更新标的数据
        /// </summary>
        public void UpdateDataRange(string strDataRange, int barCount)
        {
            // Updates this object, ViewInfo and the main goods together. Child layers are left
            // unchanged.
            DataRangeDesc = strDataRange;
            BarCount = barCount;
            ViewInfo.UpdateDataRange(strDataRange, barCount);
            var firstgoods = TradeUnitConfig.Goods.FirstOrDefault();
            if (firstgoods != null)
            {
                firstgoods.UpdateDataRange(strDataRange, barCount);
            }
        }

        public int BarCount
        {
            get { return GetProperty(() => BarCount); }
            set { SetProperty(() => BarCount, value); }
        }

        public eTradeGoodsSource Source
        {
            get
            {
                // Follows the main goods. An empty goods list reports User.
                return TradeUnitConfig.Goods.Count > 0 ? TradeUnitConfig.Goods[0].Source : eTradeGoodsSource.User;
            }
        }
        public string FinishedTime
        {
            get { return GetProperty(() => FinishedTime); }
            set { SetProperty(() => FinishedTime, value); }
        }
        public bool IsFinish { get; set; }
        [XmlIgnore]
        public TradeUnitModel TradeUnitConfig { get; set; }
        /// <summary>
        /// Includes the main goods at index 0 as well as every child.
        /// </summary>
        public void CopyTaskIdToChilds()
        {
            foreach(var g in TradeUnitConfig.Goods)
            {
                g.TaskID = TaskID;
            }
        }

        /// <summary>
        /// Set by callers that change the goods list. CheckRefreshChildLayers rebuilds only when it
        /// is set, and RefreshChildLayers clears it.
        /// </summary>
        public bool IsNeedRefreshLayers { get; set; }
        public void CheckRefreshChildLayers()
        {
            if (IsNeedRefreshLayers)RefreshChildLayers();
        }
        public void RefreshChildLayers()
        {
            // Cleared first, so a check made during the rebuild does not start a second one.
            IsNeedRefreshLayers = false;
            var goodsList = TradeUnitConfig.Goods;
            foreach(var g in goodsList)
            {
                g.TaskID = TaskID;
            }
            var mainGood = goodsList.FirstOrDefault();
            // With no goods, Code, DataRangeDesc and BarCount keep their previous values.
            if(mainGood!=null)
            {
                Code = ViewInfo.Code = mainGood.Code;
                DataRangeDesc = mainGood.DataRangeDesc;
                BarCount = mainGood.BarCount;
            }
            // Items are removed from the end one at a time instead of assigning a new collection,
            // so views bound to ChildLayers keep the same instance.
            while (ChildLayers.Count > 0)
            {
                ChildLayers.RemoveAt(ChildLayers.Count - 1);
            }
            // Starts at 1 because goods 0 is represented by this object as the main layer. With
            // three goods, ChildLayers holds goods 1 and 2.
            for (int i = 1; i <goodsList.Count ; i++)
            {
                ChildLayers.Add(goodsList[i]);
            }
        }
        public void RefreshDataRanges()
        {
            var tradeGoodsModel = TradeUnitConfig.Goods.FirstOrDefault();
            if (tradeGoodsModel != null)
            {
                // The main goods refreshes its own text before that text is copied into this
                // object and ViewInfo.
                tradeGoodsModel.RefreshDataRangeDesc(false);
                DataRangeDesc = ViewInfo.DataRangeDesc = tradeGoodsModel.DataRangeDesc;
                BarCount = ViewInfo.BarCount = tradeGoodsModel.BarCount;
            }
            foreach (var child in ChildLayers)
            {
                child.RefreshDataRangeDesc(false);
            }
        }

        /// <summary>
        /// TradeSolution and TaskProfile are runtime-only. OptimizeSetting, ReportCalcSetting and
        /// ViewInfo are serialized as elements.
        /// </summary>
        [XmlIgnore]
        public CNativeTradeSolution TradeSolution { get; set; }
        [XmlIgnore]
        public NativeOptTaskProfile TaskProfile { get; set; }
        [XmlElement("OptimizeSetting")]
        public COptimizeSetting OptimizeSetting { get; set; }
        [XmlElement]
        public ReportCalcSetting ReportCalcSetting { get; set; }
        [XmlElement("ViewInfo")]
        public COptimizeRptViewInfo ViewInfo { get; set; }

        /// <summary>
        /// Keeps the trade unit and the report calculation settings on the same tactic settings.
        /// </summary>
        public void CopyTacticTradeSetting(CTacticTradeSetting tacticTradeSetting)
        {
            TradeUnitConfig.CopyTacticTradeSetting(tacticTradeSetting);
            ReportCalcSetting.Update(tacticTradeSetting);
        }
        public void UpdateTradeSetting(NativeStrategyTradeSetting tradeSetting)
        {
            // A null setting leaves both the trade unit and the report calculation settings
            // unchanged.
            if (tradeSetting == null) return;
            TradeUnitConfig.UpdateTradeSetting(tradeSetting);
            // Reads the unit's resulting strategy setting instead of the argument, so the report
            // settings match what the unit actually holds.
            ReportCalcSetting.Update(TradeUnitConfig.StrategyTradeSetting.TradeSetting);
        }
        public void GetAllPropertyFromViewInfo()
        {
            TotalNum = ViewInfo.TotalNum;
            RunNum = ViewInfo.RunNum;
            Progress = ViewInfo.Progress;
            TaskState = ViewInfo.TaskState;
            Percent = ViewInfo.Percent;
            // SetProperty raises a change only when the value differs. Clearing the text first
            // makes the next line notify even when ViewInfo's text is unchanged.
            TaskStateDesc = string.Empty;
            TaskStateDesc = ViewInfo.TaskStateDesc;
            ElapsedDesc = ViewInfo.ElapsedDesc;
            Target = ViewInfo.nTarget;
            TargetDesc = ViewInfo.TargetDesc;
            Code = ViewInfo.Code;
            DataRangeDesc = ViewInfo.DataRangeDesc;
            FinishedTime = ViewInfo.FinishedTime;
            BarCount = ViewInfo.BarCount;
        }
        public NativeArgOptTaskInfo ConvertToNativeArgOptTaskInfo(CNativeArgOptimize argOptimize)
        {
            var info = new NativeArgOptTaskInfo();
            info.task_id = TaskID;
            info.data_dir = ViewInfo.DataPath;
            info.task_name = ViewInfo.TaskName;
            info.create_time = CreateTimeDesc;
            info.finish_time = FinishedTime;
            info.note = ViewInfo.OptimitalTemplateDesc;
            // A null optimizer produces an empty array, not null.
            if (argOptimize == null)
                info.infos = new List<NativeDataLayerInfo>().ToArray();
            else
                info.infos = argOptimize.getDataLayerInfo();
            return info;
        }
        /// <summary>
        /// Lists the indexes of every goods, Formular ones included, unlike the Read methods. Three
        /// goods give 0, 1 and 2.
        /// </summary>
        public List<int> GetAllDataLayerIndex()
        {
            var result = new List<int>();
            for (int i = 0; i < TradeUnitConfig.Goods.Count; i++)
            {
                result.Add(i);
            }
            return result;
        }

    }
}
