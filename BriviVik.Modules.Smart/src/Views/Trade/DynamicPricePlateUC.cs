/*
 * A WinForms control with four flat buttons in a 2x2 grid: limit-up and limit-down prices on the
 * top row, best bid and best ask below. Call one Init overload to attach a futures or stock view
 * model. OnLoad then tags each button with its PlaceOrderPriceType. Each paint handler reads the
 * current tick again through TickDeepLevelEntity. A click sends the button's tag to
 * SelectPlaceOrderPriceCmd on the attached view model, and isStock decides which view model is
 * read and which receives the click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using CyvaNix.Common;
using static CyvaNix.Common.Win32Helper;
using static BriviVik.Common.CommonHelper;
using static BriviVik.Common.GDIResHelper;

namespace BriviVik.Modules.Smart.Views.Trade
{
    public class DynamicPricePlateUC : UserControl
    {
        /// <summary>
        /// Set only in OnLoad and never reset.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        /// False by default, so the futures view model is used for paints and clicks unless the
        /// stock Init overload has run.
        /// </summary>
        private bool isStock;

        private IContainer components;

        /// <summary>
        /// Layout from InitializeComponent: btnZTJ top left, btnDTJ top right, btnWBuy bottom left,
        /// btnWSell bottom right.
        /// </summary>
        private Button btnDTJ;

        private Button btnWBuy;

        private Button btnZTJ;

        private Button btnWSell;

        /// <summary>
        /// Either view model may stay null; clicks use ?. and paints then see a null tick.
        /// </summary>
        private BaseFuturePlaceOrderViewModel FutureViewModel { get; set; }

        private StockOrderViewModel StockViewModel { get; set; }

        /// <summary>
        /// Null until a matching Init has run or while the view model has no tick; the paint
        /// handlers then draw only the label.
        /// </summary>
        private TickDeepLevelEntity TickDeepLevelEntity => isStock ? StockViewModel?.CurrentTickEntity : FutureViewModel?.CurrentTickEntity;

        /// <summary>
        /// Drawn in black between price and volume, whatever colour the tick gives those two
        /// values.
        /// </summary>
        string strSplit = "/";

        /// <summary>
        /// Index 0 holds the right-aligned price and 1 the left-aligned volume on the bid/ask
        /// buttons; 2 holds the centered limit price. At 100% DPI the "/" lands at x = 40 + 60 =
        /// 100, in the gap before the volume at 115.
        /// </summary>
        private Rectangle[] priceRects = new Rectangle[]
        {
            Win32Helper.DpiRect(40, 0,60,25),
            Win32Helper.DpiRect(115, 0,80,25),
            Win32Helper.DpiRect(50, 0,120,25)
        };

        /// <summary>
        /// The buttons get no tags here, so clicks are ignored until OnLoad runs.
        /// </summary>
        public DynamicPricePlateUC()
        {
            InitializeComponent();
        }

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams cp = base.CreateParams;
                // WS_EX_COMPOSITED makes Windows paint this control and its child buttons
                // together, double-buffered, so the four custom-painted buttons don't flicker when
                // they repaint.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        /// <summary>
        /// base.OnLoad runs first, so handlers subscribed to Load still see buttons without tags.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The tags are assigned only once, even if Load is raised again.
            if (isLoaded)
            {
                return;
            }

            isLoaded = true;
            Init();
        }

        /// <summary>
        /// Sets only the futures view model and does not trigger a repaint; the buttons show the
        /// new tick on their next paint.
        /// </summary>
        public void Init(BaseFuturePlaceOrderViewModel controlModel)
        {
            FutureViewModel = controlModel;
        }

        public void Init(StockOrderViewModel controlModel)
        {
            StockViewModel = controlModel;
            // This flag is never cleared, so after this call the futures view model is ignored
            // even if it is set later.
            isStock = true;
        }

        /// <summary>
        /// Each tag is a PlaceOrderPriceType value, which BtnPriceType_Click formats to its member
        /// name.
        /// </summary>
        private void Init()
        {
            btnWSell.Tag = PlaceOrderPriceType.AskOnePrice;
            btnWBuy.Tag = PlaceOrderPriceType.BidOnePrice;
            btnZTJ.Tag = PlaceOrderPriceType.UpperLimitPrice;
            btnDTJ.Tag = PlaceOrderPriceType.LowerLimitPrice;
        }

        /// <summary>
        /// Shared Click handler for all four buttons; the sender's tag selects the price type.
        /// </summary>
        private void BtnPriceType_Click(object sender, EventArgs e)
        {
            var target = sender as Button;
            // Until OnLoad has set the tags, clicks do nothing.
            if (target == null || target.Tag == null)
            {
                return;
            }

            if (isStock)
            {
                // The command receives the enum member's name as a string, not the enum value.
                StockViewModel?.SelectPlaceOrderPriceCmd.Execute(string.Format("{0}", target.Tag));
            }
            else
            {
                FutureViewModel?.SelectPlaceOrderPriceCmd.Execute(string.Format("{0}", target.Tag));
            }
        }

        /// <summary>
        /// Raised through the button's Paint event, so this text is drawn over the button's own
        /// flat rendering.
        /// </summary>
        private void BtnWSell_Paint(object sender, PaintEventArgs e)
        {
            // The label starts at x = 0, and the value rectangles begin at 40 or 50 to clear it.
            e.Graphics.DrawString("委卖", Instance.Font12, Instance.GreenBrush, 0, 1.0f);
            if (TickDeepLevelEntity != null)
            {
                string price = TickDeepLevelEntity.Ask0.FormatNumberString(TickDeepLevelEntity.CodeID);
                // F0 formats the volume with no decimals, so 1250.6 shows as "1251".
                string vol = string.Format("{0:F0}", TickDeepLevelEntity.AskVol0);

                // A brush is created and disposed on each paint, coloured from the tick by
                // TickToColor.
                using (Brush redBrush = new SolidBrush(TickDeepLevelEntity.Ask0.TickToColor(TickDeepLevelEntity, true, false, true)))
                {
                    e.Graphics.DrawString(price.ToString(), Instance.Font12B, redBrush, priceRects[0], Instance.RightFormat);
                    e.Graphics.DrawString(vol, Instance.Font12B, redBrush, priceRects[1], Instance.LeftFormat);
                }

                // The slash sits at the right edge of rectangle 0, at the same top as the price.
                e.Graphics.DrawString(strSplit, Instance.Font12B, Instance.BlackBrush, priceRects[0].X + priceRects[0].Width, priceRects[0].Y);
            }
        }

        /// <summary>
        /// The limit-up price is centered in rectangle 2 with the fixed red brush, unlike the bid
        /// and ask values, which take their colour from the tick.
        /// </summary>
        private void BtnZTJ_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString("涨停价", Instance.Font12, Instance.RedBrush, 0, 1.0f);
            if (TickDeepLevelEntity != null)
            {
                string price = TickDeepLevelEntity.UpperLimit.FormatNumberString(TickDeepLevelEntity.CodeID);
                e.Graphics.DrawString(price.ToString(), Instance.Font12B, Instance.RedBrush, priceRects[2], Instance.CenterFormat);
            }
        }

        /// <summary>
        /// Mirrors BtnWSell_Paint on the bid side (Bid0, BidVol0), with the label in red instead of
        /// green.
        /// </summary>
        private void BtnWBuy_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString("委买", Instance.Font12, Instance.RedBrush, 0, 1.0f);
            if (TickDeepLevelEntity != null)
            {
                string price = TickDeepLevelEntity.Bid0.FormatNumberString(TickDeepLevelEntity.CodeID);
                string vol = string.Format("{0:F0}", TickDeepLevelEntity.BidVol0);

                using (Brush redBrush = new SolidBrush(TickDeepLevelEntity.Bid0.TickToColor(TickDeepLevelEntity, true, false, true)))
                {
                    e.Graphics.DrawString(price.ToString(), Instance.Font12B, redBrush, priceRects[0], Instance.RightFormat);
                    e.Graphics.DrawString(vol, Instance.Font12B, redBrush, priceRects[1], Instance.LeftFormat);
                }

                e.Graphics.DrawString(strSplit, Instance.Font12B, Instance.BlackBrush, priceRects[0].X + priceRects[0].Width, priceRects[0].Y);
            }
        }

        /// <summary>
        /// The limit-down price is drawn in black under a green label, while the limit-up price is
        /// red.
        /// </summary>
        private void BtnDTJ_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawString("跌停价", Instance.Font12, Instance.GreenBrush, 0, 1.0f);
            if (TickDeepLevelEntity != null)
            {
                string price = TickDeepLevelEntity.LowerLimit.FormatNumberString(TickDeepLevelEntity.CodeID);
                e.Graphics.DrawString(price.ToString(), Instance.Font12B, Instance.BlackBrush, priceRects[2], Instance.CenterFormat);
            }
        }

        /// <summary>
        /// Only the components container is disposed here; the buttons are children in Controls and
        /// are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two rows, 30 pixels apart, in a 2x2 grid of 188-wide buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDTJ = new Button();
            this.btnWBuy = new Button();
            this.btnZTJ = new Button();
            this.btnWSell = new Button();
            this.SuspendLayout();
            // 
            // btnDTJ
            // 
            this.btnDTJ.Cursor = Cursors.Hand;
            this.btnDTJ.FlatAppearance.BorderSize = 0;
            this.btnDTJ.FlatAppearance.MouseDownBackColor = Color.Gray;
            this.btnDTJ.FlatAppearance.MouseOverBackColor = Color.DarkGray;
            this.btnDTJ.FlatStyle = FlatStyle.Flat;
            this.btnDTJ.Location = new Point(189, 0);
            this.btnDTJ.Name = "btnDTJ";
            this.btnDTJ.Size = new Size(188, 23);
            this.btnDTJ.TabIndex = 102;
            this.btnDTJ.UseVisualStyleBackColor = true;
            this.btnDTJ.Click += new EventHandler(this.BtnPriceType_Click);
            this.btnDTJ.Paint += new PaintEventHandler(this.BtnDTJ_Paint);
            // 
            // btnWBuy
            // 
            this.btnWBuy.Cursor = Cursors.Hand;
            this.btnWBuy.FlatAppearance.BorderSize = 0;
            this.btnWBuy.FlatAppearance.MouseDownBackColor = Color.Gray;
            this.btnWBuy.FlatAppearance.MouseOverBackColor = Color.DarkGray;
            this.btnWBuy.FlatStyle = FlatStyle.Flat;
            this.btnWBuy.Location = new Point(0, 30);
            this.btnWBuy.Name = "btnWBuy";
            this.btnWBuy.Size = new Size(188, 23);
            this.btnWBuy.TabIndex = 103;
            this.btnWBuy.UseVisualStyleBackColor = true;
            this.btnWBuy.Click += new EventHandler(this.BtnPriceType_Click);
            this.btnWBuy.Paint += new PaintEventHandler(this.BtnWBuy_Paint);
            // 
            // btnZTJ
            // 
            this.btnZTJ.Cursor = Cursors.Hand;
            this.btnZTJ.FlatAppearance.BorderSize = 0;
            this.btnZTJ.FlatAppearance.MouseDownBackColor = Color.Gray;
            this.btnZTJ.FlatAppearance.MouseOverBackColor = Color.DarkGray;
            this.btnZTJ.FlatStyle = FlatStyle.Flat;
            this.btnZTJ.Location = new Point(0, 0);
            this.btnZTJ.Name = "btnZTJ";
            this.btnZTJ.Size = new Size(188, 23);
            this.btnZTJ.TabIndex = 101;
            this.btnZTJ.UseVisualStyleBackColor = true;
            this.btnZTJ.Click += new EventHandler(this.BtnPriceType_Click);
            this.btnZTJ.Paint += new PaintEventHandler(this.BtnZTJ_Paint);
            // 
            // btnWSell
            // 
            this.btnWSell.Cursor = Cursors.Hand;
            this.btnWSell.FlatAppearance.BorderSize = 0;
            this.btnWSell.FlatAppearance.MouseDownBackColor = Color.Gray;
            this.btnWSell.FlatAppearance.MouseOverBackColor = Color.DarkGray;
            this.btnWSell.FlatStyle = FlatStyle.Flat;
            this.btnWSell.Location = new Point(189, 30);
            this.btnWSell.Name = "btnWSell";
            this.btnWSell.Size = new Size(188, 23);
            this.btnWSell.TabIndex = 104;
            this.btnWSell.UseVisualStyleBackColor = true;
            this.btnWSell.Click += new EventHandler(this.BtnPriceType_Click);
            this.btnWSell.Paint += new PaintEventHandler(this.BtnWSell_Paint);
            // 
            // DynamicPricePlateUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CausesValidation = false;
            this.Controls.Add(this.btnZTJ);
            this.Controls.Add(this.btnDTJ);
            this.Controls.Add(this.btnWBuy);
            this.Controls.Add(this.btnWSell);
            this.DoubleBuffered = true;
            this.Name = "DynamicPricePlateUC";
            this.Size = new Size(377, 54);
            this.ResumeLayout(false);
        }
    }
}
