/*
 * Defines the per-user desktop settings saved as XML in the user's config folder, with nested
 * e-mail settings and a cache of recently used instruments. Static helpers write and read
 * XLUserDesktop.xml through BriviVik.Common.XmlSerialize. Properties marked XmlAttribute become
 * attributes of their element, and the constructors set the values a new object starts with.
 * CUserInstrumentCacheManager counts instrument use through AdjustCacheInstrument and hands back
 * the leading entries through ReadCacheInstrumentList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BriviVik.Common;


namespace ZenleTec.Modules.Services
{
    //客户端配置XML类
    [XmlRoot("UserDesktop")]
    public class CUserDesktop
    {
        /// <summary>
        /// Defaults for a new profile; ShowRunning is left false. The nested objects are created
        /// here so a fresh instance never reaches their members or CopyFrom calls through a null.
        /// </summary>
        public CUserDesktop()
        {
            RecentWorkSpaces = new List<string>();
            RecentCount = 10;
            ShowNavigateBar = true;
            ShowToolBar = true;
            ShowStateBar = true;
            ShowDrawBar = false;
            ShowCrashManager = true;
            bNoPromptChangeCTPQuote = false;
            StartFlagWithWorkRoom = 0;
            WindowMode = EWindowMode.ActiveHaveTitle;
            LastSaveWorkRoom = "行情与策略";
            EnableDefaultTacticArgs = false;
            LockAppendGoodsTactics = false;
            RunningHeight = 22;
            EmailManage = new CEmailManage();
            EmailConfigHelper = new CEmailConfigHelper();
            InstrumentCacheManager = new CUserInstrumentCacheManager();
        }

        /// <summary>
        /// 用于判断,是否启动时,启动WorkRoom
        /// 为0,则不进行操作
        /// 为1,则进行操作
        /// </summary>
        [XmlAttribute]
        public int StartFlagWithWorkRoom { get; set; }

        /// <summary>
        /// Starts as ActiveHaveTitle.
        /// </summary>
        [XmlAttribute]
        public EWindowMode WindowMode { get; set; }

        [XmlAttribute]
        public string LastSaveWorkRoom { get; set; }
        [XmlAttribute]
        public bool bNoPromptChangeCTPQuote { get; set; }

        /// <summary>
        /// Not set by the constructor, so it starts false.
        /// </summary>
        [XmlAttribute]
        public bool ShowRunning { get; set; }

        /// <summary>
        /// Starts at 22.
        /// </summary>
        [XmlAttribute]
        public int RunningHeight { get; set; }

        [XmlAttribute]
        public bool ShowCrashManager { get; set; }//是否显示崩溃管理器
        /// <summary>
        /// 是否显示ToolBar工具栏
        /// </summary>
        [XmlAttribute]
        public bool ShowToolBar { get; set; }

        [XmlAttribute]
        public bool ShowStateBar { get; set; }
        [XmlAttribute]
        public bool ShowDrawBar { get; set; }
        [XmlAttribute]
        public bool ShowNavigateBar { get; set; }
        /// <summary>
        /// 默认公式设置； 是否将 VERSION,TACTIC_LEVEL 置为 0,0
        /// </summary>
        [XmlAttribute]
        public bool EnableDefaultTacticArgs { get; set; }
        /// <summary>
        /// 锁定叠加品种的标的合约,连续合约时
        /// </summary>
        [XmlAttribute]
        public bool LockAppendGoodsTactics { get; set; }

        /// <summary>
        /// Saved as a Recents element with one File child per path.
        /// </summary>
        [XmlArray("Recents"),XmlArrayItem("File")]
        public List<string> RecentWorkSpaces { get; set; }

        /// <summary>
        /// Starts at 10; this class does not trim RecentWorkSpaces to it.
        /// </summary>
        [XmlAttribute]
        public int RecentCount { get; set; }

        [XmlElement("EmailManage")]
        public CEmailManage EmailManage { get; set; }
        /// <summary>
        /// Not saved; each new instance gets a fresh helper from the constructor.
        /// </summary>
        [XmlIgnore]
        public CEmailConfigHelper EmailConfigHelper { get; set; }
        [XmlElement("InstrumentCacheManager")]
        public CUserInstrumentCacheManager InstrumentCacheManager { get; set; }

        /// <summary>
        /// XML序列化
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static void Serializer(CUserDesktop instance, string filename)
        {
            BriviVik.Common.XmlSerialize.Serializer(instance, filename, true);
        }

        /// <summary>
        /// Writes XLUserDesktop.xml in the current user's config folder while holding m_lockText,
        /// so two callers of this overload never write the file at once; the overload that takes a
        /// filename holds no lock.
        /// </summary>
        public static void Serializer(CUserDesktop instance)
        {
            string filename = System.IO.Path.Combine(BriviVik.Common.AppConfig.Instance.CurrentUserConfigPath, "XLUserDesktop.xml");
            lock (m_lockText)
            {
                Serializer(instance, filename);
            }
        }

        /// <summary>
        /// 从XML反序列化到实体类
        /// </summary>
        /// <param name="filename">XML文件名</param>
        /// <returns></returns>
        public static CUserDesktop Deserialize(string filename)
        {
            return BriviVik.Common.XmlSerialize.Deserialize<CUserDesktop>(filename, "UserDesktop", true);
        }
        public static CUserDesktop Deserialize()
        {
            // Reads the same file the parameterless Serializer writes, without taking m_lockText.
            return Deserialize(System.IO.Path.Combine(BriviVik.Common.AppConfig.Instance.CurrentUserConfigPath, "XLUserDesktop.xml"));
        }
        /// <summary>
        /// Static, so one lock covers all instances.
        /// </summary>
        static object m_lockText = new object();
    }

    /// <summary>
    /// E-mail settings kept inside the desktop profile; the defaults leave sending and every
    /// message kind switched off, with the pop level at Error.
    /// </summary>
    public class CEmailManage
    {
        public CEmailManage()
        {
            EnableSendEmail = false;
            IsBodyHtml = false;
            EmailFrom = string.Empty;
            EmailFromPassword = string.Empty;
            EmailConfig = new CEmailConfig();
            // Send times are kept as text in hours:minutes:seconds form.
            DaySendTime = "15:28:00";
            NightSendTime = "02:31:00";
            EmailTos = string.Empty;
            DayEmailSendInfo = new CEmailSendInfo();
            NightEmailSendInfo = new CEmailSendInfo();
            EnableTradePositionMonitor = false;
            EnableSysMsg = false;
            EnableAlarmMsg = false;
            EnableTradeAccountReport = false;
            PopLevel = EPopLevel.Error;
            ErrorNum = 1;
        }

        /// <summary>
        /// Copies into this object's existing EmailConfig and send-info objects through their own
        /// CopyFrom, so both this object and src need those members non-null, as the constructor
        /// ensures.
        /// </summary>
        public void CopyFrom(CEmailManage src)
        {
            EnableSendEmail = src.EnableSendEmail;
            IsBodyHtml = src.IsBodyHtml;
            EmailFrom = src.EmailFrom;
            EmailFromPassword = src.EmailFromPassword;
            DaySendTime = src.DaySendTime;
            NightSendTime = src.NightSendTime;
            EmailTos = src.EmailTos;
            EmailConfig.CopyFrom(src.EmailConfig);
            DayEmailSendInfo.CopyFrom(src.DayEmailSendInfo);
            NightEmailSendInfo.CopyFrom(src.NightEmailSendInfo);
            EnableSendEmail = src.EnableSendEmail;
            EnableTradePositionMonitor = src.EnableTradePositionMonitor;
            EnableTradeAccountReport = src.EnableTradeAccountReport;
            EnableSysMsg = src.EnableSysMsg;
            EnableAlarmMsg = src.EnableAlarmMsg;
            PopLevel = src.PopLevel;
            SubjectTxt = src.SubjectTxt;
        }

        #region 实体类属性
        [XmlAttribute]
        public bool EnableSendEmail { get; set; }
        /// <summary>
        /// 是否是HTML邮件
        /// </summary>
        [XmlAttribute]
        public bool IsBodyHtml { get; set; }
        /// <summary>
        /// 发送端邮箱
        /// </summary>
        [XmlAttribute]
        public string EmailFrom { get; set; }
        /// <summary>
        /// 发送端邮箱密码
        /// </summary>
        [XmlAttribute]
        public string EmailFromPassword { get; set; }
        /// <summary>
        /// 日盘结算信息发送时间
        /// </summary>
        [XmlAttribute]
        public string DaySendTime { get; set; }
        /// <summary>
        /// 夜盘结算信息发送时间
        /// </summary>
        [XmlAttribute("NightSendTime")]
        public string NightSendTime { get; set; }
        /// <summary>
        /// 接收端邮箱列表(抄送邮箱)
        /// </summary>
        [XmlAttribute]
        public string EmailTos { get; set; }
        /// <summary>
        /// 邮箱配置信息
        /// </summary>
        [XmlElement("EmailConfig")]
        public CEmailConfig EmailConfig { get; set; }
        [XmlElement("DayEmailSendInfo")]
        public CEmailSendInfo DayEmailSendInfo { get; set; }
        [XmlElement("NightEmailSendInfo")]
        public CEmailSendInfo NightEmailSendInfo { get; set; }
        [XmlAttribute]
        public bool EnableTradePositionMonitor { get; set; }
        [XmlAttribute]
        public bool EnableSysMsg { get; set; }
        [XmlAttribute]
        public bool EnableAlarmMsg { get; set; }
        [XmlAttribute]
        public EPopLevel PopLevel { get; set; }
        [XmlAttribute]
        public bool EnableTradeAccountReport { get; set; }
        [XmlAttribute]
        public int ErrorNum { get; set; }
        [XmlAttribute]
        public string SubjectTxt { get; set; }
        #endregion


    }

    /// <summary>
    /// Tracks, per session, whether mail was sent and for which day.
    /// </summary>
    public class CEmailSendInfo
    {
        public CEmailSendInfo()
        {
            IsSent = false;
            // Date defaults to today as eight digits in yyyyMMdd form.
            Date = System.DateTime.Now.ToString("yyyyMMdd");
        }

        public void CopyFrom(CEmailSendInfo src)
        {
            IsSent = src.IsSent;
            Date = src.Date;
        }

        [XmlAttribute]
        public bool IsSent { get; set; }
        [XmlAttribute]
        public string Date { get; set; }
    }

    //用户历史合约调整管理
    public class CUserInstrumentCacheManager
    {
        /// <summary>
        /// Keeps 5 entries by default for ReadCacheInstrumentList.
        /// </summary>
        public CUserInstrumentCacheManager()
        {
            CacheNum = 5;
            InstrumentList = new List<CUserInstrumentItem>();
        }

        public List<CUserInstrumentItem> InstrumentList { get; set; }
        public int CacheNum { get; set; }

        //读取缓存的合约
        public List<string> ReadCacheInstrumentList()
        {
            // Sorts InstrumentList in place with CUserInstrumentItemComparer, so the stored order
            // changes too, then returns the codes of the first CacheNum items. With CacheNum 5 and
            // eight items, items 0 to 4 are taken and the check on the sixth ends the loop; a
            // CacheNum of 0 or less gives an empty list.
            List<string> Instruments = new List<string>();

            //排序
            InstrumentList.Sort(new CUserInstrumentItemComparer());

            int nNum = CacheNum;
            int nVisited = 0;
            foreach (var item in InstrumentList)
            {
                if (nVisited++ >= nNum)
                {
                    break;
                }
                Instruments.Add(item.Code);
            }

            return Instruments;
        }

        //添加一个合约到管理器中
        public bool Append(string Instrument)
        {
            // Adds a new code with Times 0 and the next sequence number and returns true; an
            // existing code leaves the list unchanged and returns false. An entry added here is
            // dropped by the next AdjustCacheInstrument unless that call lists it.
            var find = InstrumentList.Find(c => { return c.Code == Instrument; });
            if (find == null)
            {
                find = new CUserInstrumentItem() { Code = Instrument, Times = 0, Date = DateTime.Now, Seq = _nSeq++ };
                InstrumentList.Add(find);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Private, so XmlSerializer does not save it. It starts at 0 on each new or loaded
        /// instance, and AdjustCacheInstrument resets it.
        /// </summary>
        private int _nSeq = 0;
        /// <summary>
        /// Renumbers Seq from 0 in AdjustList order and adds one to Times for each listed code,
        /// creating missing codes with Times 1. Example: A (Times 0) and B (Times 2) with
        /// AdjustList B, C give B at Times 3 and Seq 0, C at Times 1 and Seq 1, and A removed.
        /// Unlisted entries keep their Times and old Seq; a code listed twice gains 2 and keeps its
        /// later Seq.
        /// </summary>
        public void AdjustCacheInstrument(List<string> AdjustList)
        {
            _nSeq = 0;
            //截取序列
            foreach (var _Instrument in AdjustList)
            {
                var find = InstrumentList.Find(c => { return c.Code == _Instrument; });
                if (find == null)
                {
                    find = new CUserInstrumentItem() { Code = _Instrument, Times = 1, Date = DateTime.Now, Seq = _nSeq++ };
                    InstrumentList.Add(find);
                }
                else
                {
                    find.Times += 1;
                    find.Seq = _nSeq++;
                }
            }
            //清理无用记录
            List<CUserInstrumentItem> NullItems = new List<CUserInstrumentItem>();
            // Zero-use entries are gathered first and removed afterwards, because removing from
            // InstrumentList inside its own foreach would throw.
            foreach (var item in InstrumentList)
            {
                if (item.Times == 0)
                {
                    NullItems.Add(item);
                }
            }
            foreach (var item in NullItems)
            {
                InstrumentList.Remove(item);
            }
        }
    }
}
