/*
 * View model for a quotes-type choice dialog: the OK and Cancel commands both ask the host to
 * close it through OnClosingRequest, passing true or false in DialogEventArgs so the caller can
 * tell a confirmation from a dismissal. IsMultiSelect raises change notification so a bound view
 * can switch its selection mode.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    /// <summary>
    /// 报价类型选择
    /// </summary>
    public class QuotesTypesViewModel : ViewModelCore
    {
        #region MyRegion

        private bool isMultiSelect;

        public bool IsMultiSelect
        {
            get { return isMultiSelect; }
            set
            {
                isMultiSelect = value;
                RaisePropertyChanged(nameof(IsMultiSelect));
            }
        }

        #endregion

        #region 命令

        private DelegateCommand okCmd;

        /// <summary>
        /// Created on first access and cached, so every binding gets the same command instance;
        /// CancelCmd follows the same pattern.
        /// </summary>
        public DelegateCommand OkCmd => this.okCmd ?? (this.okCmd = new DelegateCommand(this.OkCmdExecute));

        private DelegateCommand cancelCmd = null;

        public DelegateCommand CancelCmd => this.cancelCmd ?? (this.cancelCmd = new DelegateCommand(this.CancelCmdExecute));

        #endregion

        public List<QuotesType> CheckedQuotesTypeList = new List<QuotesType>();//如果是多选，这个变量里有数据

        public QuotesTypesViewModel(bool? isCategoryType = false, string nativeSecDataID = null)
        {
        }

        private void OkCmdExecute()
        {
            OnClosingRequest(new DialogEventArgs(true));
        }

        private void CancelCmdExecute()
        {
            OnClosingRequest(new DialogEventArgs(false));
        }

    }
}
