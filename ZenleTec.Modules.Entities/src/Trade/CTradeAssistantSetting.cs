/*
 * Holds one set of trade assistant options: which accounts and goods to watch, whether and how
 * often to retry, and when and how to cancel and re-price orders. The parameterless constructor
 * sets defaults, CopyFrom makes a deep copy of the lists, and Equals compares the settings field
 * by field. Some integer setters clamp their input. XmlSerializer writes through the public
 * setters, so values read from XML are clamped the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Entities.Trade
{
    [Serializable]
	public class CTradeAssistantSetting
	{
		/// <summary>
		/// Backing fields for the int properties below; the properties, not these fields, carry the
		/// XML attribute names.
		/// </summary>
		[XmlIgnore]
		private int __retrynum;
		[XmlIgnore]
		private int __delayCancelOrderSec;
		[XmlIgnore]
		private int __priceCancelOrderJumpNum;
		[XmlIgnore]
		private int __afterCancelNewPriceOneJumpNum;
		[XmlIgnore]
		private int __afterCancelNewPriceTwoJumpNum;

		/// <summary>
		/// watchPatternOrder and filterbyGoodsCategory are not set here, so they start as false.
		/// </summary>
		public CTradeAssistantSetting()
		{
			accountInfo = new List<CTradeAssistantAccountInfo>();
			EnabledStart = false;
			watchOtherbillOrNot = false;
			retryOrNot = true;
			retryNum = 3;
			afterOneSecCancelOrNot = true;
			delayCancelOrderOrNot = true;
			delayCancelOrderSec = 10;
			priceCancelOrderOrNot = false;
			priceCancelOrderJumpNum = 3;
			afterCancelNoOpOrNot = true;
			afterCancelNewPriceOneOrNot = false;
			afterCancelNewPriceTwoOrNot = true;
			afterCancelNewPriceOneAndOffsetOrNot = false;
			afterCancelNewPriceOneJumpNum = 1;
			afterCancelNewPriceTwoJumpNum = 1;
			watchGoodsIncludeOrNot = false;
			watchGoodsList = new List<GoodsKey>();
		}


		/// <summary>
		/// Account infos and goods keys are copied into new objects, so later edits to _src do not
		/// reach this instance, though the InvestorAccountID inside each account info stays shared.
		/// watchGoodsList is cleared and refilled in place, so it must already be non-null, and any
		/// other holder of the same list sees the change.
		/// </summary>
		public void CopyFrom(CTradeAssistantSetting _src)
		{
			List<CTradeAssistantAccountInfo> dstlist = new List<CTradeAssistantAccountInfo>();
			foreach(CTradeAssistantAccountInfo ai in _src.accountInfo)
			{
				dstlist.Add(new CTradeAssistantAccountInfo(ai));
			}
			accountInfo = dstlist;
			EnabledStart = _src.EnabledStart;
			watchOtherbillOrNot = _src.watchOtherbillOrNot;
            watchPatternOrder = _src.watchPatternOrder;
            retryOrNot = _src.retryOrNot;
			retryNum = _src.retryNum;
			afterOneSecCancelOrNot = _src.afterOneSecCancelOrNot;
			delayCancelOrderOrNot = _src.delayCancelOrderOrNot;
			delayCancelOrderSec = _src.delayCancelOrderSec;
			priceCancelOrderOrNot = _src.priceCancelOrderOrNot;
			priceCancelOrderJumpNum = _src.priceCancelOrderJumpNum;
			afterCancelNoOpOrNot = _src.afterCancelNoOpOrNot;
			afterCancelNewPriceOneOrNot = _src.afterCancelNewPriceOneOrNot;
			afterCancelNewPriceTwoOrNot = _src.afterCancelNewPriceTwoOrNot;
			afterCancelNewPriceOneAndOffsetOrNot = _src.afterCancelNewPriceOneAndOffsetOrNot;
			afterCancelNewPriceOneJumpNum = _src.afterCancelNewPriceOneJumpNum;
			afterCancelNewPriceTwoJumpNum = _src.afterCancelNewPriceTwoJumpNum;
			watchGoodsIncludeOrNot = _src.watchGoodsIncludeOrNot;
            filterbyGoodsCategory = _src.filterbyGoodsCategory;

			watchGoodsList.Clear();
			foreach(GoodsKey gk in _src.watchGoodsList)
			{
				watchGoodsList.Add(new GoodsKey(gk));
			}
		}

		/// <summary>
		/// This is an overload taking this type, not an override, so object.Equals and GetHashCode
		/// still use reference identity. The order of both lists is ignored.
		/// </summary>
		public bool Equals(CTradeAssistantSetting src)
		{
			// Accounts match only by count and TradeAccountKey; description and IsSelect are not
			// compared.
			if (accountInfo.Count != src.accountInfo.Count)
			{
				return false;
			}
			foreach(var srcAccount in src.accountInfo)
			{
				if(accountInfo.FindIndex(c=>c.TradeAccountKey == srcAccount.TradeAccountKey) < 0)
				{
					return false;
				}
			}
			if (EnabledStart != src.EnabledStart)
			{
				return false;
			}
			if(watchOtherbillOrNot != src.watchOtherbillOrNot)
			{
				return false;
			}
            if (watchPatternOrder != src.watchPatternOrder)
            {
                return false;
            }
            if (retryOrNot != src.retryOrNot)
			{
				return false;
			}
			if(afterOneSecCancelOrNot != src.afterOneSecCancelOrNot)
			{
				return false;
			}
			
			if(retryNum != src.retryNum 
			|| delayCancelOrderOrNot != src.delayCancelOrderOrNot 
			|| delayCancelOrderSec != src.delayCancelOrderSec 
			|| priceCancelOrderOrNot != src.priceCancelOrderOrNot )
			{
				return false;
			}
			if(priceCancelOrderJumpNum != src.priceCancelOrderJumpNum
			|| afterCancelNoOpOrNot != src.afterCancelNoOpOrNot
			|| afterCancelNewPriceOneOrNot != src.afterCancelNewPriceOneOrNot
			|| afterCancelNewPriceTwoOrNot != src.afterCancelNewPriceTwoOrNot)
			{
				return false;
			}
			if(afterCancelNewPriceOneAndOffsetOrNot != src.afterCancelNewPriceOneAndOffsetOrNot 
			|| afterCancelNewPriceOneJumpNum != src.afterCancelNewPriceOneJumpNum
			|| afterCancelNewPriceTwoJumpNum != src.afterCancelNewPriceTwoJumpNum
			|| watchGoodsIncludeOrNot != src.watchGoodsIncludeOrNot
            || filterbyGoodsCategory != src.filterbyGoodsCategory)
			{
				return false;
			}
			
			// Goods are matched with GoodsKey.Equals, again by count and presence rather than
			// position.
			if(watchGoodsList.Count != src.watchGoodsList.Count)
			{
				return false;
			}
			foreach(GoodsKey goodskey in src.watchGoodsList)
			{
				if(watchGoodsList.FindIndex(c=>c.Equals(goodskey)) < 0)
				{
					return false;
				}
			}
			return true;
		}

		[XmlArray("accountinfos")]		
		[XmlArrayItem("accountinfo")]
		public List<CTradeAssistantAccountInfo> accountInfo { get; set; }

		[XmlAttribute("EnabledStart")]
		public bool EnabledStart { get; set; }

		[XmlAttribute("watchotherbillornot")]
		public bool watchOtherbillOrNot { get; set; }

        [XmlAttribute("watchPatternOrder")]
        public bool watchPatternOrder { get; set; }

        [XmlAttribute("retryornot")]
		public bool retryOrNot { get; set; }

		/// <summary>
		/// Clamps to 1..999 except that 0 is kept: -5 becomes 1, 0 stays 0 and 1500 becomes 999.
		/// </summary>
		[XmlAttribute("retrynum")]
		public int retryNum
		{
			get
			{
				return __retrynum;
			}
			set
			{
				if (value < 0)
				{
					__retrynum = 1;
				}
				else if (value > 999)
				{
					__retrynum = 999;
				}
				else
				{
					__retrynum = value;
				}
				return;
			}
		}

		[XmlAttribute("afterOneSecCancelOrNot")]
		public bool afterOneSecCancelOrNot { get; set; }

		[XmlAttribute("delaycancelorderornot")]
		public bool delayCancelOrderOrNot { get; set; }

		/// <summary>
		/// Clamps to 1..100000, so 0 or any negative value becomes 1 and 250000 becomes 100000.
		/// </summary>
		[XmlAttribute("delaycancelordersec")]
		public int delayCancelOrderSec
		{
			get
			{
				return __delayCancelOrderSec;
			}
			set
			{
				if (value <= 0)
				{
					__delayCancelOrderSec = 1;
				}
				else if (value > 100000)
				{
					__delayCancelOrderSec = 100_000;
				}
				else
				{
					__delayCancelOrderSec = value;
				}
				return;
			}
		}


		[XmlAttribute("pricecancelorderornot")]
		public bool priceCancelOrderOrNot { get; set; }

		/// <summary>
		/// Non-positive values become 1; there is no upper bound.
		/// </summary>
		[XmlAttribute("pricecancelorderjumpnum")]
		public int priceCancelOrderJumpNum
		{
			get
			{
				return __priceCancelOrderJumpNum;
			}
			set
			{
				if (value <= 0)
				{
					__priceCancelOrderJumpNum = 1;
				}
				else
				{
					__priceCancelOrderJumpNum = value;
				}
				return;
			}
		}

		[XmlAttribute("aftercancelnoopornot")]
		public bool afterCancelNoOpOrNot { get; set; }

		[XmlAttribute("aftercancelnewpriceoneornot")]
		public bool afterCancelNewPriceOneOrNot { get; set; }

		[XmlAttribute("aftercancelnewpricetwoornot")]
		public bool afterCancelNewPriceTwoOrNot { get; set; }

		[XmlAttribute("aftercancelnewpriceoneandoffsetornot")]
		public bool afterCancelNewPriceOneAndOffsetOrNot { get; set; }
		
		/// <summary>
		/// Unlike the other counts, both re-price jump counts accept any value, including zero and
		/// negatives.
		/// </summary>
		[XmlAttribute("aftercancelnewpriceonejumpnum")]
		public int afterCancelNewPriceOneJumpNum
		{
			get
			{
				return __afterCancelNewPriceOneJumpNum;
			}
			set
			{
				__afterCancelNewPriceOneJumpNum = value;
			}
		}
		[XmlAttribute("aftercancelnewpricetwojumpnum")]
		public int afterCancelNewPriceTwoJumpNum
		{
			get
			{
				return __afterCancelNewPriceTwoJumpNum;
			}
			set
			{
				__afterCancelNewPriceTwoJumpNum = value;
			}
		}

		[XmlAttribute("watchgoodsincludeornot")]
		public bool watchGoodsIncludeOrNot { get; set; }

        [XmlAttribute("filterbyGoodsCategory")]
        public bool filterbyGoodsCategory { get; set; }

        /// <summary>
        /// XmlSerializer writes this as a watchgoods element with one watchgood child per key.
        /// </summary>
        [XmlArray("watchgoods")]
		[XmlArrayItem("watchgood")]
		public List<GoodsKey> watchGoodsList { get; set; }
	}
}
