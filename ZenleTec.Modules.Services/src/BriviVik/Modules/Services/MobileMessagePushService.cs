/*
 * Sends notifications and stock-screening results to the mobile client through the mobile service
 * proxy taken from DataManager. Client messages are filtered by the enabled types in the global
 * message settings and sent at once, one message each, under the default topic. Screening results
 * are mapped to mobile items and handed to a broker that is created on first use. The broker
 * buffers them per topic, throttles each topic by a minimum period read from the user's
 * privileges, keeps only the newest item per code, and sends in batches of 50. A long-running loop
 * sweeps the buffers every 20 seconds so that held-back items are still sent.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Authen;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.Services
{
	/// <summary>
	///     手机消息推送的服务
	/// </summary>
	[Export(typeof (IMobileMessagePushService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class MobileMessagePushService : IMobileMessagePushService
    {
        /// <summary>
        /// 移动端torsafen组件服务代理
        /// </summary>
        private readonly IMobileServiceClr mobileService;

        /// <summary>
        /// 默认的推送主题
        /// </summary>
        private const string DefaultTopic = "notify.list";

        /// <summary>
        /// 策略雷达推送主题
        /// </summary>
        private const string StrategyRadarTopic = "strategyRadar.list";

        /// <summary>
        /// 选股池推送主题
        /// </summary>
        private const string EventPublishTopic = "eventPublish.list";

        /// <summary>
        /// 选股池推送主题(用以传多任务)
        /// </summary>
        private const string EventPublishExTopic = "eventPublishex.list";

        /// <summary>
        /// 频繁事件推送代理
        /// </summary>
        private FrequentEventPushBroker eventPushBroker;

		/// <summary>
		///     推送消息的设置信息
		/// </summary>
		private MsgUpdateTypeSetting setting
        {
            // Read on every access, so the filters always use the current global settings object
            // rather than a copy taken at construction.
            get { return SysGlobals.GlMsgSettings.MsgUpdateTypeSetting; }
        }

		/// <summary>
		///     初始化手机消息推送组件
		/// </summary>
		public MobileMessagePushService()
        {
            setting.CheckInitTypes();
            // The proxy is captured once; every send, including those made later by the broker,
            // goes through this instance.
            mobileService = DataManager.Instance.MobileServiceClr;
        }

        /// <summary>
        ///     推送消息
        /// </summary>
        /// <param name="appMessageClr">推送消息</param>
        public void Push(AppMessageClr appMessageClr)
        {
            // Sent as given, without the type or terminal filtering that the collection overload
            // applies.
            mobileService.pushMessage(appMessageClr);
        }

		/// <summary>
		///     推送消息
		///     <remarks>按照设置过滤消息</remarks>
		/// </summary>
		/// <param name="msgs">消息对象</param>
		public void Push(IEnumerable<ClientMsgEntity> msgs)
        {
            // An empty sequence returns before any filtering or sending.
            if (msgs.Any() == false) return;
            // A message is dropped if it has no type, if its type is not enabled in the settings,
            // or if it targets the local terminal. Each remaining message becomes its own push
            // under the default topic and keeps its terminal type. ToArray builds every push
            // before the first one is sent.
            foreach (var appMessageClr in msgs.Where(x => x.MsgType.HasValue && SettingContains((ENotifyMsgType) x.MsgType.Value) && x.TerminalType != (int) NativeTerminalType.TT_Local)
                .Select(x => CreateDefaultMessage(new MobileMsgResponseDataItem(x, (ENotifyMsgType) x.MsgType.Value), x.TerminalType)).ToArray())
            {
                mobileService.pushMessage(appMessageClr);
            }
        }

		/// <summary>
		///     设置里是否包含了某种类型的推送
		/// </summary>
		/// <param name="type">类型</param>
		/// <returns>结果</returns>
		private bool SettingContains(ENotifyMsgType type)
        {
            // Settings decide which notification types reach the phone. Screening events are gated
            // through the strategy-alert (G_MSG_STRATEGY_ALERT) type.
            return setting.HsUpdateTypes.Contains(type);
        }

		/// <summary>
		///     创建指定对象的推送消息
		/// </summary>
		/// <param name="dataItem">消息数据</param>
		private static AppMessageClr CreateDefaultMessage(MobileMsgResponseDataItem dataItem,NativeTerminalType terminalType)
        {
            // Casts the enum so both overloads share a single construction path.
            return CreateDefaultMessage(dataItem, (int) terminalType);
        }

		/// <summary>
		///     创建指定对象的推送消息
		/// </summary>
		/// <param name="dataItem">消息数据</param>
		private static AppMessageClr CreateDefaultMessage(MobileMsgResponseDataItem dataItem,int terminalType)
        {
            // The single item is wrapped in an array, so default-topic content is always a JSON
            // array, even for one message.
            return CreateMessage(DefaultTopic,
                new[]
                {
                    dataItem
                },terminalType);
        }

		/// <summary>
		///     创建推送消息
		/// </summary>
		/// <typeparam name="T">消息数据的类型</typeparam>
		/// <param name="topic">发送的频道</param>
		/// <param name="data">消息数据</param>
		/// <returns>推送消息实例</returns>
		private static AppMessageClr CreateMessage<T>(string topic, IEnumerable<T> data,NativeTerminalType terminalType)
        {
            return CreateMessage(topic, data, (int) terminalType);
        }

		/// <summary>
		///     创建推送消息
		/// </summary>
		/// <typeparam name="T">消息数据的类型</typeparam>
		/// <param name="topic">发送的频道</param>
		/// <param name="data">消息数据</param>
		/// <returns>推送消息实例</returns>
		private static AppMessageClr CreateMessage<T>(string topic, IEnumerable<T> data,int terminalType)
        {
            // The whole sequence is serialized, so the content is a JSON array of the items.
            return new AppMessageClr
            {
                topic = topic,
                content = JsonConvert.SerializeObject(data),
                terminalType = terminalType
            };
        }

        /// <summary>
        ///     创建推送消息
        /// </summary>
        /// <typeparam name="T">消息数据的类型</typeparam>
        /// <param name="topic">发送的频道</param>
        /// <param name="data">消息数据</param>
        /// <returns>推送消息实例</returns>
        private static AppMessageClr CreateMessageBody<T>(string topic, T data, NativeTerminalType terminalType)
        {
            return CreateMessageBody(topic, data, (int)terminalType);
        }

        /// <summary>
        ///     创建推送消息
        /// </summary>
        /// <typeparam name="T">消息数据的类型</typeparam>
        /// <param name="topic">发送的频道</param>
        /// <param name="data">消息数据</param>
        /// <returns>推送消息实例</returns>
        private static AppMessageClr CreateMessageBody<T>(string topic, T data, int terminalType)
        {
            // The object itself is serialized rather than a sequence of items. The grouped
            // per-task bodies of the multi-task topic are built this way.
            return new AppMessageClr
            {
                topic = topic,
                content = JsonConvert.SerializeObject(data),
                terminalType = terminalType
            };
        }

        /// <summary>
        /// 推送选股池
        /// </summary>
        public void PushStockPick(IEnumerable<ScreenGoodsResultModel> goods)
        {
            // Unlike the event variants, this path is not gated by the strategy-alert setting.
            PushCore(goods, EventPublishTopic);
        }

        /// <summary>
        /// 推送选股池事件
        /// </summary>
        public void PushStockPickOnEvent(IEnumerable<ScreenGoodsResultModel> goods)
        {
            // The screening push on the normal publish topic goes out only when the strategy-alert
            // type is enabled.
            if (SettingContains(ENotifyMsgType.G_MSG_STRATEGY_ALERT)) 
            {
                PushCore(goods, EventPublishTopic);
            }
        }

        /// <summary>
        /// 推送选股池事件 和 手机端获取周期一致
        /// </summary>
        public void PushStockPickExOnEvent(IEnumerable<ScreenGoodsResultModel> goods)
        {
            if (SettingContains(ENotifyMsgType.G_MSG_STRATEGY_ALERT))
            {
                // On this topic the broker groups items by task before sending, instead of sending
                // a flat list.
                PushCore(goods, EventPublishExTopic);
            }
        }

        private void PushCore(IEnumerable<ScreenGoodsResultModel> goods,string topic)
        {
            // Created on first use and then reused, so each service instance has one broker with
            // one background sweep.
            if (eventPushBroker == null) eventPushBroker = new FrequentEventPushBroker(this);
            // CodeID later serves as the key for removing duplicates, and the converted creation
            // time decides which duplicate is kept. ToArray takes a snapshot before the items are
            // buffered.
            var mobileScreenGoodsResultItems = goods.Select(x => new MobileScreenGoodsResultItem
            {
                TaskId = x.TaskId,
                IsOveride = x.IsOveride,
                Seq = x.Seq,
                CodeID = x.DataRange.GoodsKey.nCodeID,
                GoodsCode = x.GoodsCode,
                GoodsAbbr = x.GoodsAbbr,
                TacticDesc = x.TacticDesc,
                CreateDateTimett = x.Create.DateTimeToTimett(),
            }).ToArray();
            // The items may be sent now or held until the topic's minimum period has passed.
            eventPushBroker.Push(topic, mobileScreenGoodsResultItems);
        }

        /// <summary>
        /// 频繁事件推送代理
        /// </summary>
        private class FrequentEventPushBroker
        {
            /// <summary>
            /// 最小的推送时间
            /// </summary>
            private static readonly TimeSpan Delay = TimeSpan.FromSeconds(20);
            /// <summary>
            /// One entry per topic, holding its buffer and last send time. Entries are added on a
            /// topic's first push and are never removed.
            /// </summary>
            private readonly Dictionary<string, TopicBody> lastTopicPushTimeDict;
            private readonly MobileMessagePushService service;
            private Task task;
            public FrequentEventPushBroker(MobileMessagePushService service)
            {
                lastTopicPushTimeDict = new Dictionary<string, TopicBody>();
                this.service = service;
            }

            public void Push(string topic, IEnumerable<MobileScreenGoodsResultItem> msgs)
            {
                if (task == null)
                {
                    // The background sweep starts only once, on the first push to any topic.
                    task = new Task(async () => await PushTaskAsync(), TaskCreationOptions.LongRunning);
                    task.Start();
                }
                TopicBody body;
                // A topic's first push creates its body, with a period taken from the user
                // privilege.
                if (!lastTopicPushTimeDict.TryGetValue(topic, out body))
                {
                    body = new TopicBody(topic, GetMinPeriod(topic));
                    lastTopicPushTimeDict.Add(topic, body);
                }
                // Buffering and the send attempt run under the body's lock, so the background
                // sweep cannot pop the same buffer at the same time.
                lock (body.SyncRoot)
                {
                    body.Push(msgs);
                    // Sends now if the topic allows it. A topic's first batch goes out at once;
                    // later batches wait for the sweep or for a later push.
                    TryPopBody(body);
                }
            }

            private TimeSpan GetMinPeriod(string topic)
            {
                // The period is the value of the user's PSA_WECHAT_INTERVAL privilege, in seconds.
                // The topic argument is not used, so all topics share this period. A zero or
                // negative value becomes 60 seconds in TopicBody.
                return TimeSpan.FromSeconds((double)AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_WECHAT_INTERVAL).Value);
            }

            private bool TryPopBody(TopicBody body)
            {
                var now = DateTime.Now;
                if (body.TestCanPop(now))
                {
                    // Pop records the send time, empties the buffer and returns at most one item
                    // per code.
                    var list = body.Pop(now).ToList();
                    if (body.Topic == EventPublishExTopic)
                    {
                        List<string> idlist = new List<string>();
                        Dictionary<string, MobilePublishGoodsBody> pubbodydic = new Dictionary<string, MobilePublishGoodsBody>();
                        // Items are grouped by TaskId. idlist keeps task ids in the order they
                        // first appear, and each group takes its IsOveride flag from that task's
                        // first item.
                        foreach (var msg in list)
                        {
                            if (!pubbodydic.ContainsKey(msg.TaskId))
                            {
                                var pubbody = new MobilePublishGoodsBody() { TaskId = msg.TaskId, IsOveride = msg.IsOveride ,IsFinished = false};
                                pubbody.Datas.Add(new MobilePublishGoodsItem(msg));
                                pubbodydic.Add(msg.TaskId, pubbody);
                                idlist.Add(msg.TaskId);
                            }
                            else
                            {
                                MobilePublishGoodsBody pubbody;
                                if (pubbodydic.TryGetValue(msg.TaskId, out pubbody))
                                {
                                    pubbody.Datas.Add(new MobilePublishGoodsItem(msg));
                                }
                            }
                        }
                        // A task flagged IsOveride clears every task listed before it. Example:
                        // tasks A, B(override), C give the list B, C, with the override flag set.
                        List<string> pushlist = new List<string>(); bool isOverideBefore = false;
                        foreach (var id in idlist)
                        {
                            MobilePublishGoodsBody pubbody;
                            if (pubbodydic.TryGetValue(id, out pubbody))
                            {
                                if (pubbody.IsOveride)
                                {
                                    pushlist.Clear();
                                    isOverideBefore = true;
                                }
                                pushlist.Add(id);
                            }
                        }
                        // Each task is sent in chunks of 50. Only the first chunk sent after an
                        // override carries IsOveride, and the last chunk of each task is marked
                        // IsFinished. Example: 120 items give chunks of 50, 50 and 20, and only
                        // the third is finished.
                        foreach (var id in pushlist)
                        {
                            MobilePublishGoodsBody pubbody;
                            if (pubbodydic.TryGetValue(id, out pubbody))
                            {
                                int count = pubbody.Datas.Count;
                                Logger.Info(string.Format("正在向移动端推送事件：{0} (包含 {1} 条消息)", body.Topic, count));
                                List<MobilePublishGoodsBody> sendList = new List<MobilePublishGoodsBody>();
                                for (int i = 0; i < count; i += 50)
                                {
                                    MobilePublishGoodsBody spubbody = new MobilePublishGoodsBody() { TaskId = pubbody.TaskId, IsOveride = isOverideBefore ,IsFinished = false};
                                    spubbody.Datas.AddRange(pubbody.Datas.GetRange(i, Math.Min(count - i, 50)));
                                    sendList.Add(spubbody);
                                    // Cleared after the first chunk, so the override flag reaches
                                    // the client once per sweep, not once per chunk or per task.
                                    isOverideBefore = false;
                                }
                                // Every grouped task holds at least one item, so the chunk loop
                                // runs at least once and the list is never empty here.
                                sendList.Last().IsFinished = true;
                                foreach (MobilePublishGoodsBody sendbody in sendList)
                                {
                                    service.mobileService.pushMessage(CreateMessageBody(body.Topic, sendbody, NativeTerminalType.TT_App));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Other topics send the flat list as JSON arrays of up to 50 items.
                        // Example: 120 items go as the ranges 0–49, 50–99 and 100–119.
                        var count = list.Count;
                        Logger.Info(string.Format("正在向移动端推送事件：{0} (包含 {1} 条消息)", body.Topic, count));
                        for (var i = 0; i < count; i += 50)
                        {
                            service.mobileService.pushMessage(CreateMessage(body.Topic, list.GetRange(i, Math.Min(count - i, 50)), NativeTerminalType.TT_App));
                        }
                    }
                    // True means a send happened; both callers ignore the result.
                    return true;
                }
                return false;
            }

            private async Task PushTaskAsync()
            {
                while (true)
                {
                    try
                    {
                        // Sweeps every topic under its lock and sends any buffer whose period has
                        // passed. An exception is logged and skips the delay, so the next sweep
                        // starts at once.
                        foreach (var body in lastTopicPushTimeDict.Values)
                        {
                            lock (body.SyncRoot)
                            {
                                TryPopBody(body);
                            }
                        }
                        await Task.Delay(Delay);
                    }
                    catch (Exception ex)
                    {
                        Logger.FatalError(ex.ToString());
                    }
                }
            }

            /// <summary>
            /// Buffer and throttle state for one topic. Callers must hold SyncRoot when calling
            /// Push, TestCanPop or Pop.
            /// </summary>
            private class TopicBody
            {
                private static readonly TimeSpan DefaultMinPeriod = TimeSpan.FromSeconds(60);
                private DateTime lastPushTime;
                private readonly List<MobileScreenGoodsResultItem> messages;

                public TopicBody(string topic, TimeSpan span)
                {
                    Topic = topic;
                    // A zero or negative period falls back to 60 seconds, so the throttle is never
                    // disabled.
                    MinPeriod = span.Ticks <= 0 ? DefaultMinPeriod : span;
                    messages = new List<MobileScreenGoodsResultItem>();
                }

                public string Topic { get; }

                public TimeSpan MinPeriod { get; }


                public IEnumerable<MobileScreenGoodsResultItem> Messages => messages;

                public object SyncRoot { get; } = new object();

                public void Push(IEnumerable<MobileScreenGoodsResultItem> msgs)
                {
                    messages.AddRange(msgs);
                }

                /// <summary>
                /// lastPushTime keeps its default value until the first Pop, and that default marks
                /// the topic as never sent.
                /// </summary>
                private bool IsDefaultTime => lastPushTime == default(DateTime);

                public bool TestCanPop(DateTime time)
                {
                    // A send needs at least one buffered item, and either no earlier send or a
                    // full MinPeriod since the last one. Example: with a 60-second period and a
                    // send at 10:00:00, a call at 10:00:45 fails and one at 10:01:05 succeeds.
                    return messages.Count > 0 && (IsDefaultTime || time - lastPushTime >= MinPeriod);
                }

                public IEnumerable<MobileScreenGoodsResultItem> Pop(DateTime time)
                {
                    lastPushTime = time;
                    // Keeps the newest item per CodeID by CreateDateTimett. The stable descending
                    // sort keeps the earlier buffered item on equal times, and the codes stay in
                    // the order they first appeared.
                    var result = messages.GroupBy(x => x.CodeID)
                        .Select(@group => @group.OrderByDescending(g => g.CreateDateTimett).First())
                        .ToArray();
                    messages.Clear();
                    return result;
                }
            }
        }
    }
}
