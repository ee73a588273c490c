/*
 * Builds a two-pane view with an account list on the left and a position list on the right, each
 * cleared of its groups and then put into GroupID.GangedGroup0. The position list is created and
 * configured in the constructor, while the account list is created on the first OnLoad, and both
 * are added to their panels there. SetPositionList narrows the codes the position list covers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Account.View.DataList;

namespace DalnoTia.Modules.Account.View.Group
{
    /// <summary>   账户透视持仓列表. </summary>
    public partial class AccountPosition : BaseUserControl
    {
        PositionList positionList;
        AccountList accountList;
        
        /// <summary>   Initializes a new instance of the DalnoTia.Modules.Account.View.Group.AccountPosition
        ///             class. </summary>
        public AccountPosition()
        {
            InitializeComponent();

            Init();
        }

        private void Init()
        {
            // Assigns a clone of ModuleItemConstant.AccountPosition rather than the shared
            // constant itself.
            base.ModuleItemInfo = ModuleItemConstant.AccountPosition.Clone() as ModuleItem;

            //成员部分
            positionList = new PositionList();
            //持仓 合约类型分组
            positionList.ViewModel.IsShowCodeTypePosition = true;
            // Clearing all groups before selecting GangedGroup0 leaves the list in that single
            // group; OnLoad repeats the same two steps, with the same group, for the account list.
            positionList.ViewModel.CancelAllGroupCmd.Execute(null);
            positionList.ViewModel.SelectGroupCmd.Execute(GroupID.GangedGroup0);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // Once the loaded flag is set for this control, nothing below runs, including the
            // title update.
            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }
            // The null check makes the panels fill only once; positionList already exists from the
            // constructor, so it is added here alongside the account list.
            if (accountList == null)
            {
                accountList = new AccountList();
                //帐户 成员分组
                accountList.ViewModel.CancelAllGroupCmd.Execute(null);
                accountList.ViewModel.SelectGroupCmd.Execute(GroupID.GangedGroup0);

                panelLeft.Controls.Add(accountList);
                panelRight.Controls.Add(positionList);
            }
            // Form is null when the control is not hosted, and then the title is left alone.
            if (this.Form != null)
            {
                this.Form.Text = positionList.ViewModel.FilterInfo;
            }
        }

        /// <summary>   设置持仓列表的查询范围. </summary>
        /// <param name="codeList"> List of codes. </param>
        public void SetPositionList(List<torsafen.NativeCodeID> codeList)
        {
            if (positionList == null)
            {
                return;
            }
            // The list is handed over as is and not copied here.
            positionList.ViewModel.ChoseCodeList = codeList;
        }

    }
}
