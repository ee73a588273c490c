/*
 * Lists the quotes types available for one code ID and, when the user picks one, opens its quotes
 * page and closes the dialog. Setting NativeCodeID is what loads the list, and the constructor
 * sets it, so the list is filled as soon as the view model is built. The selection command
 * resolves the module service only at the moment of use.
 */
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using torsafen;

namespace BriviVik.Modules.Common.ViewModel.Common
{
   public class RelatedQuotesTypeViewModel:ViewModelCore
    { 
       public ObservableCollection<QuotesType> QuotesTypeList
        {
            // Created lazily, so GetQuotesTypeList can add to it even if no collection was ever
            // assigned.
            get { return this.quotesTypeList ?? (this.quotesTypeList = new ObservableCollection<QuotesType>()); }
            set
            {
                this.quotesTypeList = value;
                this.RaisePropertyChanged(nameof(this.QuotesTypeList));
            }
        }

        /// <summary>
        /// 报价Tag
        /// </summary>
        public NativeCodeID NativeCodeID
        {
            get { return this.codeID; }
            set
            {
                this.codeID = value;
                this.RaisePropertyChanged(nameof(this.NativeCodeID));
                // Runs after the change notification and fills the list for the new code, adding
                // to whatever the collection already holds.
                this.GetQuotesTypeList();
            }
        }

        private ObservableCollection<QuotesType> quotesTypeList = null;

        private NativeCodeID codeID;

        private DelegateCommand<object> selectedQuotesTypeCmd = null;

        public DelegateCommand<object> SelectedQuotesTypeCmd => this.selectedQuotesTypeCmd ?? (this.selectedQuotesTypeCmd = new DelegateCommand<object>(this.SelectedQuotesTypeCmd_Execute));
        public RelatedQuotesTypeViewModel(NativeCodeID codeID)
        {
            this.NativeCodeID = codeID;
        }

        /// <summary>
        /// 获取报价类型
        /// </summary>
        private void GetQuotesTypeList()
        {
           var customQuotesTypeList = QuotesTypeHelper.GetCustomQuotesTypeCodeIDs();

            // Passes the custom quotes-type code IDs together with the current code, so the helper
            // can take them into account when building the result.
            var result=QuotesTypeHelper.GetQuotesTypesByCode(this.NativeCodeID, customQuotesTypeList);
            result.ForEach(quotesType =>
             {
                 this.QuotesTypeList.Add(quotesType);
             });
        }

        /// <summary>
        /// 选择报价类型
        /// </summary>
        /// <param name="selectedItem"></param>
        private void SelectedQuotesTypeCmd_Execute(object selectedItem)
        {
            // The command parameter is untyped; anything other than a QuotesType, including null,
            // skips opening a page.
            var item = selectedItem as QuotesType;
            if (item != null)
            {
                var moduleSvc = ServiceLocator.Current.GetInstance<IModuleService>();
                moduleSvc.OpenQuotesPage(item,this.codeID);
            }
            // Always closes with a true result, whether or not a quotes type was opened.
            this.OnClosingRequest(new DialogEventArgs(true));
        }

    }
}
