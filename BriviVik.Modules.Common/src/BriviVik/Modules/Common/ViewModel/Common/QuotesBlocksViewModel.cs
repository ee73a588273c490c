using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    /// <summary>
    /// 板块选择：三列板块（分类/一级/二级），选中上一列时重填下一列。
    /// </summary>
    public class QuotesBlocksViewModel : ViewModelCore
    {
        private readonly bool? isCategoryType;
        private readonly string nativeSecDataID;

        public bool IsMultiSelect { get; set; }

        public BindingList<QuotesType> QuoteBlocksL1 { get; } = new BindingList<QuotesType>();
        public BindingList<QuotesType> QuoteBlocksL2 { get; } = new BindingList<QuotesType>();
        public BindingList<QuotesType> QuoteBlocksL3 { get; } = new BindingList<QuotesType>();

        private QuotesType selectedBlockL1;
        public QuotesType SelectedBlockL1
        {
            get { return selectedBlockL1; }
            set
            {
                selectedBlockL1 = value;
                Fill(QuoteBlocksL2, GetChildren(value, false));
                SelectedBlockL2 = null;
            }
        }

        private QuotesType selectedBlockL2;
        public QuotesType SelectedBlockL2
        {
            get { return selectedBlockL2; }
            set
            {
                selectedBlockL2 = value;
                Fill(QuoteBlocksL3, GetChildren(value, true));
                SelectedBlockL3 = null;
            }
        }

        public QuotesType SelectedBlockL3 { get; set; }

        /// <summary>
        /// isCategoryType null lists categories and custom blocks, true only categories, false only
        /// custom blocks; nativeSecDataID keeps only that category in the first list.
        /// </summary>
        public QuotesBlocksViewModel(bool? isCategoryType = null, string nativeSecDataID = null)
        {
            this.isCategoryType = isCategoryType;
            this.nativeSecDataID = nativeSecDataID;
            LoadData();
        }

        /// <summary>
        /// 重新读取第一列，下两列随之清空。
        /// </summary>
        public void LoadData()
        {
            var blocks = new List<QuotesType>();
            if (isCategoryType != false)
            {
                blocks.AddRange(QuotesTypeHelper.GetSeverQuoteTypeList(null)
                    .Where(it => string.IsNullOrEmpty(nativeSecDataID) || it.NativeSecDataID == nativeSecDataID));
            }
            if (isCategoryType != true && SysGlobals.CustomQuoteList != null)
            {
                blocks.Add(QuotesTypeHelper.CustomRootQuotesType);
            }
            Fill(QuoteBlocksL1, blocks);
            SelectedBlockL1 = null;
        }

        private static List<QuotesType> GetChildren(QuotesType parent, bool isLeaf)
        {
            var children = new List<QuotesType>();
            if (parent == null)
            {
                return children;
            }
            if (parent.Type != EQuotesType.Custom)
            {
                return QuotesTypeHelper.GetSeverQuoteTypeList(parent);
            }
            if (!isLeaf)
            {
                return QuotesTypeHelper.GetCustomQuotesTypes();
            }
            QuotesTypeHelper.AddCustomQuoteTypeList(ref children, parent, null);
            return children;
        }

        private static void Fill(BindingList<QuotesType> list, List<QuotesType> items)
        {
            list.Clear();
            items.ForEach(list.Add);
        }
    }
}
