/*
 * Presents a quick-order panel for one contract: a hand-painted quote area with limit prices, best
 * bid and ask with volumes and positions, plus bound inputs for quantity, leverage, price and
 * offset and four open and close buttons. A QuickOrderViewModel made in the constructor holds the
 * state; one BindingSource links it to the controls, and a 500 ms timer repaints when the view
 * model sets IsRefresh. OnLoad runs Init once, which binds and, half a second later, attaches the
 * input handlers; these read each control's boolean Tag to pick the long or short side. External
 * data callbacks are queued to the UI thread with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.XtraBars;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// Passes itself to the QuickOrderViewModel constructor; the public methods are what outside
    /// callers use, and the two public data-refresh methods queue their work to the UI thread and
    /// drop it while there is no window handle.
    /// </summary>
    public class QuickOrder : BaseUserControl, Interface.ICoverPosition, IBasePlaceOrderCommonView, IUserControl
    {

        #region 字段 copy from QuickOrder
        /// <summary>
        /// Latch read and set only in HandleException and never cleared, so once set it stays set
        /// for the life of the control.
        /// </summary>
        bool isHandleException = false;
        /// <summary>
        /// Backing field of RefreshTimer; code goes through the property so the Tick handler is
        /// hooked once, on first use.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Backing field of the UCGangedGroup property; stays null until the context menu first
        /// opens.
        /// </summary>
        private UCGangedGroup ucGangedGroup;
        /// <summary>
        /// The confirmation form from the last ShowConfirmPlaceOrder call, kept so
        /// HideConfirmPlaceOrder can close it while ShowDialog is still blocking.
        /// </summary>
        private Form confirmPlaceOrderWin;
        /// <summary>
        /// Filled through the out parameter of IModuleService.ShowConfirmPlaceOrder together with
        /// the form above.
        /// </summary>
        private IConfirmPlaceOrder confirmOrderUc;
        /// <summary>
        /// Created lazily by PictureBoxAccPositions_Click and hosted in panelAcc; null until the
        /// account panel is first opened.
        /// </summary>
        private TradeAccountSetting tradeAccountSetting;

        /// <summary>
        /// Init starts it and Cleanup stops it, both through this property, so the Tick handler is
        /// attached once whichever of them runs first.
        /// </summary>
        protected Timer RefreshTimer
        {
            get
            {
                if (timer == null)
                {
                    // Created on first access. Ticks only repaint when the view model has flagged
                    // a change, so at 500 ms the screen updates at most twice a second.
                    timer = new Timer { Interval = 500 };
                    timer.Tick += Timer_Tick;
                }
                return timer;
            }
        }

        private UCGangedGroup UCGangedGroup
        {
            // Created on first access, which is when the context menu first opens.
            get { return ucGangedGroup ?? (ucGangedGroup = new UCGangedGroup(ViewModel)); }
        }

        /// <summary>
        /// Assigned only in the constructor, through the ViewModel setter; several handlers still
        /// return early when it is null.
        /// </summary>
        private QuickOrderViewModel viewModel;
        public QuickOrderViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            set
            {
                viewModel = value;
                // The base class holds the same instance, so both work on one view model.
                base.ViewModel = value;
            }
        }
        #endregion     
        #region 扩展的字段和属性

        /// <summary>
        /// Read once, when the type is first used. The rectangles below are scaled when each
        /// control is created and do not follow later DPI changes.
        /// </summary>
        static float scaleX = Win32Helper.ScaleX;
        static float scaleY = Win32Helper.ScaleY;
        /// <summary>
        /// Drawing resources for PanelMain_Paint, made once per control and shared by every paint
        /// instead of being created per frame; Cleanup disposes each of them.
        /// </summary>
        Font font12 = new Font(NormalCommon.AppFontFamily, 9, FontStyle.Regular, GraphicsUnit.Point);
        Font font14 = new Font(NormalCommon.AppFontFamily, 10.5f, FontStyle.Regular, GraphicsUnit.Point);
        Font font14B = new Font(NormalCommon.AppFontFamily, 10.5f, FontStyle.Bold, GraphicsUnit.Point);
        Font font15 = new Font(NormalCommon.AppFontFamily, 11, FontStyle.Regular, GraphicsUnit.Point);
        /// <summary>
        /// The single brush used for all fills and text in PanelMain_Paint; its Color is reassigned
        /// before each group of draws.
        /// </summary>
        SolidBrush brush = new SolidBrush(Color.Black);
        /// <summary>
        /// sfCenter centers the contract name inside codeNameRect; sfRight right-aligns prices
        /// inside their priceRects entries.
        /// </summary>
        StringFormat sfCenter = new StringFormat { Alignment = StringAlignment.Center };
        StringFormat sfRight = new StringFormat { Alignment = StringAlignment.Far };
        /// <summary>
        /// Box in which the contract's symbol name is centered. At a scale of 1.0 it spans x 150 to
        /// 310 and y 8 to 38; at 1.5 it becomes x 225 to 465 and y 12 to 57.
        /// </summary>
        Rectangle codeNameRect = new Rectangle((int)(150 * scaleX), (int)(8 * scaleY), (int)(160 * scaleX), (int)(30 * scaleY));
        /// <summary>
        /// These are hit areas painted directly on panelMain, not child controls. Each Tag is the
        /// price type that a click selects.
        /// </summary>
        DrawButton[] priceTypeBtns = {
            new DrawButton { DisplayRectangle = new Rectangle((int)(10 * scaleX), (int)(62 * scaleY), (int)(190 * scaleX), (int)(25 * scaleY)),Tag=PlaceOrderPriceType.UpperLimitPrice},
            new DrawButton{DisplayRectangle = new Rectangle((int)(202 * scaleX), (int)(62 * scaleY), (int)(190 * scaleX), (int)(25 * scaleY)),Tag=PlaceOrderPriceType.LowerLimitPrice},
            new DrawButton{DisplayRectangle = new Rectangle((int)(10 * scaleX), (int)(90 * scaleY), (int)(190 * scaleX), (int)(25 * scaleY)),Tag=PlaceOrderPriceType.BidOnePrice},
            new DrawButton{DisplayRectangle = new Rectangle((int)(202 * scaleX), (int)(90 * scaleY), (int)(190 * scaleX), (int)(25 * scaleY)),Tag=PlaceOrderPriceType.AskOnePrice}
        };
        /// <summary>
        /// Order used by PanelMain_Paint: 0 upper limit, 1 lower limit, 2 best bid, 3 bid volume, 4
        /// best ask, 5 ask volume. Prices are right-aligned and volumes left-aligned.
        /// </summary>
        Rectangle[] priceRects = {
            new Rectangle((int)(60 * scaleX), (int)(65 * scaleY), (int)(80 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)(260 * scaleX), (int)(65 * scaleY), (int)(80 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)(60 * scaleX), (int)(93 * scaleY), (int)(80 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)(150 * scaleX), (int)(93 * scaleY), (int)(60 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)(260 * scaleX), (int)(93 * scaleY), (int)(80 * scaleX), (int)(25 * scaleY)),
            new Rectangle((int)(350 * scaleX), (int)(93 * scaleY), (int)(60 * scaleX), (int)(25 * scaleY))
        };

        /// <summary>
        /// Drawn once between the bid price and its volume and once between the ask price and its
        /// volume.
        /// </summary>
        string strSplit = "/";
        /// <summary>
        /// Popup container handed to ClientHelper.GetGroupIDMenuItem together with UCGangedGroup
        /// each time the context menu is rebuilt; this one instance serves every opening.
        /// </summary>
        PopupControlContainer pccGangedGroup = new PopupControlContainer { AutoSize = true };
        /// <summary>
        /// The one BindingSource over the view model, used by every binding in SetBindings and also
        /// passed to TradeAccountSetting; Cleanup disposes it.
        /// </summary>
        BindingSource bs = new BindingSource();
        /// <summary>
        /// Set by the first OnLoad; later OnLoad calls return before reaching Init.
        /// </summary>
        bool isLoaded;
        #endregion
        #region 事件处理

        /// <summary>
        /// InitializeComponent runs first so every designer control already exists when the view
        /// model, which is handed this view, is created and when the IsTBSmart branch hides
        /// controls.
        /// </summary>
        public QuickOrder()
        {
            InitializeComponent();
            UseExStyleComposited = true;

            // Goes through the setter, so base.ViewModel refers to the same instance from here on.
            ViewModel = new QuickOrderViewModel(this);
            // 设置界面变量
            ViewModel.OnReceiveGangedMsg = OnReceiveGangedMsg;
            // ResetFormSize takes the base width and height of the window from this module item.
            ModuleItemInfo = ModuleItemConstant.TradeQuickOrder;

            //精灵隐藏或删除界面对象，因此加载不到界面对象，所以需要调用该方法
            if (AppHelper.IsTBSmart)
            {
                // None of these three controls has a Visible binding in SetBindings, so the hidden
                // state set here is never undone by data binding.
                checkBoxTradeRule.Visible = false;
                checkBoxTemplate.Visible = false;
                buttonMBSZ.Visible = false;
            }
            this.ControlAutoSize();
            // Mono lays out a number box's filling text box before its spin buttons, which then cover right-aligned
            // numbers and the caret: the text box goes in front, so it is laid out beside them.
            foreach (var box in new[] { numericUpDownD, numericUpDownK, numericUpDownPrice, numericUpDownPY })
                box.Controls.SetChildIndex(box.Controls.OfType<TextBox>().Single(), 0);
        }

        /// <summary>
        /// base.OnLoad runs first, so Load subscribers run before Init; the guard below still lets
        /// base.OnLoad run on every call.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Init runs only once, so bindings and event handlers are never added twice.
            if (isLoaded) return;
            isLoaded = true;

            // Refresh repaints this control and its children synchronously, so the painted quote
            // area shows current values without waiting for a timer tick that finds IsRefresh set.
            Init();
            this.Refresh();
        }

        //Cleanup时调用，解除对象间的关联。
        public override void Cleanup()
        {
            base.Cleanup();

            if (bs != null)
            {
                bs.Dispose();
            }

            // The timer is stopped before the fonts and brush are disposed below, so no later tick
            // repaints with them.
            RefreshTimer.Stop();
            font12.Dispose();
            font14.Dispose();
            font14B.Dispose();
            font15.Dispose();
            brush.Dispose();
            sfCenter.Dispose();
            sfRight.Dispose();
        }

        #region 自定义方法

        /// <summary>
        /// Order matters: the bindings give the account combo its DataSource before
        /// SelectTradeAccount selects an item in it, and the button colors read the same
        /// PositionSizePlaceOrder flags the bindings have just applied.
        /// </summary>
        void Init()
        {
            SetBindings();

            // During OnLoad the window handle exists, so the early return inside
            // SelectTradeAccount does not apply here.
            SelectTradeAccount(ViewModel.SelectedTradeAcc);
            SetOrderButtonDisabledState();

            // Same image mapping as PictureBoxLock_Click, so the icon starts in step with
            // UnlockContractProperty.
            pictureBoxLock.Image = ViewModel.UnlockContractProperty ? Resources.lock03_open : Resources.lock03;
            pictureBoxAccPositions.Image = Resources.arrow_right;

            // 面板绘制
            panelMain.Paint += PanelMain_Paint;
            // The designer sets the combo to OwnerDrawFixed, so its items are drawn only by this
            // handler.
            comboBoxTradeAccList.DrawItem += ComboBoxTradeAccList_DrawItem;

            // The timer starts before the input handlers are attached, so repaints can already
            // happen during the half-second delay below.
            RefreshTimer.Start();
            // Handlers are attached 500 ms after SetBindings has pushed the first view-model
            // values into the controls, so those initial TextChanged and EnabledChanged events
            // never reach the handlers. Clicks and edits in that window have no effect.
            Task.Delay(500).ContinueWith(t => AttachEvent(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        void SetBindings()
        {
            // Set before any AddBinding so every dotted member path below, such as
            // CurrentCPEntity.Code, is resolved against the view model.
            bs.DataSource = ViewModel;

            this.contractPropertyInput1.AddBinding("Text", bs, "CurrentCPEntity.Code");

            // The designer sets DisplayMember to TradeId, and the owner-draw handler also draws
            // each item's TradeId.
            comboBoxTradeAccList.AddBinding("DataSource", bs, "TradeAccList");

            // This binding moves Value into LongQuantity, and NumericUpDown_TextChanged also
            // writes LongQuantity directly on every text change.
            numericUpDownD.AddBinding("Value", bs, "PositionSizePlaceOrder.LongQuantity");
            numericUpDownD.AddBinding("Visible", bs, "PositionSizePlaceOrder.IsNumToLeverLong");
            // The text boxes show leverage with three decimals and the buttons with two. Each side
            // shows either the editable control or a button with the same value, switched by the
            // IsNumToLever and IsLeverToNum flags.
            textBoxDGG.AddBinding("Text", bs, "PositionSizePlaceOrder.LongLeverTo", "######0.000");
            textBoxDGG.AddBinding("Visible", bs, "PositionSizePlaceOrder.IsLeverToNumLong");
            // Each button shares its spot with one editor: numericUpDownD and buttonD1 both sit at
            // (62, 207), textBoxDGG and buttonD2 both at (151, 207). With IsNumToLeverLong set,
            // the quantity box and the leverage button show; with IsLeverToNumLong set, the
            // leverage box and the quantity button show.
            buttonD1.AddBinding("Text", bs, "PositionSizePlaceOrder.LongQuantity");
            buttonD1.AddBinding("Visible", bs, "PositionSizePlaceOrder.IsLeverToNumLong");
            buttonD2.AddBinding("Text", bs, "PositionSizePlaceOrder.LongLeverTo", "######0.00");
            buttonD2.AddBinding("Visible", bs, "PositionSizePlaceOrder.IsNumToLeverLong");

            // The short side mirrors the long side with the K controls and the Short properties,
            // placed at (255, 207) and (342, 207).
            numericUpDownK.AddBinding("Value", bs, "PositionSizePlaceOrder.ShortQuantity");
            numericUpDownK.AddBinding("Visible", bs, "PositionSizePlaceOrder.IsNumToLeverShort");
            textBoxKGG.AddBinding("Text", bs, "PositionSizePlaceOrder.ShortLeverTo", "######0.000");
            textBoxKGG.AddBinding("Visible", bs, "PositionSizePlaceOrder.IsLeverToNumShort");
            buttonK1.AddBinding("Text", bs, "PositionSizePlaceOrder.ShortQuantity");
            buttonK1.AddBinding("Visible", bs, "PositionSizePlaceOrder.IsLeverToNumShort");
            buttonK2.AddBinding("Text", bs, "PositionSizePlaceOrder.ShortLeverTo", "######0.00");
            buttonK2.AddBinding("Visible", bs, "PositionSizePlaceOrder.IsNumToLeverShort");

            // DataSource is bound before SelectedValue so the selected value can be matched
            // against the loaded items through the ValueMember set in the designer.
            comboBoxPriceType.AddBinding("DataSource", bs, "PoPriceTypes");
            comboBoxPriceType.AddBinding("SelectedValue", bs, "PositionSizePlaceOrder.SelectedPlaceOrderPriceType");

            // DecimalPlaces and Increment are bound before Value so the price follows the
            // contract's format; for example with DecDigits 2 and PriceTick 0.05, one step up from
            // 3.15 gives 3.20.
            numericUpDownPrice.AddBinding("DecimalPlaces", bs, "CurrentCPEntity.DecDigits");
            numericUpDownPrice.AddBinding("Increment", bs, "CurrentCPEntity.PriceTick");
            numericUpDownPrice.AddBinding("Value", bs, "PositionSizePlaceOrder.PoEntityPrice");
            // numericUpDownPrice and numericUpDownPriceDisable sit at the same spot, and
            // PoPriceVisible and PoPriceHidden pick which one shows. The second has no Value
            // binding and is disabled in the designer.
            numericUpDownPrice.AddBinding("Visible", bs, "PositionSizePlaceOrder.PoPriceVisible");
            numericUpDownPriceDisable.AddBinding("Visible", bs, "PositionSizePlaceOrder.PoPriceHidden");
            numericUpDownPY.AddBinding("Value", bs, "PositionSizePlaceOrder.PoEntityOffset");
            numericUpDownPY.AddBinding("Enabled", bs, "PositionSizePlaceOrder.PriceOffsetDisable");

            // Each Enabled change here raises EnabledChanged, which, once AttachEvent has run,
            // recolors the buttons through ButtonBuySell_EnabledChanged.
            buttonPD.AddBinding("Enabled", bs, "PositionSizePlaceOrder.NoneZeroLongPostion");
            buttonPK.AddBinding("Enabled", bs, "PositionSizePlaceOrder.NoneZeroShortPostion");
            buttonKD.AddBinding("Enabled", bs, "PositionSizePlaceOrder.EnableSell");
            buttonKK.AddBinding("Enabled", bs, "PositionSizePlaceOrder.EnableBuy");

            checkBoxOrderDlg.AddBinding("Checked", bs, "IsShowOrderDialog");
            checkBoxTradeRule.AddBinding("Checked", bs, "EnableTradeRule");
            checkBoxTemplate.AddBinding("Checked", bs, "EnableTemplate");
            buttonMBSZ.AddBinding("Enabled", bs, "EnableTemplate");

            rdkFOK.AddBinding("Checked", bs, "IsFok");
            rdFAK.AddBinding("Checked", bs, "IsFak");

            // Mono's CurrencyManager passes an item's change on to its bindings only while the item is edited: the
            // controls bound to the order's members read them again on each change, as on Windows.
            ViewModel.PositionSizePlaceOrder.PropertyChanged += (s, e) => this.TryBeginInvoke(() => bs.GetRelatedCurrencyManager("PositionSizePlaceOrder").Refresh());
            // Mono's BindingSource made for a member ("CurrentCPEntity") reads it only once: it is given the new contract.
            ViewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "CurrentCPEntity" && bs.GetRelatedCurrencyManager("CurrentCPEntity").List is BindingSource related) this.TryBeginInvoke(() => related.DataSource = ViewModel.CurrentCPEntity); };
            // Mono's BindingSource over the view model (a single object) does not pass its changes on: 模板设置 follows
            // 启用算法交易 (EnableTemplate).
            ViewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "EnableTemplate") this.TryBeginInvoke(() => buttonMBSZ.Enabled = ViewModel.EnableTemplate); };
        }

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so this handler never runs at the same
        /// time as the input handlers or the queued BeginInvoke callbacks.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // IsRefresh is the only trigger; a tick that finds it false does no work.
            if (!ViewModel.IsRefresh) return;

            // The flag is cleared before refreshing, so a change flagged while RefreshData runs is
            // picked up on the next tick and not lost.
            ViewModel.IsRefresh = false;
            RefreshData();
        }

        void RefreshData()
        {
            if (ViewModel == null) return;

            try
            {
                // The view model is updated before the repaint so PanelMain_Paint draws the new
                // tick and position values.
                ViewModel.UpdatePlaceOrderWhenMarketDataChanged();

                panelMain.Refresh();
                // Runs after the repaint and reapplies all four button colors even when no Enabled
                // value changed.
                RefreshButtons();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Runs from the delayed continuation in Init; since Init itself runs once, no handler here
        /// is attached twice.
        /// </summary>
        void AttachEvent()
        {
            panelMain.MouseMove += PanelMain_MouseMove;
            panelMain.MouseDown += PanelMain_MouseDown;
            panelMain.MouseUp += PanelMain_MouseUp;

            // These panels get Panel_MouseUp directly so a right click on their empty areas opens
            // the context menu; panelMain reaches it through PanelMain_MouseUp.
            panelAcc.MouseUp += Panel_MouseUp;
            panel1.MouseUp += Panel_MouseUp;
            panelChks.MouseUp += Panel_MouseUp;

            buttonD1.Click += ButtonGG_Click;
            buttonD2.Click += ButtonGG_Click;
            buttonK1.Click += ButtonGG_Click;
            buttonK2.Click += ButtonGG_Click;
            buttonJYSZ.Click += ButtonJYSZ_Click;
            buttonMBSZ.Click += ButtonMBSZ_Click;
            buttonPD.Click += ButtonCoverPosition_Click;
            buttonPK.Click += ButtonCoverPosition_Click;
            buttonKD.Click += ButtonPlaceOrder_Click;
            buttonKK.Click += ButtonPlaceOrder_Click;
            // The Enabled bindings from SetBindings raise these events, keeping each button's text
            // color in step with its bound state.
            buttonPD.EnabledChanged += ButtonBuySell_EnabledChanged;
            buttonPK.EnabledChanged += ButtonBuySell_EnabledChanged;
            buttonKD.EnabledChanged += ButtonBuySell_EnabledChanged;
            buttonKK.EnabledChanged += ButtonBuySell_EnabledChanged;
            // SelectionChangeCommitted is raised only by a user selection, not by the SelectedItem
            // assignment in SelectTradeAccount, so a programmatic selection does not execute
            // SelecteTradeAccCmd.
            comboBoxTradeAccList.SelectionChangeCommitted += ComboBoxTradeAccList_SelectionChangeCommitted;
            // These handlers are added after ButtonGG_Click on the same four buttons, and Click
            // handlers run in the order they were added, so the mode switch runs after
            // ButtonGG_Click has queued its focus change.
            buttonD1.Click += ButtonSetIsLeverToNum_Click;
            buttonD2.Click += ButtonSetIsLeverToNum_Click;
            buttonK1.Click += ButtonSetIsLeverToNum_Click;
            buttonK2.Click += ButtonSetIsLeverToNum_Click;

            // Both KeyDown and Validated lead to CalcPlaceOrderLeverOrQty, so pressing Enter and
            // then leaving the box runs the calculation twice.
            textBoxDGG.KeyDown += TextBoxGG_KeyDown;
            textBoxKGG.KeyDown += TextBoxGG_KeyDown;
            textBoxDGG.Validated += TextBoxGG_Validated;
            textBoxKGG.Validated += TextBoxGG_Validated;

            // TextChanged is raised on each keystroke, on spin-button steps and when the Value
            // binding updates the box.
            numericUpDownD.TextChanged += NumericUpDown_TextChanged;
            numericUpDownK.TextChanged += NumericUpDown_TextChanged;

            pictureBoxLock.Click += PictureBoxLock_Click;
            pictureBoxAccPositions.Click += PictureBoxAccPositions_Click;
        }

        /// <summary>
        /// Opens or closes the account side panel beside panelMain and then resizes the parent form
        /// to fit.
        /// </summary>
        private void PictureBoxAccPositions_Click(object sender, EventArgs e)
        {
            if (tradeAccountSetting == null)
            {
                // Created once, on first open, with the same bs as this view, so both show one
                // view-model state. Later clicks only toggle visibility.
                tradeAccountSetting = new TradeAccountSetting(bs, false, true);

                panelAcc.Controls.Add(tradeAccountSetting);
            }
            panelAcc.Visible = !panelAcc.Visible;
            pictureBoxAccPositions.Image = panelAcc.Visible ? Resources.arrow_left : Resources.arrow_right;
            // ResetFormSize reads panelAcc.Visible, so it has to run after the toggle above to add
            // or remove the panel's width.
            ResetFormSize();
        }

        private void PictureBoxLock_Click(object sender, EventArgs e)
        {
            // The view model holds the lock state; the image set below only mirrors it.
            ViewModel.UnlockContractProperty = !ViewModel.UnlockContractProperty;
            pictureBoxLock.Image = ViewModel.UnlockContractProperty ? Resources.lock03_open : Resources.lock03;
        }

        private void ComboBoxTradeAccList_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                var combo = sender as ComboBox;
                // Index is -1 when the edit portion is drawn with nothing selected.
                if (combo == null || e.Index < 0 || e.Index >= combo.Items.Count)
                {
                    return;
                }
                // An item that is not a TradeAccountEntity is left undrawn.
                var item = combo.Items[e.Index] as TradeAccountEntity;
                if (item == null) return;

                // The highlight is drawn only for an enabled account and never for the edit
                // portion of the closed box. A disabled account gets a plain white background even
                // under the mouse.
                if (((e.State & DrawItemState.Focus) == DrawItemState.Focus
                    || (e.State & DrawItemState.Selected) == DrawItemState.Selected
                    || (e.State & DrawItemState.HotLight) == DrawItemState.HotLight)
                    && (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit
                    && item.IsEnabled)
                {
                    e.DrawBackground();
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                }
                // Disabled accounts are drawn grey and never get a focus rectangle.
                e.Graphics.DrawString(item.TradeId, combo.Font, item.IsEnabled ? Brushes.Black : Brushes.Gray, e.Bounds.Location);
                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus && item.IsEnabled)
                {
                    e.DrawFocusRectangle();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void ComboBoxTradeAccList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectedItem already holds the user's pick when this event is raised.
            var item = comboBoxTradeAccList.SelectedItem as TradeAccountEntity;
            if (item == null) return;

            // The notice is informational only. The disabled account is still passed to
            // SelecteTradeAccCmd below.
            if (!item.IsEnabled)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_QUOTE_NOTIFY, torsafen.ENotifyMsgLevel.Prompt,
                    string.Format("交易账户 {0} 没有快速下单的操作权限。", item.TradeId));
            }

            // Compared by reference, so the command is skipped only when the committed item is the
            // very instance already selected.
            if (!ReferenceEquals(ViewModel.SelectedTradeAcc, item))
            {
                ViewModel.SelecteTradeAccCmd.Execute(item);
            }
        }

        /// <summary>
        /// isLong是tag属性，需要在指定委托下单控件的时候，设置TAG属性
        /// </summary>
        void ButtonSetIsLeverToNum_Click(object sender, EventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl == null) return;

            bool isLong = false;
            // Tags are set as booleans in the designer and format as "True" or "False", which
            // bool.TryParse accepts. A null or other Tag gives false, which selects the short
            // side.
            bool.TryParse(string.Format("{0}", ctrl.Tag), out isLong);
            // The designer gives buttonD1 and buttonD2 the Tag true and buttonK1 and buttonK2 the
            // Tag false, so the D pair acts on the long side.
            ViewModel.SetIsLeverToNumCmd.Execute(isLong);
        }

        void TextBoxGG_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter recalculates at once and keeps focus in the box with the caret at the end.
            // Validated recalculates when focus leaves, without refocusing.
            if (e.KeyCode == Keys.Return)
            {
                CalcPlaceOrderLeverOrQty(sender as TextBox, true);
            }
        }

        void TextBoxGG_Validated(object sender, EventArgs e)
        {
            CalcPlaceOrderLeverOrQty(sender as TextBox);
        }

        /// <summary>
        /// 杠杆和手数之间的转换
        /// </summary>
        void CalcPlaceOrderLeverOrQty(TextBox textBoxGG, bool isFocus = false)
        {
            if (textBoxGG == null) return;

            bool isLong = false;
            bool.TryParse(string.Format("{0}", textBoxGG.Tag), out isLong);
            ViewModel.CalcPlaceOrderLeverOrQty(isLong);

            if (isFocus)
            {
                textBoxGG.Focus();
                textBoxGG.SelectionStart = textBoxGG.TextLength;
            }
        }

        /// <summary>
        /// numericUpDownD carries the Tag true and numericUpDownK false. For example, typing 15
        /// into numericUpDownD sets LongQuantity to 15 and then executes ChangeOrderQuantityCmd
        /// with true.
        /// </summary>
        void NumericUpDown_TextChanged(object sender, EventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl == null) return;

            bool isLong;
            bool.TryParse(string.Format("{0}", ctrl.Tag), out isLong);

            long val;
            // The text is parsed as typed, before the control commits Value. Anything that is not
            // a plain whole number, such as an empty box, "1.5" or "1,000", is written as 0.
            long.TryParse(ctrl.Text, out val);

            if (isLong)
            {
                ViewModel.PositionSizePlaceOrder.LongQuantity = val;
            }
            else
            {
                ViewModel.PositionSizePlaceOrder.ShortQuantity = val;
            }
            // The quantity is written before the command runs, so the command sees the new value.
            ViewModel.ChangeOrderQuantityCmd.Execute(isLong);

            // Colors are recomputed at once from the flags instead of waiting for an
            // EnabledChanged event or the next tick.
            SetOrderButtonDisabledState();
        }

        void ButtonBuySell_EnabledChanged(object sender, EventArgs e)
        {
            // All four buttons are recolored on every change; only the sender's text color is
            // updated.
            SetOrderButtonDisabledState();
            var btn = sender as Button;
            if (btn != null)
            {
                btn.ForeColor = btn.Enabled ? Color.White : Color.Gray;
            }
        }

        /// <summary>
        /// 针对快速下单界面的按钮的禁用状态设置颜色为反对灰色，并需要依赖于数据PsEntity
        /// </summary>
        void SetOrderButtonDisabledState()
        {
            // Colors follow the same properties that SetBindings binds to Enabled, so the color
            // tracks enablement. The disabled color keeps the RGB and sets alpha 0x80, about half
            // opacity.
            buttonPD.BackColor = ViewModel.PositionSizePlaceOrder.NoneZeroLongPostion ?
                Color.FromArgb(0x2b, 0xb1, 0x63) : Color.FromArgb(0x80, 0x2b, 0xb1, 0x63);
            // 0xc8, 0x3d, 0x3d is 200, 61, 61, the designer color of buttonKD and buttonPK, and
            // 0x2b, 0xb1, 0x63 is 43, 177, 99, the designer color of buttonPD and buttonKK, so
            // enabled buttons keep their designer look.
            buttonKD.BackColor = ViewModel.PositionSizePlaceOrder.EnableSell ?
                Color.FromArgb(0xc8, 0x3d, 0x3d) : Color.FromArgb(0x80, 0xc8, 0x3d, 0x3d);
            buttonPK.BackColor = ViewModel.PositionSizePlaceOrder.NoneZeroShortPostion ?
                Color.FromArgb(0xc8, 0x3d, 0x3d) : Color.FromArgb(0x80, 0xc8, 0x3d, 0x3d);
            buttonKK.BackColor = ViewModel.PositionSizePlaceOrder.EnableBuy ?
                Color.FromArgb(0x2b, 0xb1, 0x63) : Color.FromArgb(0x80, 0x2b, 0xb1, 0x63);
        }

        /// <summary>
        /// Each call recolors all four buttons, so these four calls set the back colors four times
        /// and each sender's text color once.
        /// </summary>
        public void RefreshButtons()
        {
            // Null event args are acceptable because the handler reads only the sender.
            ButtonBuySell_EnabledChanged(buttonKK, null);
            ButtonBuySell_EnabledChanged(buttonKD, null);
            ButtonBuySell_EnabledChanged(buttonPK, null);
            ButtonBuySell_EnabledChanged(buttonPD, null);
        }

        public void ShowAccountUserDefMultiple()
        {
        }

        public bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane)
        {
            // The service is resolved through the service locator on every call; it builds the
            // form and returns the confirmation control through the out parameter.
            var moduleService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            confirmPlaceOrderWin = moduleService.ShowConfirmPlaceOrder(viewModel, placeOrderPane, out confirmOrderUc);
            // Blocks until the dialog closes. Any result but OK, including closing the window,
            // gives false; null is never returned.
            return confirmPlaceOrderWin.ShowDialog() == DialogResult.OK;
        }

        void ButtonPriceType_Click(object sender, EventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl == null) return;

            var type = string.Format("{0}", ctrl.Tag);
            ViewModel.SelectPlaceOrderPriceCmd.Execute(type);
        }

        void ButtonGG_Click(object sender, EventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl == null) return;

            bool isLong = false;
            bool.TryParse(string.Format("{0}", ctrl.Tag), out isLong);

            // BeginInvoke needs a window handle, so without one the click moves no focus.
            if (!IsHandleCreated || IsDisposed) return;
            // Focus is posted with BeginInvoke so it runs after every Click handler of this
            // button, including ButtonSetIsLeverToNum_Click. It therefore reads IsLeverToNumLong
            // or IsLeverToNumShort after the mode has been switched and focuses the control that
            // is now visible.
            BeginInvoke(new Action(() =>
            {
                if (isLong)
                {
                    if (ViewModel.PositionSizePlaceOrder.IsLeverToNumLong)
                        textBoxDGG.Focus();
                    else
                        numericUpDownD.Focus();
                }
                else
                {
                    if (ViewModel.PositionSizePlaceOrder.IsLeverToNumShort)
                        textBoxKGG.Focus();
                    else
                        numericUpDownK.Focus();
                }
            }));
        }

        void ButtonJYSZ_Click(object sender, EventArgs e)
        {
            // The shared settings item is cleared of parameters before each opening, so the
            // settings open without whatever an earlier caller put there.
            ModuleItemConstant.MutiAccTradeSettings.Parameters = null;
            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>().ShowSysSettings(ModuleItemConstant.MutiAccTradeSettings);
        }

        void ButtonMBSZ_Click(object sender, EventArgs e)
        {
            ViewModel.TemplateSettingCommand.Execute(null);
        }

        void SelectPriceType(object type)
        {
            // For a Tag of PlaceOrderPriceType.BidOnePrice the command receives "BidOnePrice",
            // since formatting an enum value gives its name.
            var vm = ViewModel;
            if (vm == null) return;

            // Tag holds a PlaceOrderPriceType value; the command receives its name as a string.
            vm.SelectPlaceOrderPriceCmd.Execute(string.Format("{0}", type));
        }

        void ButtonCoverPosition_Click(object sender, EventArgs e)
        {
            var ctrl = sender as Control;
            // Here a null Tag cancels the action. The quantity and leverage handlers instead fall
            // back to the short side.
            if (ViewModel == null || ctrl == null || ctrl.Tag == null) return;

            bool isLong = false;
            bool.TryParse(string.Format("{0}", ctrl.Tag), out isLong);
            // buttonPD has the Tag true and buttonPK false, so they pass true and false to
            // CoverPositionCmd.
            ViewModel.CoverPositionCmd.Execute(isLong);
        }

        void ButtonPlaceOrder_Click(object sender, EventArgs e)
        {
            var ctrl = sender as Control;
            if (ViewModel == null || ctrl == null || ctrl.Tag == null) return;

            bool isLong = false;
            bool.TryParse(string.Format("{0}", ctrl.Tag), out isLong);
            // buttonKD has the Tag true and buttonKK false, so they pass true and false to
            // PlaceOrderCmd.
            ViewModel.PlaceOrderCmd.Execute(isLong);
        }

        #endregion

        #endregion

        /// <summary>
        /// 当用户修改合约属性类型时
        /// </summary>
        private void ContractPropertyInput_ContractPropertyTypeChanged(object sender, ContractPropertyTypeChangedArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.CurrentCodeId = e.NewCodeID;
            }
        }

        /// <summary>
        /// 根据界面调整自动调整窗口大小
        /// </summary>
        public void ResetFormSize()
        {
            var parentForm = Form;
            // MDI children keep the size their parent gives them.
            if (parentForm == null || parentForm.IsMdiChild) return;

            // The 650 matches the designer width of panelAcc. For example, a module width of 400
            // becomes 1050 before Win32Helper.DpiSize scales it.
            int width = panelAcc.Visible ? ModuleItemInfo.Width + 650 : ModuleItemInfo.Width;
            // The height does not depend on the side panel, which is docked to fill the same
            // height.
            int height = ModuleItemInfo.Height;
            Size newSize = Win32Helper.DpiSize(width, height);

            if (parentForm != null)
            {
                parentForm.ResetFormSize(newSize, newSize);
            }
        }

        private void PanelMain_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover is recomputed for every button on each move, and the whole panel is
            // invalidated even when nothing changed.
            foreach (var btn in priceTypeBtns)
            {
                btn.IsHover = btn.DisplayRectangle.Contains(e.Location);
            }

            panelMain.Invalidate();
        }

        private void PanelMain_MouseDown(object sender, MouseEventArgs e)
        {
            // Presses of other buttons than the left, and presses outside the drawn price buttons, leave their pressed state unchanged.
            if (e.Button != MouseButtons.Left || !IsInDrawButtons(e.Location))
            {
                return;
            }

            foreach (var btn in priceTypeBtns)
            {
                // A press sets IsMouseDown on the button under the pointer and clears it on the
                // other three, since the check above guarantees a hit.
                btn.IsMouseDown = btn.DisplayRectangle.Contains(e.Location);
            }

            panelMain.Invalidate();
        }

        private void PanelMain_MouseUp(object sender, MouseEventArgs e)
        {
            // The right-click menu check runs first so it also works over the price buttons, which
            // return early below.
            Panel_MouseUp(sender, e);
            if (!IsInDrawButtons(e.Location))
            {
                return;
            }

            foreach (var btn in priceTypeBtns)
            {
                // A price type is selected only when the press and the release land in the same
                // button.
                if (btn.IsMouseDown && btn.DisplayRectangle.Contains(e.Location))
                {
                    // Only the matched button's pressed state is cleared before its price type is
                    // selected.
                    btn.IsMouseDown = false;
                    SelectPriceType(btn.Tag);
                    break;
                }
            }

            panelMain.Invalidate();
        }

        /// <summary>
        /// The four button rectangles do not overlap: at a scale of 1.0 they span x 10 to 200 and
        /// 202 to 392, and y 62 to 87 and 90 to 115, so at most one contains a given point.
        /// </summary>
        bool IsInDrawButtons(Point point)
        {
            return priceTypeBtns.Any(btn => btn.DisplayRectangle.Contains(point));
        }

        /// <summary>
        /// Repainted through panelMain.Refresh on the timer path and through Invalidate from the
        /// mouse handlers; the child controls on panelMain are drawn over this painting.
        /// </summary>
        void PanelMain_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                var gPanel = e.Graphics;

                // Button backgrounds are filled before any text so labels and prices draw on top.
                // Pressed wins over hover.
                foreach (var btn in priceTypeBtns)
                {
                    if (btn.IsMouseDown)
                    {
                        brush.Color = Color.Gray;
                        gPanel.FillRectangle(brush, btn.DisplayRectangle);
                    }
                    else if (btn.IsHover)
                    {
                        brush.Color = Color.DarkGray;
                        gPanel.FillRectangle(brush, btn.DisplayRectangle);
                    }
                }

                // The shared brush's color has to be set before each group of text, because the
                // branches below keep changing it.
                brush.Color = Color.Black;
                // Labels use fixed design coordinates multiplied by scaleX and scaleY, the same
                // scaling as the rectangles declared above.
                gPanel.DrawString("代码:", font14, brush, 10 * scaleX, 8 * scaleY);
                gPanel.DrawString("账户:", font14, brush, 10 * scaleX, 37 * scaleY);

                brush.Color = Color.Red;
                gPanel.DrawString("涨停价", font15, brush, 10 * scaleX, 64 * scaleY);
                gPanel.DrawString("委买", font15, brush, 10 * scaleX, 92 * scaleY);
                brush.Color = Color.Green;
                gPanel.DrawString("跌停价", font15, brush, 202 * scaleX, 64 * scaleY);
                gPanel.DrawString("委卖", font15, brush, 202 * scaleX, 92 * scaleY);

                brush.Color = Color.Black;
                gPanel.DrawString("价格:", font12, brush, 12 * scaleX, 124 * scaleY);
                gPanel.DrawString("偏移:", font12, brush, 204 * scaleX, 124 * scaleY);

                gPanel.DrawString("多 持 仓:", font12, brush, 10 * scaleX, 155 * scaleY);
                gPanel.DrawString("杠杆:", font12, brush, 120 * scaleX, 155 * scaleY);
                gPanel.DrawString("空 持 仓:", font12, brush, 204 * scaleX, 155 * scaleY);
                gPanel.DrawString("杠杆:", font12, brush, 310 * scaleX, 155 * scaleY);

                gPanel.DrawString("多 可 平:", font12, brush, 10 * scaleX, 182 * scaleY);
                gPanel.DrawString("空 可 平:", font12, brush, 204 * scaleX, 182 * scaleY);

                gPanel.DrawString("下单数量:", font12, brush, 8 * scaleX, 209 * scaleY);
                gPanel.DrawString("杠杆:", font12, brush, 120 * scaleX, 209 * scaleY);
                gPanel.DrawString("下单数量:", font12, brush, 200 * scaleX, 209 * scaleY);
                gPanel.DrawString("杠杆:", font12, brush, 310 * scaleX, 209 * scaleY);

                // The labels above are drawn even without a view model; only the values depend on
                // it.
                if (ViewModel != null)
                {
                    if (ViewModel.CurrentCPEntity != null)
                    {
                        gPanel.DrawString(ViewModel.CurrentCPEntity.StrSymbolName, font14B, brush,
                            codeNameRect, sfCenter);
                    }
                    if (ViewModel.CurrentTickEntity != null)
                    {
                        brush.Color = ViewModel.CurrentTickEntity.FluctuationCSpread.DataToColor();
                        // The P format scales by 100, so 0.0123 is shown as 1.23 %, with spacing
                        // and separators from the current culture.
                        gPanel.DrawString($"{ViewModel.CurrentTickEntity.FluctuationCSpread:P}", font14B, brush,
                            310 * scaleX, 8 * scaleY);
                        brush.Color = Color.Black;

                        // Prices are formatted through the tick's CodeID.
                        var upperLimit = ViewModel.CurrentTickEntity.UpperLimit.FormatNumberString(ViewModel.CurrentTickEntity.CodeID);
                        var lowerLimit = ViewModel.CurrentTickEntity.LowerLimit.FormatNumberString(ViewModel.CurrentTickEntity.CodeID);
                        var bid0 = ViewModel.CurrentTickEntity.Bid0.FormatNumberString(ViewModel.CurrentTickEntity.CodeID);
                        // F0 shows a volume without decimals and rounds any fraction, so 12.6
                        // shows as 13.
                        var bidv0 = $"{ViewModel.CurrentTickEntity.BidVol0:F0}";
                        var ask0 = ViewModel.CurrentTickEntity.Ask0.FormatNumberString(ViewModel.CurrentTickEntity.CodeID);
                        var askv0 = $"{ViewModel.CurrentTickEntity.AskVol0:F0}";

                        brush.Color = Color.Red;
                        gPanel.DrawString(upperLimit.ToString(), font14B, brush, priceRects[0], sfRight);
                        brush.Color = Color.Green;
                        gPanel.DrawString(lowerLimit.ToString(), font14B, brush, priceRects[1], sfRight);
                        brush.Color = ViewModel.CurrentTickEntity.Bid0.TickToColor(ViewModel.CurrentTickEntity, true);
                        gPanel.DrawString(bid0.ToString(), font14B, brush, priceRects[2], sfRight);
                        gPanel.DrawString(bidv0, font14B, brush, priceRects[3]);
                        brush.Color = ViewModel.CurrentTickEntity.Ask0.TickToColor(ViewModel.CurrentTickEntity, true);
                        gPanel.DrawString(ask0.ToString(), font14B, brush, priceRects[4], sfRight);
                        gPanel.DrawString(askv0, font14B, brush, priceRects[5]);

                        brush.Color = Color.Black;
                        // The separator sits at the right edge of the bid and ask price
                        // rectangles, between each price and its volume.
                        gPanel.DrawString(strSplit, font14B, brush, (priceRects[2].X + priceRects[2].Width),
                            priceRects[2].Y);
                        // For the ask, 260 + 80 places the slash at x 340 at a scale of 1.0, just
                        // left of the ask-volume rectangle that starts at 350.
                        gPanel.DrawString(strSplit, font14B, brush, (priceRects[4].X + priceRects[4].Width),
                            priceRects[4].Y);
                    }
                    // Position figures are left blank when there is no position entity.
                    if (ViewModel.PositionSizePlaceOrder.PsEntity != null)
                    {
                        // Totals use default formatting, while the leverages below use F2, so 1.5
                        // shows as 1.50.
                        gPanel.DrawString($"{ViewModel.PositionSizePlaceOrder.PsEntity.LongTotal}", font14B, brush,
                            65 * scaleX, 153 * scaleY);
                        gPanel.DrawString($"{ViewModel.PositionSizePlaceOrder.PsEntity.LongLever:F2}", font14B, brush,
                            150 * scaleX, 153 * scaleY);
                        gPanel.DrawString($"{ViewModel.PositionSizePlaceOrder.PsEntity.ShortTotal}", font14B, brush,
                            260 * scaleX, 153 * scaleY);
                        gPanel.DrawString($"{ViewModel.PositionSizePlaceOrder.PsEntity.ShortLever:F2}", font14B, brush,
                            342 * scaleX, 153 * scaleY);
                        gPanel.DrawString($"{ViewModel.PositionSizePlaceOrder.PsEntity.LongAvailablePosition}", font14B,
                            brush, 65 * scaleX, 180 * scaleY);
                        gPanel.DrawString($"{ViewModel.PositionSizePlaceOrder.PsEntity.ShortAvailablePosition}", font14B,
                            brush, 260 * scaleX, 180 * scaleY);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void HandleException(Exception ex)
        {
            // Only the first exception is logged for the lifetime of this control and every later
            // one is dropped. A paint or a 500 ms tick that keeps failing writes a single log
            // entry.
            if (isHandleException) return;
            isHandleException = true;
            // The full exception text, including the stack trace, is logged at Info level.
            Logger.Info(ex.ToString());
        }

        void Panel_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a single right click opens the menu. Double clicks and other buttons are
            // ignored.
            if (e.Button == MouseButtons.Right && e.Clicks == 1)
            {
                // Starts at the origin but is always replaced by one of the two branches below.
                Point pointInScreen = new Point(0, 0);
                var ctrl = sender as Control;
                if (ctrl != null)
                {
                    // e.Location is relative to the control that raised the event, so the sender's
                    // own PointToScreen gives the screen point under the cursor.
                    pointInScreen = ctrl.PointToScreen(e.Location);
                }
                else
                {
                    // Falls back to this control's coordinates when the sender is not a Control.
                    pointInScreen = PointToScreen(e.Location);
                }

                ShowContextMenu(pointInScreen);
            }
        }
        void ShowContextMenu(Point pt)
        {
            if (ViewModel == null) return;

            // The menu is rebuilt each time it opens; true starts a new group.
            popupMenu1.ItemLinks.Clear();
            // Reading UCGangedGroup here creates the group control on the first opening.
            popupMenu1.ItemLinks.Add(BriviVik.Modules.Common.ClientHelper.GetGroupIDMenuItem(pccGangedGroup, UCGangedGroup), true);

            // ShowPopup takes screen coordinates, which is why Panel_MouseUp converts the point
            // first.
            popupMenu1.ShowPopup(pt);
        }

        public void HideConfirmPlaceOrder()
        {
            if (confirmPlaceOrderWin != null)
            {
                // Setting DialogResult on a modal form closes it, so hiding the confirmation makes
                // ShowConfirmPlaceOrder return true, the same as the user pressing OK.
                confirmPlaceOrderWin.DialogResult = DialogResult.OK;
            }
        }

        public void SelectTradeAccount(TradeAccountEntity tradeAccount)
        {
            // Returns silently while there is no handle, so a call made before load leaves the
            // selection unchanged. Init calls this again once loaded.
            if (!IsHandleCreated || IsDisposed) return;

            // SelectedItem is compared by reference, so an equal but different account instance is
            // still assigned.
            if (comboBoxTradeAccList.SelectedItem != tradeAccount)
            {
                try
                {
                    comboBoxTradeAccList.SelectedItem = tradeAccount;
                }
                catch
                {
                }
            }
        }

        public void UpdateTotalSummary()
        {
        }

        public void CoverPositionClose()
        {

        }

        void OnReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // BeginInvoke throws without a window handle, so messages arriving before load or
            // after disposal are dropped. The work is queued to the UI thread and the caller never
            // waits.
            if (!IsHandleCreated || IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                // IsCleaned is checked again here because cleanup can run between posting and
                // execution.
                if (ViewModel == null || ViewModel.IsCleaned) return;
                ViewModel.HandleGangedMsg(gangedMsg);
            }));
        }

        public void RefreshTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRemove)
        {
            // Same rule as OnReceiveGangedMsg: dropped without a handle, queued to the UI thread,
            // and rechecked for cleanup when it runs.
            if (!IsHandleCreated || IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                if (ViewModel == null || ViewModel.IsCleaned) return;
                ViewModel.RefreshTradeAccountData(tradeAccountEntity, isRemove);
            }));
        }

        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
            // Same rule as OnReceiveGangedMsg: dropped without a handle, queued to the UI thread,
            // and rechecked for cleanup when it runs.
            if (!IsHandleCreated || IsDisposed) return;
            BeginInvoke(new Action(() =>
            {
                if (ViewModel == null || ViewModel.IsCleaned) return;
                ViewModel.RefreshPositionData(changedPSEList, isRemove);
            }));
        }
        public void SetInputFocus()
        {
            this.contractPropertyInput1.SetInputFocus(true);
        }

        /// <summary>
        /// Lets callers outside this file subscribe to the code input's event without reaching the
        /// control itself.
        /// </summary>
        public void AttachContractPropertyTypeChanged(EventHandler<ContractPropertyTypeChangedArgs> eventHandler)
        {
            contractPropertyInput1.ContractPropertyTypeChanged += eventHandler;
        }

        public void DetachContractPropertyTypeChanged(EventHandler<ContractPropertyTypeChangedArgs> eventHandler)
        {
            // Removal only takes effect for a delegate equal to one that was attached.
            contractPropertyInput1.ContractPropertyTypeChanged -= eventHandler;
        }
        #region Implementation of IBasePlaceOrderCommonView

        public void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList)
        {
        }

        public IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList)
        {
            return null;
        }

        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
        }
        #endregion

        public void UpdateDisplayText()
        {
            
        }

        public void ShowAccPositionList(bool isShow)
        {
        }

        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
        }

        public void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts)
        {
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Owns toolTip1, popupMenu1 and barManager1, which Dispose releases; the fonts and brush
        /// are released in Cleanup instead.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelAcc;
        private System.Windows.Forms.Button buttonJYSZ;
        private System.Windows.Forms.Button buttonMBSZ;
        private System.Windows.Forms.CheckBox checkBoxTemplate;
        private System.Windows.Forms.CheckBox checkBoxTradeRule;
        private System.Windows.Forms.CheckBox checkBoxOrderDlg;
        private System.Windows.Forms.Button buttonKK;
        private System.Windows.Forms.Button buttonKD;
        private System.Windows.Forms.Button buttonPK;
        private System.Windows.Forms.Button buttonPD;
        private System.Windows.Forms.PictureBox pictureBoxLock;
        private System.Windows.Forms.PictureBox pictureBoxAccPositions;
        private System.Windows.Forms.ComboBox comboBoxTradeAccList;
        private BriviVik.Modules.Common.View.Common.SearchItemInput contractPropertyInput1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox comboBoxPriceType;
        private System.Windows.Forms.NumericUpDown numericUpDownPY;
        private System.Windows.Forms.NumericUpDown numericUpDownPrice;
        private System.Windows.Forms.NumericUpDown numericUpDownPriceDisable;
        private System.Windows.Forms.TextBox textBoxKGG;
        private System.Windows.Forms.TextBox textBoxDGG;
        private System.Windows.Forms.NumericUpDown numericUpDownK;
        private System.Windows.Forms.NumericUpDown numericUpDownD;
        private System.Windows.Forms.Button buttonK2;
        private System.Windows.Forms.Button buttonK1;
        private System.Windows.Forms.Button buttonD2;
        private System.Windows.Forms.Button buttonD1;
        private System.Windows.Forms.Panel panelChks;
        private System.Windows.Forms.CheckBox rdFAK;
        private System.Windows.Forms.CheckBox rdkFOK;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this sets the boolean Tags the handlers read and the colors
        /// SetOrderButtonDisabledState restores. panelAcc is added before panelMain, and docking
        /// lays out the later-added control first, so panelMain takes 400 pixels on the left and
        /// panelAcc fills the rest; that 650-wide panel is what ResetFormSize adds.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelMain = new LanroVik.PanelEx();
            this.panel1 = new LanroVik.PanelEx();
            this.rdFAK = new System.Windows.Forms.CheckBox();
            this.rdkFOK = new System.Windows.Forms.CheckBox();
            this.panelChks = new LanroVik.PanelEx();
            this.checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
            this.checkBoxTradeRule = new System.Windows.Forms.CheckBox();
            this.checkBoxTemplate = new System.Windows.Forms.CheckBox();
            this.buttonMBSZ = new System.Windows.Forms.Button();
            this.contractPropertyInput1 = new BriviVik.Modules.Common.View.Common.SearchItemInput();
            this.comboBoxTradeAccList = new System.Windows.Forms.ComboBox();
            this.pictureBoxLock = new System.Windows.Forms.PictureBox();
            this.pictureBoxAccPositions = new System.Windows.Forms.PictureBox();
            this.numericUpDownK = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownD = new System.Windows.Forms.NumericUpDown();
            this.buttonD1 = new System.Windows.Forms.Button();
            this.buttonD2 = new System.Windows.Forms.Button();
            this.buttonK1 = new System.Windows.Forms.Button();
            this.buttonK2 = new System.Windows.Forms.Button();
            this.textBoxDGG = new System.Windows.Forms.TextBox();
            this.textBoxKGG = new System.Windows.Forms.TextBox();
            this.comboBoxPriceType = new System.Windows.Forms.ComboBox();
            this.numericUpDownPrice = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPriceDisable = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPY = new System.Windows.Forms.NumericUpDown();
            this.buttonJYSZ = new System.Windows.Forms.Button();
            this.buttonKK = new System.Windows.Forms.Button();
            this.buttonKD = new System.Windows.Forms.Button();
            this.buttonPK = new System.Windows.Forms.Button();
            this.buttonPD = new System.Windows.Forms.Button();
            this.panelAcc = new LanroVik.PanelEx();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelChks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPriceDisable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panel1);
            this.panelMain.Controls.Add(this.panelChks);
            this.panelMain.Controls.Add(this.contractPropertyInput1);
            this.panelMain.Controls.Add(this.comboBoxTradeAccList);
            this.panelMain.Controls.Add(this.pictureBoxLock);
            this.panelMain.Controls.Add(this.pictureBoxAccPositions);
            this.panelMain.Controls.Add(this.numericUpDownK);
            this.panelMain.Controls.Add(this.numericUpDownD);
            this.panelMain.Controls.Add(this.buttonD1);
            this.panelMain.Controls.Add(this.buttonD2);
            this.panelMain.Controls.Add(this.buttonK1);
            this.panelMain.Controls.Add(this.buttonK2);
            this.panelMain.Controls.Add(this.textBoxDGG);
            this.panelMain.Controls.Add(this.textBoxKGG);
            this.panelMain.Controls.Add(this.comboBoxPriceType);
            this.panelMain.Controls.Add(this.numericUpDownPrice);
            this.panelMain.Controls.Add(this.numericUpDownPriceDisable);
            this.panelMain.Controls.Add(this.numericUpDownPY);
            this.panelMain.Controls.Add(this.buttonJYSZ);
            this.panelMain.Controls.Add(this.buttonKK);
            this.panelMain.Controls.Add(this.buttonKD);
            this.panelMain.Controls.Add(this.buttonPK);
            this.panelMain.Controls.Add(this.buttonPD);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.MinimumSize = new System.Drawing.Size(400, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(400, 680);
            this.panelMain.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdFAK);
            this.panel1.Controls.Add(this.rdkFOK);
            this.panel1.Location = new System.Drawing.Point(0, 351);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 21);
            this.panel1.TabIndex = 107;
            // 
            // rdFAK
            // 
            this.rdFAK.AutoSize = true;
            this.rdFAK.Location = new System.Drawing.Point(103, 3);
            this.rdFAK.Name = "rdFAK";
            this.rdFAK.Size = new System.Drawing.Size(41, 16);
            this.rdFAK.TabIndex = 106;
            this.rdFAK.Text = "FAK";
            this.rdFAK.UseVisualStyleBackColor = true;
            // 
            // rdkFOK
            // 
            this.rdkFOK.AutoSize = true;
            this.rdkFOK.Location = new System.Drawing.Point(14, 3);
            this.rdkFOK.Name = "rdkFOK";
            this.rdkFOK.Size = new System.Drawing.Size(41, 16);
            this.rdkFOK.TabIndex = 105;
            this.rdkFOK.Text = "FOK";
            this.rdkFOK.UseVisualStyleBackColor = true;
            // 
            // panelChks
            // 
            this.panelChks.Controls.Add(this.checkBoxOrderDlg);
            this.panelChks.Controls.Add(this.checkBoxTradeRule);
            this.panelChks.Controls.Add(this.checkBoxTemplate);
            this.panelChks.Controls.Add(this.buttonMBSZ);
            this.panelChks.Location = new System.Drawing.Point(0, 328);
            this.panelChks.Name = "panelChks";
            this.panelChks.Size = new System.Drawing.Size(400, 25);
            this.panelChks.TabIndex = 104;
            // 
            // checkBoxOrderDlg
            // 
            this.checkBoxOrderDlg.AutoSize = true;
            this.checkBoxOrderDlg.Location = new System.Drawing.Point(14, 3);
            this.checkBoxOrderDlg.Name = "checkBoxOrderDlg";
            this.checkBoxOrderDlg.Size = new System.Drawing.Size(84, 16);
            this.checkBoxOrderDlg.TabIndex = 28;
            this.checkBoxOrderDlg.Text = "下单需确认";
            this.checkBoxOrderDlg.UseVisualStyleBackColor = true;
            // 
            // checkBoxTradeRule
            // 
            this.checkBoxTradeRule.AutoSize = true;
            this.checkBoxTradeRule.Location = new System.Drawing.Point(103, 3);
            this.checkBoxTradeRule.Name = "checkBoxTradeRule";
            this.checkBoxTradeRule.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTradeRule.TabIndex = 29;
            this.checkBoxTradeRule.Text = "启用交易规则";
            this.checkBoxTradeRule.UseVisualStyleBackColor = true;
            // 
            // checkBoxTemplate
            // 
            this.checkBoxTemplate.AutoSize = true;
            this.checkBoxTemplate.Location = new System.Drawing.Point(205, 3);
            this.checkBoxTemplate.Name = "checkBoxTemplate";
            this.checkBoxTemplate.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTemplate.TabIndex = 30;
            this.checkBoxTemplate.Text = "启用算法交易";
            this.checkBoxTemplate.UseVisualStyleBackColor = true;
            // 
            // buttonMBSZ
            // 
            this.buttonMBSZ.Location = new System.Drawing.Point(316, -1);
            this.buttonMBSZ.Name = "buttonMBSZ";
            this.buttonMBSZ.Size = new System.Drawing.Size(77, 25);
            this.buttonMBSZ.TabIndex = 32;
            this.buttonMBSZ.Text = "模板设置";
            this.buttonMBSZ.UseVisualStyleBackColor = true;
            // 
            // contractPropertyInput1
            // 
            this.contractPropertyInput1.Location = new System.Drawing.Point(62, 5);
            this.contractPropertyInput1.Name = "contractPropertyInput1";
            this.contractPropertyInput1.Size = new System.Drawing.Size(200, 26);
            this.contractPropertyInput1.TextBoxWidth = 80;
            this.contractPropertyInput1.TabIndex = 100;
            // 
            // comboBoxTradeAccList
            // 
            this.comboBoxTradeAccList.DisplayMember = "TradeId";
            this.comboBoxTradeAccList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxTradeAccList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTradeAccList.FormattingEnabled = true;
            this.comboBoxTradeAccList.Location = new System.Drawing.Point(62, 34);
            this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            this.comboBoxTradeAccList.Size = new System.Drawing.Size(300, 22);
            this.comboBoxTradeAccList.TabIndex = 1;
            // 
            // pictureBoxLock
            // 
            this.pictureBoxLock.Location = new System.Drawing.Point(368, 8);
            this.pictureBoxLock.Name = "pictureBoxLock";
            this.pictureBoxLock.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxLock.TabIndex = 101;
            this.pictureBoxLock.TabStop = false;
            // 
            // pictureBoxAccPositions
            // 
            this.pictureBoxAccPositions.Location = new System.Drawing.Point(366, 34);
            this.pictureBoxAccPositions.Name = "pictureBoxAccPositions";
            this.pictureBoxAccPositions.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxAccPositions.TabIndex = 102;
            this.pictureBoxAccPositions.TabStop = false;
            // 
            // numericUpDownK
            // 
            this.numericUpDownK.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDownK.Location = new System.Drawing.Point(255, 207);
            this.numericUpDownK.Maximum = new decimal(new int[] { -1, 2147483647, 0, 0 });
            this.numericUpDownK.Minimum = new decimal(new int[] { 0, -2147483648, 0, -2147483648 });
            this.numericUpDownK.Name = "numericUpDownK";
            this.numericUpDownK.Size = new System.Drawing.Size(55, 21);
            this.numericUpDownK.TabIndex = 14;
            this.numericUpDownK.Tag = false;
            this.numericUpDownK.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // numericUpDownD
            // 
            this.numericUpDownD.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDownD.Location = new System.Drawing.Point(62, 207);
            this.numericUpDownD.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.numericUpDownD.Minimum = new decimal(new int[] { 0, -2147483648, 0, -2147483648 });
            this.numericUpDownD.Name = "numericUpDownD";
            this.numericUpDownD.Size = new System.Drawing.Size(55, 21);
            this.numericUpDownD.TabIndex = 10;
            this.numericUpDownD.Tag = true;
            this.numericUpDownD.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // buttonD1
            // 
            this.buttonD1.Location = new System.Drawing.Point(62, 207);
            this.buttonD1.Name = "buttonD1";
            this.buttonD1.Size = new System.Drawing.Size(55, 23);
            this.buttonD1.TabIndex = 11;
            this.buttonD1.Tag = true;
            this.buttonD1.UseVisualStyleBackColor = true;
            // 
            // buttonD2
            // 
            this.buttonD2.Location = new System.Drawing.Point(151, 207);
            this.buttonD2.Name = "buttonD2";
            this.buttonD2.Size = new System.Drawing.Size(48, 23);
            this.buttonD2.TabIndex = 12;
            this.buttonD2.Tag = true;
            this.buttonD2.UseVisualStyleBackColor = true;
            // 
            // buttonK1
            // 
            this.buttonK1.Location = new System.Drawing.Point(255, 207);
            this.buttonK1.Name = "buttonK1";
            this.buttonK1.Size = new System.Drawing.Size(55, 23);
            this.buttonK1.TabIndex = 15;
            this.buttonK1.Tag = false;
            this.buttonK1.UseVisualStyleBackColor = true;
            // 
            // buttonK2
            // 
            this.buttonK2.Location = new System.Drawing.Point(342, 207);
            this.buttonK2.Name = "buttonK2";
            this.buttonK2.Size = new System.Drawing.Size(48, 23);
            this.buttonK2.TabIndex = 16;
            this.buttonK2.Tag = false;
            this.buttonK2.UseVisualStyleBackColor = true;
            // 
            // textBoxDGG
            // 
            this.textBoxDGG.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxDGG.Location = new System.Drawing.Point(151, 207);
            this.textBoxDGG.Name = "textBoxDGG";
            this.textBoxDGG.Size = new System.Drawing.Size(48, 21);
            this.textBoxDGG.TabIndex = 13;
            this.textBoxDGG.Tag = true;
            // 
            // textBoxKGG
            // 
            this.textBoxKGG.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxKGG.Location = new System.Drawing.Point(342, 207);
            this.textBoxKGG.Name = "textBoxKGG";
            this.textBoxKGG.Size = new System.Drawing.Size(48, 21);
            this.textBoxKGG.TabIndex = 17;
            this.textBoxKGG.Tag = false;
            // 
            // comboBoxPriceType
            // 
            this.comboBoxPriceType.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBoxPriceType.DisplayMember = "Description";
            this.comboBoxPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPriceType.DropDownWidth = 180;
            this.comboBoxPriceType.FormattingEnabled = true;
            this.comboBoxPriceType.Location = new System.Drawing.Point(62, 120);
            this.comboBoxPriceType.Name = "comboBoxPriceType";
            this.comboBoxPriceType.Size = new System.Drawing.Size(65, 20);
            this.comboBoxPriceType.TabIndex = 6;
            this.comboBoxPriceType.ValueMember = "value";
            // 
            // numericUpDownPrice
            // 
            this.numericUpDownPrice.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDownPrice.Location = new System.Drawing.Point(130, 120);
            this.numericUpDownPrice.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.numericUpDownPrice.Minimum = new decimal(new int[] { 0, -2147483648, 0, -2147483648 });
            this.numericUpDownPrice.Name = "numericUpDownPrice";
            this.numericUpDownPrice.Size = new System.Drawing.Size(70, 21);
            this.numericUpDownPrice.TabIndex = 7;
            this.numericUpDownPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // numericUpDownPriceDisable
            // 
            this.numericUpDownPriceDisable.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDownPriceDisable.Enabled = false;
            this.numericUpDownPriceDisable.Location = new System.Drawing.Point(130, 120);
            this.numericUpDownPriceDisable.Name = "numericUpDownPriceDisable";
            this.numericUpDownPriceDisable.Size = new System.Drawing.Size(70, 21);
            this.numericUpDownPriceDisable.TabIndex = 103;
            // 
            // numericUpDownPY
            // 
            this.numericUpDownPY.Location = new System.Drawing.Point(255, 120);
            this.numericUpDownPY.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.numericUpDownPY.Name = "numericUpDownPY";
            this.numericUpDownPY.Size = new System.Drawing.Size(55, 21);
            this.numericUpDownPY.TabIndex = 8;
            this.numericUpDownPY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // buttonJYSZ
            // 
            this.buttonJYSZ.Location = new System.Drawing.Point(316, 119);
            this.buttonJYSZ.Name = "buttonJYSZ";
            this.buttonJYSZ.Size = new System.Drawing.Size(77, 25);
            this.buttonJYSZ.TabIndex = 9;
            this.buttonJYSZ.Text = "交易设置";
            this.buttonJYSZ.UseVisualStyleBackColor = true;
            // 
            // buttonKK
            // 
            this.buttonKK.BackColor = System.Drawing.Color.FromArgb(43, 177, 99);
            this.buttonKK.FlatAppearance.BorderSize = 0;
            this.buttonKK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(8, 108, 20);
            this.buttonKK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(95, 137, 95);
            this.buttonKK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonKK.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonKK.ForeColor = System.Drawing.Color.White;
            this.buttonKK.Location = new System.Drawing.Point(14, 282);
            this.buttonKK.Name = "buttonKK";
            this.buttonKK.Size = new System.Drawing.Size(185, 40);
            this.buttonKK.TabIndex = 27;
            this.buttonKK.Tag = false;
            this.buttonKK.Text = "卖出开仓(&S)";
            this.buttonKK.UseVisualStyleBackColor = false;
            // 
            // buttonKD
            // 
            this.buttonKD.BackColor = System.Drawing.Color.FromArgb(200, 61, 61);
            this.buttonKD.FlatAppearance.BorderSize = 0;
            this.buttonKD.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(124, 8, 8);
            this.buttonKD.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(190, 29, 29);
            this.buttonKD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonKD.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonKD.ForeColor = System.Drawing.Color.White;
            this.buttonKD.Location = new System.Drawing.Point(205, 282);
            this.buttonKD.Name = "buttonKD";
            this.buttonKD.Size = new System.Drawing.Size(185, 40);
            this.buttonKD.TabIndex = 26;
            this.buttonKD.Tag = true;
            this.buttonKD.Text = "买入开仓(&B)";
            this.buttonKD.UseVisualStyleBackColor = false;
            // 
            // buttonPK
            // 
            this.buttonPK.BackColor = System.Drawing.Color.FromArgb(200, 61, 61);
            this.buttonPK.FlatAppearance.BorderSize = 0;
            this.buttonPK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(124, 8, 8);
            this.buttonPK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(190, 29, 29);
            this.buttonPK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPK.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonPK.ForeColor = System.Drawing.Color.White;
            this.buttonPK.Location = new System.Drawing.Point(205, 238);
            this.buttonPK.Name = "buttonPK";
            this.buttonPK.Size = new System.Drawing.Size(185, 40);
            this.buttonPK.TabIndex = 25;
            this.buttonPK.Tag = false;
            this.buttonPK.Text = "买入平仓(&K)";
            this.buttonPK.UseVisualStyleBackColor = false;
            // 
            // buttonPD
            // 
            this.buttonPD.BackColor = System.Drawing.Color.FromArgb(43, 177, 99);
            this.buttonPD.FlatAppearance.BorderSize = 0;
            this.buttonPD.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(8, 108, 20);
            this.buttonPD.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(95, 137, 95);
            this.buttonPD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPD.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonPD.ForeColor = System.Drawing.Color.White;
            this.buttonPD.Location = new System.Drawing.Point(14, 238);
            this.buttonPD.Name = "buttonPD";
            this.buttonPD.Size = new System.Drawing.Size(185, 40);
            this.buttonPD.TabIndex = 24;
            this.buttonPD.Tag = true;
            this.buttonPD.Text = "卖出平仓(&D)";
            this.buttonPD.UseVisualStyleBackColor = false;
            // 
            // panelAcc
            // 
            this.panelAcc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAcc.Location = new System.Drawing.Point(300, 0);
            this.panelAcc.Name = "panelAcc";
            this.panelAcc.Size = new System.Drawing.Size(650, 680);
            this.panelAcc.TabIndex = 0;
            this.panelAcc.Visible = false;
            // 
            // popupMenu1
            // 
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1350, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 680);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1350, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 680);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1350, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 680);
            // 
            // QuickOrder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelAcc);
            this.Controls.Add(this.panelMain);
            this.DoubleBuffered = true;
            this.Name = "QuickOrder";
            this.Size = new System.Drawing.Size(1350, 680);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelChks.ResumeLayout(false);
            this.panelChks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPriceDisable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
