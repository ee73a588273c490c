using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 新建或重命名一个自定义行情：名称输入框，确定交给 AddCustomQuoteItemCmd，取消交给 CancelWindowCmd。
    /// </summary>
    public class AddCustomQuotes : BaseUserControl
    {
        private readonly TextBox txtTitle = new TextBox { Left = 12, Top = 14, Width = 290 };
        private readonly Button btnOk = new Button { Text = "确定", Left = 146, Top = 48 };
        private readonly Button btnCancel = new Button { Text = "取消", Left = 227, Top = 48 };

        public new AddCustomQuotesViewModel ViewModel { get; }

        public AddCustomQuotes(CustomQuoteItem customQuoteItem, string groupName, ICollection<CustomQuoteItem> customQuoteItemList, string title)
        {
            Text = title;
            Size = new System.Drawing.Size(320, 90);
            Controls.AddRange(new Control[] { txtTitle, btnOk, btnCancel });

            ViewModel = new AddCustomQuotesViewModel(this, customQuoteItem, groupName, customQuoteItemList);
            base.ViewModel = ViewModel;
            ViewModel.ClosingRequest += (s, e) => ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);

            txtTitle.Text = ViewModel.CurrentCqi.Title;
            // The name is written back before the command checks it.
            btnOk.Click += (s, e) =>
            {
                ViewModel.CurrentCqi.Title = txtTitle.Text.Trim();
                ViewModel.AddCustomQuoteItemCmd.Execute(null);
            };
            btnCancel.Click += (s, e) => ViewModel.CancelWindowCmd.Execute(null);
        }
    }
}
