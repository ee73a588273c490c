/*
 * Holds a chart's K-line strategy trading settings, stores them as XML, and turns them into native
 * account-binding and layer-mapping structures. The copy constructor and CopyFrom deep-copy both
 * lists through their elements' copy constructors. CheckChange compares two settings field by
 * field and reports whether anything differs. The enums supply descriptions for K-line drawing
 * styles, order price types, and how the D0 contract maps to other contracts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using CyvaNix.Common;

using tbnative = torsafen;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Chart
{
    public enum EKLineType
    {
        /// <summary>
        /// Candel is 1 and Hollow 2, so Amer and Close take 3 and 4 by increment.
        /// </summary>
        [EnumDescription("蜡烛线")]
        Candel = 1,
        [EnumDescription("中空蜡烛线")]
        Hollow = 2,
        [EnumDescription("美国线")]
        Amer,
        [EnumDescription("收盘线")]
        Close
    }

    public enum EOrderPriceType
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named order price type.
        /// </summary>
        [EnumDescription("代码价格")]
        ORDER_PRICE_SPECIFY = 1,
        [EnumDescription("最新价")]
        ORDER_PRICE_LATEST = 2,
        [EnumDescription("对手价")]
        ORDER_PRICE_OPP = 3
    }

    public enum ETacticsGoodsMappingMode
    {
        [EnumDescription("不启用")]
        None = 0,
        [EnumDescription("D0->D1")]
        D0ToD1 = 1,
        [EnumDescription("D0->D2,D1->D3")]
        D0ToD2 = 2,
        [EnumDescription("D0->指定商品")]
        D0ToGoods = 3,
        [EnumDescription("D0->主力合约")]
        D0ToMain = 4,
        [EnumDescription("D0->次主力合约")]
        D0ToSecMain = 5
    }

    public class CKLineTacticsTradeSetting
    {
        /// <summary>
        /// Defaults: automatic and algorithm trading off, multiplier 1.0, both conversions off,
        /// empty lists and main-contract mapping. XmlSerializer also runs this constructor, so it
        /// supplies the value of the ignored EnableAutoTacticsTrade after loading.
        /// </summary>
        public CKLineTacticsTradeSetting()
        {
            EnableAutoTacticsTrade = false;
            EnableAlgorithmTrade = false;
            MultiNum = 1.0;
            EnableEstanblishConvertToCloseYesterday = false;
            EnableCloseConvertToEstanblish = false;
            MappingGoods = new List<CTacticsGoodsMappingSetting>();
            MappingMode = ETacticsGoodsMappingMode.D0ToMain;
            TacticsAccounts = new List<CKLineTacticsAccountSetting>();
        }
        /// <summary>
        /// Deep copy: new lists filled with copies of each element, so editing the copy's lists or
        /// their elements leaves src's lists untouched.
        /// </summary>
        public CKLineTacticsTradeSetting(CKLineTacticsTradeSetting src)
        {
            EnableAutoTacticsTrade = src.EnableAutoTacticsTrade;
            EnableAlgorithmTrade = src.EnableAlgorithmTrade;
            MultiNum = src.MultiNum;
            EnableEstanblishConvertToCloseYesterday = src.EnableEstanblishConvertToCloseYesterday;
            EnableCloseConvertToEstanblish = src.EnableCloseConvertToEstanblish;

            MappingGoods = new List<CTacticsGoodsMappingSetting>();
            foreach(CTacticsGoodsMappingSetting goodsMappingSetting in src.MappingGoods)
            {
                MappingGoods.Add(new CTacticsGoodsMappingSetting(goodsMappingSetting));
            }

            MappingMode = src.MappingMode;
            TacticsAccounts = new List<CKLineTacticsAccountSetting>();
            foreach(CKLineTacticsAccountSetting tacticsAccount in src.TacticsAccounts)
            {
                TacticsAccounts.Add(new CKLineTacticsAccountSetting(tacticsAccount));
            }
        }

        /// <summary>
        /// Unlike the copy constructor, this clears and refills the existing list instances, so
        /// anything holding MappingGoods or TacticsAccounts sees the new contents.
        /// </summary>
        public void CopyFrom(CKLineTacticsTradeSetting src)
        {
            EnableAutoTacticsTrade = src.EnableAutoTacticsTrade;
            EnableAlgorithmTrade = src.EnableAlgorithmTrade;
            MultiNum = src.MultiNum;
            EnableEstanblishConvertToCloseYesterday = src.EnableEstanblishConvertToCloseYesterday;
            EnableCloseConvertToEstanblish = src.EnableCloseConvertToEstanblish;

            this.MappingGoods.Clear();
            foreach (CTacticsGoodsMappingSetting goodsMappingSetting in src.MappingGoods)
            {
                this.MappingGoods.Add(new CTacticsGoodsMappingSetting(goodsMappingSetting));
            }

            this.MappingMode = src.MappingMode;
            this.TacticsAccounts.Clear();
            foreach(CKLineTacticsAccountSetting tacticsAccount in src.TacticsAccounts)
            {
                TacticsAccounts.Add(new CKLineTacticsAccountSetting(tacticsAccount));
            }
        }

        /// <summary>
        /// Not written to XML, so a loaded setting always starts with automatic strategy trading
        /// off.
        /// </summary>
        [XmlIgnore]
        public bool EnableAutoTacticsTrade { get; set; }
        [XmlAttribute]
        public bool EnableAlgorithmTrade { get; set; }
        [XmlAttribute]
        public double MultiNum { get; set; }
        [XmlAttribute]
        public bool EnableEstanblishConvertToCloseYesterday { get; set; }
        [XmlAttribute]
        public bool EnableCloseConvertToEstanblish { get; set; }

        /// <summary>
        /// Serialized as a TacticsAccounts element with one Account child per entry; MappingGoods
        /// below follows the same pattern with Goods children.
        /// </summary>
        [XmlArray("TacticsAccounts"), XmlArrayItem("Account")]
        public List<CKLineTacticsAccountSetting> TacticsAccounts { get; set; }

        [XmlAttribute]
        public ETacticsGoodsMappingMode MappingMode { get; set; }
        [XmlArray("MappingGoods"), XmlArrayItem("Goods")]
        public List<CTacticsGoodsMappingSetting> MappingGoods { get; set; }

        /// <summary>
        /// Returns true at the first difference: scalar and count checks run first, then entries
        /// are compared pairwise by index, so the same accounts or goods in another order count as
        /// a change.
        /// </summary>
        public bool CheckChange(CKLineTacticsTradeSetting src)
        {
            if (this.EnableAutoTacticsTrade != src.EnableAutoTacticsTrade)
                return true;
            if (this.EnableAlgorithmTrade != src.EnableAlgorithmTrade)
                return true;
            if (this.EnableEstanblishConvertToCloseYesterday != src.EnableEstanblishConvertToCloseYesterday)
                return true;
            if (this.EnableCloseConvertToEstanblish != src.EnableCloseConvertToEstanblish)
                return true;
            if (this.MappingMode != src.MappingMode)
                return true;
            // Equal counts here are what make indexing src's lists safe in the loops below.
            if (this.MappingGoods.Count != src.MappingGoods.Count)
                return true;
            if (this.TacticsAccounts.Count != src.TacticsAccounts.Count)
                return true;
            // MultiNum is compared by passing the difference to NormalCommon.IsZero, so a
            // difference IsZero accepts counts as no change.
            if (!NormalCommon.IsZero(this.MultiNum - src.MultiNum))
                return true;

            int nTacticAccountNum = this.TacticsAccounts.Count;
            if (nTacticAccountNum > 0)
            {
                CKLineTacticsAccountSetting aSetFirst;
                CKLineTacticsAccountSetting aSetSecond;

                for (int i = 0; i < nTacticAccountNum; i++)
                {
                    aSetFirst = this.TacticsAccounts[i];
                    aSetSecond = src.TacticsAccounts[i];

                    if (aSetFirst.Selected != aSetSecond.Selected)
                        return true;
                    if (!NormalCommon.IsZero(aSetFirst.Times - aSetSecond.Times))
                        return true;
                    // Account identity is AccountID.Key, compared with string.Compare.
                    if (string.Compare(aSetFirst.AccountID.Key, aSetSecond.AccountID.Key) != 0)
                        return true;
                    if (aSetFirst.TacticMultilpierList.Count != aSetSecond.TacticMultilpierList.Count)
                        return true;

                    // Per-tactic multipliers are compared by position, on both code and
                    // multiplier.
                    for (int k = 0; k < aSetFirst.TacticMultilpierList.Count; k++)
                    {
                        if (aSetFirst.TacticMultilpierList[k].TacticCode != aSetSecond.TacticMultilpierList[k].TacticCode)
                        {
                            return true;
                        }
                        if (!NormalCommon.IsZero(aSetFirst.TacticMultilpierList[k].dMultiplier - aSetSecond.TacticMultilpierList[k].dMultiplier))
                        {
                            return true;
                        }
                    }
                }
            }

            int nMappingGoodsNum = this.MappingGoods.Count;
            if (nMappingGoodsNum > 0)
            {
                for (int i = 0; i < nMappingGoodsNum; i++)
                {
                    // Times is compared with plain !=, while GoodsKey uses Equals.
                    if (this.MappingGoods[i].Times != src.MappingGoods[i].Times)
                        return true;
                    if (!this.MappingGoods[i].GoodsKey.Equals(src.MappingGoods[i].GoodsKey))
                        return true;
                }
            }

            return false;
        }

        public List<tbnative.NativeTradeAccountBindingInfo> ConvertToNativeBindAccountInfos()
        {
            List<tbnative.NativeTradeAccountBindingInfo> nativeAccountInfos = new List<tbnative.NativeTradeAccountBindingInfo>();
            foreach (CKLineTacticsAccountSetting tactisAccount in TacticsAccounts)
            {
                // Only accounts whose SeleteAndUserReal is true are converted; if there are none,
                // an empty list is returned.
                if (tactisAccount.SeleteAndUserReal)
                {
                    nativeAccountInfos.Add(tactisAccount.ConvertToNativeBindAccountInfo());
                }
            }
            return nativeAccountInfos;
        }

        public List<tbnative.NativeLayerMappingInfo> ConvertToNativeMappingInfos()
        {
            List<tbnative.NativeLayerMappingInfo> nativeMappingInfos = new List<tbnative.NativeLayerMappingInfo>();
            /* 内部映射模式*/
            List<tbnative.NativeInstrumentRate> layerMappingCode = new List<tbnative.NativeInstrumentRate>();
            // Each handled mode adds one entry mapping from layer 0; D0ToD1 and D0ToD2 match no
            // case, so for them the returned list is empty.
            switch (MappingMode)
            {
                case ETacticsGoodsMappingMode.None:
                    nativeMappingInfos.Add(new tbnative.NativeLayerMappingInfo()
                    {
                        type = tbnative.NativeLayerMappingType.TO_NULL,
                        from_layer = 0,
                        to_code_rates = layerMappingCode.ToArray()
                    });
                    break;
                case ETacticsGoodsMappingMode.D0ToGoods:
                    // One native rate per mapped goods item, in list order; the other modes send
                    // an empty rate array.
                    foreach (CTacticsGoodsMappingSetting goodsMappingSet in MappingGoods)
                    {
                        layerMappingCode.Add(goodsMappingSet.ConvertToNativeInstrumentRate());
                    }
                    nativeMappingInfos.Add(new tbnative.NativeLayerMappingInfo()
                    {
                        type = tbnative.NativeLayerMappingType.TO_INSTRUMENT,
                        from_layer = 0,
                        to_code_rates = layerMappingCode.ToArray()
                    });
                    break;
                case ETacticsGoodsMappingMode.D0ToMain:
                    nativeMappingInfos.Add(new tbnative.NativeLayerMappingInfo()
                    {
                        type = tbnative.NativeLayerMappingType.TO_MAIN_INSTRUMENT,
                        from_layer = 0,
                        to_code_rates = layerMappingCode.ToArray()
                    });
                    break;
                case ETacticsGoodsMappingMode.D0ToSecMain:
                    nativeMappingInfos.Add(new tbnative.NativeLayerMappingInfo()
                    {
                        type = tbnative.NativeLayerMappingType.TO_SECOND_INSTRUMENT,
                        from_layer = 0,
                        to_code_rates = layerMappingCode.ToArray()
                    });
                    break;
            }
            return nativeMappingInfos;
        }
    }
}
