using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common.CustomQuote;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common.View.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 添加至自定义行情: 选板块与持仓方向.
    /// </summary>
    public class AddToCustQuoteUC : TradeUnitDialogUC
    {
        private readonly ComboBox m_Quotes = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(CustomQuoteItem.Title) };
        private readonly RadioButton m_Long = new RadioButton { Dock = DockStyle.Top, Text = "多头持仓合约" };
        private readonly RadioButton m_Short = new RadioButton { Dock = DockStyle.Top, Text = "空头持仓合约" };

        public AddToCustQuoteViewModel ViewModel { get; } = new AddToCustQuoteViewModel();

        public AddToCustQuoteUC()
        {
            Controls.Remove(m_Grid);
            Controls.Add(m_Short);
            Controls.Add(m_Long);
            Controls.Add(m_Quotes);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "自定义行情板块" });
            Height = 200;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            var items = CustomQuoteHelper.GetMenuCustomQuoteList();
            m_Quotes.Items.AddRange(items.ToArray<object>());
            m_Quotes.SelectedItem = items.FirstOrDefault(c => c.ID == ViewModel.CustQuoteId);
            m_Long.Checked = ViewModel.EnableLongPosition;
            m_Short.Checked = !ViewModel.EnableLongPosition && ViewModel.EnableShortPosition;
        }

        protected override bool CanClose()
        {
            ViewModel.CustQuoteId = (m_Quotes.SelectedItem as CustomQuoteItem)?.ID;
            ViewModel.EnableLongPosition = m_Long.Checked;
            ViewModel.EnableShortPosition = m_Short.Checked;
            var args = new CancelEventArgs();
            ViewModel.OKAction?.Invoke(args);
            return !args.Cancel && base.CanClose();
        }
    }
}
