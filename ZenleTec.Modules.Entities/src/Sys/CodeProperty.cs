/*
 * Wraps a native code-property record so a bound view can edit it. Most properties read and write
 * fields of NativeCodeProperty directly and raise PropertyChanged. The goods key, the category
 * code and name, and the user flag are kept in this object instead. Numeric setters drop
 * out-of-range values silently, without raising a notification. SetProperty swaps in a new native
 * record and then raises change events for the properties that read from it, including derived
 * ones such as MinPriceStr and CategoryDesc. The static methods check codes, relative symbols,
 * expiry dates and trading-time strings before they are stored.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using torsafen;
using ZenleTec.Modules.Entities;
using ZenleTec.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Sys
{
    public class CodeProperty : INotifyPropertyChanged
    {
         #region INotifyPropertyChanged members
        public event PropertyChangedEventHandler PropertyChanged;

        void OnNotifyPropertyChanged(string info)
        {
                // The delegate is copied to a local first, so a subscriber removed between the
                // null check and the call cannot leave a null to invoke.
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(info));
                }
        }
        #endregion

        /// <summary>
        /// These three values are not stored in the native record. The constructor and SetProperty
        /// fill them from the NativeCategoryID argument and the record's isUserCode().
        /// </summary>
        string categoryCode = string.Empty;
        string categoryName = string.Empty;
        bool isuser = false;

        public CodeProperty()
        {
            NativeCodeProperty = new NativeCodeProperty();
            NativeCodeProperty.region = NativeTimeZone.TZ_AS_SHANGHAI;
            // A future sub-record is created here because the ExpiredDate and RelativeSymbol
            // setters do nothing while futureProperty is null.
            NativeCodeProperty.futureProperty = new NativeFutureProperty();

            // The key is written to the backing field rather than through CodeID, so no change
            // events are raised.
            codeKey = new GoodsKey(NativeCodeProperty.codeId);
        }
        public CodeProperty(NativeCodeProperty src, NativeCategoryID categoryID)
        {
            // The values pass through the public setters, so their notifications fire, but nothing
            // can be subscribed yet. futureProperty is taken from src as it is; if it is null,
            // ExpiredDate and RelativeSymbol read as empty.
            NativeCodeProperty = src;

            CodeID = new GoodsKey(src.codeId);

            CategoryCode = categoryID.CategoryCode;
            CategoryName = categoryID.CategoryName;
            IsUserType = src.isUserCode();
        }
        public void SetProperty(NativeCodeProperty src, NativeCategoryID categoryID)
        {
            NativeCodeProperty = src;
            CodeID = new GoodsKey(src.codeId);
            CategoryCode = categoryID.CategoryCode;
            CategoryName = categoryID.CategoryName;
            IsUserType = src.isUserCode();

            // The setters above already notify the key parts, CategoryCode, CategoryName and
            // SourceDesc. The properties below read straight from the new native record or are
            // derived from it, and bound views would keep stale values without these calls.
            OnNotifyPropertyChanged("CategoryDesc");
            OnNotifyPropertyChanged("SymbolName");
            OnNotifyPropertyChanged("CurrencyID");
            OnNotifyPropertyChanged("DecDigits");
            OnNotifyPropertyChanged("MarginRate");
            OnNotifyPropertyChanged("BigPointValue");

            OnNotifyPropertyChanged("DealTimes");
            OnNotifyPropertyChanged("NightType");

            OnNotifyPropertyChanged("ContractUnit");
            OnNotifyPropertyChanged("MinMove");
            OnNotifyPropertyChanged("MinPriceStr");

            OnNotifyPropertyChanged("ExpiredDate");
            OnNotifyPropertyChanged("RelativeSymbol");

            OnNotifyPropertyChanged("BaseShares");
            OnNotifyPropertyChanged("IncrementalShares");
            OnNotifyPropertyChanged("UnitType");
            OnNotifyPropertyChanged("UnitTypeDesc");

            OnNotifyPropertyChanged("Region");
            OnNotifyPropertyChanged("RegionUtcOffset");
            OnNotifyPropertyChanged("RegionLocalOffset");
        }
        public void ResetCodes()
        {
            // Builds a fresh key that keeps the current exchange and category but clears the goods
            // code and nCodeID. Assigning it through CodeID notifies GoodsCode, Exchange and
            // BigCategory.
            CodeID = new GoodsKey()
            {
                Exchange = this.CodeID.Exchange,
                Goods = string.Empty,
                Category = this.CodeID.Category,
                nCodeID = 0
            };

            SymbolName = string.Empty;
            // An empty CategoryDesc clears both CategoryCode and CategoryName.
            CategoryDesc = string.Empty;
            IsUserType = true;

            this.NativeCodeProperty.symbolDetail = string.Empty;
            this.NativeCodeProperty.codeId.code = string.Empty;
            this.NativeCodeProperty.codeId.id = 0;
        }

        /// <summary>
        /// Holds the key separately from NativeCodeProperty.codeId. The GoodsCode, Exchange and
        /// BigCategory setters write both, so the two stay in step.
        /// </summary>
        private GoodsKey codeKey;

        public NativeCodeProperty NativeCodeProperty
        {
            get;
            private set;
        }

        /// <summary>
        /// This setter replaces the key only. NativeCodeProperty.codeId is written only by the
        /// GoodsCode, Exchange and BigCategory setters and by ResetCodes.
        /// </summary>
        public GoodsKey CodeID
        {
            get { return codeKey; }
            set 
            { 
                codeKey = value;

                // GoodsCode, Exchange and BigCategory are read from the key, so replacing it must
                // refresh all three.
                OnNotifyPropertyChanged("GoodsCode");
                OnNotifyPropertyChanged("Exchange");
                OnNotifyPropertyChanged("BigCategory");
            }
        }
        public string GoodsCode
        {
            get { return CodeID.Goods; }
            set
            {
                // The key object is changed in place, and the same value goes into the native code
                // id so the two do not drift apart.
                CodeID.Goods = value;
                this.NativeCodeProperty.codeId.code = value;

                OnNotifyPropertyChanged("GoodsCode");
            }
        }
        public string SymbolName
        {
            get { return this.NativeCodeProperty.symbolName; }
            set
            {
                this.NativeCodeProperty.symbolName = value;
                OnNotifyPropertyChanged("SymbolName");
            }
        }
        public string CategoryCode
        {
            get { return categoryCode; }
            set
            {
                categoryCode = value; 
                OnNotifyPropertyChanged("CategoryCode");
            }
        }
        public string CategoryName
        {
            get { return categoryName; }
            set
            {
                categoryName = value;
                OnNotifyPropertyChanged("CategoryName");
            }
        }
        public string CategoryDesc
        {
            get 
            {
                // With code "MT" and name "Metals", the result is "Metals(MT)". If either part is
                // empty, the other part is returned alone.
                if (string.IsNullOrEmpty(CategoryCode))
                {
                    return this.CategoryName;
                }
                if (string.IsNullOrEmpty(CategoryName))
                {
                    return this.CategoryCode;
                }
                return string.Format("{0}({1})", this.CategoryName, this.CategoryCode);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    CategoryCode = string.Empty;
                    CategoryName = string.Empty;
                }
                else
                {
                    // The first '(' is used, and the value must end with ')'. "Metals(MT)" has
                    // nPos 6 and length 10, so the code is Substring(7, 2), which is "MT", and the
                    // name is "Metals". A nested value such as "A(B(C))" yields the code "B(C)".
                    int nPos = value.IndexOf('(');
                    if (nPos>=0 && value.EndsWith(")"))
                    {
                        CategoryCode = value.Substring(nPos + 1, value.Length - nPos - 2);
                        CategoryName = value.Substring(0, nPos);
                    }
                    else
                    {
                        // A value without a trailing ')' is stored entirely as the code. For
                        // example, "Metals" becomes code "Metals" with an empty name.
                        CategoryCode = value;
                        CategoryName = string.Empty;
                    }
                }

                OnNotifyPropertyChanged("CategoryDesc");
            }
        }
        public NativeExchange Exchange
        {
            get { return CodeID.Exchange; }
            set
            {
                CodeID.Exchange = value;
                this.NativeCodeProperty.codeId.exch = value;
                OnNotifyPropertyChanged("Exchange");
            }
        }
        public NativeCategory BigCategory
        {
            get { return CodeID.Category; }
            set
            {
                // Both flags are computed before the category changes, because the old category is
                // needed for the comparison.
                bool bOldStock = GoodsPropertyService.IsCategoryStock(CodeID.Category);
                bool bNewStock = GoodsPropertyService.IsCategoryStock(value);

                CodeID.Category = value;
                this.NativeCodeProperty.codeId.category = value;
                OnNotifyPropertyChanged("BigCategory");

                // UnitType changes only when the category crosses between stock and non-stock. For
                // example, moving from futures to stock sets QU_SHARE, while moving between two
                // non-stock categories leaves the unit type untouched.
                if (bOldStock != bNewStock)
                {
                    UnitType = bNewStock ? NativeQunantityUnitType.QU_SHARE : NativeQunantityUnitType.QU_HAND;
                }
            }
        }
        public bool IsUserType
        {
            get { return isuser; }
            set 
            { 
                isuser = value;
                OnNotifyPropertyChanged("SourceDesc");
            }
        }
        public string SourceDesc
        {
            // Returns the user label when IsUserType is true and the system label otherwise. It is
            // refreshed through the IsUserType setter.
            get { return IsUserType ? "用户" : "系统"; }
        }
        //价格小数点
        public int DecDigits
        {
            get { return this.NativeCodeProperty.decDigits; }
            set
            {
                // Only 0 to 8 decimal places are accepted. Other values are ignored without a
                // notification.
                if (value < 0 || value > 8)
                {
                    return;
                }
                this.NativeCodeProperty.decDigits = value;
                OnNotifyPropertyChanged("DecDigits");
                OnNotifyPropertyChanged("MinPriceStr");

                // The price scale follows the digit count. For example, 2 gives 0.1², which is
                // about 0.01.
                this.NativeCodeProperty.priceScale = Math.Pow(0.1, value);
            }
        }
        public NativeMoneyMark CurrencyID
        {
            get { return this.NativeCodeProperty.currencyID; }
            set
            {
                this.NativeCodeProperty.currencyID = value;
                OnNotifyPropertyChanged("CurrencyID");
            }
        }


        public string MinPriceStr
        {
            get {
                // The price step is 0.1^decDigits × minMove. With 2 digits and minMove 5, this
                // gives 0.05000000000000001, and the "0.########" format rounds to 8 decimals and
                // drops trailing zeros, giving "0.05". A minMove of 0 gives "0".
                return (Math.Pow(0.1, this.NativeCodeProperty.decDigits) * this.NativeCodeProperty.minMove).ToString("0.########"); }
        }

        public int ContractUnit
        {
            get { return this.NativeCodeProperty.contractUnit; }
            set
            {
                // Zero is accepted, but a negative value is dropped without notification. MinMove,
                // MarginRate, BigPointValue, BaseShares and IncrementalShares follow the same
                // rule.
                if(value<0)
                {
                    return;
                }
                this.NativeCodeProperty.contractUnit = value;
                OnNotifyPropertyChanged("ContractUnit");
            }
        }
        public int MinMove
        {
            get { return this.NativeCodeProperty.minMove; }
            set
            {
                if (value < 0)
                {
                    return;
                }
                this.NativeCodeProperty.minMove = value;
                OnNotifyPropertyChanged("MinMove");
                // MinPriceStr is derived from MinMove, so it is refreshed as well.
                OnNotifyPropertyChanged("MinPriceStr");
            }
        }
        public double MarginRate
        {
            get { return this.NativeCodeProperty.marginRate; }
            set
            {
                if (value < 0.0)
                {
                    return;
                }
                this.NativeCodeProperty.marginRate = value;
                OnNotifyPropertyChanged("MarginRate");
            }
        }
        /// <summary>
        /// 每点金额
        /// </summary>
        public double BigPointValue
        {
            get { return this.NativeCodeProperty.bigPointValue; }
            set
            {
                if (value < 0.0)
                {
                    return;
                }
                this.NativeCodeProperty.bigPointValue = value;
                OnNotifyPropertyChanged("BigPointValue");
            }
        }

        /// <summary>
        /// 合约到期日
        /// </summary>
        public string ExpiredDate
        {
            get 
            {
                // Without a future sub-record, this getter returns an empty string and the setter
                // below does nothing, with no notification.
                if (NativeCodeProperty.futureProperty == null)
                {
                    return string.Empty;
                }
                return NormalCommon.UnitMillTimeToTimeTtDateString(NativeCodeProperty.futureProperty.expiredUtcTime); 
            }
            set
            {
                if (NativeCodeProperty.futureProperty != null)
                {
                    NativeCodeProperty.futureProperty.expiredUtcTime = NormalCommon.TimettDateStringToUnixMillTime(value);

                    OnNotifyPropertyChanged("ExpiredDate");
                }
            }
        }

        /// <summary>
        /// 远期合约的目标商品，如果有的话，格式为交易所代码.商品代码，如 SHFE.if2404
        /// </summary>
        public string RelativeSymbol
        {
            get 
            {
                if (NativeCodeProperty.futureProperty == null)
                {
                    return string.Empty;
                }
                return NativeCodeProperty.futureProperty.relativeSymbol;
            }
            set
            {
                if (NativeCodeProperty.futureProperty != null)
                {
                    NativeCodeProperty.futureProperty.relativeSymbol = value;
                    OnNotifyPropertyChanged("RelativeSymbol");
                }
            }
        }
		/// <summary>
		/// 交易时间
		/// </summary>
		public string DealTimes
		{
			get { return this.NativeCodeProperty.dealTimes; }
			set
			{
				this.NativeCodeProperty.dealTimes = value;
				OnNotifyPropertyChanged("DealTimes");
			}
		}
		/// <summary>
		/// 本交易品种支持的夜盘类型
		/// </summary>
		public NativeNightTradeType NightType
		{
			// The night type goes through accessor methods on the native record rather than
			// through a field.
			get { return this.NativeCodeProperty.nightType(); }
			set
			{
				this.NativeCodeProperty.setNightType(value);
				OnNotifyPropertyChanged("NightType");
			}
		}
        /// <summary>
        /// 基准股数
        /// </summary>
        public int BaseShares
        {
            get { return this.NativeCodeProperty.baseShares; }
            set
            {
                if (value < 0)
                {
                    return;
                }
                this.NativeCodeProperty.baseShares = value;
                OnNotifyPropertyChanged("BaseShares");
            }
        }
        /// <summary>
        /// 增量股数
        /// </summary>
        public int IncrementalShares
        {
            get { return this.NativeCodeProperty.incrementalShares; }
            set
            {
                if (value < 0)
                {
                    return;
                }
                this.NativeCodeProperty.incrementalShares = value;
                OnNotifyPropertyChanged("IncrementalShares");
            }
        }
        /// <summary>
        /// 交易数量单位类型,股票类交易使用股数作为数量单位，以其余如商品、金融期货等交易使用钱数作为数量单位；
        /// </summary>
        public NativeQunantityUnitType UnitType
        {
            get { return this.NativeCodeProperty.unitType; }
            set
            {
                this.NativeCodeProperty.unitType = value;
                OnNotifyPropertyChanged("UnitType");
                OnNotifyPropertyChanged("UnitTypeDesc");
            }
        }
        public string UnitTypeDesc
        {
            // The text comes from the enum description converter. The UnitType setter raises
            // UnitTypeDesc so the text stays current.
            get { return CNativeEnumConvert.ConvertToDescription(UnitType); }
        }

        public NativeTimeZone Region
        {
            get { return NativeCodeProperty.region; }
            set
            {
                NativeCodeProperty.region = value;
                OnNotifyPropertyChanged("Region");
                OnNotifyPropertyChanged("RegionUtcOffset");
                OnNotifyPropertyChanged("RegionLocalOffset");
            }
        }

        public static bool IsRealRegion(NativeTimeZone region)
        {
            // TZ_UNKNOWN and TZ_UTC both count as having no region. For these, GetRegionDesc,
            // RegionUtcOffset and RegionLocalOffset all return empty strings.
            if (region == NativeTimeZone.TZ_UNKNOWN || region == NativeTimeZone.TZ_UTC)
            {
                return false;
            }
            return true;
        }
        


        public static string GetRegionDesc(NativeTimeZone region)
        {
            if (!IsRealRegion(region))
            {
                return string.Empty;
            }
            // The region description and its base UTC offset are joined by a single space.
            return string.Format("{0} {1}", CNativeEnumConvert.ConvertToDescription(region), CNativeEnumConvert.BaseUTCOffset(region));
        }
        public string RegionUtcOffset
        {
            get 
            { 
                if(!IsRealRegion(Region))
                {
                    return string.Empty;
                }
                return CNativeEnumConvert.BaseUTCOffset(Region); 
            }
        }
        public static string GetRegionLocalOffset(NativeTimeZone region)
        {
            if (!IsRealRegion(region))
            {
                return string.Empty;
            }
            // BaseLocalOffset is in whole hours. The sign is printed separately because the
            // components of a negative TimeSpan are negative and d2 would not place the '-'
            // correctly. For example, -8 gives "-08:00:00".
            TimeSpan timeSpan = new TimeSpan(Math.Abs(CNativeEnumConvert.BaseLocalOffset(region))*TimeSpan.TicksPerHour);
            // An offset of -8 takes this branch and gives "-08:00:00", 8 gives "08:00:00", and 0
            // goes to the else branch and gives "00:00:00".
            if (CNativeEnumConvert.BaseLocalOffset(region) < 0)
            {
                return string.Format("-{0:d2}:{1:d2}:{2:d2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else
            {
                return string.Format("{0:d2}:{1:d2}:{2:d2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
        }
        public string RegionLocalOffset
        {
            get { return GetRegionLocalOffset(Region); }
        }

        #region 验证函数
        /// <summary>
        /// 用于检测商品编码合法性
        /// </summary>
        public static bool IsCodeEnable(string code)
        {
            // Null, empty or whitespace-only codes fail. Otherwise each character must pass
            // IsCodeEnableChar. For example, "IF 2404" passes, but "IF.2404" fails on the '.'.
            if (string.IsNullOrWhiteSpace(code))
            {
                return false;
            }
            foreach (char c in code)
            {
                if (!IsCodeEnableChar(c))
                {
                    return false;
                }
            }            
            return true;
        }
        /// <summary>
        /// 用于检测商品编码合法性
        /// </summary>
        public static bool IsCodeEnableWithCategory(string code,NativeCategory category)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return false;
            }
            // Only the first character is checked, and only for categories whose codes the service
            // requires to start with a letter. For example, "600000" fails for such a category but
            // passes for others. The character set is not checked here.
            if (!char.IsLetter(code[0]))
            {
                if (ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.IsBigCategoryCodeStartLetter(category))
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// 用于检测相关合约合法性
        /// </summary>
        public static bool IsRelativeCodeEnable(string code)
        {
            // An empty relative symbol is valid. A '.' is allowed in addition to the code
            // characters, which fits the exchange.goods form.
            if (string.IsNullOrEmpty(code))
            {
                return true;
            }
            foreach (char c in code)
            {
                if (!IsCodeEnableChar(c) && c != '.')
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 用于检测商品编码合法性
        /// </summary>
        public static bool IsCodeEnableChar(char c)
        {
            if (c == ' ' || c == '-' || c == '_')
            {
                return true;
            }
            // char.IsLetterOrDigit accepts Unicode letters and digits, not only ASCII, so
            // non-Latin names also pass.
            return char.IsLetterOrDigit(c);
        }
        public static bool IsExpiredDateEnable(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return true;
            }
            // Only the digit layout is checked: eight digits with a non-zero first digit, 0 or 1
            // in the fifth place and 0 to 3 in the seventh. An empty value counts as valid.
            return Regex.IsMatch(date, @"^[1-9]\d{3}[01]\d[0-3]\d$");
        }
        public static bool IsDealTimeEnable(string dealTime)
        {
            if (string.IsNullOrWhiteSpace(dealTime))
            {
                return false;
            }
            // nSingle counts the '|' characters before the first other character. nDouble is reset
            // on each other character, so it ends up counting the run of '|' at the very end.
            int nSingle = 0, nDouble = 0;
            bool bOldSingle= false;
            for (int i = 0; i < dealTime.Length; i++)
            {
                if (dealTime[i] == '|')
                {
                    if (bOldSingle)
                    {
                        nDouble++;
                    }
                    else
                    {
                        nSingle++;
                    }
                }
                else
                {
                    bOldSingle = true;
                    nDouble = 0;
                }
            }
            // Leading plus trailing pipes must total 6, and the length check below then requires
            // exactly six pipes in all, so none may sit in the middle. For example,
            // "09:00-11:30;13:30-15:00||||||" passes both checks. "09:00-10:00|||x|||" gives 0 + 3
            // = 3 and fails.
            if (nSingle + nDouble != 6)
            {
                return false;
            }
            int nLen = dealTime.Length;
            dealTime = dealTime.Replace("|", "");
            if (dealTime.Length + 6 != nLen)
            {
                return false;
            }

            // After the pipes are removed, the text must be one or more H:M-H:M ranges separated
            // by ';', with an optional trailing ';'. Hours and minutes are each one or two digits
            // with a bounded first digit.
            return Regex.IsMatch(dealTime, @"^([0-2]?\d:[0-5]?\d-[0-2]?\d:[0-5]?\d;)*[0-2]?\d:[0-5]?\d-[0-2]?\d:[0-5]?\d;?$");
        }
        #endregion
    }
}
