/*
 * Request and response bodies for the mobile topics. Responses derive from MobileResponseBodyBase,
 * which carries Topic and ErrorMsg, and requests derive from the non-generic
 * MobileRequestBodyBase; each subclass adds its own Data member. Most response bodies also have a
 * constructor that copies Topic and ErrorMsg from another response body before starting an empty
 * Data, so a handler can reuse those two fields and then fill in results.
 * MobileMsgResponseDataItem flattens a message's time, type, content and level into plain fields,
 * and MsgUpdateTypeSetting records which message types update and which pop up. Most bodies create
 * their lists up front, but a few leave a single-object Data null.
 */
using System;
using System.Collections.Generic;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.Entities
{
    #region 基类
    /// <summary>
    /// Base of the response bodies. The default constructor sets both strings to empty, so a new
    /// body never exposes a null ErrorMsg or Topic.
    /// </summary>
    public class MobileResponseBodyBase
    {
        public MobileResponseBodyBase()
        {
            ErrorMsg = string.Empty;
            Topic = string.Empty;
        }

        /// <summary>
        /// Copies only ErrorMsg and Topic, and src must not be null or the property reads throw.
        /// Derived bodies chain here and then create an empty Data of their own, because the base
        /// type carries no data to copy.
        /// </summary>
        public MobileResponseBodyBase(MobileResponseBodyBase src)
        {
            this.ErrorMsg = src.ErrorMsg;
            this.Topic = src.Topic;
        }

        public string ErrorMsg
        {
            get;
            set;
        }

        public string Topic
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A response whose Data is a plain list of strings, which is empty after construction.
    /// </summary>
    public class MobileResponseDataBodyBase : MobileResponseBodyBase
    {
        public MobileResponseDataBodyBase()
            : base()
        {
            this.Data = new List<string>();
        }

        public List<string> Data
        {
            get;
            set;
        }
    }
    #endregion

    #region 消息内容
    /// <summary>
    /// Message response body whose Data holds one MobileMsgResponseDataItem per message. Both
    /// constructors start with an empty list.
    /// </summary>
    public class MobileMsgResponseBody : MobileResponseBodyBase
    {
        public MobileMsgResponseBody()
        {
            this.Data = new List<MobileMsgResponseDataItem>();
        }

        public MobileMsgResponseBody(MobileResponseBodyBase src)
            : base(src)
        {
            this.Data = new List<MobileMsgResponseDataItem>();
        }
        
        public List<MobileMsgResponseDataItem> Data
        {
            get;
            set;
        }
    }

    public class MobileMsgResponseDataItem
    {
        public MobileMsgResponseDataItem()
        {
        }

        /// <summary>
        /// messageTime is the Unix timestamp from ClientUtils and formatTime is the DateTimeOffset
        /// text of the same moment. Its offset comes from time.Kind (UTC gives +00:00, otherwise
        /// the local offset) and its format from the current culture. The enum is stored as its int
        /// value.
        /// </summary>
        public MobileMsgResponseDataItem(DateTime time, ENotifyMsgType type, string msg, string des, int level)
        {
            this.messageTime = ClientUtils.DateTimeToUnixTimestamp(time);
            this.formatTime = new DateTimeOffset(time).ToString();
            this.messageDescribe = des;
            this.messageData = msg;
            this.messageType = (int)type;
            this.messageLevel = level;
        }

        /// <summary>
        /// When MsgTime is null, messageTime stays 0 and formatTime stays null. When MsgLevel is
        /// null, messageLevel stays 0.
        /// </summary>
        public MobileMsgResponseDataItem(ClientMsgEntity clientMsg)
        {
            if (clientMsg.MsgTime != null)
            {
                this.messageTime = ClientUtils.DateTimeToUnixTimestamp(clientMsg.MsgTime.Value);
                this.formatTime = new DateTimeOffset(clientMsg.MsgTime.Value).ToString();
            }
            ENotifyMsgType type = ENotifyMsgType.G_MSG_NONE;
            // When MsgType is null, the item falls back to G_MSG_NONE. A stored value is cast
            // to the enum without any range check.
            if (clientMsg.MsgType != null)
            {
                type = (ENotifyMsgType)clientMsg.MsgType.Value;
            }
            // The description is looked up from the resolved type, not from the stored content, so
            // a null MsgType yields the G_MSG_NONE description.
            this.messageDescribe = CNativeEnumConvert.ConvertToDescription(type);
            this.messageData = clientMsg.MsgContent;
            this.messageType = (int)type;
            if (clientMsg.MsgLevel != null)
            {
                this.messageLevel = clientMsg.MsgLevel.Value;
            }
        }

        /// <summary>
        /// Works like the single-argument form, except the caller supplies the type and
        /// clientMsg.MsgType is never read.
        /// </summary>
        public MobileMsgResponseDataItem(ClientMsgEntity clientMsg, ENotifyMsgType type)
        {
            if (clientMsg.MsgTime != null)
            {
                this.messageTime = ClientUtils.DateTimeToUnixTimestamp(clientMsg.MsgTime.Value);
                this.formatTime = new DateTimeOffset(clientMsg.MsgTime.Value).ToString();
            }
            this.messageDescribe = CNativeEnumConvert.ConvertToDescription(type);
            this.messageData = clientMsg.MsgContent;
            this.messageType = (int)type;
            if (clientMsg.MsgLevel != null)
            {
                this.messageLevel = clientMsg.MsgLevel.Value;
            }
        }

        /// <summary>
        /// Unix timestamp from ClientUtils.DateTimeToUnixTimestamp. It is 0 for items built by the
        /// empty constructor or from a message without MsgTime.
        /// </summary>
        public long messageTime
        {
            get;
            set;
        }

        public string formatTime
        {
            get;
            set;
        }

        public string messageData
        {
            get;
            set;
        }

        public string messageDescribe
        {
            get;
            set;
        }

        /// <summary>
        /// The int value of an ENotifyMsgType, not the enum itself.
        /// </summary>
        public int messageType
        {
            get;
            set; 
        }

        public int messageLevel
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds two sets of notify message types, one for updates and one for popups, with Inited
    /// marking that defaults were applied. The XML attributes name the elements
    /// UpdateTypes/UpdateTypeItem and PopupTypes/PopupTypeItem, and write Inited as an attribute.
    /// </summary>
    public class MsgUpdateTypeSetting
    {
        public MsgUpdateTypeSetting()
        {
            this.HsUpdateTypes = new HashSet<ENotifyMsgType>();
            this.HsPopupTypes = new HashSet<ENotifyMsgType>();
        }

        /// <summary>
        /// Applies defaults once: if Inited is already true, including when it was read back as
        /// true, nothing changes. Otherwise HsUpdateTypes is replaced by a set of just
        /// G_MSG_TRADE_NOTIFY and G_MSG_POSITION_MONITOR. HsPopupTypes keeps whatever it held and
        /// gets every enum value added, with duplicates dropped by the set.
        /// </summary>
        public void CheckInitTypes()
        {
            if (this.Inited)
            {
                return;
            }

            this.Inited = true;

            this.HsUpdateTypes = new HashSet<ENotifyMsgType>() { ENotifyMsgType.G_MSG_TRADE_NOTIFY
                                                                , ENotifyMsgType.G_MSG_POSITION_MONITOR};
            // Enum.GetValues yields every defined member, G_MSG_NONE included, so after the first
            // call popups are on for all types.
            foreach (ENotifyMsgType enumValue in Enum.GetValues(typeof(ENotifyMsgType)))
            {
                this.HsPopupTypes.Add(enumValue);
            }
        }

        [System.Xml.Serialization.XmlArray("UpdateTypes"), System.Xml.Serialization.XmlArrayItem("UpdateTypeItem")]
        public HashSet<ENotifyMsgType> HsUpdateTypes
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlArray("PopupTypes"), System.Xml.Serialization.XmlArrayItem("PopupTypeItem")]
        public HashSet<ENotifyMsgType> HsPopupTypes
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool Inited
        {
            get;
            set;
        }
    }
    #endregion

    #region 工作空间列表
    /// <summary>
    /// Workspace list response, where each Data entry is a named group of workspaces. The list
    /// starts empty in both constructors.
    /// </summary>
    public class MobileWorkSpaceResponseBody : MobileResponseBodyBase
    {
        public MobileWorkSpaceResponseBody()
        {
            this.Data = new List<MobileWorkSpaceResponseGroupItem>();
        }

        public MobileWorkSpaceResponseBody(MobileResponseBodyBase src)
            : base(src)
        {
            this.Data = new List<MobileWorkSpaceResponseGroupItem>();
        }
        
        public List<MobileWorkSpaceResponseGroupItem> Data
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One group name with its workspaces. The string constructor chains to the default one, so
    /// workspaces is an empty list rather than null either way.
    /// </summary>
    public class MobileWorkSpaceResponseGroupItem
    {
        public MobileWorkSpaceResponseGroupItem()
        {
            this.workspaces = new List<MobileWorkSpaceResponseDataItem>();
        }

        public MobileWorkSpaceResponseGroupItem(string strGroup)
            : this()
        {
            this.group = strGroup;
        }

        public string group
        {
            get;
            set;
        }

        public List<MobileWorkSpaceResponseDataItem> workspaces
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Like the group item, but nested through childs. workspaces and childs both start as empty
    /// lists, so a tree is built by adding to childs at each level.
    /// </summary>
    public class MobileWorkSpaceResponseTreeItem
    {
        public MobileWorkSpaceResponseTreeItem()
        {
            this.workspaces = new List<MobileWorkSpaceResponseDataItem>();
        }

        public MobileWorkSpaceResponseTreeItem(string strGroup)
            : this()
        {
            this.group = strGroup;
        }

        public string group
        {
            get;
            set;
        }

        public List<MobileWorkSpaceResponseDataItem> workspaces
        {
            get;
            set;
        } = new List<MobileWorkSpaceResponseDataItem>();

        public List<MobileWorkSpaceResponseTreeItem> childs
        {
            get;
            set;
        } = new List<MobileWorkSpaceResponseTreeItem>();
    }

    /// <summary>
    /// One workspace entry: option starts empty and type starts at 0, while name, is_open and
    /// status stay null until set. is_open and status are strings, not flags.
    /// </summary>
    public class MobileWorkSpaceResponseDataItem
    {
        public MobileWorkSpaceResponseDataItem()
        {
            this.option = new List<string>();
            this.type = 0;
        }

        public string name
        {
            get;
            set;
        }

        public string is_open
        {
            get;
            set;
        }

        public string status
        {
            get;
            set;
        }

        public long type
        {
            get;
            set;
        }
        
        public List<string> option
        {
            get;
            set;
        }
    }
    #endregion

    /// <summary>
    /// workspace控制命令请求项目
    /// </summary>
    public class MobileWorkSpaceReqCmdItem
    {
        /// <summary>
        /// Stores both names as given, with no checks on null or empty values.
        /// </summary>
        public MobileWorkSpaceReqCmdItem(string group, string unit)
        {
            GroupName = group;
            UnitName = unit;
        }

        public string GroupName
        {
            get;
            set;
        }

        public string UnitName
        {
            get;
            set;
        }
    }

    #region 公式/函数列表
    /// <summary>
    /// Response listing commands. Each item pairs a cmd with a cmdName, and the list starts empty
    /// in both constructors.
    /// </summary>
    public class MobileCmdListResponseBody : MobileResponseBodyBase
    {
        public MobileCmdListResponseBody()
        {
            this.Data = new List<MobileCmdListResponseDataItem>();
        }

        public MobileCmdListResponseBody(MobileResponseBodyBase src)
            : base(src)
        {
            this.Data = new List<MobileCmdListResponseDataItem>();
        }
        
        public List<MobileCmdListResponseDataItem> Data
        {
            get;
            set;
        }
    }

    public class MobileCmdListResponseDataItem
    {
        /// <summary>
        /// Both strings start empty rather than null.
        /// </summary>
        public MobileCmdListResponseDataItem()
        {
            this.cmd = string.Empty;
            this.cmdName = string.Empty;
        }

        public string cmd
        {
            get;
            set;
        }

        public string cmdName
        {
            get;
            set;
        }
    }
    #endregion

    #region 命令请求
    /// <summary>
    /// A command request whose Data is a list of strings. Topic starts empty through the base class
    /// and Data starts as an empty list.
    /// </summary>
    public class MobileCmdRequestBody : MobileRequestBodyBase
    {
        public MobileCmdRequestBody()
        {
            this.Data = new List<string>();
        }
        
        public List<string> Data
        {
            get;
            set;
        }
    }
    #endregion

    #region 自选行情
    /// <summary>
    /// Custom quote response nested three levels deep: groups, then second-level groups, then quote
    /// items.
    /// </summary>
    public class MobileCustomQuoteResponseBody : MobileResponseBodyBase
    {
        public MobileCustomQuoteResponseBody()
        {
            this.Data = new List<MobileCustomQuoteGroup>();
        }

        public MobileCustomQuoteResponseBody(MobileResponseBodyBase src)
            : base(src)
        {
            this.Data = new List<MobileCustomQuoteGroup>();
        }
        
        public List<MobileCustomQuoteGroup> Data
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Top level of the quote tree; groupMember starts as an empty list.
    /// </summary>
    public class MobileCustomQuoteGroup
    {
        public string GroupName
        {
            get;
            set;
        }

        public List<MobileCustomQuoteSecondGroup> groupMember
        {
            get;
            set;
        } = new List<MobileCustomQuoteSecondGroup>();
    }

    /// <summary>
    /// Second level of the quote tree; member starts as an empty list.
    /// </summary>
    public class MobileCustomQuoteSecondGroup
    {
        public string secondGroupName
        {
            get;
            set;
        }

        public List<MobileCustomQuoteItem> member
        {
            get;
            set;
        } = new List<MobileCustomQuoteItem>();
    }

    public class MobileCustomQuoteItem
    {
        /// <summary>
        /// 代码Hash值
        /// </summary>
        public long HashCode
        {
            get;
            set;
        }

        /// <summary>
        /// 代码名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 品种描述,20150430
        /// </summary>
        public string NameDes
        {
            get;
            set;
        }
    }
    #endregion

    #region 发送自选行情组请求
    /// <summary>
    /// Mirrors the quote response tree, but where the response lists MobileCustomQuoteItem objects,
    /// the request's second level lists bare long values.
    /// </summary>
    public class MobileCustomQuoteRequestBody : MobileRequestBodyBase
    {
        public List<MobileCustomQuoteGroupReq> Data
        {
            get;
            set;
        } = new List<MobileCustomQuoteGroupReq>();
    }

    public class MobileCustomQuoteGroupReq
    {
        public string GroupName
        {
            get;
            set;
        }

        public List<MobileCustomQuoteSecondGroupReq> groupMember
        {
            get;
            set;
        } = new List<MobileCustomQuoteSecondGroupReq>();
    }

    public class MobileCustomQuoteSecondGroupReq
    {
        public string secondGroupName
        {
            get;
            set;
        }

        public List<long> member
        {
            get;
            set;
        } = new List<long>();
    }
    #endregion

    #region 品种筛选中模糊搜索品种请求，和获取筛选品种请求是一样的格式
    /// <summary>
    /// Its Data is a list of strings that starts empty.
    /// </summary>
    public class MobileScreenSearchGoodsRequestBody : MobileRequestBodyBase
    {
        public List<string> Data
        {
            get;
            set;
        } = new List<string>();
    }

    /// <summary>
    /// A named list of MobileScreenGoodsResultItem results, empty after construction.
    /// </summary>
    public class MobleScreenSearchGoodsResponseItem
    {
        public string name
        {
            get;
            set;
        }

        public List<MobileScreenGoodsResultItem> data
        {
            get;
            set;
        } = new List<MobileScreenGoodsResultItem>();
    }
    #endregion

    #region 品种筛选命令发送
    public class MobileScreenCmdRequestBody : MobileRequestBodyBase
    {
        public List<MobileScreenCmdItem> Data
        {
            get;
            set;
        } = new List<MobileScreenCmdItem>();
    }

    /// <summary>
    /// A command string with a list of workspace strings that starts empty.
    /// </summary>
    public class MobileScreenCmdItem
    {
        public string command
        {
            get;
            set;
        }

        public List<string> workspace
        {
            get;
            set;
        } = new List<string>();
    }
    #endregion

    #region 获取品种筛选列表
    /// <summary>
    /// Has no constructor taking a source body, so Topic and ErrorMsg are set directly rather than
    /// through the base copy constructor. Data starts empty.
    /// </summary>
    public class MobileScreenGoodsResponseBody : MobileResponseBodyBase
    {
        public MobileScreenGoodsResponseBody()
        {
            this.Data = new List<MobileScreenGoodsResultItem>();
        }
        
        public List<MobileScreenGoodsResultItem> Data
        {
            get;
            set;
        }
    }
    #endregion

    #region 模式下单监控模块
    #region 添加删除模式下单
    /// <summary>
    /// Unlike the list-based request bodies, Data here is a single item that starts null. It
    /// carries one cmd and its list of pattern/code pairs.
    /// </summary>
    public class MobilePatternMonitorCmdRequestBody : MobileRequestBodyBase
    {
        public MoblilePatternMonitorCmdItem Data
        {
            get;
            set;
        }
    }

    public class MoblilePatternMonitorCmdItem
    {
        public string cmd
        {
            get;
            set;
        }

        public List<MobilePatternMonitorReqOrderItem> OpList
        {
            get;
            set;
        } = new List<MobilePatternMonitorReqOrderItem>();
    }

    /// <summary>
    /// Identifies a pattern order by its Pattern and Code pair. Equals and GetHashCode compare by
    /// these two values, so instances work as keys in hash-based collections.
    /// </summary>
    public class MobilePatternMonitorReqOrderItem
    {
        public string Pattern
        {
            get;
            set;
        }

        public string Code
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The as-cast gives null for any other type, so such objects compare unequal instead
            // of throwing.
            MobilePatternMonitorReqOrderItem other = obj as MobilePatternMonitorReqOrderItem;
            if (other != null)
            {
                // String == is ordinal and case-sensitive, and two items whose fields are both
                // null are equal.
                return this.Code == other.Code && this.Pattern == other.Pattern;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // A null field adds 0. The two hashes are summed, so ("A","B") and ("B","A") hash
            // alike while Equals still tells them apart. In the default unchecked context,
            // overflow wraps.
            int nCodeHashCode = this.Code == null ? 0 : this.Code.GetHashCode();
            int nPatternHashCode = this.Pattern == null ? 0 : this.Pattern.GetHashCode();

            return nCodeHashCode + nPatternHashCode;
        }
    }
    #endregion

    #region 模式下单管理器中拿到的数据结构
    public class MoblilePatternMonitorSearchOrdersResponse
    {
        public List<MobilePatternMonitorOrderItem> Data
        {
            get;
            set;
        } = new List<MobilePatternMonitorOrderItem>();
    }

    /// <summary>
    /// One pattern order row. Goods starts as an empty list, and every other field stays at its
    /// default until set.
    /// </summary>
    public class MobilePatternMonitorOrderItem
    {
        public int Seq
        {
            get;
            set;
        }

        #region 20150731
        public string Status
        {
            get;
            set;
        }
        #endregion

        public string Pattern
        {
            get;
            set;
        }

        public string DataSourceMode
        {
            get;
            set;
        }

        public string Quantity
        {
            get;
            set;
        }

        public string TradeAccountName
        {
            get;
            set;
        }

        public long CreateDateTimett
        {
            get;
            set;
        }

        /// <summary>
        /// Code and Name pairs for the goods in the order; the list starts empty.
        /// </summary>
        public List<MobilePatternMonitorGoodsItem> Goods
        {
            get;
            set;
        } = new List<MobilePatternMonitorGoodsItem>();

        public string Code
        {
            get;
            set;
        }

        public string Remark
        {
            get;
            set;
        }
    }

    public class MobilePatternMonitorGoodsItem
    {
        public string Code
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }
    }
    #endregion

    #region 模式下单管理器中拿到的数据结构
    public class MoblilePatternMonitorSearchOrderSymblesResponse
    {
        public List<MobilePatternMonitorSymbleItemOfPatternOrder> Data
        {
            get;
            set;
        } = new List<MobilePatternMonitorSymbleItemOfPatternOrder>();
    }

    /// <summary>
    /// Groups MobilePatternMonitorSymbleItem entries under the pattern/code pair they belong to.
    /// PatternOrder starts null and Data starts empty.
    /// </summary>
    public class MobilePatternMonitorSymbleItemOfPatternOrder
    {
        public MobilePatternMonitorReqOrderItem PatternOrder
        {
            get;
            set;
        }

        public List<MobilePatternMonitorSymbleItem> Data
        {
            get;
            set;
        } = new List<MobilePatternMonitorSymbleItem>();
    }
    #endregion

    #region 模式下单管理器中拿到的数据结构
    public class MoblilePatternMonitorSearchOrderEntrustResponse
    {
        public List<MobilePatternMonitorTradeOrderItemOfPatternOrder> Data
        {
            get;
            set;
        } = new List<MobilePatternMonitorTradeOrderItemOfPatternOrder>();
    }

    /// <summary>
    /// Groups MobilePatternMonitorTradeOrderItem entries under their pattern/code pair.
    /// PatternOrder starts null and Data starts empty.
    /// </summary>
    public class MobilePatternMonitorTradeOrderItemOfPatternOrder
    {
        public MobilePatternMonitorReqOrderItem PatternOrder
        {
            get;
            set;
        }

        public List<MobilePatternMonitorTradeOrderItem> Data
        {
            get;
            set;
        } = new List<MobilePatternMonitorTradeOrderItem>();
    }
    #endregion
    #endregion

    #region 模式参数列表
    /// <summary>
    /// Pattern list response; Data starts empty in both constructors.
    /// </summary>
    public class MobilePatternListResponseBody : MobileResponseBodyBase
    {
        public MobilePatternListResponseBody()
        {
            this.Data = new List<MobilePatternListDataItem>();
        }

        public MobilePatternListResponseBody(MobileResponseBodyBase src)
            : base(src)
        {
            this.Data = new List<MobilePatternListDataItem>();
        }
        
        public List<MobilePatternListDataItem> Data
        {
            get;
            set;
        }
    }

    #region 获取模式参数列表请求
    /// <summary>
    /// Data reuses MobilePatternListDataItem, the item type of the pattern list response, and
    /// starts null.
    /// </summary>
    public class MobilePatternParamListRequestBody : MobileRequestBodyBase
    {
        public MobilePatternListDataItem Data
        {
            get;
            set;
        }
    }

    #region 模式参数列表响应
    /// <summary>
    /// Its Data is a MobilePatternOrderRequestDataItem, the same type the order request sends. Both
    /// constructors create it, so it is never null after construction.
    /// </summary>
    public class MobilePatternParamListResponseBody : MobileResponseBodyBase
    {
        public MobilePatternParamListResponseBody()
        {
            this.Data = new MobilePatternOrderRequestDataItem();
        }

        public MobilePatternParamListResponseBody(MobileResponseBodyBase src)
            : base(src)
        {
            this.Data = new MobilePatternOrderRequestDataItem();
        }
        
        public MobilePatternOrderRequestDataItem Data
        {
            get;
            set;
        }
    }

    public class MobilePatternParamListResponseDataItem
    {
        /// <summary>
        /// Enums starts empty, while the string fields stay null and both bools stay false until
        /// set.
        /// </summary>
        public MobilePatternParamListResponseDataItem()
        {
            this.Enums = new List<string>();
        }

        /// <summary>
        /// 策略名称
        /// </summary>
        public string StrategyName
        {
            get;
            set;
        }

        /// <summary>
        /// 策略作者
        /// </summary>
        public string StrategyAuthor
        {
            get;
            set;
        }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 参数描述
        /// </summary>
        public string Desc
        {
            get;
            set;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// 是否必须设置
        /// </summary>
        public bool IsMust
        {
            get;
            set;
        }

        /// <summary>
        /// 是否交易方向类型
        /// </summary>
        public bool IsTradeSide
        {
            get;
            set;
        }

        /// <summary>
        /// 参数枚举值列表
        /// </summary>
        public List<string> Enums
        {
            get;
            set;
        }

        /// <summary>
        /// 参数选择项
        /// </summary>
        public string Value
        {
            get;
            set;
        }
    }
    #endregion
    #endregion
    #endregion

    #region 下模式单请求
    /// <summary>
    /// Data is not created by default, so a new body holds null until the caller assigns one.
    /// </summary>
    public class MobilePatternOrderRequestBody : MobileRequestBodyBase
    {
        public MobilePatternOrderRequestDataItem Data
        {
            get;
            set;
        }
    }
    #endregion

    #region 下模式单响应
    /// <summary>
    /// patternOrder.cmd的应答：每个创建的模式单元(或命中的缓存报告)一项
    /// </summary>
    public class MobilePatternOrderResponseBody : MobileResponseBodyBase
    {
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public List<MobilePatternOrderResponseReportItem> Data { get; set; } = new List<MobilePatternOrderResponseReportItem>();
    }

    /// <summary>
    /// 一个可取报告的模式单元；patternReport.cmd以它为请求。
    /// </summary>
    public class MobilePatternOrderResponseReportItem
    {
        /// <summary>
        /// Stores the three values as given. With no parameterless constructor, every instance is
        /// made through this one.
        /// </summary>
        public MobilePatternOrderResponseReportItem(string pattern, string code, long id)
        {
            this.Pattern = pattern;
            this.Code = code;
            this.ID = id;
        }

        public string Pattern { get; set; }
        public string Code { get; set; }
        public long ID { get; set; }
    }
    #endregion
}
