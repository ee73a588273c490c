/*
 * NumberGenerator hands out increasing long numbers from a single shared instance, while the other
 * classes cache quote-tree objects by key or hold plain data. QuoteTypeNodeLeaf gives one
 * QuotesTypeLeaf per node id, and each QuotesTypeLeaf gives one ContractTreeEntity per contract
 * code. Each object is created on first request, and that same object is returned afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BriviVik.Entities;
using CyvaNix.Common;

namespace BriviVik.Common
{
    public sealed class NumberGenerator
    {
        public static readonly NumberGenerator Instance = new NumberGenerator();

        private readonly long seed;
        private long tick;

        private NumberGenerator() {
            // The seed is the value NormalCommon.DateTimeToUnixMillTime gives for the local time
            // when Instance is created.
            seed = NormalCommon.DateTimeToUnixMillTime(DateTime.Now);
        }

        public long CreateNew()
        {
            // Interlocked.Increment gives each call, even concurrent ones, its own tick; with a
            // seed of 1000 the first calls return 1001, 1002 and so on.
            return seed + Interlocked.Increment(ref tick);
        }
    }

    public class QuoteTypeNodeLeaf
    {
        private System.Collections.Generic.Dictionary<string, QuotesTypeLeaf> htQuotesTypeLeaf= new Dictionary<string, QuotesTypeLeaf>();

        public QuotesTypeLeaf ReadQuotesTypeLeaf(string nodeid)
        {
            if (htQuotesTypeLeaf.ContainsKey(nodeid))
            {
                    return htQuotesTypeLeaf[nodeid];
            }

            // An unknown id gets a new empty leaf that is stored, so later calls with the same id
            // share it. A null nodeid makes ContainsKey throw ArgumentNullException.
            QuotesTypeLeaf qtLeaf = new QuotesTypeLeaf();
            htQuotesTypeLeaf.Add(nodeid, qtLeaf);

            return qtLeaf;
        }
    }

    public class QuotesTypeLeaf
    {
        private System.Collections.Generic.Dictionary<torsafen.NativeCodeID, BriviVik.Modules.Entities.ContractTreeEntity> htContractProperty = new System.Collections.Generic.Dictionary<torsafen.NativeCodeID, Modules.Entities.ContractTreeEntity>();
        public bool ReadContractProperty(BriviVik.Modules.Entities.TickDeepLevelEntity tick, out BriviVik.Modules.Entities.ContractTreeEntity propertyEntity)
        {
            var contractProperty = tick.GetContractProperty();
            // A tick with no contract property, or an expired one, yields false with a null entity
            // and adds nothing to the cache.
            if (contractProperty == null || contractProperty.IsExpired)
            {
                propertyEntity = null;
                return false;
            }

            torsafen.NativeCodeID code = contractProperty.CodeID;
            if (htContractProperty.ContainsKey(code))
            {
                propertyEntity = htContractProperty[code];
            }
            else
            {
                // The entity copies CodeID and StrSymbolName once. Later calls for the same code
                // return this cached object, so a changed symbol name is not picked up.
                propertyEntity = new Modules.Entities.ContractTreeEntity
                {
                    CodeID = code,
                    StrSymbolName = contractProperty.StrSymbolName
                };
                htContractProperty.Add(code, propertyEntity);
            }

            return true;
        }
    }

    /// <summary>
    /// 保存报价类型的产品 companyNodeID和交易所的ExchNodeID
    /// </summary>
    public class QuotesTypeCodeIDs
    {
        /// <summary>
        /// 给产品分类
        /// </summary>
        public BriviVik.Modules.Model.QuotesType QuotesType;

        /// <summary>
        /// 品种中保存合约  key nodeCodeID
        /// </summary>
        public List<long> CodeIDs;
    }

    /// <summary>
    /// 合约属于报价类型
    /// </summary>
    public class CodeIDQuotesTypes
    {
        public torsafen.NativeCodeID CodeID;
        private List< BriviVik.Modules.Model.QuotesType> quotesTypes;

        /// <summary>
        /// 报价类型
        /// </summary>
        public List<BriviVik.Modules.Model.QuotesType> QuotesTypes
        {
            get
            {
                // The list is created on first read, so callers never see null.
                return quotesTypes == null ? (quotesTypes = new List<Modules.Model.QuotesType>()) : quotesTypes;
            }
        }
    }
}
