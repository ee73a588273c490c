/*
 * Drives local K-line data maintenance: it starts downloads, file imports and deletions on a
 * CNativeDataMaintain instance and passes itself as the callback sink, so the overridden On…
 * methods receive the results. Each start call sizes the shared KLineDataDownloadModel with Begin,
 * and the callbacks report progress through EndOne. Their UI work is routed through
 * HandleUIUpdate, and RefreshButtonStateAction is raised when a batch finishes. Download and
 * delete store their request id in the model, while import and export completions are counted
 * through locked sets of request ids. Goods synchronisation is separate: SyncGoods records pending
 * system events, and OnNativeSystemEvent clears them and raises RefreshEnableSyncGoodsAction once
 * none remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using BriviVik.Modules.Services.Futures;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.IO;
using ZenleTec.Services;

namespace ZenleTec.Modules.Sys.Services
{
    [Export(typeof(ISysDataManagerService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SysDataManagerService : CNativeDataMaintainSpi, ISysDataManagerService
    {
        // 数据维护类
        private CNativeDataMaintain m_CNativeDataMaintain = new CNativeDataMaintain();
        /// <summary>
        /// 下载数据请求所用的下载数据模型
        /// </summary>
        public KLineDataDownloadModel KLineDataDownloadModel { get; private set; } = new KLineDataDownloadModel();

        // 同步商品时产生的native事件，以及同步情况
        private ConcurrentDictionary<NativeSystemEventType, bool> m_dtSyncEvents = new ConcurrentDictionary<NativeSystemEventType, bool>();
        /// <summary>
        /// 刷新导入导出模块界面回调方法
        /// </summary>
        public Action RefreshButtonStateAction { get; set; }
        /// <summary>
        /// 用于导出本地数据请求的个数统计
        /// </summary>
        private HashSet<int> m_allExportTasks = new HashSet<int>();
        /// <summary>
        /// 用于导入本地数据请求的个数统计
        /// </summary>
        private HashSet<int> m_allImportTasks = new HashSet<int>();

        public SysDataManagerService()
        {
        }
#region 所有执行操作都响应调用结果，以及等待的回调处理。
        /// <summary>
        /// 历史数据下载
        /// </summary>
        /// <param name="natuveQuerys"></param>
        /// <returns></returns>
        public string DownloadData(List<NativeMDQuery> natuveQuerys)
        {
            // The period list comes from the model's Type and Term, and the expected callback
            // count is queries × periods: 4 queries with Term All (six periods) give Begin(24),
            // and Position data always uses the single T1 period.
            List<NativeTimeType> lsTimeTypes = GetTimeTypes(KLineDataDownloadModel.Type, KLineDataDownloadModel.Term);
            this.KLineDataDownloadModel.Begin(natuveQuerys.Count * lsTimeTypes.Count);
            int reqid = this.m_CNativeDataMaintain.getRequestId();
            string ret = ErrorMsg.GetFormatErrorMsg(this.m_CNativeDataMaintain.DownLoadData(natuveQuerys, lsTimeTypes, this, reqid));
            // Stored so that OnDownLoadData forwards only callbacks from this request and
            // StopDownloadData can cancel it; a later download or delete replaces it, after which
            // callbacks from this download are ignored.
            this.KLineDataDownloadModel.ReqID = reqid;

            return ret;
        }

        /// <summary>
        /// 停止下载历史数据
        /// </summary>
        public void StopDownloadData()
        {
            // Cancels whichever request id the model last stored, whether it came from
            // DownloadData or DeleteDatasEx.
            this.m_CNativeDataMaintain.StopDownLoadData(this.KLineDataDownloadModel.ReqID);
        }

        /// <summary>
        /// 导入本地数据
        /// </summary>
        public string ImportDatas(List<string> files, ref bool bHaveChange)
        {
            // failFileMsgs用于存储文件处理出错的信息
            List<string> failFileMsgs = new List<string>();
            // Every file counts as one step: rejected files call EndOne(false, "") right away, and
            // accepted files are finished by OnImportData.
            this.KLineDataDownloadModel.Begin(files.Count);
            GoodsKey goodsKey = null;
            foreach (var filePath in files)
            {
                if (!File.Exists(filePath))
                {
                    this.KLineDataDownloadModel.EndOne(false, string.Empty);
                    failFileMsgs.Add($"{filePath}不存在！");
                    continue;
                }

                // The name without extension has ')' removed and is then split on '(', '_' and '.'
                // into code, exchange name and period; CODE(EXCH)_M5 becomes CODE(EXCH_M5 and then
                // [CODE, EXCH, M5], and CODE_EXCH_M5 splits the same way.
                string[] fileNameElements = Path.GetFileNameWithoutExtension(filePath).Replace(")", "").Split(new char[] { '(', '_', '.' });
                // Any other part count is rejected, including a code that itself contains '_' or
                // '.'.
                if(fileNameElements.Length != 3)
                {
                    this.KLineDataDownloadModel.EndOne(false, string.Empty);
                    failFileMsgs.Add($"{filePath}文件名格式无法识别！");
                    continue;
                }

                // An unknown exchange name is treated like an unresolvable code and reported as
                // unrecognised goods.
                NativeExchange exchange = CNativeEnumConvert.NameToNativeExchange(fileNameElements[1]);
                if (exchange == NativeExchange.UnknownExchange)
                {
                    goodsKey = null;
                }
                else
                {
                    NativeCodeID codeId = GoodsPropertyService.Instance.GetCodeidByCodeExchange(fileNameElements[0], exchange);
                    // An empty code from the lookup also means the goods were not found.
                    goodsKey = string.IsNullOrEmpty(codeId.code) ? null : new GoodsKey(codeId);
                }

                if(goodsKey == null)
                {
                    this.KLineDataDownloadModel.EndOne(false, string.Empty);
                    failFileMsgs.Add($"{filePath}文件名中商品无法识别！");
                    continue;
                }

                // Last() is element 2 here because exactly three parts passed the check; see
                // ConvertToTimeType for the spellings it accepts.
                NativeTimeType timeType = ConvertToTimeType(fileNameElements.Last());
                if (timeType == NativeTimeType.UnkownTimeType)
                {
                    this.KLineDataDownloadModel.EndOne(false, string.Empty);
                    failFileMsgs.Add($"{filePath}文件名中周期无法识别，可识别周期为：Tick、10秒、1分钟、5分钟、15分钟、30分钟、日线");
                    continue;
                }

                // Each file gets its own request id, so the import task set holds one id per
                // accepted file.
                int reqid = this.m_CNativeDataMaintain.getRequestId();
                string strRet = ErrorMsg.GetFormatErrorMsg(this.m_CNativeDataMaintain.ImportLocalData(goodsKey.ConvertToCodeID(), timeType, filePath, this, reqid));
                // Non-blank text from the native call counts as a failed start: that file's step
                // is closed here and its id is never added to the import set.
                if (!string.IsNullOrWhiteSpace(strRet))
                {
                    this.KLineDataDownloadModel.EndOne(false, string.Empty);
                    failFileMsgs.Add(strRet);
                }
                else
                {
                    // Set only on success and never cleared here, so the caller must initialise
                    // it.
                    bHaveChange = true;
                    // Locked because OnImportData removes ids from the same set as each import
                    // answers.
                    lock (this.m_allImportTasks) // 表示导入成功，则添加到进行中的任务个数中
                    {
                        if (!this.m_allImportTasks.Contains(reqid))
                        { m_allImportTasks.Add(reqid); }
                    }
                }
            }

            // Messages are joined with a full-width semicolon; an empty result means no file was
            // rejected here.
            return string.Join("；", failFileMsgs);
        }

         /// <summary>
        /// 删除本地数据
        /// </summary>
        public string DeleteDatasEx(List<GoodsKey> lsGoods)
        {

            KLineDataDownloadModel model = this.KLineDataDownloadModel;
            List<NativeTimeType> lsTimes = GetTimeTypes(model.Type, model.Term);
            // Builds the cross product of goods and periods: 2 goods with Term All give 12
            // NativeKlineCode entries, and an empty goods list gives none.
            List<NativeKlineCode> timeTypes = new List<NativeKlineCode>();
            foreach (var goods in lsGoods)
            {
                foreach (var timeType in lsTimes)
                {
                    NativeKlineCode code = new NativeKlineCode();
                    code.codeID = goods.ConvertToCodeID();
                    code.timeType = timeType;
                    timeTypes.Add(code);
                }
            }

            NativeDelKlineInfo delInfo = new NativeDelKlineInfo();
            // Selection types other than Forward and Backward leave delType at its default value.
            switch (model.TimeSelectedType)
            {
                case ETimeSelectedType.Forward:
                    delInfo.delType = NativeDelKlineType.kDelFront;
                    break;
                case ETimeSelectedType.Backward:
                    delInfo.delType = NativeDelKlineType.kDelback;
                    break;
            }
            // Milliseconds from the epoch, converted through the current time zone, up to the
            // selected time. The long cast applies to TotalSeconds before the multiply, so 90.7 s
            // becomes 90 and then 90000.
            delInfo.time = (long)(this.KLineDataDownloadModel.SelectedDateTime - System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds * 1000;

            int reqid = this.m_CNativeDataMaintain.getRequestId();
            // Unlike download and import, no step count is given; OnDeleteLocalData passes a
            // progress rate to EndOne instead.
            this.KLineDataDownloadModel.Begin();
            string strRet = ErrorMsg.GetFormatErrorMsg(this.m_CNativeDataMaintain.DeleteLocalData(timeTypes, delInfo, this, reqid));
            // Stored so that StopDownloadData can target this request; OnDeleteLocalData does not
            // compare it.
            this.KLineDataDownloadModel.ReqID = reqid;
            return strRet;
        }
#endregion

        /// <summary>
        /// 同步商品
        /// </summary>
        /// <param name="lsCategorys"></param>
        /// <param name="bAll"></param>
        public void SyncGoods(List<NativeCategory> lsCategorys, bool bAll)
        {
            foreach (NativeCategory eCategory in lsCategorys)
            {
                // Categories without an event mapping are skipped, and so are events still pending
                // from an earlier call or an earlier list entry, so each event is requested at
                // most once until its callback arrives.
                NativeSystemEventType eventType = ConvertToEventType(eCategory, bAll);
                if (eventType == NativeSystemEventType.SE_None
                    || m_dtSyncEvents.ContainsKey(eventType))
                {
                    continue;
                }
                // Marked pending before the request so that OnNativeSystemEvent finds the entry
                // when the callback comes back.
                this.m_dtSyncEvents[eventType] = false;
                DataManager.Instance.ReqNativeSystemEvent(eventType, 1, 0);
            }

            // 立即给出同步完成的反馈
            if (this.GetEnableSyncGoods() && this.RefreshEnableSyncGoodsAction != null)
            {
                // Reached only when nothing is pending, such as for an empty list or only unmapped
                // categories; unlike the callback path, this call is not routed through
                // HandleUIUpdate.
                this.RefreshEnableSyncGoodsAction();
            }
        }

        /// <summary>
        /// bAll selects the Force variant of each category's update event and false selects the
        /// Delta variant. NC_Edb maps to SE_UpdBasicDataInfo either way, and any unlisted category
        /// gives SE_None, which SyncGoods skips.
        /// </summary>
        private NativeSystemEventType ConvertToEventType(NativeCategory eCategory, bool bAll)
        {
            NativeSystemEventType eType = NativeSystemEventType.SE_None;
            switch (eCategory)
            {
                case NativeCategory.CategoryFutures:
                    eType = bAll ? NativeSystemEventType.SE_UpdFutrPropertyForce : NativeSystemEventType.SE_UpdFutrPropertyDelta;
                    break;
                case NativeCategory.CategoryOptions:
                    eType = bAll ? NativeSystemEventType.SE_UpdOptPropertyForce : NativeSystemEventType.SE_UpdOptPropertyDelta;
                    break;
                case NativeCategory.CategorySpotTrans:
                    eType = bAll ? NativeSystemEventType.SE_UpdSpotPropertyForce : NativeSystemEventType.SE_UpdSpotPropertyDelta;
                    break;
                case NativeCategory.NC_Edb:
                    eType = bAll ? NativeSystemEventType.SE_UpdBasicDataInfo : NativeSystemEventType.SE_UpdBasicDataInfo;
                    break;
                case NativeCategory.CategoryStocks:
                    eType = bAll ? NativeSystemEventType.SE_UpdStkPropertyForce : NativeSystemEventType.SE_UpdStkPropertyDelta;
                    break;
                case NativeCategory.CategoryForeignFutures:
                    eType = bAll ? NativeSystemEventType.SE_UpdGlobalFutrPropertyForce : NativeSystemEventType.SE_UpdGlobalFutrPropertyDelta;
                    break;
                case NativeCategory.CategoryForeignStocks:
                    eType = bAll ? NativeSystemEventType.SE_UpdGlobalStkPropertyForce : NativeSystemEventType.SE_UpdGlobalStkPropertyDelta;
                    break;
            }

            return eType;
        }

        /// <summary>
        /// 商品同步是否已完成
        /// </summary>
        /// <returns></returns>
        public bool GetEnableSyncGoods()
        {
            // True when no requested sync event is still waiting for its callback.
            return m_dtSyncEvents.Count < 1;
        }

        public Action RefreshEnableSyncGoodsAction { get; set; }

        /// <summary>
        /// 商品同步相关回调
        /// </summary>
        /// <param name="systemEventType"></param>
        /// <param name="nativeError"></param>
        /// <returns></returns>
        public bool OnNativeSystemEvent(NativeSystemEventType systemEventType, NativeError nativeError)
        {
            // Events that this service did not request, or has already handled, return false
            // without touching the UI.
            if (!m_dtSyncEvents.TryRemove(systemEventType, out bool syncIt))
            {
                return false;
            }
            var bEnableSync = GetEnableSyncGoods();
            if (bEnableSync && this.RefreshEnableSyncGoodsAction != null)
            {
                HandleUIUpdate(() =>
                {
                    RefreshEnableSyncGoodsAction?.Invoke();
                });
            }
            // True only when this callback cleared the last pending event.
            return bEnableSync;
        }

        public Action<Action> UIUpdate { get; set; }
        /// <summary>
        /// When UIUpdate is set, the action is handed to it, so whoever sets it decides the thread;
        /// otherwise the action runs at once on the calling thread.
        /// </summary>
        void HandleUIUpdate(Action action)
        {
            if (UIUpdate != null)
            {
                UIUpdate(() =>
                {
                    action?.Invoke();
                });
            }
            else
            {
                action?.Invoke();
            }
        }


#region 私有方法
        /// <summary>
        /// 根据时间周期数据档搜索对应的具体时间周期
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="term"></param>
        /// <returns></returns>
        private List<NativeTimeType> GetTimeTypes(EDownloadDataType dataType, EDownloadDataTerm term)
        {
            List<NativeTimeType> timeTypes = new List<NativeTimeType>();
            // Position data ignores the term and always uses tick data (T1).
            if (dataType == EDownloadDataType.Position)
            {
                timeTypes.Add(NativeTimeType.T1);
                return timeTypes;
            }

            switch(term)
            {
                case EDownloadDataTerm.S10:
                    timeTypes.Add(NativeTimeType.S10);
                    break;
                case EDownloadDataTerm.M1:
                    timeTypes.Add(NativeTimeType.M1);
                    break;
                case EDownloadDataTerm.M5:
                    timeTypes.Add(NativeTimeType.M5);
                    break;
                case EDownloadDataTerm.M15:
                    timeTypes.Add(NativeTimeType.M15);
                    break;
                case EDownloadDataTerm.M30:
                    timeTypes.Add(NativeTimeType.M30);
                    break;
                case EDownloadDataTerm.D1:
                    timeTypes.Add(NativeTimeType.D1);
                    break;

                // All expands to six periods in this order. A term not listed here yields an empty
                // list, and DownloadData then calls Begin(0).
                case EDownloadDataTerm.All:
                    timeTypes.Add(NativeTimeType.S10);
                    timeTypes.Add(NativeTimeType.M1);
                    timeTypes.Add(NativeTimeType.M5);
                    timeTypes.Add(NativeTimeType.M15);
                    timeTypes.Add(NativeTimeType.M30);
                    timeTypes.Add(NativeTimeType.D1);
                    break;
            }
            return timeTypes;
        }

        /// <summary>
        /// 根据时间周期数据档搜索对应的具体时间周期
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="term"></param>
        /// <returns></returns>
        private Dictionary<NativeTimeType, string> GetDtTimeTypes(EDownloadDataType dataType, EDownloadDataTerm term)
        {
            // Uses the same period mapping as GetTimeTypes, pairing each period with a display
            // description. A single term uses its own description, All gives each period the
            // description of its matching term, and Position pairs T1 with the description of
            // whichever term is set.
            var dtTimeTypes = new Dictionary<NativeTimeType, string>();

            var strTerm = term.GetDesciption();
            if (dataType == EDownloadDataType.Position)
            {
                dtTimeTypes.Add(NativeTimeType.T1, strTerm);
                return dtTimeTypes;
            }

            switch (term)
            {
                case EDownloadDataTerm.S10:
                    dtTimeTypes.Add(NativeTimeType.S10, strTerm);
                    break;
                case EDownloadDataTerm.M1:
                    dtTimeTypes.Add(NativeTimeType.M1, strTerm);
                    break;
                case EDownloadDataTerm.M5:
                    dtTimeTypes.Add(NativeTimeType.M5, strTerm);
                    break;
                case EDownloadDataTerm.M15:
                    dtTimeTypes.Add(NativeTimeType.M15, strTerm);
                    break;
                case EDownloadDataTerm.M30:
                    dtTimeTypes.Add(NativeTimeType.M30, strTerm);
                    break;
                case EDownloadDataTerm.D1:
                    dtTimeTypes.Add(NativeTimeType.D1, strTerm);
                    break;
                case EDownloadDataTerm.All:
                    dtTimeTypes.Add(NativeTimeType.S10, EDownloadDataTerm.S10.GetDesciption());
                    dtTimeTypes.Add(NativeTimeType.M1, EDownloadDataTerm.M1.GetDesciption());
                    dtTimeTypes.Add(NativeTimeType.M5, EDownloadDataTerm.M5.GetDesciption());
                    dtTimeTypes.Add(NativeTimeType.M15, EDownloadDataTerm.M15.GetDesciption());
                    dtTimeTypes.Add(NativeTimeType.M30, EDownloadDataTerm.M30.GetDesciption());
                    dtTimeTypes.Add(NativeTimeType.D1, EDownloadDataTerm.D1.GetDesciption());
                    break;
            }
            return dtTimeTypes;
        }

        /// <summary>
        /// 根据字符串描述，搜索具体的周期描述
        /// </summary>
        /// <param name="strType"></param>
        /// <returns></returns>
        private NativeTimeType ConvertToTimeType(string strType)
        {
            NativeTimeType timeType = NativeTimeType.UnkownTimeType;
            // Matching is exact and case-sensitive. Accepted spellings are the Chinese label,
            // count then unit (such as 5M) and unit then count (such as M5); anything else returns
            // UnkownTimeType, which ImportDatas rejects.
            switch (strType)
            {
                case "Tick":
                case "1Tick": timeType = NativeTimeType.T1; break;
                case "10秒":
                case "10S":
                case "S10": timeType = NativeTimeType.S10; break;
                case "1分钟":
                case "1M":
                case "M1": timeType = NativeTimeType.M1; break;
                case "5分钟":
                case "5M":
                case "M5": timeType = NativeTimeType.M5; break;
                case "15分钟":
                case "15M":
                case "M15": timeType = NativeTimeType.M15; break;
                case "30分钟":
                case "30M":
                case "M30": timeType = NativeTimeType.M30; break;
                case "日线":
                case "1D":
                case "D1": timeType = NativeTimeType.D1; break;
            }
            return timeType;
        }

        private void Sort(List<NativeCategoryID> categories)
        {
            // Orders by CategoryCode with string.CompareTo, which is culture-sensitive.
            categories.Sort(delegate (NativeCategoryID a, NativeCategoryID b)
            {
                return a.CategoryCode.CompareTo(b.CategoryCode);
            });
        }

        private void Sort(List<GoodsKey> codeIds)
        {
            codeIds.Sort(GoodsKeyComparison);
        }

        /// <summary>
        /// Null keys sort after all others. After them, goods ending in 000 come first, those
        /// ending in 888 next, and the rest by string comparison; X2405, X888 and X000 sort as
        /// X000, X888, X2405.
        /// </summary>
        private int GoodsKeyComparison(GoodsKey a, GoodsKey b)
        {
            if(a == null)
            {
                return 1;
            }
            if(b == null)
            {
                return -1;
            }

            if (a.Goods.EndsWith("000"))
            {
                return -1;
            }
            if (b.Goods.EndsWith("000"))
            {
                return 1;
            }
            if (a.Goods.EndsWith("888"))
            {
                return -1;
            }
            if (b.Goods.EndsWith("888"))
            {
                return 1;
            }

            return a.Goods.CompareTo(b.Goods);
        }
#endregion

        /// <summary>
        /// Time of the last forwarded delete callback; it starts at construction time.
        /// </summary>
        private DateTime m_lastDeleteRefreshTime = DateTime.Now;
        public override void OnDeleteLocalData(int reqId, string codeId, string timeType, bool islast, NativeError err, double dRateOfProgress)
        {
            var now = DateTime.Now;
            // Throttles intermediate delete progress to at most one UI update per 600 ms; the
            // final callback always passes.
            if(!islast && (now - this.m_lastDeleteRefreshTime).TotalMilliseconds < 600)
            {
                return;
            }
            // Updated only when a callback is forwarded, so skipped callbacks do not extend the
            // window.
            this.m_lastDeleteRefreshTime = now;
            this.HandleUIUpdate(() =>
            {
                this.KLineDataDownloadModel.EndOne(islast, ErrorMsg.GetFormatErrorMsg(err), dRateOfProgress);
                if (islast  && this.RefreshButtonStateAction != null)
                {
                    this.RefreshButtonStateAction();
                }
            });
        }


        public override void OnDownLoadData(int reqId, NativeCodeID codeId, NativeTimeType timeType, bool islast, NativeError err)
        {
            // Callbacks whose reqId differs from the stored ReqID are dropped, so only the latest
            // download drives the model.
            if(reqId == this.KLineDataDownloadModel.ReqID)
            {
                this.HandleUIUpdate(() =>
                {
                    this.KLineDataDownloadModel.EndOne(islast, ErrorMsg.GetFormatErrorMsg(err));

                    if (islast && this.RefreshButtonStateAction != null)
                    {
                        this.RefreshButtonStateAction();
                    }
                });
            }
        }
        
        public override void OnExportData(int reqId, NativeCodeID codeId, NativeTimeType timeType, NativeError err)
        {
            string strRet = ErrorMsg.GetFormatErrorMsg(err);
            // A warning is shown only when there is error text and a code to name in it.
            if (!string.IsNullOrWhiteSpace(strRet) && !string.IsNullOrEmpty(codeId.code))
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Warning, $"导出{codeId.code}数据提示:{strRet}");
            }

            int taskNum = 0;
            // The count is read inside the lock and captured for the UI action, so the UI sees the
            // set size right after this removal; a count of zero marks the export batch finished,
            // and removing an id not in the set does nothing.
            lock (this.m_allExportTasks) // 表示导出该个任务，则在大于0时中除该任务
            {
                this.m_allExportTasks.Remove(reqId);
                taskNum = this.m_allExportTasks.Count;
            }

            this.HandleUIUpdate(() =>
            {
                this.KLineDataDownloadModel.EndOne(taskNum == 0, ErrorMsg.GetFormatErrorMsg(err));
                if (taskNum == 0 && this.RefreshButtonStateAction != null)
                {
                    this.RefreshButtonStateAction();
                }
            });
        }

        public override void OnImportData(int reqId, NativeCodeID codeId, NativeTimeType timeType, NativeError err)
        {
            string strRet = ErrorMsg.GetFormatErrorMsg(err);
            // As with exports, a warning is shown only when there is error text and a code to
            // name.
            if (!string.IsNullOrWhiteSpace(strRet) && !string.IsNullOrEmpty(codeId.code))
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Warning, $"导入{codeId.code}数据提示:{strRet}");
            }

            int taskNum = 0;
            // Completion is reported once the import id set is empty, that is when the last
            // accepted file of the batch has answered.
            lock (this.m_allImportTasks) // 表示导入该个任务，则在大于0时中除该任务
            {
                this.m_allImportTasks.Remove(reqId);
                taskNum = this.m_allImportTasks.Count;
            }
            // EndOne gets true only when the set was empty after this removal; otherwise each
            // file's callback adds one intermediate step.
            this.HandleUIUpdate(() =>
            {
                this.KLineDataDownloadModel.EndOne(taskNum == 0, ErrorMsg.GetFormatErrorMsg(err));
                if (taskNum == 0 && this.RefreshButtonStateAction != null)
                {
                    this.RefreshButtonStateAction();
                }
            });
        }

        public override void OnLocalKline(int reqId, NativeCodeID codeId, NativeTimeType timeType, List<NativeKLineData> klines, NativeError err) {}

    }
}
