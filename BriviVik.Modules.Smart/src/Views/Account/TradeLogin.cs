/*
 * Lists trade accounts in a DevExpress grid bound to TradeLoginViewModel.TradeAccList, and turns
 * per-row button clicks, column-header clicks and bottom-panel clicks into view-model commands or
 * modal dialogs. The constructor creates the view model with this control as its ITradeLogin view,
 * restores the saved grid layout and binds four check boxes to view-model properties through one
 * BindingSource. Event handlers and the grid's data source are attached only later, in OnLoad.
 * Login and logout buttons are enabled only in the matching login state, and address cells show
 * masked text. Methods the view model may call from worker threads marshal onto the UI thread with
 * BeginInvoke and do nothing once the control is disposed or has no handle.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.ViewModels;
using ZenleTec.Modules.Interfaces;
using CyvaNix;
using Log = CyvaNix.Log;

namespace BriviVik.Modules.Smart.Views.Account
{
    public partial class TradeLogin : BaseUserControl, ITradeLogin
    {
        /// <summary>
        /// Backing field read by most handlers; it is written only through the ViewModel property,
        /// which keeps base.ViewModel in step.
        /// </summary>
        private TradeLoginViewModel viewModel;

        public TradeLoginViewModel ViewModel
        {
            get { return viewModel; }
            // Both references are set together, so Cleanup's assignment of null clears the base
            // class's view model as well.
            set { viewModel = value; base.ViewModel = value; }
        }

        /// <summary>
        /// Static, so it is shared by every TradeLogin instance. It is set to true just before a
        /// single login or a batch login command runs, and reset to false whenever a new instance
        /// is built.
        /// </summary>
        public static bool IsHitLoginButton { get; set; }

        /// <summary>
        /// Set in InitGridControl from whether a saved user layout file exists. DgTradeLogin_Load
        /// trusts the restored visibility of the broker ID column only when this is true.
        /// </summary>
        private bool m_isHaveLayoutConfig = false;
        /// <summary>
        /// Wraps the view model as the single data source for all four check-box bindings in
        /// SetBinding.
        /// </summary>
        private BindingSource bs = new BindingSource() ;

        /// <summary>
        /// The order matters: the view model must exist before Init, because SetBinding binds to
        /// it. HideAutoLogin runs after the bindings exist, so its writes to Checked reach the view
        /// model.
        /// </summary>
        public TradeLogin()
        {
            InitializeComponent();
            gcIsAutoLogin.Image = BriviVik.Common.Resources.clock;
            IsHitLoginButton = false;

            ViewModel = new TradeLoginViewModel(this);
            viewModel.ClosingRequest += ViewModel_ClosingRequest;
            Init();
            HideAutoLogin();
            // Handled once only; the handler unsubscribes itself on its first run.
            dgTradeLogin.Load += DgTradeLogin_Load;
            chkShowComdId.Visible = false;
        }

        /// <summary>
        /// Runs after the layout has been restored. It pins the broker ID column to the third slot,
        /// then places PIN straight after password. For example, with password at index 7, PIN
        /// becomes 8 and every other visible column above 7 moves up by one.
        /// </summary>
        private void DgTradeLogin_Load(object sender, EventArgs e)
        {
            dgTradeLogin.Load -= DgTradeLogin_Load;
            // With no saved layout file the broker ID column always starts hidden. The
            // show-broker-ID check box is hidden as well, so the user cannot turn it on here.
            bool visible = m_isHaveLayoutConfig ? gcComdId.Visible : false;
            gcComdId.VisibleIndex = 2;  //固定放经纪商ID 第三列的位置
            if (!visible)
            {
                gcComdId.Visible = false;
            }

            int pwdIndex = gcPassword.VisibleIndex;
            gcPIN.VisibleIndex = pwdIndex + 1;
            foreach (GridColumn col in gvTradeLogin.Columns)
            {
                //放在商密前面的经纪商ID 和 密码前 完成补位
                if (col.Visible && col.VisibleIndex > pwdIndex && col.FieldName != "PIN")
                {
                    col.VisibleIndex += 1;
                }
            }
        }
        /// <summary>
        /// When the broker's common functions are disabled, clears all four bound options and hides
        /// the whole bottom panel. That removes every batch, import, export and account button from
        /// reach.
        /// </summary>
        private void HideAutoLogin()
        {
            if (AppHelper.BrokerInfo.BrokerCommFuncDisabled())
            {
                chkAll.Checked = false;
                chkSavePsw.Checked = false;
                chkAutoLogin.Checked = false;
                chkShowComdId.Checked = false;
                panel1.Visible = false;
            }
        }

        /// <summary>
        /// AddEvents and the data source are applied here rather than in the constructor. The early
        /// return covers a control whose view model was already cleared by Cleanup.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (ViewModel == null)
            {
                return;
            }
            //隐藏修改密码列
            if (AppHelper.BrokerInfo.BrokerCommFuncDisabled())
            {
                gcChgPwd.Visible = false;
            }
            AddEvents();
            // With at most one loginable account, batch operations are pointless, so both batch
            // buttons are hidden.
            if (ViewModel.MayLoginTradeAccountMaxCount <= 1)
            {
                btnBatchLogin.Visible = false;
                btnBatchLogout.Visible = false;
            }
            dgTradeLogin.DataSource = ViewModel.TradeAccList;
            // The link is hidden in AddEvents when the simulator is disabled, so the registration
            // prompt appears only with the simulator enabled and no trade users present.
            if (TradeUserData.DtTradeUsers.Count == 0 && llbRegistSimulator.Visible)
            {
                // Runs on a pool thread so that the delay in checkProptRegistSimulator does not
                // freeze the UI.
                System.Threading.Tasks.Task.Run(() =>
                {
                    checkProptRegistSimulator();
                });
            }
        }
        #region 初始化
        /// <summary>
        /// Builds the grid and restores its layout before the bindings are created.
        /// </summary>
        private void Init()
        {
            InitGridControl();
            SetBinding();

            ControlAppearance.ControlAutoSize(this, true, false, true, true);
        }

        #endregion

        #region 注册事件
        /// <summary>
        /// Called from OnLoad. It hands RefreshGrid to the view model and connects grid, button and
        /// repository-item events.
        /// </summary>
        private void AddEvents()
        {
            ViewModel.ActionRefreshGrid = RefreshGrid;
            gvTradeLogin.MouseDown += GvTradeLogin_MouseDown;
            gvTradeLogin.CustomDrawCell += GvTradeLogin_CustomDrawCell;
            gvTradeLogin.ShownEditor += GvTradeLogin_ShownEditor;
            gvTradeLogin.CustomRowCellEditForEditing += GvTradeLogin_CustomRowCellEditForEditing;
            gvTradeLogin.CustomColumnDisplayText += GvTradeLogin_CustomColumnDisplayText;


            btnAddAcc.Click += BtnAddAcc_Click;
            chkReady.Click += ChkReady_Click;
            btnDelAccon.Click += BtnDelAccon_Click;
            btnImport.Click += BtnImport_Click;
            btnExport.Click += BtnExport_Click;
            btnBatchLogin.Click += BtnBatchLogin_Click;
            btnBatchLogout.Click += BtnBatchLogout_Click;
            repositoryItemCheck.CheckedChanged += RepositoryItemCheck_CheckedChanged;
            repositoryItemCheckIsAutoLogin.CheckedChanged += RepositoryItemCheckIsAutoLogin_CheckedChanged;

            repositoryItemButtonLogin.ButtonClick += repositoryItemButtonLogin_ButtonClick;
            repositoryItemButtonLogout.ButtonClick += RepositoryItemButtonLogout_ButtonClick;
            repositoryItemButtonClearPwd.ButtonClick += RepositoryItemButtonClearPwd_ButtonClick;
            repositoryItemButtonChgPwd.ButtonClick += RepositoryItemButtonChgPwd_ButtonClick;
            repositoryItemButtonBindTel.ButtonClick += RepositoryItemButtonBindTel_ButtonClick;

            // The two simulator links get click handlers only when the broker enables the trade
            // simulator.
            if (AppHelper.BrokerInfo.EnableTradeSimulator() == true)
            {
                llbRegistSimulator.Click += LlbRegistSimulator_Click;
                llbBackAcc.Click += llbBackAcc_Click;
            }
            else
            {
                llbRegistSimulator.Visible = false;
            }
        }

        private void LlbRegistSimulator_Click(object sender, EventArgs e)
        {
            RegisterCloud();
        }

        /// <summary>
        /// Opens the configured password-reset URL through a helper that appends the user's token.
        /// </summary>
        private void llbBackAcc_Click(object sender, EventArgs e)
        {
            string strUrl = AppConfig.Instance.JumpResetPwdUrl;
            CommonHelper.ExploerUrlWithUserToken(strUrl);
        }

        /// <summary>
        /// Uses a separate view model in simulator-register mode rather than the shared one, so the
        /// registration form does not disturb the main list's input state. OnAddAccount is passed
        /// as its completion callback.
        /// </summary>
        private void RegisterCloud()
        {
            var simulatorViewModel = new TradeLoginViewModel(ETradeLoginActionType.TradeSimulatorRegister, OnAddAccount) { IsBinding = true };
            // int.MaxValue is passed as the right value, so this call places no lower cap on it.
            simulatorViewModel.SetSimulatorRegisterRightValue(int.MaxValue);
            simulatorViewModel.ClearAddTradeUserInfo();
            AddAccount formCloud = new AddAccount(simulatorViewModel);
            FormOptions frmOptions = new FormOptions("注册模拟账户")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent,
                FormSize = formCloud.Size,
                NoResize = true,
                Owner = this.FindForm()
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(formCloud, frmOptions);
        }

        /// <summary>
        /// 添加交易账户回调
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="tradeUser"></param>
        public void OnAddAccount(Form owner, TradeUserEntity tradeUser, string channelBrokerID)
        {
            ViewModel.RefreshDataList();
            TradeUserEntity accEntity = ViewModel.TradeAccList.FirstOrDefault(c => c.TradeUser.ComdId == tradeUser.ComdId && c.TradeUser.logInUser == tradeUser.LogInUser);
            if (accEntity != null)
            {
                SetCurrentAccount(accEntity);
            }
        }

        /// <summary>
        /// Runs on a worker thread. After a 1.5-second wait it checks the account count, disposal
        /// and the view model again, because any of them may have changed during the wait. It then
        /// shows the question on the UI thread through Invoke.
        /// </summary>
        private void checkProptRegistSimulator()
        {
            System.Threading.Thread.Sleep(1500);
            if (TradeUserData.DtTradeUsers.Count > 0 || this.IsDisposed || ViewModel == null)
            {
                return;
            }
            this.Invoke(new Action(() =>
            {
                if (MessageBox.Show("无已绑定的交易账户，是否跳转到模拟柜台注册？", "提示",
                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    LlbRegistSimulator_Click(null, EventArgs.Empty);
                }
            }));
        }

        /// <summary>
        /// Changes only the text shown in the address column; the cell's value stays the full
        /// address.
        /// </summary>
        private void GvTradeLogin_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == gcTradeAddr)
            {
                e.DisplayText = GetStarTailOfAddress((string)e.Value);
            }
        }

        /// <summary>
        /// 地址脱敏显示
        /// </summary>
        /// <param name="addrProvider"></param>
        /// <returns></returns>
        static string GetStarTailOfAddress(string addrProvider)
        {
            if (string.IsNullOrWhiteSpace(addrProvider))
            {
                return string.Empty;
            }
            int separatorIndex = addrProvider.IndexOf(" ");
            if (separatorIndex < 0)
            {
                Log.Logger.Warn("交易账号登录：发现无运营商地址");
                return ImageConsts.BrokerInfo.GetStarTailOfAddress(addrProvider);
            }
            string strAddr = addrProvider.Substring(0, separatorIndex);
            string strProvider = addrProvider.Substring(separatorIndex + 1);
            return ImageConsts.BrokerInfo.GetStarTailOfAddress(strAddr) + " " + strProvider;
        }

        /// <summary>
        /// 点击列头：自动登录全选/全不选，清除密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvTradeLogin_MouseDown(object sender, MouseEventArgs e)
        {
            GridHitInfo info = gvTradeLogin.CalcHitInfo(e.X, e.Y);
            if (info.InColumn)
            {
                //自动登录列头全选
                if (info.Column == gcIsAutoLogin && viewModel != null)
                {
                    this.ViewModel.IsAutoLoginAll = !this.ViewModel.IsAutoLoginAll;
                    this.ViewModel.CheckAllAutoLoginCmd.Execute(this.ViewModel.IsAutoLoginAll);
                }
                if(info.Column==gcClearPwd && viewModel != null)
	            {
                    viewModel.OnUncheckSavePassword();
                }
            }
        }

        /// <summary>
        /// 绘制登录/登出按钮状态及下拉箭头
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>       
        private void GvTradeLogin_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
          var tempEntity = gvTradeLogin.GetRow(e.RowHandle) as TradeUserEntity;
             if (tempEntity==null)
             {
                 return;
             }
            if (e.Column == gcLogin)
            {
                ButtonEditViewInfo editViewInfo = (ButtonEditViewInfo)((GridCellInfo)e.Cell).ViewInfo;
                if (tempEntity.LoginStatu == ETradeUserLoginStatu.UnLogined)
                {
                    editViewInfo.RightButtons[0].State = DevExpress.Utils.Drawing.ObjectState.Normal;
                }
                else
                {
                    editViewInfo.RightButtons[0].State = DevExpress.Utils.Drawing.ObjectState.Disabled;
                }
            }
            else if (e.Column == gcLogout)
            {
                ButtonEditViewInfo acceptViewInfo = (ButtonEditViewInfo)((GridCellInfo)e.Cell).ViewInfo;
                if (tempEntity.LoginStatu == ETradeUserLoginStatu.Logined)
                {
                    acceptViewInfo.RightButtons[0].State = DevExpress.Utils.Drawing.ObjectState.Normal;
                }
                else
                {
                    acceptViewInfo.RightButtons[0].State = DevExpress.Utils.Drawing.ObjectState.Disabled;
                }
            }
            else if (e.Column == gcChannelNames || e.Column == gcTradeAddr)
            {
                ClientHelper.DrawTriangle(e);
            }
        }

        /// <summary>
        /// Drawing state does not reach an editor that is already open, so the same enable rule is
        /// applied to the active editor. The editor is told apart by the caption of its first
        /// button, so renaming those captions in the designer would break this check.
        /// </summary>
        private void GvTradeLogin_ShownEditor(object sender, EventArgs e)
        {
            var tempEntity = gvTradeLogin.GetFocusedRow() as TradeUserEntity;
            if (tempEntity == null)
            {
                return;
            }
            ButtonEdit edit = (sender as GridView).ActiveEditor as ButtonEdit;
            if (edit != null)
            {
                if (edit.Properties.Buttons[0].Caption == "登录")
                {
                    if (tempEntity.LoginStatu == ETradeUserLoginStatu.UnLogined)
                    {
                        edit.Properties.Buttons[0].Enabled = true;
                    }
                    else
                    {
                        edit.Properties.Buttons[0].Enabled = false;
                    }
                }
                else if (edit.Properties.Buttons[0].Caption == "登出")
                {
                    if (tempEntity.LoginStatu == ETradeUserLoginStatu.Logined)
                    {
                        edit.Properties.Buttons[0].Enabled = true;
                    }
                    else
                    {
                        edit.Properties.Buttons[0].Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// 显示交易地址列、交易通道列下拉箭头
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GvTradeLogin_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            GridView gv = (GridView)sender;

            var tradeUser = gvTradeLogin.GetFocusedRow() as TradeUserEntity;
            if (tradeUser == null)
            {
                return;
            }
            BindingList<string> bl = new BindingList<string>();
            if (e.Column == gcChannelNames)
            {
                bl.RaiseListChangedEvents = false;
                bl.Clear();
                foreach (string item in tradeUser.ChannelNames)
                {
                    bl.Add(item);
                }
                bl.RaiseListChangedEvents = true;


                var lookUpEdit = new RepositoryItemLookUpEdit();
                lookUpEdit.DataSource = bl;

                e.RepositoryItem = lookUpEdit;
                lookUpEdit.BestFitMode = BestFitMode.BestFitResizePopup;
                // The editor is hidden after a choice. The new Seat must be posted before
                // LoadDefTradeAddr runs, because that method reads tradeUser.Seat to pick the
                // matching channel.
                lookUpEdit.EditValueChanged += (obj, args) =>
                {
                    ((obj as LookUpEdit)).Visible = false;

                    // Post the chosen channel to the cell before reloading the addresses
                    gv.PostEditor();
                    LoadDefTradeAddr(tradeUser);
                };
            }
            else if (e.Column == gcTradeAddr)
            {
                bl.RaiseListChangedEvents = false;
                foreach (string item in tradeUser.TradeAddr)
                {
                    bl.Add(item);
                }
                bl.RaiseListChangedEvents = true;

                var lookUpEdit = new RepositoryItemLookUpEdit();
                lookUpEdit.DataSource = bl;
                lookUpEdit.BestFitMode = BestFitMode.BestFitResizePopup;

                // Both the closed editor text and each drop-down row are masked. Only the shown
                // text changes; the stored value remains the full address.
                lookUpEdit.CustomDisplayText += (s, args) =>
                {
                    args.DisplayText = GetStarTailOfAddress((string)args.Value);
                };
                lookUpEdit.CustomDrawCell += (s, args) =>
                {
                    args.DisplayText = GetStarTailOfAddress((string)args.Row);
                };
                lookUpEdit.EditValueChanged += (obj, args) =>
                {
                    ((obj as LookUpEdit)).Visible = false;

                    // Post the updated LookUpEditor value to the cell
                    gv.PostEditor();
                };

                e.RepositoryItem = lookUpEdit;
            }
        }

        /// <summary>
        /// 交易地址、交易通道 加载默认数据
        /// </summary>
        /// <param name="tradeUser"></param>
        private void LoadDefTradeAddr(TradeUserEntity tradeUser)
        {
            if (tradeUser == null)
            {
                return;
            }
            //交易地址 加载所选通道的地址
            var channel = tradeUser.Channels.Find(c => string.Compare(c.seat, tradeUser.Seat) == 0);
            tradeUser.TradeChannelId = channel == null ? string.Empty : channel.id;
            tradeUser.TradeAddr = channel != null && channel.serverList != null ? new System.Collections.ObjectModel.ObservableCollection<string>(channel.serverList.Select(c => c.GetDesc())) : new System.Collections.ObjectModel.ObservableCollection<string>();
            tradeUser.TradeServerDesc = tradeUser.TradeAddr.FirstOrDefault();
        }

        #endregion
        #region 设置，绑定WPF ViewModel
        /// <summary>
        /// Given to the view model as ActionRefreshGrid, so it may be called off the UI thread. It
        /// re-posts itself and resets the edit-form options of the login and logout columns.
        /// </summary>
        private void RefreshGrid()
        {
            if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    RefreshGrid();
                }));
                return;
            }
            gcLogin.OptionsEditForm.Reset();
            gcLogout.OptionsEditForm.Reset();
        }

        /// <summary>
        /// OnPropertyChanged pushes every check-box change into the view model at once, without
        /// waiting for validation.
        /// </summary>
        private void SetBinding()
        {
            bs.DataSource = ViewModel;
            chkAll.DataBindings.Add("Checked", bs, "CheckAll", false, DataSourceUpdateMode.OnPropertyChanged);
            chkSavePsw.DataBindings.Add("Checked", bs, "IsSavePwd", false, DataSourceUpdateMode.OnPropertyChanged);
            chkAutoLogin.DataBindings.Add("Checked", bs, "IsTradeAutoLogin", false, DataSourceUpdateMode.OnPropertyChanged);
            chkShowComdId.DataBindings.Add("Checked", bs, "IsShowComdId", false, DataSourceUpdateMode.OnPropertyChanged);
        }
        #endregion
        /// <summary>
        /// The layout path is the user layout folder plus the module content name plus ".xml". Its
        /// existence is recorded before DevWfHelper restores the layout from it or from the default
        /// layout file.
        /// </summary>
        private void InitGridControl()
        {
            gvTradeLogin.AddColumn(Properties.Resources.MarketTypeString, "MarketType", "colMarketType");
            string layoutFullPath = string.Format("{0}\\{1}.xml", SystemConfig.UserLayoutFilePath, this.GetModuleContentName());
            m_isHaveLayoutConfig = System.IO.File.Exists(layoutFullPath);
            var layoutDefFile = CommonHelper.GetGridControlDefaultLayoutFileName(this.GetType().FullName);
            DevWfHelper.InitGridControl(dgTradeLogin, true, layoutFullPath, layoutDefFile, false, true, this.barManager1, afterRestoreLayoutAction);
            gvTradeLogin.OptionsSelection.MultiSelect = false;
            gvTradeLogin.OptionsBehavior.Editable = true;
            gvTradeLogin.OptionsBehavior.ReadOnly = false;
            gvTradeLogin.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
        }

        /// <summary>
        /// Runs after the layout is restored, because a restored layout can make the
        /// change-password column visible again. OnLoad applies the same rule.
        /// </summary>
        private void afterRestoreLayoutAction()
        {
            //隐藏修改密码列
            if (AppHelper.BrokerInfo.BrokerCommFuncDisabled())
            {
                gcChgPwd.Visible = false;
            }
        }

        #region Button事件
        /// <summary>
        /// 单个账户自动登录勾选变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RepositoryItemCheckIsAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            TradeUserEntity current = this.GetTradeUser();
            if (current == null)
            {
                return;
            }
            gvTradeLogin.PostEditor();
            this.ViewModel?.ChgIsAutoLoginCmd.Execute(current);
        }

        /// <summary>
        /// 选中checkbox点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RepositoryItemCheck_CheckedChanged(object sender, EventArgs e)
        {
            gvTradeLogin.PostEditor();
            ViewModel?.CheckHasPassword(false);
        }

        private void ChkReady_Click(object sender, EventArgs e)
        {
            ViewModel?.CheckHasPassword(true);

        }

        /// <summary>
        /// 点击添加交易账户按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddAcc_Click(object sender, EventArgs e)
        {
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(torsafen.NativePrivilegeType.PSA_BINDTRADEACCOUNT, true).Enable)
            {
                return;
            }
            ViewModel.ClearAddTradeUserInfo();//清除上一次填写的数据
            ViewModel.SendCodeCheck();
            AddAccount addAcc = new AddAccount(ViewModel);
            var options = new FormOptions("添加交易账户")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent,
                FormSize = addAcc.Size,
                NoResize = true,
                Owner = this.Form
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(addAcc, options);
        }

        /// <summary>
        /// 点击删除账户按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelAccon_Click(object sender, EventArgs e)
        {
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(torsafen.NativePrivilegeType.PSA_BINDTRADEACCOUNT, true).Enable)
            {
                return;
            }
            DelAccount chg = new DelAccount(this.ViewModel, GetTradeUser());

            var options = new FormOptions("删除交易账户")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = chg.Size
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(chg, options);
            dgTradeLogin.Focus();
        }

        /// <summary>
        /// 导入账户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnImport_Click(object sender, EventArgs e)
        {
            this.ViewModel?.ImportDataCmd.Execute(null);
        }

        /// <summary>
        /// 导出账户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnExport_Click(object sender, EventArgs e)
        {
            this.ViewModel.ExportDataCmd.Execute(null);
        }

        /// <summary>
        /// 批量登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBatchLogin_Click(object sender, EventArgs e)
        {
            int count = ViewModel.TradeAccList.Where(c => c.IsChecked && c.LoginStatu == ETradeUserLoginStatu.UnLogined).ToArray().Count();
            if (count < 1)
            {
                return;
            }
            IsHitLoginButton = true;
            this.ViewModel?.LoginCmd.Execute(null);
        }

        /// <summary>
        /// 批量登出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBatchLogout_Click(object sender, EventArgs e)
        {
            this.ViewModel?.LogoutCmd.Execute(null);
        }
        #endregion

        /// <summary>
        /// Detaches and closes the view model, clears the grid's event handlers and then nulls
        /// ViewModel. After this, handlers that use ?. and OnLoad do nothing.
        /// </summary>
        public override void Cleanup()
        {
            if (viewModel != null)
            {
                viewModel.ClosingRequest -= ViewModel_ClosingRequest;
                viewModel.Close();
            }

            base.Cleanup();
            DevWfHelper.ClearEventHandle(dgTradeLogin);
            ViewModel = null;
        }
        /// <summary>
        /// A DialogResult of true closes with OK; false or null closes with Cancel.
        /// </summary>
        private void ViewModel_ClosingRequest(object sender, DialogEventArgs e)
        {
            ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);
        }

        /// <summary>
        /// 显示修改交易密码对话窗口
        /// </summary>
        /// <param name="tradeAcc"></param>
        public bool ShowChangeTradePwd(TradeUserEntity tradeAcc)
        {

            ChangeTradePwd changeForm = new ChangeTradePwd(tradeAcc);

            FormOptions frmOptions = new FormOptions("资金账户密码修改")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent,
                FormSize = changeForm.Size,
                Owner = this.Form
            };
            using (var dlg = FormHelper.CreateUserControlForm(changeForm, frmOptions))
            {
                return dlg.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// Same modal pattern as ShowChangeTradePwd: true only on OK, and the form is disposed on
        /// return.
        /// </summary>
        public bool ShowBindTel(TradeUserEntity tradeAcc, torsafen.NativeBindAccountInfo info)
        {
            ChangeAccountTel changeAccoutntTel = new ChangeAccountTel(tradeAcc,info);

            FormOptions frmOptions = new FormOptions("绑定手机")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent,
                FormSize = changeAccoutntTel.Size,
                Owner = this.Form
            };
            using (var dlg = FormHelper.CreateUserControlForm(changeAccoutntTel, frmOptions))
            {
                return dlg.ShowDialog() == DialogResult.OK;
            }
        }

        public void ShowAddTradeIp(TradeUserEntity tradeAcc)
        {
            
        }

        /// <summary>
        /// 显示消息
        /// </summary>
        /// <param name="confirmMsg"></param>
        /// <returns></returns>
        public override bool? ShowConfirmDialog(string confirmMsg)
        {
            return MessageBox.Show(confirmMsg,
                            BriviVik.Common.Resources.Confirm, System.Windows.Forms.MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK;
        }

        /// <summary>
        /// 设置当前选中交易账号
        /// </summary>
        /// <param name="selectUser"></param>
        public void SetCurrentAccount(TradeUserEntity selectUser)
        {
            GridView gv = dgTradeLogin.MainView as GridView;
            var index = gv.FindRow(selectUser);
            if (index == -1)
            {
                gv.ClearSelection();
            }
            else
            {
                gv.FocusedRowHandle = index;
                gv.SelectRow(index);
            }
        }

        /// <summary>
        /// May be called from a worker thread; it re-posts itself to the UI thread before asking
        /// the view model to reload its settings.
        /// </summary>
        public void InitSettings()
        {
            if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    InitSettings();
                }));
                return;
            }
            ViewModel?.InitSettings();
        }

        /// <summary>
        /// 更新UI
        /// 在线程中调用
        /// </summary>
        /// <param name="action"></param>
        public void UpdateUI(Action action)
        {
            if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            action?.Invoke();
                        }
                        catch (Exception e)
                        {
                            Log.Logger.Error("UpdateUI", e);
                        }
                    }));
                return;
            }
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                Log.Logger.Error("UpdateUI", e);
            }
        }

        /// <summary>
        /// 获取当前选中交易账户
        /// </summary>
        /// <returns></returns>
        private TradeUserEntity GetTradeUser()
        {
            TradeUserEntity tradeUser = null;
            GridView view = dgTradeLogin.MainView as GridView;
            int rowHandle = view.FocusedRowHandle;
            if (rowHandle < 0 || dgTradeLogin.MainView.RowCount <= 0)
            {
                return tradeUser;
            }
            tradeUser = view.GetRow(rowHandle) as TradeUserEntity;
            return tradeUser;
        }



        /// <summary>
        /// PostEditor commits pending edits such as the password, PIN or channel to the entity
        /// before the login command reads it.
        /// </summary>
        private void repositoryItemButtonLogin_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            TradeUserEntity tradeUser = GetTradeUser();
            if (tradeUser == null)
            {
                return;
            }
            gvTradeLogin.PostEditor();
            IsHitLoginButton = true;
            this.ViewModel?.SingleLoginCmd.Execute(tradeUser);
        }

        /// <summary>
        /// Logs out the focused account after committing any pending cell edit.
        /// </summary>
        private void RepositoryItemButtonLogout_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            TradeUserEntity tradeUser = GetTradeUser();
            if (tradeUser == null)
            {
                return;
            }
            gvTradeLogin.PostEditor();
            this.ViewModel?.SingleLogoutCmd.Execute(tradeUser);
        }

        /// <summary>
        /// Removes the stored password of the focused account through the view model.
        /// </summary>
        private void RepositoryItemButtonClearPwd_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            TradeUserEntity tradeUser = GetTradeUser();
            if (tradeUser == null)
            {
                return;
            }
            gvTradeLogin.PostEditor();
            this.ViewModel?.RemovePasswordCmd.Execute(tradeUser);
        }

        /// <summary>
        /// The view model decides whether to call back into ShowChangeTradePwd.
        /// </summary>
        private void RepositoryItemButtonChgPwd_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            TradeUserEntity tradeUser = GetTradeUser();
            if (tradeUser == null)
            {
                return;
            }
            gvTradeLogin.PostEditor();
            this.ViewModel?.ShowChangePwdCmd.Execute(tradeUser);
        }

        /// <summary>
        /// The view model supplies the binding info and calls ShowBindTel.
        /// </summary>
        private void RepositoryItemButtonBindTel_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            TradeUserEntity tradeUser = GetTradeUser();
            if (tradeUser == null)
            {
                return;
            }
            gvTradeLogin.PostEditor();
            this.ViewModel?.ShowBindTelCmd.Execute(tradeUser);
        }
    }
}
