/*
 * Quick stock order panel. A StockOrderViewModel is bound through one shared BindingSource, and
 * buy, sell, lock, account, template and share-conversion actions are forwarded to its commands.
 * panelMain is painted with four clickable price areas and the current quote figures. OnLoad runs
 * its setup once: it starts a 500 ms polling timer, sets icons, creates the bindings, hooks paint
 * and account-combo handlers, and attaches the remaining user handlers only after a delay. The
 * public update methods post their work to the UI thread with BeginInvoke and drop it when the
 * handle is missing, the control is disposed, or the view model has been cleaned up. Cleanup stops
 * the timer and disposes the binding source and drawing objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;
using ViewModelCore = BriviVik.Modules.Common.ViewModels.ViewModelCore;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{

    public partial class StockQuickOrder : BaseUserControl, IStockOrderView
    {
        #region 属性

        /// <summary>
        /// Created in the constructor with this control as its view. SetBinding points the
        /// BindingSource at whichever instance is set at load time, so replacing the property
        /// afterwards leaves every binding on the old instance.
        /// </summary>
        public StockOrderViewModel ViewModel { get; set; }

        private Timer refreshTimer;

        /// <summary>
        /// Built on first read, so Tick is hooked exactly once. Both Init (start) and Cleanup
        /// (stop) go through this property.
        /// </summary>
        protected Timer RefreshTimer
        {
            get
            {
                if (refreshTimer == null)
                {
                    refreshTimer = new Timer()
                    {
                        Interval = 500
                    };
                    refreshTimer.Tick += Timer_Tick;
                }
                return refreshTimer;
            }
        }

        private UCGangedGroup ucGangedGroup;

        /// <summary>
        /// Built on first use, when the context menu is first opened, around the ViewModel current
        /// at that moment.
        /// </summary>
        private UCGangedGroup UCGangedGroup
        {
            get
            {
                return ucGangedGroup ?? (ucGangedGroup = new UCGangedGroup(ViewModel));
            }
        }

        #endregion

        #region UI数据绘制，控件名称，坐标设置等
        /// <summary>
        /// Layout values are in design pixels, multiplied by the DPI factors held in the designer's
        /// static fields. For example, at a scale of 1.5 this rectangle starts at (243, 15) and is
        /// 225 by 45.
        /// </summary>
        private Rectangle codeNameRect = new Rectangle((int)(162 * scaleX), (int)(10 * scaleY),
            (int)(150 * scaleX), (int)(30 * scaleY));
        /// <summary>
        /// The four painted areas form a 2x2 grid. Each Tag is the price type sent to
        /// SelectPlaceOrderPriceCmd when a left press and release both land inside that area. Paint
        /// fills a pressed area gray and a hovered one dark gray.
        /// </summary>
        private DrawButton[] priceTypeBtns = new DrawButton[]
        {
            new DrawButton(){ DisplayRectangle = new Rectangle((int)(10 * scaleX), (int)(97 * scaleY), (int)(190 * scaleX), (int)(25 * scaleY)), Tag = PlaceOrderPriceType.RestingPrice },
            new DrawButton(){ DisplayRectangle = new Rectangle((int)(202 * scaleX), (int)(97 * scaleY), (int)(190 * scaleX), (int)(25 * scaleY)), Tag = PlaceOrderPriceType.UpperLimitPrice },
            new DrawButton(){ DisplayRectangle = new Rectangle((int)(10 * scaleX), (int)(127 * scaleY), (int)(190 * scaleX), (int)(25 * scaleY)), Tag = PlaceOrderPriceType.OpponentPrice },
            new DrawButton(){ DisplayRectangle = new Rectangle((int)(202 * scaleX), (int)(127 * scaleY), (int)(190 * scaleX), (int)(25 * scaleY)), Tag = PlaceOrderPriceType.OtFutrFiveLevelToCancel },
        };
        /// <summary>
        /// Slots used by PanelMain_Paint: 0 holds UpperLimit, 1 LowerLimit, 2 Ask0, 3 AskVol0, 4
        /// Bid0 and 5 BidVol0. Prices are drawn right-aligned and volumes with default alignment.
        /// </summary>
        private Rectangle[] priceRects = new Rectangle[]
        {
            new Rectangle((int)( 60 * scaleX), (int)(100 * scaleY), (int)(80 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)(260 * scaleX), (int)(100 * scaleY), (int)(80 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)( 60 * scaleX), (int)(130 * scaleY), (int)(80 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)(150 * scaleX), (int)(130 * scaleY), (int)(60 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)(260 * scaleX), (int)(130 * scaleY), (int)(80 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)(350 * scaleX), (int)(130 * scaleY), (int)(60 * scaleX), (int)(25 * scaleY)),
        };
        /// <summary>
        /// These fonts and the brush are shared by every paint, and the brush colour is set before
        /// each draw. Cleanup disposes all of them.
        /// </summary>
        private Font font14B = new Font(NormalCommon.AppFontFamily, 10.5f, System.Drawing.FontStyle.Bold);
        private Font font15 = new Font(NormalCommon.AppFontFamily, 11f, System.Drawing.FontStyle.Regular);
        private SolidBrush brush = new SolidBrush(Color.Black);
        private StringFormat sfCenter = new StringFormat() { Alignment = StringAlignment.Center };
        private StringFormat sfRight = new StringFormat() { Alignment = StringAlignment.Far };
        private string strSplit = "/";

        #endregion

        /// <summary>
        /// The single binding source behind all controls. It is also passed to StockAccountSetting,
        /// so the account panel edits the same view model.
        /// </summary>
        private BindingSource bs = new BindingSource();
        private DevExpress.XtraBars.PopupControlContainer pccGangedGroup = new DevExpress.XtraBars.PopupControlContainer() { AutoSize = true };
        private StockAccountSetting stockAccountSetting;
        /// <summary>
        /// Set only while the confirmation window exists; its Closed handler resets it to null.
        /// HideConfirmPlaceOrder therefore acts only on a live window. confirmOrderUc comes from
        /// the same call and is not reset.
        /// </summary>
        private Form confirmPlaceOrderWin;
        private IConfirmPlaceOrder confirmOrderUc;

        public StockQuickOrder()
        {
            InitializeComponent();

            // 特别版(高级版)
            if (AppHelper.IsTBSmart)
            {
                // The rule check box is already hidden by the designer; here the template check
                // box and its settings button are hidden as well.
                checkBoxTradeRule.Visible = false;
                checkBoxTemplate.Visible = false;
                buttonMBSZ.Visible = false;
            }

            ViewModel = new StockOrderViewModel(this);
            ModuleItemInfo = ModuleItemConstant.TradeQuickOrder;
            // Runs last, after the designer controls exist and the special-edition visibility is
            // applied.
            ControlAppearance.ControlAutoSize(this);
        }

        #region 基类方法

        /// <summary>
        /// Init adds event handlers and data bindings, so without this flag a second load would
        /// attach each handler twice and bind properties again.
        /// </summary>
        private bool isLoaded;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;

            // Bindings are created first so that data pushed by InitDataForUI reaches the
            // controls. Refresh then repaints with that data.
            Init();
            ViewModel?.InitDataForUI();
            Refresh();
        }

        private void Init()
        {
            RefreshTimer.Start();

            // 合同属性编号显示设置
            pictureBoxLock.Image = ViewModel.UnlockContractProperty ? Resources.lock03_open : Resources.lock03;
            // The right arrow means the account panel is hidden; PictureBoxAccPositions_Click
            // swaps it.
            pictureBoxAccPositions.Image = Resources.arrow_right;

            // 设置绑定
            SetBinding();

            // 绘制面板
            panelMain.Paint += PanelMain_Paint;

            // 交易账户
            comboBoxTradeAccList.CustomDisplayText += ComboBoxTradeAccList_CustomDisplayText;
            // Any change to the checked accounts runs CheckTradeAccountCmd. The display-text
            // handler above replaces the editor text with SelectedTradeInfo.
            comboBoxTradeAccList.EditValueChanged += ComboBoxTradeAccList_EditValueChanged;

            // The handlers below are attached only 500 ms after load, on the UI thread, so
            // the values pushed by SetBinding and InitDataForUI are in place before any user
            // handler exists. Until then, clicks on buy, sell, the price areas and the other
            // buttons do nothing.
            Task.Delay(500).ContinueWith(t => AttachEvent(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Binding paths are strings that are resolved only at run time against the view model, so
        /// renaming a view model property must be matched here.
        /// </summary>
        private void SetBinding()
        {
            bs.DataSource = ViewModel;

            // The account combo's items are not data-bound. They are filled from TradeAccList once
            // here and again whenever BindTradeAccounts is called.
            BindTradeAccounts(ViewModel.TradeAccList);

            // 合同编号
            contractPropertyInput1.AddBinding("Text", bs, "CurrentCPEntity.Code");

            // 下单规则
            comboBoxOrderRule.AddBinding("DataSource", bs, "StockOrderRules");
            comboBoxOrderRule.AddBinding("SelectedValue", bs, "SelectedPlaceOrderRuleType");

            // 规则数量
            numericUpDownD.AddBinding("Value", bs, "SelectedPlaceOrderRuleValue");
            numericUpDownD.AddBinding("DecimalPlaces", bs, "SelectedPlaceOrderRuleDigit");
            numericUpDownD.AddBinding("Increment", bs, "SelectedPlaceOrderNumIncrement");

            // 单位
            labelG.AddBinding("Text", bs, "Unit");
            // 偏移设置控件显示
            labelPY.AddBinding("Visible", bs, "PoPyVisible");

            // 价格展示
            numericUpDownPrice.AddBinding("DecimalPlaces", bs, "CurrentCPEntity.DecDigits");
            numericUpDownPrice.AddBinding("Increment", bs, "CurrentCPEntity.PriceTick");
            numericUpDownPrice.AddBinding("Value", bs, "PoEntityPrice");

            // 价格显示
            numericUpDownPrice.AddBinding("Visible", bs, "PoPriceVisible");
            // Enabled for both the price and offset boxes follows the same PriceOffsetEnable flag.
            numericUpDownPrice.AddBinding("Enabled", bs, "PriceOffsetEnable");

            // txtDisable, the price box and the offset box occupy the same spot. The one added
            // earlier to panelMain draws on top: txtDisable, then the price box, then the offset
            // box.
            txtDisable.AddBinding("Visible", bs, "PoPriceHidden");

            // 偏移显示
            numericUpDownPY.AddBinding("Value", bs, "NormOffset");
            numericUpDownPY.AddBinding("Enabled", bs, "PriceOffsetEnable");

            // "跳"字控件显示
            labelT.AddBinding("Visible", bs, "PoPyVisible");

            // 价格类型
            comboBoxPriceType.AddBinding("DataSource", bs, "StockPriceTypes");
            // The painted price areas change this same value through SelectPlaceOrderPriceCmd, so
            // the combo and the areas stay in step through the view model.
            comboBoxPriceType.AddBinding("SelectedValue", bs, "SelectedPlaceOrderPriceType");

            // 启用作算法交易【EnableTemplate】，根据此参数去控制：模版设置
            checkBoxOrderDlg.AddBinding("Checked", bs, "IsShowOrderDialog");
            checkBoxTemplate.AddBinding("Checked", bs, "EnableTemplate");
            // The template settings button is enabled only while the algorithmic-trading box bound
            // to EnableTemplate is checked.
            buttonMBSZ.AddBinding("Enabled", bs, "EnableTemplate");
        }

        /// <summary>
        /// Rebuilds the items inside BeginUpdate and EndUpdate. An account is checked only if both
        /// IsChecked and IsEnabled are true, and disabled accounts are listed but cannot be
        /// toggled. For example, IsChecked true with IsEnabled false gives an unchecked, disabled
        /// item. A null list or a cleaned view model leaves the existing items untouched.
        /// </summary>
        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
            if (ViewModel == null || ViewModel.IsCleaned || tradeAccList == null)
            {
                return;
            }

            comboBoxTradeAccList.Properties.Items.BeginUpdate();
            comboBoxTradeAccList.Properties.Items.Clear();
            foreach (var item in tradeAccList)
            {
                comboBoxTradeAccList.Properties.Items.Add(item, item.TradeId, item.IsChecked && item.IsEnabled?CheckState.Checked:CheckState.Unchecked, item.IsEnabled);
            }
            comboBoxTradeAccList.Properties.Items.EndUpdate();
        }

        /// <summary>
        /// 第一步设置好数据,再绑定所有控件
        /// </summary>
        private void AttachEvent()
        {
            contractPropertyInput1.ContractPropertyTypeChanged += ContractPropertyInput_ContractPropertyTypeChanged;

            // Hover and press state of the four painted areas is kept by these three handlers.
            // MouseUp also opens the context menu.
            panelMain.MouseMove += PanelMain_MouseMove;
            panelMain.MouseDown += PanelMain_MouseDown;
            panelMain.MouseUp += PanelMain_MouseUp;

            // 持仓
            buttonCang.Click += ButtonCang_Click;

            // 模板设置
            buttonMBSZ.Click += ButtonMBSZ_Click;

            // 股张转换
            labelG.Click += LabelG_Click;

            // 锁定
            pictureBoxLock.Click += PictureBoxLock_Click;

            // 账户设置
            pictureBoxAccPositions.Click += PictureBoxAccPositions_Click;

            // 下单
            btnBuy.Click += BtnBuy_Click;
            btnSell.Click += BtnSell_Click;
        }

        /// <summary>
        /// Reacts only to a single right click. The point is converted from the sender's
        /// coordinates, or from this control's when the sender is not a Control.
        /// </summary>
        private void Panel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.Clicks == 1)
            {
                Point pt = new Point(0, 0);
                var control = sender as Control;
                if (control != null)
                {
                    pt = control.PointToScreen(e.Location);
                }
                else
                {
                    pt = PointToScreen(e.Location);
                }
                ShowContextMenu(pt);
            }
        }

        /// <summary>
        /// The menu is cleared and refilled on every open so that items do not accumulate. The
        /// single item starts a new group and hosts UCGangedGroup in pccGangedGroup.
        /// </summary>
        private void ShowContextMenu(Point pt)
        {
            if (ViewModel == null)
            {
                return;
            }

            popupMenu1.ItemLinks.Clear();
            popupMenu1.ItemLinks.Add(ClientHelper.GetGroupIDMenuItem(pccGangedGroup, UCGangedGroup), true);
            popupMenu1.ShowPopup(pt);
        }

        private void ComboBoxTradeAccList_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (ViewModel != null)
            {
                e.DisplayText = ViewModel.SelectedTradeInfo;
            }
        }

        private void ComboBoxTradeAccList_EditValueChanged(object sender, EventArgs e)
        {
            ViewModel?.CheckTradeAccountCmd.Execute(null);
        }

        /// <summary>
        /// Every 500 ms the account info is reloaded. A repaint happens only when the view model
        /// has set IsRefresh. The flag is cleared before the repaint, so a flag set during the
        /// repaint triggers another repaint on the next tick.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            ViewModel.ReloadPlaceOrderAccountInfo();

            if (!ViewModel.IsRefresh)
            {
                return;
            }

            ViewModel.IsRefresh = false;

            RefreshData();
        }

        /// <summary>
        /// Refresh paints panelMain synchronously. Any exception it throws is discarded, so the
        /// timer keeps running.
        /// </summary>
        private void RefreshData()
        {
            if (ViewModel == null)
            {
                return;
            }

            try
            {
                panelMain.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Area fills are drawn first so that text lands on top, and a pressed area takes
        /// precedence over a hovered one. The four captions are always drawn, while quote figures
        /// need CurrentTickEntity. Brush colour carries over between draws, so the symbol name uses
        /// the green left by the captions above it.
        /// </summary>
        private void PanelMain_Paint(object sender, PaintEventArgs e)
        {
            foreach (var btn in priceTypeBtns)
            {
                if (btn.IsMouseDown)
                {
                    brush.Color = Color.Gray;
                    e.Graphics.FillRectangle(brush, btn.DisplayRectangle);
                }
                else if (btn.IsHover)
                {
                    brush.Color = Color.DarkGray;
                    e.Graphics.FillRectangle(brush, btn.DisplayRectangle);
                }
            }


            brush.Color = Color.Red;
            e.Graphics.DrawString("委买", font15, brush, (int)(  15 * scaleX), (int)(128 * scaleY));
            e.Graphics.DrawString("涨停价", font15, brush, (int)(  15 * scaleX), (int)(100 * scaleY));

            brush.Color = Color.Green;
            e.Graphics.DrawString("委卖", font15, brush, (int)( 207 * scaleX), (int)(128 * scaleY));
            e.Graphics.DrawString("跌停价", font15, brush, (int)( 207 * scaleX), (int)(100 * scaleY));

            if (ViewModel?.CurrentTickEntity != null)
            {
                e.Graphics.DrawString(ViewModel.CurrentTickEntity.StrSymbolName, font14B, brush, codeNameRect, sfCenter);

                // 涨跌幅
                brush.Color = ViewModel.CurrentTickEntity.FluctuationCSpread.DataToColor();
                // The P format multiplies by 100, so a spread of 0.0123 is shown as 1.23 percent
                // with the culture's percent sign.
                e.Graphics.DrawString($"{ViewModel.CurrentTickEntity.FluctuationCSpread:P}", font14B, brush, (int)(300 * scaleX), (int)(10 * scaleY));

                // 买卖五档
                brush.Color = Color.Black;
                string upperLimit = CommonHelper.FormatNumberString(ViewModel.CurrentTickEntity.UpperLimit, ViewModel.CurrentTickEntity.CodeID);
                string lowerLimit = CommonHelper.FormatNumberString(ViewModel.CurrentTickEntity.LowerLimit, ViewModel.CurrentTickEntity.CodeID);
                string bid0 = CommonHelper.FormatNumberString(ViewModel.CurrentTickEntity.Bid0, ViewModel.CurrentTickEntity.CodeID);
                // Volumes are rounded to whole numbers; for example, 1500.4 prints as 1500.
                string bidVol0 = $"{ViewModel.CurrentTickEntity.BidVol0:F0}";
                string ask0 = CommonHelper.FormatNumberString(ViewModel.CurrentTickEntity.Ask0, ViewModel.CurrentTickEntity.CodeID);
                string askVol0 = $"{ViewModel.CurrentTickEntity.AskVol0:F0}";

                brush.Color = Color.Red;
                e.Graphics.DrawString(upperLimit.ToString(), font14B, brush, priceRects[0], sfRight);
                brush.Color = Color.Green;
                e.Graphics.DrawString(lowerLimit.ToString(), font14B, brush, priceRects[1], sfRight);

                // Ask and bid prices are coloured by CommonHelper.TickToColor relative to the tick
                // entity, not fixed red or green like the limits.
                brush.Color = CommonHelper.TickToColor(ViewModel.CurrentTickEntity.Ask0, ViewModel.CurrentTickEntity);
                e.Graphics.DrawString(ask0.ToString(), font14B, brush, priceRects[2], sfRight);
                e.Graphics.DrawString(askVol0, font14B, brush, priceRects[3]);

                brush.Color = CommonHelper.TickToColor(ViewModel.CurrentTickEntity.Bid0, ViewModel.CurrentTickEntity);
                e.Graphics.DrawString(bid0.ToString(), font14B, brush, priceRects[4], sfRight);
                e.Graphics.DrawString(bidVol0, font14B, brush, priceRects[5]);

                brush.Color = Color.Black;
                // The slash goes at the right edge of each price slot, between price and volume.
                // At scale 1 the ask slot ends at x 140 and its volume slot starts at 150.
                e.Graphics.DrawString(strSplit, font14B, brush, (float)priceRects[2].X + priceRects[2].Width, priceRects[2].Y);
                e.Graphics.DrawString(strSplit, font14B, brush, (float)priceRects[4].X + priceRects[4].Width, priceRects[4].Y);
            }
        }

        private void PictureBoxLock_Click(object sender, EventArgs e)
        {
            // Uses the same expression as Init, so the icon always matches UnlockContractProperty.
            ViewModel.UnlockContractProperty = !ViewModel.UnlockContractProperty;
            pictureBoxLock.Image = ViewModel.UnlockContractProperty ? Resources.lock03_open : Resources.lock03;
        }

        /// <summary>
        /// The account-setting control is created on first click around the shared binding source.
        /// Each click then toggles the panel, swaps the arrow and resizes the host form.
        /// </summary>
        private void PictureBoxAccPositions_Click(object sender, EventArgs e)
        {
            if (stockAccountSetting == null)
            {
                stockAccountSetting = new StockAccountSetting(bs,false,true);
                panelAccSetting.Controls.Add(stockAccountSetting);
            }
            panelAccSetting.Visible = !panelAccSetting.Visible;
            pictureBoxAccPositions.Image = panelAccSetting.Visible ? Resources.arrow_left : Resources.arrow_right;
            ResetFormSize();
        }

        private void BtnBuy_Click(object sender, EventArgs e)
        {
            // Sends the direction to StockOrderCmd. Nothing happens while ViewModel is null.
            ViewModel?.StockOrderCmd.Execute(Direct.Buy);
        }

        private void BtnSell_Click(object sender, EventArgs e)
        {
            ViewModel?.StockOrderCmd.Execute(Direct.Sell);
        }

        /// <summary>
        /// Applies only to a hosting form that is not an MDI child. Width adds the account panel
        /// when it is visible, and height is the module height less 100. With a module of 400 by
        /// 395 and a 600-wide open panel, the size is 1000 by 295 before DPI scaling. The same size
        /// is passed as both arguments.
        /// </summary>
        public void ResetFormSize()
        {
            var form = this.Form;
            if (form == null || form.IsMdiChild)
            {
                return;
            }
            var width = panelAccSetting.Visible ? ModuleItemInfo.Width + panelAccSetting.Width : ModuleItemInfo.Width;
            var height = ModuleItemInfo.Height - 100;
            var sizeDPI = Win32Helper.DpiSize(width, height);
            if (form != null)
            {
                form.ResetFormSize(sizeDPI, sizeDPI);
            }
        }

        private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            // The new code id is mapped to its contract property entity, and whatever the lookup
            // returns becomes CurrentCPEntity.
            ViewModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(e.NewCodeID.id);
        }

        /// <summary>
        /// Hover is recomputed for all four areas on every move, and the panel is invalidated each
        /// time.
        /// </summary>
        private void PanelMain_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (var btn in priceTypeBtns)
            {
                btn.IsHover = btn.DisplayRectangle.Contains(e.Location);
            }
            panelMain.Invalidate();
        }

        private void PanelMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Presses of other buttons than the left, and presses outside the four areas, leave the pressed flags as they were.
            if (e.Button != MouseButtons.Left || !IsInDrawButtons(e.Location))
            {
                return;
            }
            // Only the area under the cursor is marked pressed; all others are cleared.
            foreach (var btn in priceTypeBtns)
            {
                btn.IsMouseDown = btn.DisplayRectangle.Contains(e.Location);
            }
            panelMain.Invalidate();
        }

        private void PanelMain_MouseUp(object sender, MouseEventArgs e)
        {
            // Runs the right-click context-menu check first, whatever the location.
            Panel_MouseUp(sender, e);
            if (!IsInDrawButtons(e.Location))
            {
                return;
            }
            // Selection needs the release inside the same area that was pressed. A release
            // elsewhere selects nothing, and the pressed flag stays set until the next left press
            // inside an area.
            foreach (var btn in priceTypeBtns)
            {
                if (btn.IsMouseDown && btn.DisplayRectangle.Contains(e.Location))
                {
                    btn.IsMouseDown = false;
                    SelectPriceType(btn.Tag);
                    break;
                }
            }
            panelMain.Invalidate();
        }

        private void SelectPriceType(object type)
        {
            if (ViewModel == null)
            {
                return;
            }
            // The Tag is formatted with ToString, so for an enum value the command receives the
            // member name as a string.
            ViewModel.SelectPlaceOrderPriceCmd.Execute($"{type}");
        }

        private bool IsInDrawButtons(Point point)
        {
            return priceTypeBtns.Any(btn => btn.DisplayRectangle.Contains(point));
        }

        private void ButtonCang_Click(object sender, EventArgs e)
        {
            var entities = new List<PositionSizeEntity>();
            // Opens the position query dialog in futures account mode. Selected positions come
            // back through the ref list.
            var dr = ServiceLocator.Current.GetInstance<IModuleService>().ShowDialogQueryPosition(this, EShowTradeAccountMode.Future, ref entities);
            if (dr == DialogResult.OK)
            {
                if (entities == null || entities.Count == 0)
                {
                    return;
                }
                // Only the first returned position is used. An empty list, or a code with no
                // contract entity, leaves the current contract unchanged.
                var cpEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(entities.FirstOrDefault().CodeID.id);
                if (cpEntity == null)
                {
                    return;
                }
                ViewModel.CurrentCPEntity = cpEntity;
            }
        }

        private void LabelG_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            // Runs ConvertSharesCmd, which the label's text binding to Unit then reflects.
            ViewModel.ConvertSharesCmd.Execute(null);
        }

        private void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            ViewModel.TemplateSettingCommand.Execute(null);
        }

        public override void Cleanup()
        {
            // The binding source is disposed and the timer stopped, so ticks no longer reach the
            // view model. Fonts, brush and string formats are released before the base cleanup.
            bs?.Dispose();
            RefreshTimer.Stop();
            font14B?.Dispose();
            font15?.Dispose();
            brush?.Dispose();
            sfCenter?.Dispose();
            sfRight?.Dispose();
            base.Cleanup();
        }

        #endregion

        #region 接口实现

        /// <summary>
        /// Called from the view model side. Unlike the click handler, it neither creates
        /// StockAccountSetting nor swaps the arrow icon.
        /// </summary>
        public void ShowAccPositionList(bool isShow)
        {
            panelAccSetting.Visible = isShow;
            ResetFormSize();
        }

        public void ShowAccountUserDefMultiple()
        {
        }

        /// <summary>
        /// Shows the confirmation window modally and returns true only for OK, never null.
        /// confirmOrderUc is filled by the same call for UpdateTotalSummary.
        /// </summary>
        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            confirmPlaceOrderWin = moduleService.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out confirmOrderUc);
            confirmPlaceOrderWin.Closed += (o, e) => { confirmPlaceOrderWin = null; };

            return confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
        }

        public void HideConfirmPlaceOrder()
        {
            if (confirmPlaceOrderWin != null)
            {
                // Setting DialogResult on the modal window closes it, so the pending
                // ShowConfirmPlaceOrder returns true.
                confirmPlaceOrderWin.DialogResult = DialogResult.OK;
            }
        }

        public void UpdateTotalSummary()
        {
            if (confirmOrderUc != null)
            {
                confirmOrderUc.UpdateDgTotalSummary();
            }
        }

        /// <summary>
        /// Posted to the UI thread. The view model is checked again inside because it may be
        /// cleaned up before the call runs. Refreshing the combo recomputes its custom display
        /// text.
        /// </summary>
        public void SetMaxBuyNumber()
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke(new Action(() =>
            {
                if (ViewModel == null || ViewModel.IsCleaned)
                {
                    return;
                }

                ViewModel.SetMaxBuyNumber();
                comboBoxTradeAccList.Refresh();
            }));
        }

        /// <summary>
        /// With no items in the combo, the given list is returned unchanged. Otherwise a new list
        /// holds only items that are both checked and enabled, and each is marked IsChecked true;
        /// unselected entities keep their flag. For example, A checked, B checked but disabled and
        /// C unchecked give just A.
        /// </summary>
        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            if (comboBoxTradeAccList.Properties.Items.Count == 0)
            {
                return tradeAccList;
            }

            List<TradeAccountEntity> tradeAccListNew = new List<TradeAccountEntity>();
            foreach (var item in comboBoxTradeAccList.Properties.Items)
            {
                var listBoxItem = item as CheckedListBoxItem;
                if (listBoxItem != null && listBoxItem.CheckState == CheckState.Checked && listBoxItem.Enabled)
                {
                    var tradeAccountEntity = listBoxItem.Value as TradeAccountEntity;
                    tradeAccountEntity.IsChecked = true;
                    tradeAccListNew.Add(tradeAccountEntity);
                }
            }
            return tradeAccListNew;
        }

        /// <summary>
        /// Same pattern as SetMaxBuyNumber: skip without a live handle, post to the UI thread, and
        /// recheck the view model before forwarding.
        /// </summary>
        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke(new Action(() =>
            {
                if (ViewModel == null || ViewModel.IsCleaned)
                {
                    return;
                }

                ViewModel.UpdateCapitalData(changedCEList);
            }));
        }

        /// <summary>
        /// Unlike the other update methods, this one runs directly when already on the UI thread.
        /// From another thread it re-posts itself, so the handle checks run again on re-entry.
        /// </summary>
        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    if (ViewModel == null || ViewModel.IsCleaned)
                    {
                        return;
                    }

                    this.UpdateTickEntity(tickEntitys);
                }));
                return;
            }

            ViewModel.UpdateTickEntity(tickEntitys);
        }

        /// <summary>
        /// Forwards one account's change, or its removal when isRomove is true, on the UI thread.
        /// </summary>
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke(new Action(() =>
            {
                if (ViewModel == null || ViewModel.IsCleaned)
                {
                    return;
                }

                ViewModel.UpdateTradeAccountData(tradeAccountEntity, isRomove);
            }));
        }

        /// <summary>
        /// Forwards changed or removed positions on the UI thread, with the same guards as the
        /// other updates.
        /// </summary>
        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke(new Action(() =>
            {
                if (ViewModel == null || ViewModel.IsCleaned)
                {
                    return;
                }

                ViewModel.RefreshPositionData(changedPSEList, isRemove);
            }));
        }

        /// <summary>
        /// Hands the new account set to the view model on the UI thread.
        /// </summary>
        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke(new Action(() =>
            {
                if (ViewModel == null || ViewModel.IsCleaned)
                {
                    return;
                }

                ViewModel.SetTradeAccounts(tradeAccounts);
            }));
        }

        public void SetInputFocus()
        {
            contractPropertyInput1.SetInputFocus(true);
        }

        /// <summary>
        /// External handlers share the input's event with this control's own handler, which
        /// AttachEvent adds.
        /// </summary>
        public void AttachContractPropertyTypeChanged(EventHandler<ContractPropertyTypeChangedArgs> eventHandler)
        {
            contractPropertyInput1.ContractPropertyTypeChanged += eventHandler;
        }

        public void DetachContractPropertyTypeChanged(EventHandler<ContractPropertyTypeChangedArgs> eventHandler)
        {
            contractPropertyInput1.ContractPropertyTypeChanged -= eventHandler;
        }

        public void UpdateDisplayText()
        {
            //该方法必须实现，但轮询机制中没有使用
        }

        public void SetBuySellBtnStyle()
        {
            //该方法必须实现，但轮询机制中没有使用
        }

        public void PerfromTick()
        {
            //该方法必须实现，但轮询机制中没有使用
        }

        #endregion
    }
}
