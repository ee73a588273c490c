/*
 * Builds display text for a contract from its tick and contract property, and looks up category
 * names from GoodsPropertyService. GetCategoryName stores the looked-up name on the entity so
 * later calls reuse it.
 */
using System.ComponentModel;
using System.Linq;
using System.Text;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.Smart.Common
{
    public class PlaceOrderHelper
    {
        public static string GetCodeIDInfo(TickDeepLevelEntity tickEntity)
        {
            // Returns empty text when the tick, its contract property or that property's
            // NativeCodeProperty is null.
            if (tickEntity?.GetContractProperty()?.NativeCodeProperty == null)
                return string.Empty;

            ContractPropertyEntity ContractProperty = tickEntity.GetContractProperty();
            NativeCodeProperty nativeCodeProperty = ContractProperty.NativeCodeProperty;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(CNativeEnumConvert.ConvertToDescription(ContractProperty.CodeID.exch));

            var categoryName = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCategoryNameByGoods(new GoodsKey(ContractProperty.CodeID));
            sb.Append(categoryName ?? "");
            // The category is added in parentheses only when it is non-blank, and the "\r\n" that
            // follows ends the category line.
            if (!string.IsNullOrWhiteSpace(ContractProperty.Category))
                sb.Append($"({ContractProperty.Category})");
            sb.AppendLine($"\r\n交易单位：{nativeCodeProperty.contractUnit}");
            // The step shown is priceScale times minMove, printed with up to eight decimals and no
            // trailing zeros; for example 0.01 × 5 prints "0.05".
            sb.AppendLine("最小变动：" + (nativeCodeProperty.priceScale * nativeCodeProperty.minMove).ToString("0.########"));
            // The value per unit is bigPointValue × contractUnit × the tick's last price; for
            // example 10 × 5 × 3000 gives 150000.
            sb.AppendLine($"每{CNativeEnumConvert.ConvertToDescription(nativeCodeProperty.unitType)}价值：{nativeCodeProperty.bigPointValue * nativeCodeProperty.contractUnit * tickEntity.Last}");
            return sb.ToString();
        }

        public static string GetCategoryName(ContractPropertyEntity contractProperty)
        {
            // The lookup runs only while CategoryName is null or empty; after that the stored name
            // is returned unchanged.
            if (string.IsNullOrEmpty(contractProperty.CategoryName))
            {
                contractProperty.CategoryName = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCategoryNameByGoods(new GoodsKey(contractProperty.CodeID));
            }
            return contractProperty.CategoryName;
        }
    }
}
