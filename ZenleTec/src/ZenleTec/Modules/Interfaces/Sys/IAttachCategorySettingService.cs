/*
 * Defines a service for attached categories. It keeps a success flag and the attached and detached
 * category strings, and adds, removes, lists or clears category items.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Insert;

namespace ZenleTec.Modules.Interfaces.Sys
{
    public interface IAttachCategorySettingService
    {
        void SetAttachCategorySuccess(bool isSuccess);

        bool GetAttachCategorySuccess();

        /// <summary>
        /// Takes attached categories, detached categories and an info text, all as strings.
        /// </summary>
        void SetAttachedCategories(string AttachedCategories, string disAttachedCategories, string strDisInfo);

        string GetAttachedCategories();

        List<CategoryItem> GetShowAttachedCategories();

        void ClearAttachedCategories();

        bool RemoveCategory(string CategoryCode);

        /// <summary>
        /// Takes new items together with a list of codes, the same list that GetDisInfo takes.
        /// </summary>
        bool AddCategories(List<CategoryItem> InsertItems, List<string> lsDisCodes);

        string GetDisInfo(List<string> lsDisCodes);

    }
}
