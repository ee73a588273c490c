/*
 * Shows a stock code search box, a name label and an embedded browser that displays the details
 * page for the chosen contract. Choosing a code looks up its contract entity and assigns it to
 * F10DetailsViewModel. That setter raises LoadURL, and the handler here copies the code and name
 * into the controls and loads either the URL or a fallback HTML message. The browser fills the
 * control except for a 30-pixel header strip. Cleanup disposes the browser and unhooks from the
 * view model, which is resolved from the service locator and exported as shared.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services;

namespace ZenleTec.Modules.Sys.Views
{
    /// <summary>
    /// TBNext提供的.NET一般用户控件类。
    /// </summary>
    public partial class F10DetailsUC : BaseUserControl
    {
        private SearchItemInput contractPropertyInput;
        /// <summary>
        /// 构造函数，初始化界面。
        /// </summary>
        public F10DetailsUC()
        {
            InitializeComponent();
            this.SuspendLayout();
            // Placed at x = 3 + 35 + 2 = 40, just right of label1 (x 3, width 35). Its 160-pixel
            // width matches TextBoxWidth.
            contractPropertyInput = new SearchItemInput
            {
                IsStock = true,
                FilterBoardID = FinanceInfoService.KEY_BoardIdOfF10,
                Location = new System.Drawing.Point(3 + 35 + 2, 3),
                Margin = new System.Windows.Forms.Padding(3),
                Size = new System.Drawing.Size(184 - 24, 23),
                TextBoxWidth = 160,
                TabIndex = 0
            };
            // Placed at x 206, after the search box ends at 40 + 160 = 200 plus its margin.
            lblGoodsName = new System.Windows.Forms.Label
            {
                AutoSize = true,
                Location = new System.Drawing.Point(206, 6),
                Margin = new System.Windows.Forms.Padding(3, 6, 3, 3),
                Size = new System.Drawing.Size(120, 19),
                TabIndex = 3,
                Text = "",
                UseCompatibleTextRendering = true
            };
           
            this.Controls.Add(contractPropertyInput);
            this.Controls.Add(lblGoodsName);
            // The browser starts at y 30, below the header row (the search box spans y 3 to 26).
            blinkBrowser = new MiniBlinkPinvoke.BlinkBrowser();
            blinkBrowser._ZoomFactor = 0F;
            blinkBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            blinkBrowser.HTML = "";
            blinkBrowser.Location = new System.Drawing.Point(2, 30);
            // At this point Size is still the designer size of 843x410, so the browser starts at
            // 843x380.
            blinkBrowser.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 30);
            blinkBrowser.TabIndex = 4;
            blinkBrowser.Url = "";
            blinkBrowser.ZoomFactor = 0F;
            this.Controls.Add(blinkBrowser);
            this.ResumeLayout(true);
            contractPropertyInput.ContractPropertyTypeChanged += ContractPropertyInput_ContractPropertyTypeChanged;
           
            // The view model is shared, so this subscription ties the instance to every LoadURL
            // raised. Cleanup must remove it.
            this.ViewModel = ServiceLocator.Current.GetInstance<F10DetailsViewModel>();
            ViewModel.LoadURL += ViewModel_LoadURL;
        }
        public F10DetailsViewModel ViewModel { get; set; }
        private void ViewModel_LoadURL(object sender, string e)
        {
            // This guard makes the handler do nothing once Cleanup has cleared ViewModel.
            if (ViewModel == null) return;
            contractPropertyInput.Text = ViewModel.CurrentCPEntity.Code;
            lblGoodsName.Text = this.ViewModel.GoodsName;
            if (blinkBrowser != null)
            {
                // The view model passes an empty URL for codes outside SSE and SZSE, so a message
                // is shown instead of a page.
                if (string.IsNullOrEmpty(e))
                {
                    blinkBrowser.HTML = "<div>此合约没有F10详细资料!</div>";
                }
                else
                {
                    blinkBrowser.Url = e;
                }
            }
        }
        private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
        {
            // The setter raises LoadURL synchronously, so this assignment leads directly into
            // ViewModel_LoadURL.
            ViewModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id, true, false);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // After Cleanup the browser is null and resizing is skipped. Otherwise the browser
            // keeps the 30-pixel header gap, for example 843x410 becomes 843x380.
            if (blinkBrowser != null)
            {
                blinkBrowser.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 30);
            }
        }
        /// <summary>
        /// After this runs, the null checks in OnSizeChanged and ViewModel_LoadURL turn those
        /// handlers into no-ops.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            blinkBrowser.Dispose();
            blinkBrowser = null;
            ViewModel.LoadURL -= ViewModel_LoadURL;
            ViewModel = null;
        }
    }
}
