/*
 * Extension helpers that resolve code IDs, code-exchange strings and contract properties through
 * the DataManager singleton. They also classify contracts by category, exchange and time zone.
 * Target lookups follow a futures property's relativeSymbol to another code property. They store
 * what they find on the ContractPropertyEntity, so later calls return the stored value without
 * looking it up again. The category checks treat the unknown category as a stock.
 */
using System;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.Services
{
    public static class CodeIDExtensions
    {
        public static string GetCodeExch(this torsafen.NativeCodeID codeID)
        {
            // Produces "code.exchange", with the exchange's name taken from CNativeEnumConvert.
            return string.Format("{0}.{1}", codeID.code, torsafen.CNativeEnumConvert.ConvertToName(codeID.exch));
        }
        public static torsafen.NativeCodeProperty GetCodeProperty(this string codeExchange)
        {
            torsafen.NativeCodeProperty nativeCodeProperty = null;
            // Null or empty input returns null without calling the lookup.
            if (!string.IsNullOrEmpty(codeExchange))
            {
                DataManager.Instance.NativeCodeProperty.GetCodePropertyByCodeExchange(codeExchange, ref nativeCodeProperty);
            }
            return nativeCodeProperty;
        }

        public static torsafen.NativeCodeProperty GetTargetCodeProperty(this torsafen.NativeCodeProperty contract)
        {
            if (contract == null) return null;
            // A missing futures property gives a null symbol, which GetCodeProperty turns into
            // null.
            var codeExch = contract.futureProperty?.relativeSymbol;
            return codeExch.GetCodeProperty();
        }

        public static torsafen.NativeCodeID? GetTargetCodeID(this ContractPropertyEntity contractProperty)
        {
            // A stored target ID is returned first, and it is resolved only when none is stored. A
            // null contractProperty returns null.
            if (contractProperty?.TargetCodeID != null)
            {
                return contractProperty.TargetCodeID;
            }
            torsafen.NativeCodeProperty targetCodeProperty = contractProperty?.NativeCodeProperty?.GetTargetCodeProperty();
            if (targetCodeProperty != null)
            {
                // Written back so that later calls take the early return.
                contractProperty.TargetCodeID = targetCodeProperty.codeId;
            }
            return contractProperty?.TargetCodeID;
        }

        public static string GetTargetName(this TickDeepLevelEntity tickDeepLevelEntity)
        {
            if (!string.IsNullOrWhiteSpace(tickDeepLevelEntity?.TargetName))
            {
                return tickDeepLevelEntity.TargetName;
            }
            var targetCodeProperty = tickDeepLevelEntity?.GetContractProperty()?.NativeCodeProperty?.GetTargetCodeProperty();
            if (targetCodeProperty != null)
            {
                // Stores the resolved name, or the relative symbol when the name is empty, on the
                // contract property from GetContractProperty. The return value is read from the
                // tick entity's own TargetName.
                tickDeepLevelEntity.GetContractProperty().TargetName = string.IsNullOrEmpty(targetCodeProperty.symbolName)
                                                                                ? targetCodeProperty.futureProperty?.relativeSymbol
                                                                                : targetCodeProperty.symbolName;
            }
            return tickDeepLevelEntity?.TargetName;
        }

        public static ContractPropertyEntity GetContractPropertyEntity(this torsafen.NativeCodeID codeID)
        {
            return DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeID.id);
        }

        public static ContractPropertyEntity GetContractPropertyEntity(this long codeId)
        {
            return DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId);
        }

        public static TickDeepLevelEntity GetTickDeepLevelEntity(this torsafen.NativeCodeID codeID)
        {
            return DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetTickDeepLevelEntity(codeID.id);
        }

        public static TickDeepLevelEntity GetTickDeepLevelEntity(this long codeId)
        {
            return DataManager.Instance.DataCenter.MarketDataDeepLevelData.GetTickDeepLevelEntity(codeId);
        }

        public static torsafen.NativeCodeID GetCodeID(this long id)
        {
            var ent = GetContractPropertyEntity(id);
            if (ent != null)
            {
                return ent.CodeID;
            }
            // When no property exists for the id, a default NativeCodeID is returned rather than
            // null.
            return new torsafen.NativeCodeID();
        }

        public static string GetCodeIDSymbolName(this torsafen.NativeCodeID codeId)
        {
            return DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(codeId);
        }

        public static torsafen.NativeCodeID GetCodeID(this string codeExchange)
        {
            return DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID(codeExchange);
        }

        /// <summary>
        /// 是否是主连合约
        /// </summary>
        /// <param name="codeID"></param>
        /// <returns></returns>
        public static bool IsMainCode(this torsafen.NativeCodeID codeID)
        {
            var ent = GetContractPropertyEntity(codeID.id);
            if (ent == null || ent.NativeCodeProperty == null)
            {
                // Missing data answers false and caches nothing, so the lookup repeats on the next
                // call.
                return false;
            }
            // The nullable flag caches the answer read from the futures property's code type.
            if (ent.IsTBMainCode == null)
            {
                ent.IsTBMainCode = ent.NativeCodeProperty.futureProperty?.codeType == torsafen.NativeFutureCodeType.FCTMain;
            }
            return ent.IsTBMainCode == true;
        }

        /// <summary>
        /// 是否是过期合约（失效）
        /// </summary>
        /// <param name="codeID"></param>
        /// <returns></returns>
        public static bool IsExpiredContract(this torsafen.NativeCodeID codeID)
        {
            var ent = GetContractPropertyEntity(codeID.id);
            return ent != null && ent.IsExpired;
        }

        /// <summary>
        /// 是否属于股票合约
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public static bool IsStockContract(this torsafen.NativeCategory category)
        {
            // The unknown category counts as a stock, so IsFutureContract is the exact negation of
            // this check for categories.
            return category == torsafen.NativeCategory.CategoryStocks ||
                    category == torsafen.NativeCategory.UnknownCategory;
        }

        /// <summary>
        /// 是否会属期货合约
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public static bool IsFutureContract(this torsafen.NativeCategory category)
        {
            return category != torsafen.NativeCategory.CategoryStocks &&
                    category != torsafen.NativeCategory.UnknownCategory;
        }
        /// <summary>
        /// 是都是ＴＢ评估指数类
        /// </summary>
        /// <param name="exchangeId"></param>
        /// <returns></returns>
        public static bool IsTBIndexExchange(this torsafen.NativeExchange exchangeId)
        {
            return exchangeId == torsafen.NativeExchange.TB指数 || exchangeId == torsafen.NativeExchange.TB评估;
        }
        

        /// <summary>
        /// 是否属于股票合约
        /// </summary>
        /// <param name="codeId"></param>
        /// <returns></returns>
        public static bool IsStockContract(this torsafen.NativeCodeID codeId)
        {
            return codeId.category == torsafen.NativeCategory.CategoryStocks ||
                    codeId.category == torsafen.NativeCategory.UnknownCategory;
        }

        /// <summary>
        /// 是否会属期货合约
        /// </summary>
        /// <param name="codeId"></param>
        /// <returns></returns>
        public static bool IsFutureContract(this torsafen.NativeCodeID codeId)
        {
            // An ID with an empty code also counts as a future. For such an ID with stock or
            // unknown category, both this check and IsStockContract return true.
            return (codeId.category != torsafen.NativeCategory.CategoryStocks &&
                    codeId.category != torsafen.NativeCategory.UnknownCategory) || string.IsNullOrEmpty(codeId.code);
        }

        public static TimeSpan GetLocalTimeOffset(this torsafen.NativeCodeID codeId)
        {
            var ent = GetContractPropertyEntity(codeId.id);
            if (ent?.NativeCodeProperty != null)
            {
                return GetLocalTimeOffset(ent.NativeCodeProperty.region);
            }
            // When there is no property, the offset is zero.
            return new TimeSpan();
        }

        public static TimeSpan GetLocalTimeOffset(this torsafen.NativeTimeZone timeZone)
        {
            var offset = torsafen.CNativeEnumConvert.BaseLocalOffset(timeZone);
            // The base offset is counted in hours. For example, 8 becomes 8 × TicksPerHour, an
            // eight-hour span.
            return new TimeSpan(offset * TimeSpan.TicksPerHour);
        }

        public static string GetMarketStatus(this TickDeepLevelEntity tickEntity)
        {
            // StatusDesc is cast directly to NativeMarketStatus, so its numeric value must match
            // that enum's members.
            return torsafen.CNativeEnumConvert.ConvertToDescription((torsafen.NativeMarketStatus)tickEntity.StatusDesc);
        }
    }
}
