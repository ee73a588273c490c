/*
 * Keeps one shared set of application settings and helpers, created by a static field initializer.
 * The constructor loads a limit for every ENumricDefineType value from its description, and the
 * limit checks compare integers or ANSI byte counts of strings against those limits. Platform,
 * version and login queries are read-only views over PlatformType, VersionType, LoginFlag and the
 * guest flag, so InitAppType and SetIsGuesUser must run before those answers mean anything.
 * UserBindInfo masks phone numbers and looks up bound accounts, and PromotionInfo merges freshly
 * fetched promotion items into its tracked tasks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using torsafen;

namespace CyvaNix.Common
{
	public class DefineHelper
	{

        /// <summary>
        /// An exception in the constructor surfaces as a TypeInitializationException, and every
        /// later access to Instance fails the same way.
        /// </summary>
        private static DefineHelper m_Instance = new DefineHelper();
		public static DefineHelper Instance { get { return m_Instance; } }
        /// <summary>
        /// Holds one entry per defined enum value, so a lookup fails only for an integer cast to
        /// ENumricDefineType that is not a defined member.
        /// </summary>
        private Dictionary<ENumricDefineType,int> m_dtDefines;
        /// <summary>
        /// Publicly settable; IsLoginOnline, IsLogined and IsLoginUserGuestOrOffline read it on
        /// every call, so a change takes effect at once.
        /// </summary>
        public NativeLoginFlag LoginFlag { get; set; } = NativeLoginFlag.L_NULL;
        /// <summary>
        /// These three objects are not reassigned anywhere in this class, so callers share and
        /// mutate the same instances.
        /// </summary>
        public UserBindInfo BindInfo { get; private set; } = new UserBindInfo();
        public PromotionInfo PromotionInfo { get; private set; } = new PromotionInfo();
        public UrlInfo UrlInfo { get; private set; } = new UrlInfo();
        private DefineHelper()
		{
            m_dtDefines = new Dictionary<ENumricDefineType, int>();
            var defineTypes = Enum.GetValues(typeof(ENumricDefineType));
            foreach (ENumricDefineType eValue in defineTypes)
            {
                // Each ENumricDefineType value's description must parse as an int, or creating the
                // singleton throws on first use.
                m_dtDefines.Add(eValue,int.Parse(NormalCommon.GetDesciption(eValue)));
            }
            LogicalProcessorsCount = Environment.ProcessorCount;
            // Converting to double rounds; Int64.MaxValue becomes 2^63 exactly.
            TacParameterMax = (double)Int64.MaxValue;
            TacParameterMin = (double)Int64.MinValue;

            TBGuestUser = "tbguest";
            TBGuestPwd = "<GUEST_PASSWORD>";
        }

        /// <summary>
        /// Overwrites all four version fields each time it is called; until it runs, PlatformType
        /// and VersionType hold their enum defaults.
        /// </summary>
        public void InitAppType(NativePlatformType pType, NativeVersionType vType, string vExtInfo)
        {
            PlatformType = pType;
            VersionType = vType;
            VerExInfo = vExtInfo;
            Version = NormalCommon.GetInstalledVersion();
            // VersionNo is set only through InitAppType and is null before it runs.
            VersionNo = string.Format("{0}", Version);
        }

        public NativeSoftVersion NativeSoftVersion
        {
            get
            {
                // A new object is built on every read, so one taken before InitAppType keeps the
                // old values.
                return new NativeSoftVersion()
                {
                    versionNo = VersionNo,
                    versionType = VersionType,
                    platformType = PlatformType 
                };
            }
        }

        public bool IsTBSmart { get { return PlatformType == NativePlatformType.TBSmartFutr || PlatformType == NativePlatformType.TBSmartStk; }  }

        public bool IsCydaVik { get { return PlatformType == NativePlatformType.CydaVik; } }

        /// <summary>
        /// True for TBSmartFutr, TBSmartStk and CydaVik.
        /// </summary>
        public bool IsTBSmartOrTerminal { get { return IsTBSmart || IsCydaVik; } }

        public bool IsTBSmartStk { get { return PlatformType == NativePlatformType.TBSmartStk; } }

        public bool IsDalnoTia { get { return PlatformType == NativePlatformType.DalnoTia; } }

        public bool IsVersionLimit { get { return VersionType == NativeVersionType.Free; } }

        /// <summary>
        /// Example: a Free version on CydaVik is limited, while a Free version on DalnoTia is not.
        /// </summary>
        public bool IsSmartLimit { get { return IsTBSmartOrTerminal && IsVersionLimit; } }

        /// <summary>
        /// Limited Smart or Terminal builds and guests both get a single trade account.
        /// </summary>
        public bool IsSingleTradeAccount { get { return IsSmartLimit || IsLoginUserGuest; } }

        public NativeVersionType VersionType { get; private set; }

        public NativePlatformType PlatformType { get; private set; }

        public string VersionNo { get; private set; }

        public string Version { get; private set; }

        public string VerExInfo { get; private set; }

        public void SetIsGuesUser(bool bGuest)
        {
            IsLoginUserGuest = bGuest;
        }

        public bool IsLoginUserGuest
        {
            get;
            private set;
        }

        /// <summary>
        /// True for a guest even while L_ONLINE, and for anyone when the flag is anything other
        /// than L_ONLINE, including L_NULL.
        /// </summary>
        public bool IsLoginUserGuestOrOffline
        {
            get
            {
                return IsLoginUserGuest || !IsLoginOnline;
            }
        }

        public string TBGuestUser
        {
            get;
            private set;
        }

        public string TBGuestPwd
        {
            get;
            private set;
        }

        public bool IsLoginOnline
        {
            get
            {
                return LoginFlag == NativeLoginFlag.L_ONLINE;
            }
        }

        /// <summary>
        /// Any flag besides L_NULL counts, so a state other than L_ONLINE makes IsLogined true
        /// while IsLoginOnline is false.
        /// </summary>
        public bool IsLogined
        {
            get
            {
                // L_NULL is the not-logged-in state and is the initial value.
                return LoginFlag != NativeLoginFlag.L_NULL;
            }
        }

        public double TacParameterMax
        {
            get;
            private set;
        }

        public double TacParameterMin
        {
            get;
            private set;
        }

        public int LogicalProcessorsCount
        {
            get;
            private set;
        }

        public int GetDefineTypeNumric(ENumricDefineType _eType)
        {
            return m_dtDefines[_eType];
        }

        /// <summary>
        /// The comparison is strict: with a limit of 20, 20 is not beyond and 21 is.
        /// </summary>
        public bool IsBeyondDefineNumric(ENumricDefineType _eType, int _nNumric)
        {
            return _nNumric > m_dtDefines[_eType];
        }

        public bool IsBelowDefineNumric(ENumricDefineType _eType, int _nNumric)
        {
            return _nNumric < m_dtDefines[_eType];
        }

        /// <summary>
        /// Null and empty strings count as 0 bytes, so they are never beyond a limit of zero or
        /// more.
        /// </summary>
        public bool IsBeyondDefineNumric(ENumricDefineType _eType, string _str)
        {
            int nNumric = 0;
            if (!string.IsNullOrEmpty(_str))
            {
                // Length is measured in bytes of the system ANSI code page, so in a double-byte
                // code page a CJK character counts as 2.
                nNumric = Encoding.Default.GetByteCount(_str);
            }
            return nNumric > m_dtDefines[_eType];
        }

        /// <summary>
        /// An empty string counts as 0 bytes and so is below any positive limit, which makes this
        /// usable as a minimum-length check.
        /// </summary>
        public bool IsBelowDefineNumric(ENumricDefineType _eType, string _str)
        {
            int nNumric = 0;
            if (!string.IsNullOrEmpty(_str))
            {
                nNumric = Encoding.Default.GetByteCount(_str);
            }
            return nNumric < m_dtDefines[_eType];
        }

        /// <summary>
        /// Cuts a string to at most _nSubLength bytes of the ANSI code page; a string that already
        /// fits is returned unchanged.
        /// </summary>
        public string SubStringOfDefine(string _srcString,int _nSubLength)
        {
            if (string.IsNullOrEmpty(_srcString) || _nSubLength < 1)
            {
                return string.Empty;
            }

            if(Encoding.Default.GetByteCount(_srcString)<= _nSubLength)
            {
                return _srcString;
            }

            byte[] strBytes = Encoding.Default.GetBytes(_srcString);
            // A cut inside a multibyte character can leave a partial byte; embedded NULs are
            // removed, but other stray characters can remain.
            return Encoding.Default.GetString(strBytes, 0, _nSubLength).Replace("\0", "");
        }

        /// <summary>
        /// Static, unlike the other string helpers; returns -1 when either string is null or empty
        /// or no match is found.
        /// </summary>
        public static int GetByteIndexOfString(string sourceStr,string findStr)
        {
            int nIndex = -1;
            if (string.IsNullOrEmpty(sourceStr) || string.IsNullOrEmpty(findStr))
            {
                return nIndex;
            }

            // The ordinal search is culture-sensitive; the result is the byte offset of the match
            // in the ANSI code page, not the char index.
            nIndex = sourceStr.IndexOf(findStr);
            if (nIndex < 0)
            {
                return nIndex;
            }


            // Counting the bytes of the text before the match turns a char index into a byte
            // offset: in a single-byte code page "abc" and "c" give 2, while one two-byte
            // character before the match adds 2 instead of 1.
            string subSourceStr = sourceStr.Substring(0, nIndex);
            return Encoding.Default.GetByteCount(subSourceStr);

        }


        /// <summary>
        /// Null input throws. "a;b;" splits to "a", "b" and a trailing empty entry; entries are not
        /// trimmed.
        /// </summary>
        public List<string> GetAttachedCategories(string strAttachedCategories)
        {
            List<string> lstCategories = new List<string>();
            // An empty input string yields one empty entry, not an empty list.
            lstCategories.AddRange(strAttachedCategories.Split(';'));
            return lstCategories;
        }

        /// <summary>
        /// Inverse of GetAttachedCategories: ["a","b"] gives "a;b". An empty list gives "", which
        /// GetAttachedCategories turns back into one empty entry, so that round trip is not exact.
        /// </summary>
        public string GetAttachedCategoriesString(List<string> strAttached)
        {
            string strResult = string.Empty;
            for(int i=0; i<strAttached.Count; i++)
            {
                strResult += strAttached[i];
                if (i < strAttached.Count - 1)
                {
                    strResult += ";";
                }
            }
            return strResult;
        }

        /// <summary>
        /// The three-argument FromArgb makes each of these colors fully opaque, and every read
        /// builds a new value.
        /// </summary>
        public Color TB_Green {
            get
            {
                return Color.FromArgb(0, 255, 0);
            }
        }

        public Color TB_Yellow
        {
            get
            {
                return Color.FromArgb(255, 255,0);
            }
        }

        public Color TB_Red
        {
            get
            {
                return Color.FromArgb(255, 0, 0);
            }
        }

        public Color TB_White
        {
            get
            {
                return Color.FromArgb(255, 255, 255);
            }
        }
        public Color TB_Aqua //湖绿色
        {
            get
            {
                return Color.FromArgb(0, 255, 255);
            }
        }

        public Color TB_LightBlack //淡黑色
        {
            get
            {
                return Color.FromArgb(30, 30, 30);
            }
        }

		public string GetDefaultVersionWithFormular()
		{
			return "V1.2.1.1";
		}

		public string LastWorkSpaceDirPath { get; set; }

		public string TPMCsvDirPath { get; set; }

		public string WeightSettingCsvDirPath { get; set; }

		/// <summary>
		/// Size is a value type, so DefaultWindowSize hands out copies and callers cannot change
		/// the stored 1920 by 1080 size.
		/// </summary>
		private Size m_defaultWindowSize = new Size(1920, 1080);

		/// <summary>
		/// 默认窗口大小
		/// </summary>
		public Size DefaultWindowSize
		{
			get
			{
				return m_defaultWindowSize;
			}
		}
        /// <summary>
        /// 插件信息列表
        /// </summary>
        public List<string> DllInfoList { get; set; }

        /// <summary>
        /// 是否检验映射序号和映射列序号个数是否相等，暂时不考虑，当映射关系表中没有对应字段，需要做额外的匹配
        /// </summary>
        public bool IsCheckAllLayerMapping
        {
            // Always false, so the mapping count check it describes is off for every caller.
            get
            {
                return false;
            }
        }

        public string StrMultiPositionFormat
        {
            get
            {
                // Comma-separated column headers, which must stay in the same order as the fields
                // written.
                return m_strMultiPositionFormat;
            }
        }

        /// <summary>
        /// Twelve headers in total; each row written against this format needs twelve fields.
        /// </summary>
        private string m_strMultiPositionFormat = "选中类型,工作区,图表索引,图表nameID,交易所,商品代码,所属交易商,交易账户,账户名,别名,系统名nameID,系统倍数";
    }

    public class UserBindInfo
    {
        /// <summary>
        /// 绑定类型，用户类型不需要绑定
        /// </summary>
        public const int UserTypeValue = 0;

        /// <summary>
        /// 绑定类型，手机号绑定
        /// </summary>
        public const int PhoneTypeValue = 1;

        /// <summary>
        /// 绑定类型，微信账号绑定
        /// </summary>
        public const int WechartTypeValue = 2;

        /// <summary>
        /// 微信账户
        /// </summary>
        public const int WechartName = 22;

        public string TelPhone { get; set; }

        public long AssetCredit { get; set; }

        /// <summary>
        /// 绑定类型，手机号验证码
        /// </summary>
        public const int PhoneCodeTypeValue = 3;

        /// <summary>
        /// A concurrent dictionary, so bind-type lookups and updates can come from several threads
        /// without extra locking; the private setter keeps the dictionary itself from being
        /// swapped.
        /// </summary>
        public ConcurrentDictionary<int, string> DtUserBindSocials { get; private set; } = new ConcurrentDictionary<int, string>();

        /// <summary>
        /// A missing key and a stored empty value both come back as an empty string, so
        /// IsTypeBinded treats them alike as unbound.
        /// </summary>
        public string GetBindSocial(int type)
        {
            if(DtUserBindSocials.TryGetValue(type, out var  value))
            {
                return value;
            }

            return string.Empty;
        }

        public bool IsTypeBinded(int type)
        {
            return !string.IsNullOrEmpty(GetBindSocial(type));
        }

        public string GetShowTelPhone()
        {
            return GetShowTelPhone(this.TelPhone);
        }

        /// <summary>
        /// Whitespace-only input gives an empty string; surrounding spaces are trimmed first, so "
        /// 13812345678 " masks like the bare number.
        /// </summary>
        public static string GetShowTelPhone(string phone)
        {
            if(string.IsNullOrWhiteSpace(phone))
            {
                return string.Empty;
            }

            phone = phone.Trim();
            // Keeps the last four characters; "13812345678" shows as "*******5678", and shorter
            // numbers are shown whole after the mask.
            int startIndex = Math.Max(0, phone.Length - 4);
            return "*******" + phone.Substring(startIndex);
        }
    }

    public class PromotionInfoItem
    {
        public int id { get; set; }

        public int status { get; set; }
        
        public string type { get; set; }

        public List<string> keyword { get; set; }

        public string share_url { get; set; }

        public string post_img { get; set; }
        
        public string name { get; set; }

        public string desc { get; set; }

        public string title { get; set; }
        
        public string task { get; set; }

        public string task_condition { get; set; }

        public bool Free()
        {
            // Status 3 marks a task that is not free; only those are checked against the new list.
            return status != 3;
        }
    }

    public class PromotionResData
    {
        public PromotionResData()
        {
        }

        /// <summary>
        /// The list is copied, so later adds or removes on the caller's list leave articles alone,
        /// though the items are shared; a null list throws.
        /// </summary>
        public PromotionResData(long time,List<PromotionInfoItem> datas)
        {
            system_time = time;
            articles = new List<PromotionInfoItem>(datas);
        }


        public long system_time { get; set; }

        public List<PromotionInfoItem> articles { get; set; }
    }


    public class PromotionInfo
    {
        public const string ComType = "com";

        public const string StrategyType = "strategy";

        public const string CodeType = "code";

        public List<PromotionInfoTask> Items { get; set; } = new List<PromotionInfoTask>();

        /// <summary>
        /// Each Update sets this to true; nothing in this class clears it.
        /// </summary>
        public bool NeedSave { get; set; } = false;

        public long UpdateTime { get; set; } = 0;

        /// <summary>
        /// Example: tracked non-free tasks have ids 1 and 2 and the new items have ids 2 and 5.
        /// Task 2 is updated and item 2 removed, task 1 is finished, then item 5 has no task and
        /// becomes a new one.
        /// </summary>
        public void Update(long utcTime, List<PromotionInfoItem> items)
        {
            UpdateTime = utcTime;
            // Work happens on a copy and is then swapped in, so readers of Items never see a
            // half-updated list.
            var tmpItems = Items.ToList();
            // Free or invalid tasks are skipped here, so this pass never finishes them; if their
            // id is still in the new data, the second pass updates them.
            tmpItems.Where(c => c.Valid() && !c.Info.Free())
                .ForEach(x =>
            {
                int index = items.FindIndex(c => c.id == x.Info.id);
                if (index >= 0)
                {
                    x.UpdateInfo(items[index]);
                    // Matched items are taken out of the incoming list, so the second pass sees
                    // only the rest; this changes the caller's list.
                    items.RemoveAt(index);
                }
                else
                {
                    // A tracked non-free task missing from the new data is finished.
                    x.Finish();
                }
            });

            // What remains are items with no tracked non-free task: a match by id updates that
            // task, otherwise a new task is added.
            items.ForEach(x =>
            {
                // Only the first task with a matching id is found, so a repeated id in the new
                // data updates the same task again rather than adding a second one.
                var ti = tmpItems.FirstOrDefault(c => c.Info.id == x.id);
                if(ti != null)
                {
                    ti.UpdateInfo(x);
                }
                else
                {
                    tmpItems.Add(new PromotionInfoTask(x));
                }
            });


            // Runs after both passes, so tasks just added or updated are dropped too when Valid
            // returns false.
            tmpItems.RemoveAll(c => !c.Valid());
            Items = tmpItems;
            NeedSave = true;
        }


        /// <summary>
        /// Example: the pair ("strategy", "k") selects each valid task whose type is "strategy" and
        /// whose keyword list contains "k"; a task matching several pairs is still listed once.
        /// </summary>
        public List<PromotionInfoTask> GetPromotionInfoTasks(List<Tuple<string, string>> typeKeyList)
        {
            // Matches when type and keyword both match a pair; a null keyword list throws.
            return Items.Where(c => c.Valid() && typeKeyList.Exists(d => d.Item1.Equals(c.Info.type) && c.Info.keyword.Contains(d.Item2))).ToList();

        }
    }
}
