/*
 * A base WinForms control for placing futures orders, around a BaseFuturePlaceOrderViewModel held
 * in ControlModel. It draws the current contract's name and change percentage, fills a checked
 * account combo box and reads the selection back into the account entities, and opens a position
 * query dialog, an account-group popup and a modal order-confirmation dialog. Derived classes
 * supply ComboBoxTradeAccList and ButtonAccMultiple; while the combo box is null, binding does
 * nothing and reading the selection returns the given list. Methods that may run after Cleanup
 * check ControlModel for null or IsCleaned before using it.
 */
using DalnoTia.Modules.Trader.ViewModel;
using BriviVik.Modules.Smart.Common;
namespace BriviVik.Modules.Smart.Views.Trade {
    using DevExpress.XtraEditors;
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using LanroVik;
    using LanroVik.Common;
    using BriviVik.Common;
    using BriviVik.Common.Interface;
    using BriviVik.Modules.Common.Forms;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.Model;
    using BriviVik.Modules.Services;
    using BriviVik.Modules.Smart.ViewModels;
    using DalnoTia.Modules.Trader.Common;
    using DalnoTia.Modules.Trader.View.Setting;
    using DalnoTia.Modules.Trader.ViewModel;
    using CyvaNix.Common;

    public class BaseFuturePlaceOrder : BaseUserControl {
        /// <summary>
        /// True only while BindTradeAccounts is rebuilding the combo box items, and reset to false
        /// at its end.
        /// </summary>
        protected bool isBindingTradeAcc;
        protected List<torsafen.NativeTradeAccountID> initTradeAccIDs;
        protected List<torsafen.NativeCodeID> initGoodsIDs;
        /// <summary>
        /// The popup and the control inside it are created on the first ShowAccountUserDefMultiple
        /// call and reused after that.
        /// </summary>
        private Popup popupAccMultiple;
        private AccountUserDefMultiple accountUserDefMultiple;
        /// <summary>
        /// Holds the most recent confirmation dialog, so HideConfirmPlaceOrder can close it and
        /// UpdateTotalSummary can reach its content through confirmOrderUc.
        /// </summary>
        private Form confirmPlaceOrderWin;
        private IConfirmPlaceOrder confirmOrderUc;


        public bool HasLeftTab {
            get;
            set;
        }

        public bool HasTopTab {
            get;
            set;
        } = true;

        public BaseFuturePlaceOrder() {
        }

        /// <summary>
        /// Cleans up the view model and then drops it, which is what the later null and IsCleaned
        /// checks rely on.
        /// </summary>
        public override void Cleanup() {
            base.Cleanup();
            ControlModel?.Cleanup();
            ControlModel = null;
        }

        public BaseFuturePlaceOrderViewModel ControlModel { get; set; }


        /// <summary>
        /// Header boxes for the contract name and the change percentage, placed side by side and
        /// scaled through Win32Helper.DpiRect.
        /// </summary>
        protected Rectangle codeNameRect = Win32Helper.DpiRect(95, 6, 100, 30);
        protected Rectangle fluctuationRect = Win32Helper.DpiRect(190, 6, 56, 30);
        /// <summary>
        /// 绘制合约名称和涨跌幅
        /// </summary>
        /// <param name="g"></param>
        public virtual void CustDrawCodeName(Graphics g) {
            // Nothing is drawn until a contract is selected.
            if (ControlModel?.CurrentCPEntity != null) {
                GDIResHelper.Instance.DrawString(g, PlaceOrderHelper.GetCategoryName(ControlModel.CurrentCPEntity), GDIResHelper.Instance.Font12B, GDIResHelper.Instance.BlackBrush, codeNameRect, GDIResHelper.Instance.CenterFormat);
                // With no tick yet, the change counts as 0, so it is drawn as zero percent in the
                // colour DataToColor gives for 0.
                double chg = ControlModel.CurrentTickEntity == null ? 0 : ControlModel.CurrentTickEntity.FluctuationCSpread;
                using (Brush b = new SolidBrush(CommonHelper.DataToColor(chg))) {
                    // The P format multiplies by 100, so a value of 0.0123 is shown as about
                    // 1.23%.
                    String ss = String.Format("{0:P}", chg);
                    GDIResHelper.Instance.DrawString(g, ss, GDIResHelper.Instance.Font12B, b, fluctuationRect, GDIResHelper.Instance.CenterFormat);
                }
            }
        }

        /// <summary>
        /// 多合约持仓查询
        /// </summary>
        public void ShowPositionDlg() {
            List<PositionSizeEntity> positionSizeList = new List<PositionSizeEntity>();
            // The dialog fills positionSizeList through ref, and only an OK result is acted on.
            if (ServiceLocator.Current.GetInstance<IModuleService>().ShowDialogQueryPosition(this, EShowTradeAccountMode.Future, ref positionSizeList) == DialogResult.OK) {
                if (positionSizeList == null || positionSizeList.Count == 0) {
                    return;
                }
                // In multi-goods mode every returned position's CodeID is handed to the view model
                // at once.
                if (ControlModel.IsMulGoods) {
                    ControlModel.AddCodeIDs(positionSizeList.Select(it => it.CodeID).ToList(), false, true);
                } else {
                    // 单下则选取一条记录
                    ContractPropertyEntity contractPropertyEntity = positionSizeList.FirstOrDefault()?.CodeID.GetContractPropertyEntity();
                    // Only a contract that resolves and is not a stock contract becomes the
                    // current one; otherwise the selection is left unchanged.
                    if (contractPropertyEntity == null || contractPropertyEntity.CodeID.IsStockContract()) {
                        return;
                    }
                    ControlModel.CurrentCPEntity = contractPropertyEntity;
                }
            }
        }

        #region 期货账户选择
        protected virtual CheckedComboBoxEdit ComboBoxTradeAccList { get; }

        /// <summary>
        /// Rebuilds the items from tradeAccList and sets the summary text. An account is checked
        /// only when it is both IsChecked and IsEnabled, and disabled accounts are still listed but
        /// cannot be toggled.
        /// </summary>
        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList) {
            if (ControlModel == null || ControlModel.IsCleaned || tradeAccList == null || ComboBoxTradeAccList == null) {
                return;
            }
            string tradeName = string.Empty;
            int count = 0;
            this.isBindingTradeAcc = true;
            // BeginUpdate and EndUpdate batch the clear and the adds into a single repaint.
            ComboBoxTradeAccList.Properties.Items.BeginUpdate();
            ComboBoxTradeAccList.Properties.Items.Clear();
            foreach (var it in tradeAccList) {
                CheckState st = (it.IsChecked && it.IsEnabled) ? CheckState.Checked : CheckState.Unchecked;
                ComboBoxTradeAccList.Properties.Items.Add(it, it.TradeId, st, it.IsEnabled);
                if (st == CheckState.Checked) {
                    tradeName = it.TradeId;
                    count++;
                }
            }
            ComboBoxTradeAccList.Properties.Items.EndUpdate();
            // For 0 checked accounts this gives "请选取账户", for 3 it gives "多账户 (3)", and for 1 it
            // gives "账户：" followed by that account's TradeId.
            this.ControlModel.SelectedTradeInfo = count == 0 ? "请选取账户" : (count > 1 ? "多账户 (" + count + ")" : "账户：" + tradeName);
            ComboBoxTradeAccList.Refresh();
            this.isBindingTradeAcc = false;
        }

        /// <summary>
        /// Returns the checked, enabled accounts and also writes each enabled item's check state
        /// back onto its entity's IsChecked. Disabled items are skipped and keep their old
        /// IsChecked value. tradeAccList is used only as the fallback result when the combo box is
        /// missing or empty.
        /// </summary>
        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList) {
            if (ComboBoxTradeAccList == null || ComboBoxTradeAccList.Properties.Items.Count == 0) {
                return tradeAccList;
            }
            List<TradeAccountEntity> ret = new List<TradeAccountEntity>();
            foreach (var item in ComboBoxTradeAccList.Properties.Items) {
                var citem = item as DevExpress.XtraEditors.Controls.CheckedListBoxItem;
                if (citem == null || !citem.Enabled) {
                    continue;
                }
                var taEntity = citem.Value as TradeAccountEntity;
                if (citem.CheckState == CheckState.Checked) {
                    taEntity.IsChecked = true;
                    ret.Add(taEntity);
                } else {
                    taEntity.IsChecked = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// May be called off the UI thread, so the work is queued with BeginInvoke. Calls made
        /// before the handle exists or after disposal are dropped.
        /// </summary>
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove) {
            if (!this.IsHandleCreated || base.IsDisposed) {
                return;
            }
            this.BeginInvoke(new Action(() => {
                // Checked again inside the delegate because Cleanup can run between queuing and
                // execution.
                if (ControlModel == null || ControlModel.IsCleaned) {
                    return;
                }
                ControlModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
            }));
        }

        /// <summary>
        /// Uses the same marshalling and cleanup checks as UpdateTradeAccountData.
        /// </summary>
        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts) {
            if (!this.IsHandleCreated || base.IsDisposed) {
                return;
            }
            this.BeginInvoke(new Action(() => {
                if (ControlModel == null || ControlModel.IsCleaned) {
                    return;
                }
                ControlModel.SetTradeAccounts(tradeAccounts);
            }));
        }

        #region 账户管理
        protected virtual ButtonBase ButtonAccMultiple {
            get;
        }

        /// <summary>
        /// ResetSize runs on every show so the popup content is re-measured before the popup opens
        /// above and to the right of ButtonAccMultiple.
        /// </summary>
        public void ShowAccountUserDefMultiple() {
            if (accountUserDefMultiple == null) {
                accountUserDefMultiple = new AccountUserDefMultiple(EShowTradeAccountMode.Future) {
                    BorderStyle = BorderStyle.FixedSingle
                };

                accountUserDefMultiple.ResetSize();
                this.popupAccMultiple = new Popup(accountUserDefMultiple) {
                    DefaultDropDownDirection = ToolStripDropDownDirection.AboveRight
                };
                this.popupAccMultiple.Closed += PopupAccMultiple_Closed;
            }
            accountUserDefMultiple.ResetSize();
            popupAccMultiple.Show(ButtonAccMultiple, new Rectangle(0, -2, 0, 0));
            accountUserDefMultiple.SetFocus();
        }

        /// <summary>
        /// After the popup closes, the view model reloads the account information so that any group
        /// changes take effect.
        /// </summary>
        private void PopupAccMultiple_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
            this.ControlModel.GetPoTradeAccInfo();
        }
        #endregion
        #endregion

        #region 自动下单
        /// <summary>
        /// Setting DialogResult on the modal form closes it, and ShowDialog then returns OK, so
        /// ShowConfirmPlaceOrder reports true.
        /// </summary>
        public void HideConfirmPlaceOrder() {
            if (this.confirmPlaceOrderWin != null) {
                this.confirmPlaceOrderWin.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Blocks until the dialog closes and returns true only for OK; any other result gives
        /// false and never null. confirmOrderUc is filled from the service's out parameter.
        /// </summary>
        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane) {
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            this.confirmPlaceOrderWin = moduleService.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out confirmOrderUc);

            return this.confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
        }
        #endregion

        #region IPlaceOrderUserControl 成员

        public void ShowAccPositionList(bool isShow) {
        }

        public void UpdateDisplayText() {
        }

        public void UpdateTotalSummary() {
            // Does nothing until a confirmation dialog has been created.
            confirmOrderUc?.UpdateDgTotalSummary();
        }


        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys) {

        }
        #endregion

    }
}
