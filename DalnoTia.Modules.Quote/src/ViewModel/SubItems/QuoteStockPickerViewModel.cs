using BriviVik.Modules.Common.ViewModels;

namespace DalnoTia.Modules.Quote.ViewModel.SubItems
{
    /// <summary>
    /// 行情选股。两个启动器以它所在的程序集建MEF目录。
    /// </summary>
    public class QuoteStockPickerViewModel : ViewModelCore
    {
    }
}
