/*
 * Holds the options for pasting research unit data: append versus overwrite, and whether goods,
 * tactic and optimization settings are included. Each flag is stored through BindableBase, so
 * bound views are notified when it changes.
 */
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    public class ResearchUnitPasteEnableModel : BindableBase
    {
        public ResearchUnitPasteEnableModel()
        { }
        /// <summary>
        /// Copies the four flags through their setters, so each assignment can raise a change
        /// notification on the new instance.
        /// </summary>
        public ResearchUnitPasteEnableModel(ResearchUnitPasteEnableModel src)
        {
            this.IsAppend = src.IsAppend;
            this.EnableGoods = src.EnableGoods;
            this.EnableTactic = src.EnableTactic;
            this.EnableOptimize = src.EnableOptimize;
        }

        /// <summary>
        /// 添加，复写
        /// </summary>
        public bool IsAppend
        {
            // GetProperty and SetProperty store the value under the property name taken from the
            // expression, and the setter raises PropertyChanged only when the value differs.
            get { return GetProperty(() => IsAppend); }
            set { SetProperty(() => IsAppend, value); }
        }

        /// <summary>
        /// 罗盘/品种相关
        /// </summary>
        public bool EnableGoods
        {
            get { return GetProperty(() => EnableGoods); }
            set { SetProperty(() => EnableGoods, value); }
        }

        #region 策略相关项
        /// <summary>
        /// 策略
        /// </summary>
        public bool EnableTactic
        {
            get { return GetProperty(() => EnableTactic); }
            set { SetProperty(() => EnableTactic, value); }
        }
        #endregion

        public bool EnableOptimize
        {
            get { return GetProperty(() => EnableOptimize); }
            set { SetProperty(() => EnableOptimize, value); }
        }
    }
}
