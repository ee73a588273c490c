/*
 * Wraps a native fundamental-data engine, taken from FinanceInfoService.Instance in the
 * constructor, and turns its results into tree rows for the report views. A value query starts in
 * ReqFundamentalValues. It stores a ReqFundamentalValueArg under the native request id in
 * m_dtReqArgs and sends the request. OnBaiscData later matches the id, reports progress or removes
 * the entry, and converts each code's data through GetTimeDatas and ConvetToTreeData before
 * handing the rows to a callback. The m_RelationChanged flag makes CheckBuildFundamentalRelation
 * rebuild the native relation lazily: key edits and DestroyFundamentalRelation set it, and a build
 * clears it. Download progress is only tracked for the latest request id stored in
 * DataSettingModel, and UI work is routed through UIUpdate when one is set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Services;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;

namespace ZenleTec.Modules.Rpt.Services
{
    /// <summary>
    /// With the MEF Shared creation policy the container composes one instance, so the request
    /// table, relation flag and model are common to every importer of IBasicDataCenterService.
    /// </summary>
    [Export(typeof(IBasicDataCenterService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class BasicDataCenterService : IBasicDataCenterService
    {
        /// <summary>
        /// Native engine handle, set once in the constructor; every query, download and cancel
        /// below goes through it.
        /// </summary>
        private TBNativeFinanceInfo m_NativeFinanceInfo;

        private Int32 _count;

        /// <summary>
        /// Contexts of value queries that have been sent and not yet finished, keyed by native
        /// request id. ReqFundamentalValues adds them; they are removed on send failure, cancel or
        /// the finishing OnBaiscData call, which runs as a native callback.
        /// </summary>
        private readonly ConcurrentDictionary<Int32, ReqFundamentalValueArg> m_dtReqArgs = new ConcurrentDictionary<Int32, ReqFundamentalValueArg>();

        /// <summary>
        /// Starts true so the first CheckBuildFundamentalRelation call builds the relation without
        /// being forced.
        /// </summary>
        private bool m_RelationChanged = true;

        public BasicDataCenterService()
        {
            AllKeys = new List<CBasicDataSettingKey>();
            AllCodes = new List<CBasicDataSettingCode>();
            // Default window begins today and ends one year ahead; the slice time uses the same
            // end value, and EndTime only takes effect when EnableEndTime is set.
            var endTime = DateTime.Now.AddYears(1);
            DataSettingModel = new CBasicDataSettingModel()
            {
                EndTime = endTime,
                SliceTime = endTime,
                BeginTime = DateTime.Today

            };
            //初始化服务
            TBNativeFinanceInfo InitService()
            {
                // The callbacks are assigned rather than added, so this instance replaces whatever
                // handlers were previously set on the shared FinanceInfoService.
                var inst = FinanceInfoService.Instance;
                inst.OnBasicDataAction = OnBaiscData;
                inst.OnDownloadDataAction = OnDownloadBasicData;
                inst.OnDownloadRelationAction = OnDownloadRelationData;
                inst.OnCleanKeyDataAction = OnCleanKeyData;
                return inst.NativeInstance;
            }
            m_NativeFinanceInfo = InitService();
        }

        #region
        ///解决版本没适配刷新UI不能直接刷新问题
        public Action DownloadFinishAction { get; set; }

        ///解决版本没适配刷新UI不能直接刷新问题
        public Action<Action> UIUpdate { get; set; }

        /// <summary>
        /// Runs the action through UIUpdate when a host has supplied one, typically to marshal onto
        /// the UI thread; otherwise it runs inline on the calling thread. A null action is
        /// tolerated in both branches.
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
        /// <summary>
        /// 所有基础数据键名列表
        /// </summary>
        public List<CBasicDataSettingKey> AllKeys { get; private set; }

        public List<CBasicDataSettingCode> AllCodes { get; private set; }

        public CBasicDataSettingModel DataSettingModel { get; private set; }

        #endregion
        #region  操作基础数据服务

        /// <summary>
        ///  计算映射关系，ignoreChanged是否忽略监测改变的状态
        /// </summary>
        /// <param name="ignoreChanged"></param>
        public void CheckBuildFundamentalRelation(bool ignoreChanged = false)
        {
            // A rebuild happens when forced or when something has marked the relation dirty;
            // otherwise the call returns at once, so query methods can call it freely.
            if (ignoreChanged || m_RelationChanged)
            {
                // The flag is cleared before the native build, so if buildRelation throws, later
                // unforced calls will not retry until something marks the relation dirty again.
                this.m_RelationChanged = false;
                Logger.Info("BasicDataCenterService.CheckBuildFundamentalRelation Start...");
                m_NativeFinanceInfo.buildRelation();
                Logger.Info("BasicDataCenterService.CheckBuildFundamentalRelation End");
            }
        }


        public void DestroyFundamentalRelation()
        {
            m_NativeFinanceInfo.destroyRelation();
            // Marking dirty after destroying ensures the next query rebuilds instead of using the
            // torn-down relation.
            m_RelationChanged = true;
        }

        /// <summary>
        ///  刷新所有的键名
        /// </summary>
        public void RefreshAllKeys()
        {
            List<NativeBasicDataKeyInfo> lsInfos = new List<NativeBasicDataKeyInfo>();
            //取测本地的键名信息
            m_NativeFinanceInfo.getBuildKeyInfo(lsInfos);
            // A new list replaces AllKeys, sorted by Code with the current culture; anyone still
            // holding the previous list keeps the old contents.
            AllKeys = lsInfos.Select(x => { return new CBasicDataSettingKey(x); }).OrderBy(x => x.Code, StringComparer.CurrentCulture).ToList();
        }

        /// <summary>
        /// 刷新所有关联标的
        /// </summary>
        public void RefreshAllCodes()
        {
            List<NativeBasicDataCodeInfo> lsInfos = new List<NativeBasicDataCodeInfo>();
            //取测本地的键名信息
            m_NativeFinanceInfo.getBuildCodeInfo(lsInfos);
            AllCodes = lsInfos.Select(x => { return new CBasicDataSettingCode(x); }).OrderBy(x => x.Code, StringComparer.CurrentCulture).ToList();
        }

        /// <summary>
        ///  删除本地的基础数据键名
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public string RemoveKeys(List<CBasicDataSettingKey> items)
        {
            List<string> codes = items.Select(c => c.Code).ToList();
            // The native result is formatted into a message that callers treat as success when it
            // is null or empty.
            return ErrorMsg.GetFormatErrorMsg(m_NativeFinanceInfo.deleteFundamentalKeys(codes));
        }

        /// <summary>
        ///  删除本地的关联标的
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public string RemoveCodes(List<CBasicDataSettingCode> items)
        {
            return string.Empty;
        }

        /// <summary>
        /// 清理回调函数,是否成功
        /// </summary>
        public Action<Boolean> CleanFinishAction { get; set; }

        /// <summary>
        ///  清理本地数据，基础键名和关联标的
        /// </summary>
        /// <param name="lsKeys"></param>
        /// <param name="lsCodes"></param>
        public void CleanDatas(List<CBasicDataSettingKey> lsKeys, List<CBasicDataSettingCode> lsCodes)
        {
            // Both lists must be non-null. Keys and codes are removed independently, and a failure
            // in one still lets the other run; the message names only the first item of the
            // failing list.
            if (lsKeys.Count > 0)
            {///清理基础数据键名
                string errorMsg = RemoveKeys(lsKeys);
                if (!String.IsNullOrEmpty(errorMsg))
                {
                    ClientMessage.ShowMessage("清理基础数据键名", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, $"清理基础数据键名;{lsKeys[0]}等出错, {errorMsg}");
                }
            }
            if (lsCodes.Count > 0)
            {///清理关联标的
                string errorMsg = RemoveCodes(lsCodes);
                if (!String.IsNullOrEmpty(errorMsg))
                {
                    ClientMessage.ShowMessage("基础数据清理关联标的", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, $"基础数据清理关联标的:{lsCodes[0]}等出错,{errorMsg}");
                }
            }
        }

        /// <summary>
        ///  从基础数据中取得数据返回带时间戳，是否以slice最新的为基准,当为false时以所有的时间戳为基准
        /// </summary>
        /// <param name="lsKeys"></param>
        /// <param name="lsDatas"></param>
        /// <param name="bSlice"></param>
        /// <returns></returns>
        private Dictionary<Int64, List<CBasicKeyValueData>> GetTimeDatas(List<String> lsKeys, List<NativeKeyData> lsDatas, bool bSlice)
        {
            Dictionary<Int64, List<CBasicKeyValueData>> dtDatas = new Dictionary<Int64, List<CBasicKeyValueData>>();

            // Slice mode keeps one value per key, the first one returned, and puts them all under
            // a single timestamp.
            if (bSlice)
            {///以slice为基准时间为基准
                ///以获得的start数据为基准
                Int64 maxStart = 0;
                List<CBasicKeyValueData> lsStartCodeData = new List<CBasicKeyValueData>();
                foreach (var key in lsKeys)
                {
                    // Keys with no returned entry or an empty value list get a placeholder, so the
                    // result always has one entry per requested key, in lsKeys order.
                    var item = lsDatas.Find(c => c.key.Equals(key));
                    if (item == null || item.value.Count < 1)
                    {
                        lsStartCodeData.Add(new CBasicKeyValueData(key));
                        continue;
                    }
                    var data = item.value[0];
                    lsStartCodeData.Add(new CBasicKeyValueData(key, data));
                    // maxStart ends as the latest publish timestamp among the first values. For
                    // example, A at 100 and B at 250 give one entry under 250 holding A's and B's
                    // values. It stays 0 when no key has data.
                    if (data.utcPubTimestamp > maxStart)
                    {
                        maxStart = data.utcPubTimestamp;
                    }
                }
                // Slice mode always returns exactly one entry, even when every key is a
                // placeholder, so the empty-dictionary check in OnBaiscData never drops a slice
                // result.
                dtDatas.Add(maxStart, lsStartCodeData);
                return dtDatas;
            }
            #region
            //本地数据转化为字典，以时间戳为key
            foreach (var item in lsDatas)
            {
                foreach (var code in item.value)
                {
                    if (!dtDatas.ContainsKey(code.utcPubTimestamp))
                    {
                        dtDatas.Add(code.utcPubTimestamp, new List<CBasicKeyValueData>());
                    }
                    dtDatas[code.utcPubTimestamp].Add(new CBasicKeyValueData(item.key, code));
                }
            }
            //修补数据中没有得数据
            foreach (var codeData in dtDatas)
            {
                // Each bucket is rebuilt in lsKeys order with placeholders for missing keys. For
                // example, keys [A,B] with A@100, B@100 and A@200 give {100:[A,B], 200:[A,empty
                // B]}. Values for unrequested keys are dropped, and only the first duplicate of a
                // key within a bucket is kept.
                List<CBasicKeyValueData> lsNewCodeDatas = new List<CBasicKeyValueData>();
                foreach (var key in lsKeys)
                {
                    var item = codeData.Value.Find(c => c.Code.Equals(key));
                    if (item == null)
                    {
                        lsNewCodeDatas.Add(new CBasicKeyValueData(key));
                    }
                    else
                    {
                        lsNewCodeDatas.Add(item);
                    }
                }
                // Only the list contents change, not the dictionary, so changing them inside the
                // foreach over dtDatas is allowed.
                codeData.Value.Clear();
                codeData.Value.AddRange(lsNewCodeDatas);
            }
            #endregion
            return dtDatas;
        }

        /// <summary>
        /// 转化为树指定格式类
        /// </summary>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="dtDatas"></param>
        /// <param name="bSlice"></param>
        /// <returns></returns>
        private CBasicStrategyTreeData ConvetToTreeData(String code, String name, Dictionary<Int64, List<CBasicKeyValueData>> dtDatas, bool bSlice)
        {
            // An empty dictionary produces no row; callers skip a null result.
            if (dtDatas.Count < 1)
            {
                return null;
            }
            List<long> lsKeys = dtDatas.Keys.ToList();
            // Timestamps are sorted newest first. The newest becomes the root and the rest become
            // children in descending order; for example, {100,300,200} gives root 300 with
            // children 200 then 100.
            lsKeys.Sort((a, b) => b.CompareTo(a));
            Int64 mainKey = lsKeys.First();
            lsKeys.RemoveAt(0);

            List<CBasicKeyValueData> lsValueDatas = dtDatas[mainKey];
            Int64 dataTime = mainKey;
            if (lsValueDatas.Count > 0)
            {
                // When the bucket has values, the first entry's DataTime is shown instead of the
                // bucket timestamp, which is still passed separately as mainKey.
                dataTime = lsValueDatas[0].DataTime;
            }
            CBasicStrategyTreeData rootData = new CBasicStrategyTreeData(code, name, dataTime,
                mainKey, lsValueDatas, bSlice);
            //转化为树结构
            foreach (var lsKey in lsKeys)
            {
                Int64 subDataTime = lsKey;
                var lsSubValueData = dtDatas[lsKey];
                if (lsSubValueData.Count > 0)
                {
                    subDataTime = lsSubValueData[0].DataTime;
                }
                // Each child keeps a reference to the root row it belongs to.
                rootData.Childs.Add(new CBasicStrategyData(subDataTime, lsKey, lsSubValueData, rootData, bSlice));
            }
            return rootData;
        }

        /// <summary>
        /// Fallback receiver for finished queries, used only when the request carried no
        /// CallBackAction.
        /// </summary>
        public Action<List<CBasicStrategyTreeData>, Dictionary<String, List<String>>> RefreshTreeDatasAction { get; set; }

        /// <summary>
        /// Context kept between sending a value query and receiving its result, so the callback
        /// thread can rebuild rows the way the caller asked.
        /// </summary>
        internal class ReqFundamentalValueArg
        {
            /// <summary>
            /// 是否是slice最近的一条数据
            /// </summary>
            public Boolean IsSlice { get; set; }
            /// <summary>
            /// Requested codes by Code; results for codes not in here are ignored, and the Desc of
            /// each code becomes the row name.
            /// </summary>
            public Dictionary<String, CBasicDataSettingCode> DtCodes { get; set; }
            /// <summary>
            /// Requested key code mapped to its sub keys; the order of its keys sets the column
            /// order built by GetTimeDatas.
            /// </summary>
            public Dictionary<String, List<String>> DtKeys { get; set; }
            /// <summary>
            /// 请求的回调函数
            /// </summary>
            public Action<List<CBasicStrategyTreeData>, Dictionary<String, List<String>>> CallBackAction { get; set; }
            /// <summary>
            /// Receives percent and queue position while the request is still running.
            /// </summary>
            public Action<Int32, Int32> CallProgressAction { get; set; }
        }

        /// <summary>
        ///  页面请求设置的键名关联标的的基础数据
        /// </summary>
        public String ReqFundamentalValues(Action<List<CBasicStrategyTreeData>, Dictionary<String, List<String>>> callBackAction,
            Action<Int32, Int32> callProgressAction)
        {
            // Copies the model's current selections so later edits in the UI don't change this
            // request.
            List<CBasicDataSettingCode> lsCodes = DataSettingModel.CodeItems.ToList();
            List<CBasicDataSettingKey> lsKeys = DataSettingModel.KeyItems.ToList();
            // A request needs at least one code and one key; otherwise a message is returned and
            // nothing is sent.
            if (lsCodes.Count < 1 || lsKeys.Count < 1)
            {
                return "请求的基础数据键名或关联标的列表无数据";
            }
            CheckBuildFundamentalRelation();
            String errorMsg = String.Empty;
            bool bSlice = (DataSettingModel.QueryType == EBasicQueryType.Slice);
            // ToDictionary throws ArgumentException if two selected codes or two selected keys
            // share a Code.
            var reqArg = new ReqFundamentalValueArg()
            {
                IsSlice = bSlice,
                DtCodes = lsCodes.ToDictionary(c => c.Code),
                DtKeys = lsKeys.ToDictionary(c => c.Code, d => d.GetSubKeys()),
                CallBackAction = callBackAction,
                CallProgressAction = callProgressAction
            };

            // The id is written to the model so the view can cancel it. The context is registered
            // before the send, so a result that arrives before the call returns still finds it.
            var queryId = m_NativeFinanceInfo.getRequestID();
            DataSettingModel.ReqID = queryId;
            m_dtReqArgs.TryAdd(queryId, reqArg);

            if (bSlice)
            {///最新数据
                errorMsg = ErrorMsg.GetFormatErrorMsg(
                    m_NativeFinanceInfo.reqFundamentalValue(reqArg.DtCodes.Keys.ToList(),
                    reqArg.DtKeys.Keys.ToList(), NormalCommon.DateTimeToUnixMillTime(DataSettingModel.SliceTime), queryId));
            }
            else
            {///时间段
                // Times are sent as Unix milliseconds; without an enabled end time the range is
                // open-ended and uses DateTime.MaxValue.
                errorMsg = ErrorMsg.GetFormatErrorMsg(
                    m_NativeFinanceInfo.reqFundamentalValue(reqArg.DtCodes.Keys.ToList(),
                    reqArg.DtKeys.Keys.ToList(), NormalCommon.DateTimeToUnixMillTime(DataSettingModel.BeginTime),
                    NormalCommon.DateTimeToUnixMillTime(DataSettingModel.EnableEndTime
                    ? DataSettingModel.EndTime : System.DateTime.MaxValue), queryId));
            }
            if (!String.IsNullOrEmpty(errorMsg))
            {///请求发送失败
                // A failed send leaves no callback to clean up, so the context is dropped here to
                // keep the table from holding dead entries.
                m_dtReqArgs.TryRemove(queryId, out reqArg);
            }
            return errorMsg;
        }


        /// <summary>
        /// 下载基础数据
        /// </summary>
        /// <param name="lsKeys"></param>
        /// <param name="lsCodes"></param>
        /// <returns></returns>
        public String DownloadData(List<String> lsKeys, List<String> lsCodes, bool isViewDownload = true)
        {
            // Download requests get no context in m_dtReqArgs. Storing the id in DownloadModel
            // makes OnDownloadBasicData follow only this latest download and ignore progress from
            // earlier ones.
            var reqId = m_NativeFinanceInfo.getRequestID();
            DataSettingModel.DownloadModel.ReqID = reqId;
            DataSettingModel.DownloadModel.IsViewDownload = isViewDownload;
            return ErrorMsg.GetFormatErrorMsg(
                m_NativeFinanceInfo.downloadFundamentalData(lsCodes, lsKeys, reqId));
        }

        /// <summary>
        /// 取消请求基础数据,bDownload标识是否为下载
        /// </summary>
        /// <param name="nReqID"></param>
        public void CancelReq(int nReqID, bool bDownload = false)
        {
            // Value queries also drop their context so a late result is ignored by OnBaiscData;
            // downloads have none to drop.
            if (!bDownload)
            {
                ReqFundamentalValueArg arg;
                m_dtReqArgs.TryRemove(nReqID, out arg);
            }
            m_NativeFinanceInfo.cancelReq(nReqID);
        }

        #endregion

        #region 键名和标的
        /// <summary>
        /// 请求下载联动标的
        /// </summary>
        /// <param name="lsGroup"></param>
        /// <param name="isViewDownload"></param>
        /// <returns></returns>
        public String DownloadFundamentalRelation(List<String> lsGroup, bool isViewDownload = true)
        {
            // As with data downloads, only the latest relation request id is followed, here by
            // OnDownloadRelationData.
            var reqId = m_NativeFinanceInfo.getRequestID();
            DataSettingModel.RelationDownload.ReqID = reqId;
            DataSettingModel.RelationDownload.IsViewDownload = isViewDownload;
            return ErrorMsg.GetFormatErrorMsg(
                m_NativeFinanceInfo.downloadFundamentalRelation(lsGroup, reqId));
        }

        /// <summary>
        /// 取消关系请求, bDownload标识是否为下载
        /// </summary>
        /// <param name="nReqID"></param>
        /// <param name="bDownload"></param>
        public void CancelRelationReq(int nReqID, bool bDownload = false)
        {
            // Same pattern as CancelReq: only non-download requests have a stored context to
            // remove before the native cancel.
            if (!bDownload)
            {
                ReqFundamentalValueArg arg;
                m_dtReqArgs.TryRemove(nReqID, out arg);
            }
            m_NativeFinanceInfo.cancelReq(nReqID);
        }
        /// <summary>
        /// 下载数据完成
        /// </summary>
        public Action RelationFinishAction { get; set; }


        public torsafen.NativeBasicDataInfo GetFundamentalInfo(List<string> lsGroups, List<string> lsKeys, List<string> lsCodes)
        {
            CheckBuildFundamentalRelation();
            Logger.Info("BasicDataCenterService.GetFundamentalInfo Start...");
            torsafen.NativeBasicDataInfo ret = null;
            // When all three filters are null, group and key info are read separately and the code
            // list is left empty. If any filter is set, the native getBuildInfo call receives all
            // three, including the null ones.
            if (lsGroups == null && lsKeys == null && lsCodes == null)
            {
                ret = new torsafen.NativeBasicDataInfo();

                List<torsafen.NativeBasicDataGroupInfo> lsBInfo = new List<torsafen.NativeBasicDataGroupInfo>();
                m_NativeFinanceInfo.getBuildGroupInfo(ref lsBInfo);
                ret.groupInfos = lsBInfo;

                List<torsafen.NativeBasicDataKeyInfo> lskInfo = new List<torsafen.NativeBasicDataKeyInfo>();
                m_NativeFinanceInfo.getBuildKeyInfo(lskInfo);
                ret.keyInfos = lskInfo;

                ret.codeInfos = new List<torsafen.NativeBasicDataCodeInfo>();
            }
            else
            {
                ret = m_NativeFinanceInfo.getBuildInfo(lsGroups, lsKeys, lsCodes);
            }
            Logger.Info("BasicDataCenterService.GetFundamentalInfo End");
            return ret;
        }

        public String SetKeySubKeys(string key, List<string> lsSubKeys)
        {
            // The relation is marked dirty before the native call, so the next query rebuilds even
            // if the call reports an error.
            m_RelationChanged = true;
            return ErrorMsg.GetFormatErrorMsg(
                m_NativeFinanceInfo.setKeySubKeys(key, lsSubKeys));
        }


        public String SetKeyDescription(string key, string desc)
        {
            m_RelationChanged = true;
            return ErrorMsg.GetFormatErrorMsg(
                m_NativeFinanceInfo.setKeyDescription(key, desc));
        }


        /// <summary>
        /// The relation is built on demand before reading groups.
        /// </summary>
        public List<NativeBasicDataGroupInfo> GetFundamentalGroupInfo()
        {
            CheckBuildFundamentalRelation();
            List<torsafen.NativeBasicDataGroupInfo> lsInfos = new List<torsafen.NativeBasicDataGroupInfo>();
            m_NativeFinanceInfo.getBuildGroupInfo(ref lsInfos);
            return lsInfos;
        }


        /// <summary>
        /// Key info for the given groups, read after ensuring the relation is built.
        /// </summary>
        public List<NativeBasicDataKeyInfo> GetFundamentalKeyInfoByGroups(List<string> groupList)
        {
            CheckBuildFundamentalRelation();
            List<torsafen.NativeBasicDataKeyInfo> lsInfos = new List<torsafen.NativeBasicDataKeyInfo>();
            m_NativeFinanceInfo.getBuildKeyInfoByGroups(groupList, ref lsInfos);
            return lsInfos;
        }


        /// <summary>
        /// Fills a new group info through the native call; a key with no group returns whatever the
        /// native side leaves in it.
        /// </summary>
        public torsafen.NativeBasicDataGroupInfo GetFundamentalGroupInfoByKey(string key)
        {
            CheckBuildFundamentalRelation();
            torsafen.NativeBasicDataGroupInfo info = new torsafen.NativeBasicDataGroupInfo();
            m_NativeFinanceInfo.getBuildGroupInfoByKey(key, ref info);
            return info;
        }


        /// <summary>
        /// Reads the native code list directly; unlike the group and key queries, it does not call
        /// CheckBuildFundamentalRelation first.
        /// </summary>
        public List<NativeBasicDataCodeInfo> GetFundamentalCodeInfo()
        {
            List<torsafen.NativeBasicDataCodeInfo> lskInfo = new List<torsafen.NativeBasicDataCodeInfo>();
            m_NativeFinanceInfo.getBuildCodeInfo(lskInfo);
            return lskInfo;
        }

        #endregion


        /// <summary>
        ///  基础数据返回处理
        /// </summary>
        /// <param name="eventArgs"></param>
        private void OnBaiscData(BaiscDataEventArgs eventArgs)
        {
            // Results for ids with no context, such as cancelled, failed or download requests, are
            // ignored.
            ReqFundamentalValueArg reqArg = null;
            m_dtReqArgs.TryGetValue(eventArgs.ReqId, out reqArg);
            if (reqArg == null)
            {
                return;
            }
            // Progress calls leave the context in place so the finishing call can still find it.
            if (!eventArgs.IsFinish)
            {///进度还没完成

                if (reqArg.CallProgressAction != null)
                {
                    reqArg.CallProgressAction(eventArgs.Percent, eventArgs.QueuePos);
                }
                return;
            }
            ///从队列里取出来，找到对应的参数
            m_dtReqArgs.TryRemove(eventArgs.ReqId, out reqArg);
            // The second null check covers a cancel that removed the context between the lookup
            // and the remove. A finished result without data is dropped after its context is gone.
            if (reqArg == null || eventArgs.Datas == null)
            {
                return;
            }
            ///UI绑定数据
            List<CBasicStrategyTreeData> lsSource = new List<CBasicStrategyTreeData>();
            // Column order for every row comes from the requested key order.
            List<String> lsKey = reqArg.DtKeys.Keys.ToList();
            foreach (var codeItem in eventArgs.Datas)
            {///每一个标的格式为一行
                CBasicDataSettingCode setCode;
                // Returned codes are matched against the request; unmatched codes and codes stored
                // with a null setting produce no row.
                if (reqArg.DtCodes.TryGetValue(codeItem.code, out setCode))
                {
                    if (setCode == null)
                    {///未设置的 过滤掉
                        continue;
                    }
                    var dtDatas = GetTimeDatas(lsKey, codeItem.data, reqArg.IsSlice);
                    if (dtDatas.Count < 1)
                    {
                        continue;
                    }
                    ///转化格式
                    var treeData = ConvetToTreeData(codeItem.code, setCode.Desc, dtDatas, reqArg.IsSlice);
                    if (treeData != null)
                    {
                        lsSource.Add(treeData);
                    }
                }
            }
            // A per-request callback takes precedence; RefreshTreeDatasAction is used only when
            // the request had none.
            if (reqArg.CallBackAction != null)
            {///回调函数
                reqArg.CallBackAction(lsSource, reqArg.DtKeys);
                return;
            }
            if (RefreshTreeDatasAction != null)
            {
                RefreshTreeDatasAction(lsSource, reqArg.DtKeys);
            }
        }

        /// <summary>
        /// Filters to the latest download id, then leaves the native callback thread via Task.Run.
        /// The model update and the finish action run together through HandleUIUpdate, so the
        /// finish action sees the updated progress.
        /// </summary>
        void OnDownloadBasicData(bool isFinish, int percent, int reqId, int queuePos)
        {
            if (reqId != DataSettingModel.DownloadModel.ReqID)
            {
                return;
            }
            Task.Run(() =>
            {
                HandleUIUpdate(() =>
                {
                    DataSettingModel.DownloadModel.Update(isFinish, percent, queuePos);
                    if (isFinish && DownloadFinishAction != null)
                    {
                        DownloadFinishAction();
                    }
                });
            });
        }


        void OnDownloadRelationData(bool isFinish, int percent, int reqId, int queuePos)
        {
            if (reqId != DataSettingModel.RelationDownload.ReqID)
            {
                return;
            }
            Task.Run(() =>
            {
                // For downloads started from the view, the relation is rebuilt by force on the
                // worker thread before the UI hears that the download finished.
                if (isFinish && DataSettingModel.RelationDownload.IsViewDownload)
                {///如果是界面加载过来的，直接加载关系
                    CheckBuildFundamentalRelation(true);
                }
                HandleUIUpdate(() =>
                {
                    DataSettingModel.RelationDownload.Update(isFinish, percent, queuePos);
                    if (isFinish && RelationFinishAction != null)
                    {
                        RelationFinishAction();
                    }

                });
            });
        }

        /// <summary>
        /// After native key data is cleaned, the relation is rebuilt by force off the callback
        /// thread, and CleanFinishAction is then told true; this path never reports false.
        /// </summary>
        void OnCleanKeyData()
        {
            Task.Run(() =>
            {
                CheckBuildFundamentalRelation(true);
                if (CleanFinishAction != null)
                {
                    HandleUIUpdate(() =>
                    {
                        CleanFinishAction(true);

                    });
                }
            });
        }
    }
}
