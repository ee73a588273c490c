/*
 * Builds simulator trade settings from commission-rate and margin-rate lists, pairing each rate
 * with the margin for the same exchange, big category and code, and groups them into one bindable
 * item per big category. Init fills CategoryItems and then selects the first item. Setting
 * CurrentCategoryItem copies that item's settings into RateSettings and MarginSettings, so the two
 * lists follow the current selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using ZenleTec.Modules.Entities.Account;

using torsafen;

namespace DalnoTia.Modules.Account.ViewModel.Simulator
{
    public class CategoryTradeSettingViewModel : DevExpress.Mvvm.BindableBase
    {
        public CategoryTradeSettingViewModel()
        {
            this.CategoryItems = new BindingList<TradeSimulatorBigCategoryItem>();
            this.RateSettings = new BindingList<TradeSimulatorCategorySetting>();
            this.MarginSettings = new BindingList<TradeSimulatorCategorySetting>();
        }

        #region Members

        TradeSimulatorBigCategoryItem _CurrentCategoryItem;

        #endregion Members

        #region 方法

        /// <summary>
        /// 数据初始化
        /// </summary>
        /// <param name="lsRates"></param>
        /// <param name="lsMargins"></param>
        public void Init(List<NativeCommissionRate> lsRates, List<NativeMarginRate> lsMargins)
        {
            // Settings grouped by big category; the local functions Save and AddCategory share
            // this dictionary and the lsSettings variable.
            Dictionary<NativeCategory, List<TradeSimulatorCategorySetting>> dtCategorySettings = new Dictionary<NativeCategory, List<TradeSimulatorCategorySetting>>();
            List<TradeSimulatorCategorySetting> lsSettings = null;

            // Margins already paired with a commission rate, so the second loop only adds margins
            // that no rate matched.
            List<NativeMarginRate> lsMarginsTemp = new List<NativeMarginRate>();

            foreach (var rate in lsRates)
            {
                NativeCategoryID catID = new NativeCategoryID()
                {
                    BigCategory = rate.codeId.category,
                    ExchangeID = rate.codeId.exch,
                    CategoryCode = rate.codeId.code,
                };

                // A margin matches only when exchange, big category and code all agree; with no
                // match this is null and the setting holds a rate without a margin.
                var margin = lsMargins.FirstOrDefault(c => c.codeId.exch == catID.ExchangeID && c.codeId.category == catID.BigCategory && string.Compare(catID.CategoryCode, c.codeId.code) == 0);


                TradeSimulatorCategorySetting setting = new TradeSimulatorCategorySetting(catID, rate, margin);

                Save(setting);

                if (margin != null)
                    lsMarginsTemp.Add(margin);
            }

            //加入merge
            foreach (var margin in lsMargins)
            {
                // Unpaired margins become settings with a null rate.
                if (!lsMarginsTemp.Contains(margin))
                {
                    NativeCategoryID catID = new NativeCategoryID()
                    {
                        BigCategory = margin.codeId.category,
                        ExchangeID = margin.codeId.exch,
                        CategoryCode = margin.codeId.code,
                    };

                    TradeSimulatorCategorySetting setting = new TradeSimulatorCategorySetting(catID, null, margin);

                    Save(setting);
                }
            }

            //所有设置都排序
            foreach (var item in dtCategorySettings)
            {
                // Within each big category, settings are ordered by their Key.
                item.Value.Sort((a, b) =>
                {
                    return a.Key.CompareTo(b.Key);
                });
            }

            // Settings of the unknown category are dropped so they never appear as an item.
            dtCategorySettings.Remove(NativeCategory.UnknownCategory);


            // Futures come first, then options. AddCategory removes each category it adds, so the
            // loop below appends only the categories still left.
            using (var x = CategoryItems.BatchUpdate(true))
            {
                //指数期货
                AddCategory(NativeCategory.CategoryFutures);

                //股票期权
                AddCategory(NativeCategory.CategoryOptions);

                //股指期权
                AddCategory(NativeCategory.CategoryOptions);

                foreach (var item in dtCategorySettings)
                {
                    CategoryItems.Add(new TradeSimulatorBigCategoryItem(item.Key, item.Value));
                }

            }

            // Assigning through the property fills RateSettings and MarginSettings for the first
            // item; stays null when there are no settings.
            this.CurrentCategoryItem = this.CategoryItems.FirstOrDefault();

            // Runs CheckInit on the setting, then appends it to its big category's list, creating
            // that list on first use.
            void Save(TradeSimulatorCategorySetting setting)
            {
                setting.CheckInit();

                if (!dtCategorySettings.TryGetValue(setting.Category.BigCategory, out lsSettings))
                    dtCategorySettings.Add(setting.Category.BigCategory, lsSettings = new List<TradeSimulatorCategorySetting>());

                lsSettings.Add(setting);
            }

            // Adds nothing when the category has no settings; otherwise adds the item and removes
            // the category so the final loop does not add it twice.
            void AddCategory(NativeCategory category)
            {
                if (!dtCategorySettings.TryGetValue(category, out lsSettings))
                    return;

                CategoryItems.Add(new TradeSimulatorBigCategoryItem(category, lsSettings));
                dtCategorySettings.Remove(category);
            }
        }

        #endregion 方法


        #region CategoryItem

        /// <summary>
        /// 总项目
        /// </summary>
        public BindingList<TradeSimulatorBigCategoryItem> CategoryItems { get; private set; }

        /// <summary>
        /// 当前项目
        /// </summary>
        public TradeSimulatorBigCategoryItem CurrentCategoryItem
        {
            get
            {
                return _CurrentCategoryItem;
            }
            set
            {
                // Reassigning the same item returns early, so the lists are not rebuilt.
                if (_CurrentCategoryItem == value)
                    return;

                _CurrentCategoryItem = value;

                //更改关联的Rate 和 Margin
                using (this.RateSettings.BatchUpdate(true))
                {
                    // A null item or null Settings adds nothing to RateSettings.
                    if (value != null && value.Settings != null)
                    {
                        // Only settings whose IsRateEmpty is false are shown as rates.
                        value.Settings.Where(x => !x.IsRateEmpty).ForEach(x =>
                        {
                            RateSettings.Add(x);
                        });
                    }
                }

                using (this.MarginSettings.BatchUpdate(true))
                {
                    if (value != null && value.Settings != null)
                    {
                        // Only settings whose IsMarginEmpty is false are shown as margins.
                        value.Settings.Where(x => !x.IsMarginEmpty).ForEach(x =>
                        {
                            MarginSettings.Add(x);

                        });
                    }
                }


            }


        }
        #endregion CategoryItem

        #region Settings

        /// <summary>
        /// 手续费
        /// </summary>
        public BindingList<TradeSimulatorCategorySetting> RateSettings { get; private set; }

        /// <summary>
        /// 保证金
        /// </summary>
        public BindingList<TradeSimulatorCategorySetting> MarginSettings { get; private set; }

        #endregion Settings

    }
}
