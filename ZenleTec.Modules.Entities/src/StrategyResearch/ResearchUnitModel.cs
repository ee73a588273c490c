/*
 * Holds one research unit: a main instrument, child instruments, linked strategies, and the trade,
 * account, optimization and report settings used when it is optimized. Child instruments are
 * ResearchGoodsModel objects, and their DataLayerInfo keys are concatenated and compared with
 * MemmoryDataLayerInfo to tell whether the data layers changed. The Call* methods push current
 * name, strategy, status and progress to the XML-ignored callbacks that views attach. There are
 * two copy paths: a deep copy that rebuilds every setting and copies children in parallel, and a
 * lighter copy that rebuilds instruments but shares the setting objects with its source and strips
 * settings that should not be kept. Both can skip Formular-sourced children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using System.Xml;
using CyvaNix.Common;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.NativeSpi;
using System.Threading.Tasks;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    /// <summary>
    /// 研究单元模型
    /// </summary>
    [XmlRoot("ResearchUnit")]
    public class ResearchUnitModel : UnitNameBaseModel
    {
        /// <summary>
        /// 研究单元优化任务ID列表
        /// </summary>
        [XmlElement]
        public ResearchUnitOptTaskCollection OptTask { get; set; } = new ResearchUnitOptTaskCollection();

        /// <summary>
        /// 是否保存优化任务id复制构造函数中
        /// </summary>
        [XmlIgnore]
        public bool IsSaveOptimizeTaskID { get; set; } = true;

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public ResearchUnitModel()
        {
            // Every list and setting object is created here, so later members can enumerate Childs
            // and Tactics and dereference the settings without null checks.
            SeqModel = new ResearchGoodsSeqModel();

            Main = null;
            Childs = new List<ResearchGoodsModel>();

            Tactics = new List<CTacticSetting>();
            TacticTradeSetting = new CTacticTradeSetting();
            BaseAccountSetting = new CTradeUnitBaseAccountSetting();
            OptimizeSetting = new COptimizeSetting();
            ReportCalcSetting = new ReportCalcSetting();

            OptimizeViewInfo = new COptimizeRptViewInfo();
            // View info and optimize setting share one UserOptTargetsEx object, so OptimizeSetting
            // must be built before this line.
            OptimizeViewInfo.UserOptTargetsEx = OptimizeSetting.UserOptTargetsEx;
            OptimizeTaskID = string.Empty;

            UnitStatus = EResearchUnitStatus.Prepare;

            NativeArgOptimize = null;

            // An empty snapshot makes IsDataLayerInfoChange report true, so a new unit always
            // counts as changed.
            MemmoryDataLayerInfo = string.Empty;

            OptimizeSpaceNameModel = new UnitNameBaseModel();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="goodsSettingModel">主品种设置</param>
        public ResearchUnitModel(GoodsSettingModel goodsSettingModel) : this()
        {
            // A null setting leaves the unit without a main instrument, which DataLayerInfo and
            // the naming methods handle through their empty or default results.
            if (goodsSettingModel == null)
            {
                Main = null;
            }
            else
            {
                // 生成主品种
                Main = new ResearchGoodsModel(goodsSettingModel);
            }
        }

        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="src">源数据</param>
        public ResearchUnitModel(ResearchUnitModel src,bool onlyCopyUserLayer = false)
        {
            // The deep copy keeps the source ID; the three-argument constructor does not set ID,
            // so it stays 0 there.
            ID = src.ID;
            SeqModel = new ResearchGoodsSeqModel(src.SeqModel);
            UnitName = src.UnitName;
            GroupName = src.GroupName;
            if (src.Main != null)
            {
                Main = new ResearchGoodsModel(src.Main);
            }
            else
            {
                Main = null;
            }
            // Only the capacity is set here; the slots are added in the loop below.
            Childs = new List<ResearchGoodsModel>(src.Childs.Count);

            //优化使用并行化操作
            List<ResearchGoodsModel> listCache = new List<ResearchGoodsModel>(src.Childs.Count);
            foreach(ResearchGoodsModel item in src.Childs)
            {
                // With onlyCopyUserLayer, Formular-sourced children are dropped, so the copy can
                // hold fewer children than the source.
                if (onlyCopyUserLayer && item.Source == eTradeGoodsSource.Formular)
                {
                    continue;
                }
                // A null placeholder is added for each kept child so that every parallel iteration
                // can assign its own existing slot without calling Add from several threads.
                Childs.Add(null);
                listCache.Add(item);
            }
            // Index i of listCache lands in Childs[i], so children keep the source order even
            // though they are built concurrently.
            Parallel.For(0,listCache.Count,index=>
            {
                Childs[index] = new ResearchGoodsModel(listCache[index]);
            });

            Tactics = new List<CTacticSetting>();
            foreach (CTacticSetting e in src.Tactics)
            {
                Tactics.Add(new CTacticSetting(e));
            }
            TacticTradeSetting = new CTacticTradeSetting(src.TacticTradeSetting);
            BaseAccountSetting = new CTradeUnitBaseAccountSetting(src.BaseAccountSetting);
            OptimizeSetting = new COptimizeSetting(src.OptimizeSetting);
            ReportCalcSetting = new ReportCalcSetting(src.ReportCalcSetting);
            // The new view info is tied to the copy's own UserOptTargetsEx, which is why
            // OptimizeSetting is copied on the line above.
            OptimizeViewInfo = new COptimizeRptViewInfo(src.OptimizeViewInfo, OptimizeSetting.UserOptTargetsEx);
            OptimizeTaskID = src.OptimizeTaskID;
            OptimizeSpaceNameModel = new UnitNameBaseModel(src.OptimizeSpaceNameModel);
            UnitStatus = src.UnitStatus;
            OptTask = new ResearchUnitOptTaskCollection(src.OptTask);
            // The native optimize argument is assigned by reference, so source and copy point to
            // one object.
            NativeArgOptimize = src.NativeArgOptimize;
            MemmoryDataLayerInfo = src.MemmoryDataLayerInfo;
        }

        /// <summary>
        /// Lighter copy: instruments are rebuilt and stripped, but the Tactics elements and every
        /// settings object below are the same instances as in the source.
        /// </summary>
        public ResearchUnitModel(ResearchUnitModel src,bool onlyCopyUserLayer, int useDest)
        {
            SeqModel = new ResearchGoodsSeqModel(src.SeqModel);
            UnitName = src.UnitName;
            GroupName = src.GroupName;
            if (src.Main != null)
            {
                Main = new ResearchGoodsModel(src.Main);
                // Only the copy's own GoodsSetting is cleared, because the ResearchGoodsModel copy
                // constructor gave it a new setting object.
                Main.RemoveNoPersitInfo();
            }
            else
            {
                Main = null;
            }
            // Children are copied one by one here, in source order.
            Childs = new List<ResearchGoodsModel>();
            foreach (ResearchGoodsModel c in src.Childs)
            {
                if (onlyCopyUserLayer && c.Source == eTradeGoodsSource.Formular)
                {
                    continue;
                }
                ResearchGoodsModel item = new ResearchGoodsModel(c);
                item.RemoveNoPersitInfo();
                Childs.Add(item);
            }
            Tactics = new List<CTacticSetting>();
            foreach (CTacticSetting e in src.Tactics)
            {
                // The list is new but holds the source's CTacticSetting objects, so editing a
                // strategy through either unit changes both.
                Tactics.Add(e);
            }
            TacticTradeSetting = src.TacticTradeSetting;
            BaseAccountSetting = src.BaseAccountSetting;
            OptimizeSetting = src.OptimizeSetting;
            ReportCalcSetting = src.ReportCalcSetting;
            OptimizeViewInfo = src.OptimizeViewInfo;
            OptimizeTaskID = src.OptimizeTaskID;
            OptimizeSpaceNameModel = src.OptimizeSpaceNameModel;
            UnitStatus = src.UnitStatus;
            // The task list is rebuilt with new item objects, unlike the settings assigned above.
            OptTask = new ResearchUnitOptTaskCollection(src.OptTask);
            NativeArgOptimize = src.NativeArgOptimize;
            MemmoryDataLayerInfo = src.MemmoryDataLayerInfo;
        }
        #endregion

        #region Public Property

        /// <summary>
        /// 研究单元序列标识
        /// </summary>
        [XmlIgnore]
        public int ID { get; set; }

        /// <summary>
        /// 研究单元序列标识
        /// </summary>
        [XmlElement]
        public ResearchGoodsSeqModel SeqModel { get; set; }

        /// <summary>
        /// 未保存的数据层信息
        /// </summary>
        [XmlIgnore]
        public string MemmoryDataLayerInfo { get; set; }

        /// <summary>
        /// 数据层信息
        /// </summary>
        [XmlIgnore]
        public string DataLayerInfo
        {
            // The result is the main key followed directly by each child key with no separator;
            // for example, a main key "a_b_c_d_e" and one child key "f_g_h_i_j" give
            // "a_b_c_d_ef_g_h_i_j".
            get
            {
                // Without a main instrument the children are ignored and the result is empty.
                if (Main == null)
                {
                    return string.Empty;
                }

                var sb = new StringBuilder();
                sb.Append(Main.DataLayerInfo);
                foreach (var child in Childs)
                {
                    sb.Append(child.DataLayerInfo);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 数据层信息是否发生变化
        /// </summary>
        [XmlIgnore]
        public bool IsDataLayerInfoChange
        {
            get
            {
                // An empty or missing snapshot counts as changed.
                if (string.IsNullOrEmpty(MemmoryDataLayerInfo))
                {
                    return true;
                }

                // Any difference between the current keys and the stored snapshot reports a
                // change; the snapshot is only replaced by code that assigns MemmoryDataLayerInfo.
                return string.Compare(DataLayerInfo, MemmoryDataLayerInfo) != 0;
            }
        }

        /// <summary>
        /// 优化参数
        /// </summary>
        [XmlIgnore]
        public CNativeArgOptimize NativeArgOptimize { get; set; }

        /// <summary>
        /// 引用计数
        /// </summary>
        [XmlIgnore]
        public int Refcount { get; set; }

        /// <summary>
        /// 是否已被释放
        /// </summary>
        [XmlIgnore]
        public bool IsDesposed { get; set; }

        /// <summary>
        /// 获取主品种
        /// </summary>
        [XmlElement]
        public ResearchGoodsModel Main { get; set; }

        /// <summary>
        /// 获取或者设置子品种列表
        /// </summary>
        [XmlArray("Childs")]
        [XmlArrayItem("C")]
        public List<ResearchGoodsModel> Childs { get; set; }

        /// <summary>
        /// 获取或者设置关联策略列表
        /// </summary>
        [XmlArray("Formular")]
        [XmlArrayItem("F")]
        public List<CTacticSetting> Tactics { get; set; }

        /// <summary>
        /// 关联策略变更通知
        /// </summary>
        [XmlIgnore]
        public Action<string> OnTacticAction { get; set; }

        /// <summary>
        /// 状态变更通知
        /// </summary>
        [XmlIgnore]
        public Action<ResearchUnitStatusInfo> OnStatuAction { get; set; }

        /// <summary>
        /// 名称变更
        /// </summary>
        [XmlIgnore]
        public Action<String, String> OnNameAction { get; set; }

        /// <summary>
        /// 刷新优化结果
        /// </summary>
        [XmlIgnore]
        public Action OnDataResetAction { get; set; }

        /// <summary>
        /// 数据层变更通知
        /// </summary>
        [XmlIgnore]
        public Action<ResearchUnitActionDataRange> OnDataLayerNotifyAction { get; set; }

        /// <summary>
        /// 优化进度通知
        /// </summary>
        [XmlIgnore]
        public Action<OptimizeLayerProgressNotifyEventArgs> OnLayerProgressNotifyAction { get; set; }

        /// <summary>
        /// 优化层级参数变更通知
        /// </summary>
        [XmlIgnore]
        public Action<ResearchUnitActionLayerSetting> OnLayerSettingNotifyAction { get; set; }

        /// <summary>
        /// 优化消息通知
        /// </summary>
        [XmlIgnore]
        public Action<OptimizeMsgEventArgs> OnMsgNotifyAction { get; set; }

        /// <summary>
        /// 进度变更通知
        /// </summary>
        [XmlIgnore]
        public Action<ResearchUnitActionGoodsItem> OnProgressAction { get; set; }

        #endregion

        #region Public Interface

        /// <summary>
        /// 统一交易设置
        /// </summary>
        [XmlElement]
        public CTacticTradeSetting TacticTradeSetting
        {
            get;
            set;
        }


        /// <summary>
        /// 基础账户设置
        /// </summary>
        [XmlElement]
        public CTradeUnitBaseAccountSetting BaseAccountSetting
        {
            get;
            set;
        }

        /// <summary>
        /// 优化设置
        /// </summary>
        [XmlElement]
        public COptimizeSetting OptimizeSetting
        {
            get;
            set;
        }

        /// <summary>
        /// 报告输出设置
        /// </summary>
        [XmlElement]
        public ReportCalcSetting ReportCalcSetting
        {
            get;
            set;
        }

        /// <summary>
        /// 优化对象
        /// </summary>
        [XmlElement]
        public COptimizeRptViewInfo OptimizeViewInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 优化任务
        /// </summary>
        [XmlAttribute]
        public string OptimizeTaskID
        {
            get;
            set;
        }

        /// <summary>
        /// 优化空间命名
        /// </summary>
        [XmlElement]
        public UnitNameBaseModel OptimizeSpaceNameModel
        {
            get;
            set;
        }

        /// <summary>
        /// 研究单元的状态
        /// </summary>
        [XmlAttribute]
        public EResearchUnitStatus UnitStatus { get; set; }

        /// <summary>
        /// 是否允许研究单元内相关模块的操作
        /// </summary>
        [XmlIgnore]
        public bool EnableChange
        {
            get
            {
                // Changes are blocked while the unit is running, loading data, preparing basic
                // data or waiting; every other status allows them.
                return UnitStatus != EResearchUnitStatus.Running
                    && UnitStatus != EResearchUnitStatus.LoadingData
                    && UnitStatus != EResearchUnitStatus.BasicData
                    && UnitStatus != EResearchUnitStatus.Wait;
            }
        }

        /// <summary>
        /// 是否完成任务
        /// </summary>
        [XmlIgnore]
        public bool IsFinished
        {
            get
            {
                return UnitStatus == EResearchUnitStatus.Finished;
            }
        }

        /// <summary>
        /// 刷新研究数据范围
        /// </summary>
        public void RefreshDataRanges()
        {
            // Each instrument recomputes with bar count 0 and fires its own OnRangeAction.
            Main?.RefreshDataRange();

            foreach (ResearchGoodsModel child in Childs)
            {
                child.RefreshDataRange();
            }
        }

        /// <summary>
        /// 名称或分组发生变化
        /// </summary>
        public void CallNameChanged()
        {
            // The name is copied into the optimize setting before listeners are told, so handlers
            // already see the updated setting.
            OptimizeSetting.CopyNameFrom(this);
            OnNameAction?.Invoke(GroupName, UnitName);
        }

        /// <summary>
        /// 关联策略变更
        /// </summary>
        public void CallTacticChanged()
        {
            // The master codes of the linked strategies are joined in list order, for example
            // "A_B" for codes A and B, and stored as both the optimize code and the task name;
            // with no strategies both become empty.
            OptimizeSetting.Code = OptimizeViewInfo.TaskName = string.Join("_", Tactics.Select(c => c.Master.Code));
            OnTacticAction?.Invoke(OptimizeViewInfo.TaskName);
        }

        /// <summary>
        /// 状态变更
        /// </summary>
        public void CallStatuChanged()
        {
            // The status description comes from NormalCommon.GetDesciption on the status enum.
            OnStatuAction?.Invoke(new ResearchUnitStatusInfo()
            {
                UnitStatusDesc = NormalCommon.GetDesciption(UnitStatus),
                OptTotalNum = OptimizeViewInfo.TotalNum
            });
        }

        /// <summary>
        /// 刷新优化结果
        /// </summary>
        public void CallDataReset()
        {
            OnDataResetAction?.Invoke();
        }

        /// <summary>
        /// 回调进度条
        /// </summary>
        public void CallProgressChanged()
        {
            // Builds a new snapshot of the view info on each call, formatting the creation time as
            // year/month/day with 24-hour time.
            OnProgressAction?.Invoke(new ResearchUnitActionGoodsItem()
            {
                CodeSeq = SeqModel.Seq,
                Dest = OptimizeViewInfo.TargetDesc,
                TaskStatus = UnitStatus,
                StatusDesc = NormalCommon.GetDesciption(UnitStatus),
                CreateDate = OptimizeViewInfo.CreateTime.ToString("yyyy/MM/dd HH:mm:ss"),
                Elapsed = OptimizeViewInfo.ElapsedDesc,
                LeaveDesc = OptimizeViewInfo.LeaveDesc,
                TotalNum = OptimizeViewInfo.TotalNum,
                RunNum = OptimizeViewInfo.RunNum,
                Progress = OptimizeViewInfo.Progress,
                QueuePos = OptimizeViewInfo.QueuePos,
                LayerRunNum = OptimizeViewInfo.LayerRunNum,
            });
        }

        #endregion

        #region Public Method

        /// <summary>
        /// 获取所有设置
        /// </summary>
        /// <param name="onlyUserLayer">true:仅仅获取资源来源是User的层级信息</param>
        /// <returns>所有设置</returns>
        public List<GoodsSettingModel> GetAllGoodsSettings(bool onlyUserLayer = false)
        {
            // The list holds the same GoodsSettingModel objects that the instruments use, main
            // first and children in order, so edits to them change this unit.
            var list = new List<GoodsSettingModel>();
            if (onlyUserLayer)
            {
                // A main instrument is skipped when it is not User-sourced, and so are such
                // children.
                if (Main != null && Main.Source == eTradeGoodsSource.User)
                {
                    list.Add(Main.GoodsSetting);
                }
                foreach (ResearchGoodsModel item in Childs)
                {
                    if (item.Source == eTradeGoodsSource.User)
                    {
                        list.Add(item.GoodsSetting);
                    }
                }
            }
            else
            {
                if (Main != null)
                {
                    list.Add(Main.GoodsSetting);
                }
                list.AddRange(Childs.Select(c => c.GoodsSetting));
            }
            return list;
        }

        /// <summary>
        /// 获取所有的品种和期别
        /// </summary>
        /// <returns></returns>
        public List<String> GetGoodsAndTerms()
        {
            // Each entry has the form "(code,term)", main first; for example, a main with code X
            // and term T gives "(X,T)".
            var list = new List<string>();
            if (Main != null)
            {
                list.Add(String.Format("({0},{1})", Main.Code, Main.GoodsSetting.DataRangeSetting.DataRange.TermDescEx));
            }
            foreach (ResearchGoodsModel item in Childs)
            {
                list.Add(String.Format("({0},{1})", item.Code, item.GoodsSetting.DataRangeSetting.DataRange.TermDescEx));
            }
            return list;
        }

        /// <summary>
        /// 根据品种和期别设置获取单元名称
        /// </summary>
        /// <returns>单元名称</returns>
        public String GetNewUnitNameByGoodsAndTerm()
        {
            // Produces "code_term" from the main instrument and falls back to a fixed default name
            // when there is none; the next two methods use the abbreviation or the category in the
            // same pattern.
            if (Main != null)
            {
                return String.Format("{0}_{1}", Main.Code, Main.GoodsSetting.DataRangeSetting.DataRange.TermDescEx);
            }
            return "研究单元";
        }

        /// <summary>
        /// 根据品种和期别设置获取单元名称
        /// </summary>
        /// <returns>单元名称</returns>
        public String GetNewUnitNameByGoodsNameAndTerm()
        {
            if (Main != null)
            {
                return String.Format("{0}_{1}", Main.Abbr, Main.GoodsSetting.DataRangeSetting.DataRange.TermDescEx);
            }
            return "研究单元";
        }

        /// <summary>
        /// 根据品种类型和期别设置获取单元名称
        /// </summary>
        /// <returns>单元名称</returns>
        public string GetNewUnitNameByCategory()
        {
            if (Main != null)
            {
                return string.Format("{0}_{1}", Main.CodeType, Main.GoodsSetting.DataRangeSetting.DataRange.TermDescEx);
            }
            return "研究单元";
        }

        /// <summary>
        /// 根据使用的策略计算单元名称
        /// </summary>
        /// <returns>研究单元名称</returns>
        public string GetNewUnitNameByTactics()
        {
            // The strategy master codes are passed to TradeUnitModel.GetUnitNameByTactics, which
            // builds the name.
            if (Tactics.Count > 0)
            {
                return TradeUnitModel.GetUnitNameByTactics(Tactics.Select(c => c.Master.Code).ToList(),false);
            }
            return "研究单元";
        }

        /// <summary>
        /// 获取新的合约代码
        /// </summary>
        /// <returns>合约代码</returns>
        public string GetNewGroupNameByGoodsCode()
        {
            // Group-name helpers fall back to a fixed placeholder text when there is no main
            // instrument.
            if (Main != null)
            {
                return Main.Code;
            }
            return "无";
        }

        /// <summary>
        /// 获取新的合约名称
        /// </summary>
        /// <returns>合约名称</returns>
        public string GetNewGroupNameByGoodsName()
        {
            if (Main != null)
            {
                return Main.Abbr;
            }
            return "无";
        }

        /// <summary>
        /// 获取新的合约类型
        /// </summary>
        /// <returns>合约类型</returns>
        public string GetNewGroupNameByCategory()
        {
            if (Main != null)
            {
                return Main.CodeType;
            }
            return "无";
        }

        /// <summary>
        /// 更新品种关联的数据设置
        /// </summary>
        /// <param name="index">索引，0-主品种，1-n子品种</param>
        /// <param name="layerSetting">数据层配置</param>
        public bool UpdateGoodsSettingModel(int index , int layerId,NativeLayerSetting layerSetting)
        {
            // Index 0 targets Main and index k targets Childs[k-1]; for example, with two
            // children, index 2 updates Childs[1] and index 3 returns false.
            if (index == 0)
            {
                // 更新主品种
                if (Main == null)
                {
                    // 无主品种
                    return false;
                }
                // UpdateLayerSetting refreshes only the display fields, so dates and bar count are
                // unchanged by this call.
                Main.UpdateLayerSetting(layerSetting);
                Main.ID = layerId;
            }
            else
            {
                // 更新子品种
                if (Childs.Count < index)
                {
                    return false;
                }
                ResearchGoodsModel childModel = Childs[index - 1];
                childModel.UpdateLayerSetting(layerSetting);
                childModel.ID = layerId;
            }
            return true;
        }

        /// <summary>
        /// 获取品种设置数量
        /// </summary>
        public int GoodsCount
        {
            get
            {
                // Counts the main instrument once when present plus every child, so one main and
                // three children give 4.
                int cnt = 0;
                if (Main != null)
                {
                    ++cnt;
                }
                cnt += Childs.Count;
                return cnt;
            }
        }

        #endregion
    }
}
