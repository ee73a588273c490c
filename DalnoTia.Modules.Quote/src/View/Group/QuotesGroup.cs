using BriviVik.Modules.Common.Forms;

namespace DalnoTia.Modules.Quote.View.Group
{
    /// <summary>
    /// 行情报价页的组件：报价列表
    /// </summary>
    public class QuotesGroup : BaseUserControl
    {
        public Quotes Quotes { get; } = new Quotes();

        public QuotesGroup()
        {
            Controls.Add(Quotes);
        }

        public override void OnFormKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            Quotes.OnFormKeyPress(e);
        }

        public override void Cleanup()
        {
            Quotes.Cleanup();
            base.Cleanup();
        }
    }
}
