/*
 * Keeps an in-memory set of attached categories and a blocked list that AddCategories checks
 * before accepting new items. Both are loaded from semicolon-separated code strings.
 * SetAttachedCategories rebuilds both collections, clears the success flag and resolves each code
 * through the insert-goods service obtained by service location. Later calls read, add to or
 * remove from the same dictionary, whose keys are the exchange-qualified strings built by
 * GoodsKey.GetGoodsEx. Because the part is exported as shared, every importer sees this same
 * state.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;

namespace ZenleTec.Modules.Sys.Services
{
    [Export(typeof(IAttachCategorySettingService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AttachCategorySettingService : IAttachCategorySettingService
    {
        /// <summary>
        /// Every SetAttachedCategories call resets this to false, and only SetAttachCategorySuccess
        /// sets it true, so it must be called after the load it reports on.
        /// </summary>
        private bool m_attachCategorySuccess;
        /// <summary>
        /// Maps the exchange-qualified key from GoodsKey.GetGoodsEx to its item; these keys are
        /// what GetAttachedCategories joins and what RemoveCategory must be given.
        /// </summary>
        private Dictionary<string, CategoryItem> m_categoriesDic = new Dictionary<string, CategoryItem>();
        /// <summary>
        /// Blocked codes exactly as split from the input string; AddCategories matches them against
        /// both a bare category code and the qualified key.
        /// </summary>
        private List<string> m_disCategories = new List<string>();
        /// <summary>
        /// 禁用描述
        /// </summary>
        private string m_StrDisInfo = string.Empty;

        public AttachCategorySettingService()
        {
        }

        /// <summary>
        /// 是否成功设置关注商品
        /// </summary>
        public void SetAttachCategorySuccess(bool isSuccess)
        {
            this.m_attachCategorySuccess = isSuccess;
        }

        public bool GetAttachCategorySuccess()
        {
            return this.m_attachCategorySuccess;
        }

        public void SetAttachedCategories(string AttachedCategories, string disAttachedCategories, string strDisInfo)
        {
            m_StrDisInfo = strDisInfo;
            this.m_attachCategorySuccess = false;
            m_disCategories.Clear();
            // The blocked list is replaced, not merged, so a code blocked by an earlier call is
            // unblocked unless it is passed again.
            m_disCategories.AddRange(GetAttachedCategories(disAttachedCategories));

            List<string> attached = GetAttachedCategories(AttachedCategories);
            this.m_categoriesDic.Clear();
            IInsertGoodsService insertSvr = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IInsertGoodsService>();
            foreach (string item in attached)
            {
                if (!m_categoriesDic.ContainsKey(item))
                {
                    NativeCategoryID categoryID = insertSvr.GetCategoryIDByCode(item);
                    // Codes the insert-goods service cannot resolve come back as null here and are
                    // dropped without any error.
                    if (categoryID != null)
                    {
                        CategoryItem inserItem = new CategoryItem(categoryID);
                        // Indexer assignment means two codes that resolve to the same exchange and
                        // category keep only the last item instead of throwing.
                        m_categoriesDic[GoodsKey.GetGoodsEx(categoryID.ExchangeID, categoryID.CategoryCode)] = inserItem;
                    }
                }
            }
        }

        public string GetAttachedCategories()
        {
            if (m_categoriesDic.Count > 0)
            {
                // Example: keys A and B give "A;B"; the same ';' separator is what
                // SetAttachedCategories splits on.
                return GetAttachedCategoriesString(m_categoriesDic.Keys.ToList());
            }
            return string.Empty;
        }

        public List<CategoryItem> GetShowAttachedCategories()
        {
            return m_categoriesDic.Values.ToList();
        }

        /// <summary>
        /// 清除关注商品
        /// </summary>
        public void ClearAttachedCategories()
        {
            this.m_categoriesDic.Clear();
        }

        /// <summary>
        /// Expects the qualified dictionary key, not a bare category code; returns false when
        /// nothing was removed.
        /// </summary>
        public bool RemoveCategory(string CategoryCode)
        {
            if (m_categoriesDic.ContainsKey(CategoryCode))
            {
                m_categoriesDic.Remove(CategoryCode);
                return true;
            }
            return false;
        }

        public bool AddCategories(List<CategoryItem> InsertItems,List<string> lsDisCodes)
        {
            // Null or empty input returns false before lsDisCodes is touched.
            if (InsertItems == null || InsertItems.Count <= 0)
            {
                return false;
            }

            bool bChanged = false;
            foreach (CategoryItem item in InsertItems)
            {
                string key = GoodsKey.GetGoodsEx(item.CategoryID.ExchangeID, item.CategoryID.CategoryCode);
                // An item counts as already present if either its bare code or its qualified key
                // is a dictionary key.
                if (!m_categoriesDic.ContainsKey(item.CategoryID.CategoryCode)
                    && !m_categoriesDic.ContainsKey(key))
                {
                    if (m_disCategories.Contains(item.CategoryID.CategoryCode)
                        || m_disCategories.Contains(key))
                    {
                        // Blocked items are reported to the caller by qualified key through
                        // lsDisCodes, which GetDisInfo then formats.
                        lsDisCodes.Add(key);
                        continue;
                    }

                    CategoryItem copyItem = new CategoryItem(item);
                    this.m_categoriesDic.Add(key, new CategoryItem(copyItem));
                    bChanged = true;
                }
            }

            // True only when at least one item was actually added; blocked or already present
            // items alone leave it false.
            return bChanged;
        }

        public string GetDisInfo(List<string> lsDisCodes)
        {
            // No message is produced when no block text was stored or nothing was blocked;
            // otherwise codes X and Y give 品种[X,Y] followed by the stored text.
            if (string.IsNullOrEmpty(m_StrDisInfo) || lsDisCodes.Count < 1)
            {
                return string.Empty;
            }
            return $"品种[{string.Join(",", lsDisCodes)}]{m_StrDisInfo}";
        }

        private List<string> GetAttachedCategories(string AttachedCategories)
        {
            List<string> items = new List<string>();
            // Null yields an empty list; an empty string instead splits into one empty entry,
            // which the caller then looks up like any other code.
            if (AttachedCategories == null)
            {
                return items;
            }
            items.AddRange(AttachedCategories.Split(';'));
            return items;
        }

        public string GetAttachedCategoriesString(List<string> strAttached)
        {
            return string.Join(";", strAttached);
        }
    }
}
