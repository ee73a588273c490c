/*
 * Groups data-source IDs under a category description, and turns a goods key into that description
 * through GoodsPropertyService, falling back to "无" when nothing is known.
 */
using System.Collections.Generic;
using torsafen;

using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.GoodsProperty;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class PortfolioReportCategory
    {
        public const string StrEmptyCategory = "无";

        public PortfolioReportCategory(string desc)
        {
            Desc = desc;
            // A HashSet, so adding the same source ID twice counts once toward IsEmpty.
            SrcIDs = new HashSet<int>();
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// 数据源ID
        /// </summary>
        public HashSet<int> SrcIDs { get; set; }

        /// <summary>
        /// 数据源ID是否为空
        /// </summary>
        public bool IsEmpty()
        {
            return SrcIDs.Count == 0;
        }

        /// <summary>
        /// 获得品种的类目代表
        /// </summary>
        public static string GetGoodsCategoryDesc(GoodsKey goodsKey)
        {
            if (goodsKey == null)
            {
                return StrEmptyCategory;
            }

            NativeCategoryID id = GoodsPropertyService.Instance.GetCategoryByGoods(goodsKey, true);
            return GetCategoryDesc(id);
        }

        /// <summary>
        /// 获得类目的展现字符串
        /// </summary>
        public static string GetCategoryDesc(NativeCategoryID id)
        {
            // A null id or empty code gives "无" even if a name exists; name "N" with code "C"
            // gives "N(C)", and a code without a name is returned alone.
            if (id == null
                || string.IsNullOrEmpty(id.CategoryCode)) { return StrEmptyCategory; }

            if (!string.IsNullOrEmpty(id.CategoryName)) { return id.CategoryName + "(" + id.CategoryCode + ")"; }

            return id.CategoryCode;
        }

    }
}
