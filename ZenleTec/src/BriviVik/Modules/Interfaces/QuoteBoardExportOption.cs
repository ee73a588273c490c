/*
 * Holds the options for exporting a quote board: two enable flags, a flag for blanking codes, a
 * file name and a list of QuotesType to include. The four bindable properties go through
 * DevExpress ViewModelBase's GetProperty/SetProperty, so assigning one raises a change
 * notification for bound views. CheckedQuotesTypeList is a plain auto-property, so adding,
 * removing or replacing its items raises no notification.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Interfaces
{
    public class QuoteBoardExportOption : ViewModelBase
    {
        /// <summary>
        /// 导出选项id
        /// </summary>
        public static string QSTID { get; private set; } = "QST-{3E229CFB-B6FB-4574-BA37-5E5D753C14B7}";

        public bool EnableExportTemplate
        {
            get { return GetProperty(() => EnableExportTemplate); }
            set { SetProperty(() => EnableExportTemplate, value); }
        }

        public bool EnableExportTactics
        {
            get { return GetProperty(() => EnableExportTactics); }
            set { SetProperty(() => EnableExportTactics, value); }
        }

        /// <summary>
        /// 是否代码置空
        /// </summary>
        public bool CodeInvisible
        {
            get { return GetProperty(() => CodeInvisible); }
            set { SetProperty(() => CodeInvisible, value); }
        }

        public string FileName
        {
            get { return GetProperty(() => FileName); }
            set { SetProperty(() => FileName, value); }
        }

        /// <summary>
        /// Starts as an empty list, so callers can add to it without a null check.
        /// </summary>
        public List<QuotesType> CheckedQuotesTypeList { get; set; } = new List<QuotesType>();
    }
}
