/*
 * Holds state for a grid row indicator, for search-and-replace options, and for a go-to-line
 * request. The first two raise change notifications through BindableBase; GotoLineModel is a plain
 * object and raises none.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System;
using System.Linq.Expressions;

namespace ZenleTec.Modules.Entities.Tactic
{
    public class GridIndicatorModel : BindableBase
    {
        public GridIndicatorModel()
        {
            // 24 is only the starting width; the setter raises a change notification.
            IndicatorWidth = 24;
        }
        public int IndicatorWidth { get { return GetProperty(() => IndicatorWidth); } set { SetProperty(() => IndicatorWidth,value); } }
    }
    public class SearchModel : BindableBase
    {
        //查找的文字列表
        public string SearchText { get { return GetProperty(() => SearchText); } set { SetProperty(() => SearchText, value); } }
        //替换后的文字
        public string ReplaceTextEx
        {
            // Never returns null: a null or empty ReplaceText reads as "".
            get {
                if (!string.IsNullOrEmpty(ReplaceText))
                {
                    return ReplaceText;
                }
                return "";
            }
        }
        public string ReplaceText { get { return GetProperty(() => ReplaceText); } set { SetProperty(() => ReplaceText, value); } }
        //全字匹配
        public bool EnableAllWord { get { return GetProperty(() => EnableAllWord); } set { SetProperty(() => EnableAllWord, value); } }
        //区分大小写
        public bool EnableDiffCase { get { return GetProperty(() => EnableDiffCase); } set { SetProperty(() => EnableDiffCase, value); } }
    }
    public class GotoLineModel
    {
        public EGotoLineType Type { get; set; }
        public int Line { get; set; }
        public int Col { get; set; }
        public int Length { get; set; }
    }
}
