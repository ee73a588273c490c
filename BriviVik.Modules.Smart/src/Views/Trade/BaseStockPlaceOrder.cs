/*
 * Provides the base for a stock order-entry view, passing UI actions and data updates to the
 * StockOrderViewModel held in ControlModel. It draws the current symbol name and price
 * fluctuation. It opens position, financing-target, margin-target and margin-info dialogs, and the
 * first selected row of each replaces the model's current contract. It also fills a checked combo
 * of trade accounts, hosts a multi-account popup and shows a modal order-confirmation dialog.
 * Updates that may come from other threads are queued onto the UI thread, and the queued work
 * checks again that ControlModel exists and is not cleaned.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torsafen;
using LanroVik.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using BriviVik.Modules.Smart.Views.Trade.Stock;
using DalnoTia.Modules.Trader.View.Setting;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Trade
{
    public class BaseStockPlaceOrder : BaseUserControl
    {
        /// <summary>
        /// These are the paint areas used by CustDrawCodeName. The fluctuation box starts at x 310,
        /// just right of the name box, which ends at 162 + 140 = 302.
        /// </summary>
        protected Rectangle codeNameRect = Win32Helper.DpiRect(162, 6, 140, 30);
        protected Rectangle fluctuationRect = Win32Helper.DpiRect(310, 6, 56, 30);

        /// <summary>
        /// This flag is true only while BindTradeAccounts rebuilds the combo items, so derived code
        /// can tell that rebuild apart from user check changes.
        /// </summary>
        protected bool isBindingTradeAcc = false;

        protected List<NativeTradeAccountID> initTradeAccIDs = null;

        protected List<NativeCodeID> initGoodsIDs = null;

        /// <summary>
        /// When true, BindTradeAccounts takes each account's check state only from the entity's
        /// IsChecked. When false, the check states currently shown in the combo win for accounts
        /// that are already listed.
        /// </summary>
        public bool AccountCheckedStatusByService { get; set; } = true;

        public bool HasLeftTab { get; set; }

        public bool HasTopTab { get; set; } = true;

        public BaseStockPlaceOrder()
        {
        }

        /// <summary>
        /// Base cleanup runs first, then the model's UI is released before the model is cleaned.
        /// ControlModel is then set to null, so the guarded callbacks below become no-ops.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            // The cast to object forces a reference null test that skips any overloaded ==
            // operator.
            if ((object)ControlModel != null)
            {
                ControlModel.ReleaseUI();
                ControlModel.Cleanup();
            }
            ControlModel = null;
        }
        #region 页面的右侧外围交互区

        public StockOrderViewModel ControlModel { get; set; }

        /// <summary>
        /// 绘制文本数据
        /// </summary>
        public virtual void CustDrawCodeName(Graphics g)
        {
            // Without a current contract nothing is drawn, not even a 0% fluctuation.
            if (ControlModel?.CurrentCPEntity == null)
            {
                return;
            }

            //绘制栏位数据
            GDIResHelper.Instance.DrawString(g, ControlModel.CurrentCPEntity.StrSymbolName, GDIResHelper.Instance.Font12B, GDIResHelper.Instance.BlackBrush, codeNameRect, GDIResHelper.Instance.CenterFormat);

            // Before the first tick arrives the fluctuation is 0. The P format scales by 100, so
            // 0.0123 is shown as about 1.23%, with culture-dependent spacing and symbol.
            double fluctuation = ControlModel.CurrentTickEntity == null ? 0 : (ControlModel.CurrentTickEntity.FluctuationCSpread);
            // A brush is created on every paint because its color follows the sign or size of the
            // value, and the using block disposes it.
            using (var brush = new SolidBrush(CommonHelper.DataToColor(fluctuation)))
            {
                GDIResHelper.Instance.DrawString(g, string.Format("{0:P}", fluctuation), GDIResHelper.Instance.Font12B, brush, fluctuationRect, GDIResHelper.Instance.CenterFormat);
            }
        }
        //打开持仓弹窗
        public void ShowPositionDlg()
        {
            // The list is passed by ref, so the service may replace it, which is why it is checked
            // again for null afterwards.
            List<PositionSizeEntity> posSe = new List<PositionSizeEntity>();
            var dia = ServiceLocator.Current.GetInstance<IModuleService>().ShowDialogQueryPosition(this, EShowTradeAccountMode.Future, ref posSe);
            if (dia == DialogResult.OK)
            {
                if (posSe == null || posSe.Count == 0)
                    return;
                // In multi-goods mode every selected code is added. Otherwise only the first row's
                // code is looked up, and the current contract stays unchanged if the lookup
                // returns null.
                if (ControlModel.IsMulGoods)
                {
                    ControlModel.AddCodeIDs(posSe.Select(it => it.CodeID).ToList());
                }
                else
                {
                    var entity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(posSe.FirstOrDefault().CodeID.id, true);
                    if (entity == null)
                        return;
                    ControlModel.CurrentCPEntity = entity;
                }
            }
        }

        /// <summary>
        /// 显示融资标的
        /// </summary>
        public void ShowGoodsPositionDlg()
        {
            // The selected accounts are copied, and an empty list is passed when none are
            // selected.
            var accounts = new List<NativeTradeAccountID>();
            if (ControlModel.SelectedTradeAccounts != null)
                accounts = ControlModel.SelectedTradeAccounts.ToList();
            var f = new FinancingTargetList(ControlModel.CurrentCodeId, accounts);
            var options = new FormOptions("融资标的")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = f.Size
            };
            var winForm = FormHelper.CreateUserControlForm(f, options);
            if (winForm.ShowDialog() == DialogResult.OK)
            {
                if (f.SelecteFinancingTargetList == null || f.SelecteFinancingTargetList.Count == 0)
                    return;
                // Only the first chosen financing target becomes the current contract.
                var entity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(f.SelecteFinancingTargetList.FirstOrDefault().CodeID.id, true);
                if (entity == null)
                    return;
                ControlModel.CurrentCPEntity = entity;
            }
        }
        /// <summary>
        /// 显示融券标的
        /// </summary>
        public void ShowMarginTargetListDlg()
        {
            var accounts = new List<NativeTradeAccountID>();
            if (ControlModel.SelectedTradeAccounts != null)
                accounts = ControlModel.SelectedTradeAccounts.ToList();
            var f = new MarginTargetList(ControlModel.CurrentCodeId, accounts);
            var options = new FormOptions("融券标的")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = f.Size
            };
            var winForm = FormHelper.CreateUserControlForm(f, options);
            if (winForm.ShowDialog() == DialogResult.OK)
            {
                // The margin target dialog's selection is read through its
                // SelecteFinancingTargetList property.
                if (f.SelecteFinancingTargetList == null || f.SelecteFinancingTargetList.Count == 0)
                    return;
                var entity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(f.SelecteFinancingTargetList.FirstOrDefault().CodeID.id, true);
                if (entity == null)
                    return;
                ControlModel.CurrentCPEntity = entity;
            }
        }

        /// <summary>
        /// 列表带出融券信息
        /// </summary>
        public void ShowMarginInfoListDlg()
        {
            var form = new MarginInfoList();
            var options = new FormOptions("融券信息")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = form.Size
            };

            // This dialog is shown through IModuleService rather than FormHelper. Each selected
            // row carries a whole contract entity, and its CodeID is looked up again.
            var dia = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(form, options);
            if (dia == DialogResult.OK)
            {
                if (form.SelecteMarginInfoList == null || form.SelecteMarginInfoList.Count == 0)
                    return;
                var entity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(form.SelecteMarginInfoList.FirstOrDefault().CurrentCPEntity.CodeID.id, true);
                if (entity == null)
                    return;
                ControlModel.CurrentCPEntity = entity;
            }
        }

        /// <summary>
        /// 切换合约属性锁定状态
        /// </summary>
        public void RRUnlockContractProperty()
        {
            // Each call flips the lock, and GetContactImage returns the icon for the new state.
            ControlModel.UnlockContractProperty = !ControlModel.UnlockContractProperty;
        }

        public Bitmap GetContactImage()
        {
            // The closed-lock image is shown while the contract property stays locked.
            if (ControlModel.UnlockContractProperty == false)
                return Resources.lock03;
            return Resources.lock03_open;
        }

        #endregion

        #region 交易账户
        /// <summary>
        /// Derived views supply the combo. While it is null, binding is skipped, and
        /// GetSelectedTradeAccount returns its input list unchanged.
        /// </summary>
        protected virtual CheckedComboBoxEdit ComboBoxTradeAccList { get; }
        /// <summary>
        /// 绑定交易账户列表
        /// </summary>
        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
            // Binding needs a live model, a list and a combo, and it silently does nothing
            // otherwise.
            if ((object)ControlModel == null || ControlModel.IsCleaned || tradeAccList == null || ComboBoxTradeAccList == null)
                return;
            isBindingTradeAcc = true;
            string acc = string.Empty;
            int checkedCount = 0;
            if (AccountCheckedStatusByService==false)
            {
                // The current check states are captured before Clear discards them. Matching
                // against the new list uses the dictionary's key equality for TradeAccountEntity.
                var tempTradeAccountCheckStatus = GetSelectedTradeAccount();
                ComboBoxTradeAccList.Properties.Items.BeginUpdate();
                ComboBoxTradeAccList.Properties.Items.Clear();
                foreach (var it in tradeAccList)
                {
                    var isChecked = it.IsChecked;
                    if (tempTradeAccountCheckStatus.ContainsKey(it))
                        isChecked = tempTradeAccountCheckStatus[it];
                    // A disabled account is never shown as checked, even when its stored state
                    // says checked.
                    CheckState state = isChecked && it.IsEnabled ? CheckState.Checked : CheckState.Unchecked;
                    ComboBoxTradeAccList.Properties.Items.Add(it, it.TradeId, state, it.IsEnabled);
                    if (state == CheckState.Checked)
                    {
                        // acc ends up holding the last checked account's TradeId, and it is only
                        // used when exactly one account is checked.
                        acc = it.TradeId;
                        checkedCount = checkedCount + 1;
                    }
                }
                ComboBoxTradeAccList.Properties.Items.EndUpdate();
            }
            else
            {
                ComboBoxTradeAccList.Properties.Items.BeginUpdate();
                ComboBoxTradeAccList.Properties.Items.Clear();
                foreach (var it in tradeAccList)
                {
                    CheckState state = it.IsChecked && it.IsEnabled ? CheckState.Checked : CheckState.Unchecked;
                    ComboBoxTradeAccList.Properties.Items.Add(it, it.TradeId, state, it.IsEnabled);
                    if (state == CheckState.Checked)
                    {
                        acc = it.TradeId;
                        checkedCount = checkedCount + 1;
                    }
                }
                ComboBoxTradeAccList.Properties.Items.EndUpdate();
            }
            // For example, 0 checked gives the prompt, 1 checked gives "账户：" followed by its id,
            // and 3 checked gives "多账户 (3)".
            ControlModel.SelectedTradeInfo = checkedCount == 0 ? "请选取账户" : (checkedCount > 1 ? string.Format("多账户 ({0})", checkedCount) : string.Format("账户：{0}", acc));
            ComboBoxTradeAccList.Refresh();
            isBindingTradeAcc = false;
        }
        /// <summary>
        /// 获取选中的交易账户
        /// </summary>
        private Dictionary<TradeAccountEntity, bool> GetSelectedTradeAccount()
        {
            // Every list item maps to true only if it is both checked and enabled. Dictionary.Add
            // throws if two items hold equal entities.
            var resDic = new Dictionary<TradeAccountEntity, bool>();
            if (ComboBoxTradeAccList == null || ComboBoxTradeAccList.Properties.Items.Count == 0)
                return resDic;
            foreach (var it in ComboBoxTradeAccList.Properties.Items)
            {
                var item = it as CheckedListBoxItem;
                if (item != null)
                {
                    var tradeEntity = item.Value as TradeAccountEntity;
                    //选中放入字典
                    if (item.CheckState == CheckState.Checked && item.Enabled)
                    {
                        resDic.Add(tradeEntity, true);
                    }
                    else
                        //未选中放入字典
                        resDic.Add(tradeEntity, false);
                }
            }
            return resDic;
        }

        /// <summary>
        /// 获取选中的交易账户
        /// </summary>
        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            // When the combo is missing or empty, the caller's list is returned unchanged.
            // Otherwise the shown state is written back to each entity's IsChecked, and only the
            // checked and enabled ones are returned.
            if (ComboBoxTradeAccList == null || ComboBoxTradeAccList.Properties.Items.Count == 0)
                return tradeAccList;
            var resList = new List<TradeAccountEntity>();
            foreach (var item in ComboBoxTradeAccList.Properties.Items)
            {
                var it = item as CheckedListBoxItem;
                if (it != null)
                {
                    var tradeEntity = it.Value as TradeAccountEntity;
                    //选中放入列表
                    if (it.CheckState == CheckState.Checked && it.Enabled)
                    {
                        // This mutates the shared entity, so the next BindTradeAccounts call in
                        // service-driven mode sees the same state.
                        tradeEntity.IsChecked = true;
                        resList.Add(tradeEntity);
                    }
                    //未选中
                    else
                        tradeEntity.IsChecked = false;
                }
            }

            return resList;
        }
        /// <summary>
        /// 更新交易账户的连接状态
        /// </summary>
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            // BeginInvoke needs a window handle. The queued action checks the model again because
            // Cleanup may run before the action does.
            if (!IsHandleCreated || IsDisposed)
                return;
            BeginInvoke(new Action(() =>
            {
                if ((object)ControlModel == null || ControlModel.IsCleaned)
                    return;
                ControlModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
            }));
        }

        /// <summary>
        /// 设置交易账户
        /// </summary>
        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (!IsHandleCreated || IsDisposed)
                return;
            BeginInvoke(new Action(() =>
            {
                if ((object)ControlModel == null || ControlModel.IsCleaned)
                    return;
                ControlModel.SetTradeAccounts(tradeAccounts);
            }));
        }

        #endregion
        #region 多账户

        protected virtual ButtonBase ButtonAccMultiple { get; }
        private Popup popupAccMultiple;
        private AccountUserDefMultiple accountUserDefMultiple;
        public void ShowAccountUserDefMultiple()
        {
            // The popup and its content are built once and reused, so the Closed handler is
            // attached only one time.
            if (accountUserDefMultiple == null)
            {
                accountUserDefMultiple = new AccountUserDefMultiple(EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future)
                {
                    BorderStyle = BorderStyle.FixedSingle,
                };
                accountUserDefMultiple.ResetSize();

                popupAccMultiple = new Popup(accountUserDefMultiple);
                popupAccMultiple.DefaultDropDownDirection = ToolStripDropDownDirection.AboveRight;
                popupAccMultiple.Closed += PopupAccMultiple_Closed;
            }
            // The size is reset on every show, not only at creation.
            accountUserDefMultiple.ResetSize();
            // The popup opens above and to the right of the multi-account button.
            popupAccMultiple.Show(ButtonAccMultiple, new Rectangle(0, -2, 0, 0));
            accountUserDefMultiple.SetFocus();
        }

        private void PopupAccMultiple_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Closing the popup makes the model reload its account information, picking up changes
            // made in the popup.
            ControlModel.GetPoTradeAccInfo();
        }
        #endregion
        #region 下单确认界面
        private Form confirmPlaceOrderWin;
        private IConfirmPlaceOrder confirmOrderUc;

        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // The service builds the form and returns its confirmation control through the out
            // parameter. That control is kept for UpdateTotalSummary.
            confirmPlaceOrderWin = moduleService.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out confirmOrderUc);
            // ShowDialog blocks until the form closes. The result is true only for OK and is never
            // null here.
            return confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
        }

        public void HideConfirmPlaceOrder()
        {
            // Setting DialogResult on the modal form closes it, so ShowConfirmPlaceOrder returns
            // true.
            if (confirmPlaceOrderWin != null)
                confirmPlaceOrderWin.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 更新下单确认界面的汇总数据
        /// </summary>
        public void UpdateTotalSummary()
        {
            // Nothing happens until a confirmation dialog has been shown once. After that, the
            // last control is still called even when its dialog is closed.
            if (confirmOrderUc != null)
                confirmOrderUc.UpdateDgTotalSummary();
        }
        #endregion

        /// <summary>
        /// 显示交易设置窗口
        /// </summary>
        public void ShowTradeSettingDlg()
        {
            // The parameter array is set on the shared settings item before the settings window
            // opens.
            ModuleItemConstant.MutiAccTradeSettings.Parameters = new object[] { true };
            ServiceLocator.Current.GetInstance<IModuleService>().ShowSysSettings(ModuleItemConstant.MutiAccTradeSettings);
        }

        /// <summary>
        /// 显示报文模板设置窗口
        /// </summary>
        public void ShowTemplateSettingDlg()
        {
            // The template command runs with a null parameter, and ControlModel must be set.
            ControlModel.TemplateSettingCommand.Execute(null);
        }

        #region 栏位更新
        public void UpdateDisplayText()
        {
        }
        /// <summary>
        /// Tick数据变化
        /// </summary>
        /// <param name="tickEntitys"></param>
        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
            // When called off the UI thread, the method re-enters itself through BeginInvoke, and
            // the second pass finds InvokeRequired false. A direct UI-thread call does not check
            // ControlModel, so the model must be set at that point.
            if (!IsHandleCreated || IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    if ((object)ControlModel == null || ControlModel.IsCleaned)
                        return;
                    UpdateTickEntity(tickEntitys);
                }));
                return;
            }
            ControlModel.UpdateTickEntity(tickEntitys);
        }
        #endregion
    }
}
