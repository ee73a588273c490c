using System;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;

namespace DalnoTia.Modules.Quote.View.Group
{
    /// <summary>
    /// 报价：全部合约的行情报价列表
    /// </summary>
    public class Quotes : BaseUserControl
    {
        private Button buttonExpandLeft;

        public QuotesUC QuotesUC { get; } = new QuotesUC();

        /// <summary>
        /// 不按行情品种筛选(本列表不筛选品种)
        /// </summary>
        public bool DisableFilterQuotesTypes { get; set; }

        /// <summary>
        /// 展开/收起按钮点击时调用，参数为要切换到的最大化状态
        /// </summary>
        public Action<bool> MaximizeAction { get; set; }

        public Quotes()
        {
            Controls.Add(QuotesUC);
        }

        /// <summary>
        /// 添加组件时以功能项的参数创建(ModuleItemExtensions.GetQuoteItem)
        /// </summary>
        public Quotes(bool disableFilterQuotesTypes) : this()
        {
            DisableFilterQuotesTypes = disableFilterQuotesTypes;
        }

        public override void OnFormKeyPress(KeyPressEventArgs e)
        {
            QuotesUC.OnFormKeyPress(e);
        }

        public bool ShowExpandLeftButton
        {
            get { return buttonExpandLeft != null && buttonExpandLeft.Visible; }
            set
            {
                if (buttonExpandLeft == null)
                {
                    buttonExpandLeft = new Button { Dock = DockStyle.Left, Width = 16, Text = "<" };
                    // The group keeps the inner list's flag the inverse of its own state (SuperOrder.SwitchUI); this
                    // control's own flag also follows its window's maximised state, so the inner one is read.
                    buttonExpandLeft.Click += (s, e) => MaximizeAction?.Invoke(QuotesUC.IsMaximize);
                    Controls.Add(buttonExpandLeft);
                }
                buttonExpandLeft.Visible = value;
            }
        }

        public void SubscribeVisibleCodes()
        {
            QuotesUC.SubscribeVisibleCodes();
        }

        public void UnSubscribeVisibleCodes()
        {
            QuotesUC.UnSubscribeVisibleCodes();
        }

        public override void Cleanup()
        {
            QuotesUC.Cleanup();
            base.Cleanup();
        }
    }
}
