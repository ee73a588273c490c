/*
 * Code-behind for a settings control that shows an account overview grid, two privilege grids and
 * a trade-account drop-down, all fed from one PermissionSettingsViewModel. The constructor builds
 * the designer controls, creates the view model and then runs InitData, which attaches handlers
 * before binding so that selection changes raised while binding already reach the combo handler.
 * That handler stores the chosen account in investorAccountID and passes it to the view model's
 * selection command. Renewal clicks on the trade-account grid reuse that stored account, the
 * refresh button reloads the view model and restores the previous choice, and the other buttons
 * open shop pages.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZenleTec.Services.Model.Authen;
using ZenleTec.Services.Model.TradeAccount;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Model;
using torsafen;
using BriviVik.Modules.Common.Forms;

namespace BriviVik.Modules.Smart.Views.Setting.PermissionSettings
{
    public partial class PermissionSettingsUC : BaseUserControl
    {
        public PermissionSettingsViewModel viewModel { get; set; }

        /// <summary>
        /// Binding source for the combo's item list and btnBoolPay's Enabled; the grids are bound
        /// to the view model's lists directly.
        /// </summary>
        BindingSource bs = new BindingSource();

        /// <summary>
        /// Last account picked in the combo; null until a selection arrives and after the selection
        /// clears.
        /// </summary>
        ZenleTec.Services.Model.TradeAccount.InvestorAccountID investorAccountID;

        public PermissionSettingsViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            set
            {
                viewModel = value;
                // The setter updates both the local and the base reference; assigning the
                // lowercase property directly skips the base.
                base.ViewModel = value;
            }
        }

        public PermissionSettingsUC()
        {

            InitializeComponent();
            
            // Replaces the designer text so the note names the current
            // ImageConsts.MultiLoginString.
            label3.Text = "注：如果是" + ImageConsts.MultiLoginString + "，软件权限只有基础权限";

            ViewModel = new PermissionSettingsViewModel();

            ControlAppearance.ControlAutoSize(this, true, false, true, false);

            // Needs ViewModel to be set, because SetBinding reads its lists and selection.
            InitData();
        }

        private void InitData()
        {
            ClientHelper.InitGridView(dgAccontView, true, false);
            ClientHelper.InitGridView(dgAccontTrader, true, false);
            ClientHelper.InitGridView(dgSoftServe, true, false);

            dgAccontView.RowHeadersVisible = false;         //隐藏第一列
            dgAccontTrader.RowHeadersVisible = false; 
            dgSoftServe.RowHeadersVisible = false; 

            // Must run before SetBinding so the selection set there goes through
            // CobTradeAccList_SelectedValueChanged and fills investorAccountID.
            AttachEvent();
            SetBinding();
        }

        private void SetBinding()
        {
            bs.DataSource = ViewModel;

            //交易账户下拉列表,使用viewmodel中定好的
            cobTradeAccList.DataBindings.Add(new Binding("DataSource", bs, "TradeAccList", false, DataSourceUpdateMode.OnPropertyChanged));
            // Matched against the designer's ValueMember "Index"; with no selected account this is
            // null.
            cobTradeAccList.SelectedValue = this.ViewModel.SelectedTradeAcc?.Index;

            btnBoolPay.DataBindings.Add(new Binding("Enabled", bs, "BoolPayType", false, DataSourceUpdateMode.OnPropertyChanged));

            //账户总览1个
            dgAccontView.DataSource = this.ViewModel.TradeAccSummaryList;
            // Each grid keeps the list instance read here.
            dgAccontTrader.DataSource = this.ViewModel.TradeAccPrivilegeInfoList;
            dgSoftServe.DataSource = this.ViewModel.SoftPrivilegeInfoList;
        }

        private void AttachEvent()
        {
            cobTradeAccList.SelectedIndexChanged += CobTradeAccList_SelectedValueChanged;
            btnBoolPay.Click += new EventHandler(BtnBoolPay_Click);
            btnAccState.Click += new EventHandler(BtnAccState_Click);
            btnAccont.Click += new EventHandler(BtnAccont_Click);
            btnChangedPer.Click += new EventHandler(BtnChangedPer_Click);

            dgAccontTrader.CellContentClick += DgAccontTrader_CellContentClick;
            dgSoftServe.CellContentClick += DgSoftServe_CellContentClick;

            dgAccontTrader.CellFormatting += DgAccontTrader_CellFormatting;
            dgSoftServe.CellFormatting += DgSoftServe_CellFormatting;

            dgAccontView.CellFormatting += DgAccontView_CellFormatting;
        }      

        /// <summary>
        /// Shows InvestorAccountID.GetDescription() in the PayType column instead of the bound
        /// PayType value.
        /// </summary>
        private void DgAccontView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Negative row index means the header row, which has no bound item.
            if (e.RowIndex < 0)
            {
                return;
            }

            //账户类型
            if (e.ColumnIndex == PayType.Index)
            {
                InvestorAccountID id = dgAccontView.Rows[e.RowIndex].DataBoundItem as InvestorAccountID;

                // Rows not bound to an InvestorAccountID keep their bound value.
                if (id != null)
                    e.Value = id.GetDescription();
            }
        }

        /// <summary>
        /// Shows PrivilegeInfo.GetDescription() in the Valid column; header rows and other item
        /// types are left alone.
        /// </summary>
        private void DgSoftServe_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            //有效性
            if (e.ColumnIndex == Valid.Index)
            {
                PrivilegeInfo info = dgSoftServe.Rows[e.RowIndex].DataBoundItem as PrivilegeInfo;

                if (info != null)
                    e.Value = info.GetDescription();
            }
        }

        /// <summary>
        /// Same Valid-column rewrite as the software grid, keyed to ColValid.
        /// </summary>
        private void DgAccontTrader_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            //有效性
            if (e.ColumnIndex == ColValid.Index)
            {
                PrivilegeInfo info = dgAccontTrader.Rows[e.RowIndex].DataBoundItem as PrivilegeInfo;

                if (info != null)
                    e.Value = info.GetDescription();
            }
        }            

        private void DgSoftServe_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The button column is the only one of its type in this grid, so this catches renewal
            // clicks and ignores header clicks.
            if (e.RowIndex >= 0 && dgSoftServe.Columns[e.ColumnIndex] is DataGridViewButtonColumn)
            {
                if (dgSoftServe.Rows == null)
                {
                    return;
                }

                PrivilegeInfo info = dgSoftServe.Rows[e.RowIndex].DataBoundItem as PrivilegeInfo;

                if (info == null)
                {
                    return;
                }

                // Software privileges are not tied to a trading account, so broker and code go as
                // empty strings.
                NoPermissionPromptViewModel.ExploerPrivilegeUrl(info.Type, String.Empty, String.Empty);
            }
        }       

        private void DgAccontTrader_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && dgAccontTrader.Columns[e.ColumnIndex] is DataGridViewButtonColumn)
            {
                if (dgAccontTrader.Rows == null)
                {
                    return;
                }

                PrivilegeInfo info = dgAccontTrader.Rows[e.RowIndex].DataBoundItem as PrivilegeInfo;

                if (info == null)
                {
                    return;
                }

                NativePrivilegeType privilegeType = info.Type;

                // Broker ID and code come from the combo's last selection, not from the clicked
                // row; with nothing selected both pass as null.
                NoPermissionPromptViewModel.ExploerPrivilegeUrl(privilegeType, investorAccountID?.BrokeID?.ID.ToString(), investorAccountID?.Code);
            }
        }

        private void BtnChangedPer_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            // Captured before the refresh because reloading can replace the combo's items and lose
            // the selection.
            InvestorAccountID accountID = cobTradeAccList.SelectedItem as InvestorAccountID;

            this.ViewModel.RefreshTradeAccDatas();  // 会发送UI变更通知

            // Found by Equals against the reloaded list; at -1 the account is gone and the combo
            // keeps whatever the refresh left.
            int index = this.ViewModel.TradeAccList.ToList().FindIndex(c => c.Equals(accountID));

            if (index != -1)
            {
                // Raises SelectedIndexChanged, so the selection command runs again for the
                // restored account.
                cobTradeAccList.SelectedIndex = index;
            }
        }
        private void BtnAccState_Click(object sender, EventArgs e) //查询状态
        {
            // Same traderinfo page as BtnAccont_Click.
            CommonHelper.ExploerShopUrl(CommonHelper.EShopUrlCategory.traderinfo, null);
        }
        private void BtnAccont_Click(object sender, EventArgs e) //查询账户
        {
            CommonHelper.ExploerShopUrl(CommonHelper.EShopUrlCategory.traderinfo, null);
        }
        private void BtnBoolPay_Click(object sender, EventArgs e) //查询tb
        {
            CommonHelper.ExploerShopUrl(CommonHelper.EShopUrlCategory.userinfo, null);
        }

        /// <summary>
        /// Attached to SelectedIndexChanged; a cleared selection sends null to the command.
        /// </summary>
        private void CobTradeAccList_SelectedValueChanged(object sender, EventArgs e)
        {
            investorAccountID = cobTradeAccList.SelectedItem as InvestorAccountID;
            //修改选中的交易账号
            this.ViewModel.SelecteTradeAccCmd.Execute(investorAccountID);
        }
    }
}
