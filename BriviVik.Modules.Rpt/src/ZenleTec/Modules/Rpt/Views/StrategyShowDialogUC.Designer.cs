using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZenleTec.Modules.Rpt.Views
{
    partial class StrategyShowDialogUC
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public StrategyShowDialogViewModel ViewModel { get; private set; } = new StrategyShowDialogViewModel();

        System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();

        System.Windows.Forms.Padding ZeroMargin = new System.Windows.Forms.Padding(0);

        System.Windows.Forms.Padding ClMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);

        System.Windows.Forms.AnchorStyles LbAnchorStyles = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;

        int ROWHEIGHT = 26;
        int ControlWidth = 146;

        public StrategyShowDialogUC()
        {
            InitializeComponent();
            this.Load += StrategyShowDialogUC_Load;
            ROWHEIGHT = (int)(ROWHEIGHT * CyvaNix.Common.Win32Helper.ScaleY);
            this.btOK.Height = this.btCancel.Height = (int)(this.btOK.Height * CyvaNix.Common.Win32Helper.ScaleY);
            this.gcStrategyInfos.Visible = false;
            this.ViewModel.Refresh();

            this.pnCtls.AutoScroll = false;
            RefreshPanel();
        }

        private void StrategyShowDialogUC_Load(object sender, EventArgs e)
        {
            this.Load -= StrategyShowDialogUC_Load;
            FindForm().FormClosing += StrategyShowDialogUC_FormClosing;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            var tm = m_Timer;
            if (tm == null) return;

            tm.Enabled = false;
            ViewModel.Refresh();
            if (m_Timer != null) tm.Enabled = true;
        }

        private void StrategyShowDialogUC_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (ViewModel == null) return;
            if (ViewModel.ShowItems.Count > 0 && System.Windows.Forms.MessageBox.Show("关闭界面会将待处理任务设为取消状态，确认继续关闭吗？", "确认关闭", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK)
            {
                e.Cancel = true;
                return;
            }

            if (m_Timer != null)
            {
                m_Timer.Enabled = false;
                m_Timer = null;
            }

            this.ViewModel?.CancelAll();
            ViewModel = null;
        }

        ZenleTec.Modules.Entities.Rpt.StrategyShowDialogItem GetCurrentItem()
        {
            var showItem = this.gvStrategyInfos.GetFocusedRow() as ZenleTec.Modules.Entities.Rpt.StrategyShowDialogItem;
            if (showItem != null && ViewModel.ShowItems.Contains(showItem)) return showItem;

            return ViewModel.ShowItems.FirstOrDefault();
        }

        void RefreshPanel()
        {
            var item = GetCurrentItem();
            if (item == null) return;

            if (item.DtProRowCols.Count == 0)
            {
                if (this.pnCtls.Controls.Count > 0) this.pnCtls.Controls.Clear();
                return;
            }

            Dictionary<Control, KeyValuePair<int, int>> dtCls = new Dictionary<Control, KeyValuePair<int, int>>();
            this.pnCtls.SuspendLayout();
            this.pnCtls.Controls.Clear();

            var tlpSettings = new System.Windows.Forms.TableLayoutPanel() { Margin = ZeroMargin, Height = ROWHEIGHT * (item.RowCounts + 1), Width = BriviVik.Common.AppHelper.MainForm.Width, AutoScroll = true};
            tlpSettings.SuspendLayout();
            tlpSettings.ColumnCount = item.ColCounts + 1;
            int i = item.ColCounts;
            while (i-- > 0) tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute));
            tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            foreach (var kvCw in item.DtColWidth)
            {
                if (kvCw.Key < item.ColCounts)
                    tlpSettings.ColumnStyles[(int)kvCw.Key].Width = kvCw.Value;
            }
            tlpSettings.RowCount = item.RowCounts + 1;
            i = item.RowCounts;
            while (i-- > 0) tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, ROWHEIGHT));
            tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());

            item.GetAllHsPros().ForEach(c => SetControlRowCol(c, item.DtProValues[c]));

            float totalWidth = 0f;

            foreach (var kv in dtCls)
            {
                totalWidth = 0f;
                for (int c = kv.Value.Key; c <= kv.Value.Value; ++c)
                {
                    totalWidth += tlpSettings.ColumnStyles[c].Width;
                }

                totalWidth -= kv.Key.Margin.Left + kv.Key.Margin.Right;
                if (kv.Key.Width < totalWidth)
                {
                    var w = (int)totalWidth - kv.Key.Width;
                    kv.Key.Width += w;
                    kv.Key.Controls[0].Width += w;
                }
            }

            totalWidth = 0f;

            for (int c= 0;c<tlpSettings.ColumnStyles.Count - 1;c++)
            {
                totalWidth += tlpSettings.ColumnStyles[c].Width;
            }

            var pnWidth = (int)totalWidth + ROWHEIGHT;
            if (pnWidth > this.pnCtls.Width || tlpSettings.Height > this.pnCtls.Height)
            {
                var orgSize = this.Size;

                this.Size = new System.Drawing.Size(
                    Math.Min(orgSize.Width + Math.Max(0, pnWidth - this.pnCtls.Width), Math.Max(orgSize.Width, BriviVik.Common.AppHelper.MainForm.Width - 26)),
                    Math.Min(orgSize.Height + Math.Max(0, tlpSettings.Height - this.pnCtls.Height), Math.Max(100, BriviVik.Common.AppHelper.MainForm.Height - 260)));
            }

            if (pnWidth <= this.pnCtls.Width && tlpSettings.Height <= this.pnCtls.Height)
            {
                tlpSettings.AutoScroll = false;
            }

            tlpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnCtls.Controls.Add(tlpSettings);
            tlpSettings.ResumeLayout();
            this.pnCtls.ResumeLayout();

            void SetControlRowCol(torsafen.NativeShowDialogPro pro, List<string> lsValues)
            {
                int colCs = pro.crossCol > 1 ? this.ControlWidth : item.DtColWidth.ContainsKey(pro.col) ? (int)item.DtColWidth[pro.col] : this.ControlWidth;
                List<Control> lsCls = new List<Control>();
                switch (pro.type)
                {
                    case "label":
                        var lb = new Label();
                        lb.Margin = new Padding(pro.col == 0 ? 3 : 15, 0, 0, 0);
                        lb.Anchor = LbAnchorStyles;
                        lb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        lb.AutoSize = true;
                        lb.Text = lsValues.FirstOrDefault();
                        lb.Width = lb.PreferredSize.Width + (int)(10 * CyvaNix.Common.Win32Helper.ScaleX);
                        AddColPanel(pro, lb, (int)pro.col, 1, 1);
                        return;
                    case "radio":
                        foreach (var v in lsValues)
                            lsCls.Add(new RadioButton() { Text = v });
                        (lsCls[0] as System.Windows.Forms.RadioButton).Checked = true;
                        break;
                    case "checkbox":
                        foreach (var v in lsValues)
                            lsCls.Add(new CheckBox() { Text = v });
                        break;
                    case "combbox":
                        var cbox = new System.Windows.Forms.ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
                        cbox.Size = new System.Drawing.Size((int)(colCs * CyvaNix.Common.Win32Helper.ScaleX), (int)(22 * CyvaNix.Common.Win32Helper.ScaleY));
                        lsCls.Add(cbox);
                        foreach (var v in lsValues)
                            cbox.Items.Add(v);
                        if (cbox.SelectedIndex != 0)
                            cbox.SelectedIndex = 0;
                        break;
                    case "input":
                        var tbInput = new System.Windows.Forms.TextBox() { Text = lsValues.FirstOrDefault() };
                        tbInput.Size = new System.Drawing.Size((int)(colCs * CyvaNix.Common.Win32Helper.ScaleX), (int)(21 * CyvaNix.Common.Win32Helper.ScaleY));
                        lsCls.Add(tbInput);
                        break;
                    case "date":
                        DateTime dttm = DateTime.Now;
                        double ifVal;
                        if (lsValues.Count > 0 && double.TryParse(lsValues[0], out ifVal) && ifVal > 0)
                        {
                            dttm = CyvaNix.Common.NormalCommon.Timett_With_Mill_Data((long)(ifVal * 1000000000));
                        }
                        var dPicker = new System.Windows.Forms.DateTimePicker() { Value = dttm };
                        dPicker.Format = System.Windows.Forms.DateTimePickerFormat.Long;
                        dPicker.Size = new System.Drawing.Size((int)(colCs * CyvaNix.Common.Win32Helper.ScaleX), (int)(21 * CyvaNix.Common.Win32Helper.ScaleY));
                        lsCls.Add(dPicker);
                        break;
                    case "datetime":
                        dttm = DateTime.Now;
                        if (lsValues.Count > 0 && double.TryParse(lsValues[0], out ifVal) && ifVal > 0)
                        {
                            dttm = CyvaNix.Common.NormalCommon.Timett_With_Mill_Data((long)(ifVal * 1000000000));
                        }
                        var dtPicker = new System.Windows.Forms.DateTimePicker() { Value = dttm };
                        dtPicker.CustomFormat = "yyyy/MM/dd HH:mm:ss";
                        dtPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
                        dtPicker.Size = new System.Drawing.Size((int)(colCs * CyvaNix.Common.Win32Helper.ScaleX), (int)(21 * CyvaNix.Common.Win32Helper.ScaleY));
                        lsCls.Add(dtPicker);
                        break;
                    case "symbol":
                        var tbSymbol = new System.Windows.Forms.TextBox() { Text = lsValues.FirstOrDefault() };
                        tbSymbol.Size = new System.Drawing.Size((int)(colCs * CyvaNix.Common.Win32Helper.ScaleX), (int)(21 * CyvaNix.Common.Win32Helper.ScaleY));
                        tbSymbol.MouseClick += (o, e) =>
                        {
                            m_EnterTextBox = o as TextBox;
                            BriviVik.Modules.Common.ClientHelper.ShowInsertGoodsTactic(ZenleTec.Modules.Entities.Insert.ESearchType.Goods, InsertGoodsService_Inserted, true, true, true);
                        };
                        tbSymbol.Enter += this.TextBox_Enter;
                        tbSymbol.Leave += this.TextBox_Leave;
                        lsCls.Add(tbSymbol);
                        break;
                    case "industryids":
                        var tbIndustryids = new System.Windows.Forms.TextBox() { Text = lsValues.FirstOrDefault() };
                        if (lsValues.Count != 1 || !lsValues[0].StartsWith("[") || !lsValues[0].EndsWith("]"))
                        {
                            tbIndustryids.Text = "[" + String.Join(",", lsValues) + "]";
                        }
                        tbIndustryids.Size = new System.Drawing.Size((int)(colCs * CyvaNix.Common.Win32Helper.ScaleX), (int)(21 * CyvaNix.Common.Win32Helper.ScaleY));
                        tbIndustryids.MouseClick += (o, e) => 
                        {
                            var tb = o as TextBox;
                            if (Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowQuotesTypesDialog(FindForm(), BriviVik.Common.Interface.QuotesTypeResultMode.QuotesTypeResultMode_BoardID, tb.Text, out var typeIds))
                            {
                                tb.Text = typeIds;
                            }
                        };
                        tbIndustryids.Enter += this.TextBox_Enter;
                        tbIndustryids.Leave += this.TextBox_Leave;
                        lsCls.Add(tbIndustryids);
                        break;
                    case "dic":
                        var tbDic = new System.Windows.Forms.TextBox() { Text = lsValues.FirstOrDefault() };
                        if (lsValues.Count != 1 || !lsValues[0].StartsWith("[") || !lsValues[0].EndsWith("]"))
                        {
                            tbDic.Text = "[" + String.Join(",", lsValues) + "]";
                        }
                        tbDic.Size = new System.Drawing.Size((int)(colCs * CyvaNix.Common.Win32Helper.ScaleX), (int)(21 * CyvaNix.Common.Win32Helper.ScaleY));
                        tbDic.MouseClick += (o, e) => 
                        {
                            var tb = o as TextBox;
                            if (Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowBasicDataSelectDialog(FindForm(), tb.Text, out var dictIds))
                            {
                                tb.Text = dictIds;
                            }
                        };
                        tbDic.Enter += this.TextBox_Enter;
                        tbDic.Leave += this.TextBox_Leave;
                        lsCls.Add(tbDic);
                        break;
                }
                if (lsCls.Count == 0)
                    return;

                var flc = new System.Windows.Forms.FlowLayoutPanel();
                flc.Margin = this.ZeroMargin;
                flc.Tag = pro;
                int w = 0;
                foreach (var flcCtl in lsCls)
                {
                    if ("radio"==pro.type)
                    {
                        (flcCtl as RadioButton).AutoSize = true;
                        flcCtl.Margin = new Padding(this.ClMargin.Left, (this.ROWHEIGHT - flcCtl.Height + 2) / 2, this.ClMargin.Right, (this.ROWHEIGHT - flcCtl.Height - 2) / 2);
                    }
                    else if ("checkbox" == pro.type)
                    {
                        (flcCtl as CheckBox).AutoSize = true;
                        flcCtl.Margin = new Padding(this.ClMargin.Left, (this.ROWHEIGHT - flcCtl.Height + 4) / 2, this.ClMargin.Right, (this.ROWHEIGHT - flcCtl.Height - 4) / 2);
                    }
                    else
                        flcCtl.Margin = this.ClMargin;

                    flc.Controls.Add(flcCtl);
                    w += GetWidth(flcCtl);
                }

                int h = Math.Max(lsCls.Max(c => c.Height), ROWHEIGHT);
                int flcWidth = lsCls.Max(cl => GetWidth(cl));
                if (pro.crossRow > 1 && lsCls.Count > 1)
                {
                    if (pro.crossRow > lsCls.Count)
                    {
                        int cr = (int)pro.crossRow / lsCls.Count, allCr = (int)pro.crossRow % lsCls.Count;
                        for (int j = 0; j < lsCls.Count; j++)
                        {
                            var lp = lsCls[j].Margin;
                            int thisRowSpan = cr;
                            if (allCr > 0)
                            {
                                --allCr; ++thisRowSpan;
                            }
                            if (thisRowSpan <= 1) break;
                            lsCls[j].Margin = new Padding(lp.Left, lp.Top, lp.Right, lp.Bottom + (thisRowSpan - 1) * h);
                        }
                        w = flcWidth;
                    }
                    else
                    {
                        long allCr = pro.crossRow;
                        long needCol = lsCls.Count / allCr;
                        if (lsCls.Count % allCr > 0) ++needCol;
                        w = (int)needCol * flcWidth;
                    }
                }

                flc.AutoSize = false;
                flc.Size = new System.Drawing.Size(w, h * (int)pro.crossRow);

                AddColPanel(pro, flc, (int)pro.col, (int)pro.crossCol, (int)pro.crossRow);
            }

            void AddColPanel(torsafen.NativeShowDialogPro pro, System.Windows.Forms.Control cl, int colindex, int colspan, int rowspan)
            {
                int lastColIndex = colindex + colspan - 1;
                if (cl.Controls.Count > 0 && !(cl.Controls[0] is System.Windows.Forms.RadioButton) && !(cl.Controls[0] is System.Windows.Forms.CheckBox))
                    dtCls.Add(cl, new KeyValuePair<int, int>(colindex, lastColIndex));

                int clw = cl.Width + cl.Margin.Left + cl.Margin.Right;
                while (lastColIndex-- > colindex)
                {
                    clw -= (int)tlpSettings.ColumnStyles[lastColIndex + 1].Width;
                }

                if (clw > tlpSettings.ColumnStyles[colindex].Width)
                    tlpSettings.ColumnStyles[colindex].Width = clw;

                tlpSettings.Controls.Add(cl, colindex, (int)pro.row);
                if (colspan > 1) tlpSettings.SetColumnSpan(cl, colspan);
                if (rowspan > 1) tlpSettings.SetRowSpan(cl, rowspan);
            }
        }


        private void TextBox_Enter(object sender, System.EventArgs args)
        {
            (sender as TextBox).ReadOnly = true;
        }

        private void TextBox_Leave(object sender, System.EventArgs args)
        {
            (sender as TextBox).ReadOnly = false;
        }

        TextBox m_EnterTextBox = null;
        private void InsertGoodsService_Inserted(object sender, Modules.Interfaces.Insert.InsertedEventArgs e)
        {
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count >= 1 && m_EnterTextBox != null)
            {
                m_EnterTextBox.Text = e.InsertGoodsItems.First().CodeID.GoodsEx;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            var item = GetCurrentItem();
            if (item == null)
            {
                FindForm().Close();
                return;
            }

            torsafen.NativeShowDialogResult sr = new torsafen.NativeShowDialogResult() { type = torsafen.NativeShowDialogRetType.Dlg_Result_OK };
            {
                var dialogRet = new List<torsafen.NativeShowDialogRet>();

                var mainPnl = this.pnCtls.Controls.Count <= 0 ? null : this.pnCtls.Controls[0] as System.Windows.Forms.TableLayoutPanel;
                if (mainPnl != null)
                    foreach (System.Windows.Forms.Control ctl in mainPnl.Controls)
                    {
                        var c = ctl as System.Windows.Forms.FlowLayoutPanel;
                        if (c == null || c.Controls.Count == 0)
                            continue;
                        var pro = c.Tag as torsafen.NativeShowDialogPro;
                        if (pro == null)
                            continue;
                        var lsValues = new List<string>(); bool vtExceptLs = false;
                        switch (pro.type)
                        {
                            case "radio":
                                foreach (System.Windows.Forms.RadioButton rb in c.Controls)
                                {
                                    if (rb.Checked)
                                        lsValues.Add(rb.Text);
                                }
                                break;
                            case "combbox":
                                if ((c.Controls[0] as System.Windows.Forms.ComboBox).SelectedItem != null)
                                    lsValues.Add((c.Controls[0] as System.Windows.Forms.ComboBox).SelectedItem as string);
                                break;
                            case "checkbox":
                                vtExceptLs = !pro.data.type.ToString().Contains("Array");
                                foreach (System.Windows.Forms.CheckBox rb in c.Controls)
                                {
                                    if (rb.Checked)
                                        lsValues.Add(rb.Text);
                                }
                                break;
                            case "input":
                            case "symbol":
                                pro.data.type = torsafen.NativeTBLDataType.DataType_String;
                                lsValues.Add((c.Controls[0] as System.Windows.Forms.TextBox).Text);
                                break;
                            case "industryids":
                            case "dic":
                                pro.data.type = torsafen.NativeTBLDataType.DataType_IntegerArray;
                                var dtString = (c.Controls[0] as System.Windows.Forms.TextBox).Text;
                                if (dtString.Length > 2)
                                    lsValues.AddRange(dtString.Substring(1, dtString.Length - 2).Split(','));
                                break;
                            case "date":
                                pro.data.type = torsafen.NativeTBLDataType.DataType_TimeStamp;
                                lsValues.Add(CyvaNix.Common.NormalCommon.GetNDateFromDateTime((c.Controls[0] as System.Windows.Forms.DateTimePicker).Value).ToString());
                                break;
                            case "datetime":
                                pro.data.type = torsafen.NativeTBLDataType.DataType_TimeStamp;
                                lsValues.Add((CyvaNix.Common.NormalCommon.DateTimeToSecTimett((c.Controls[0] as System.Windows.Forms.DateTimePicker).Value) / 1000000.0).ToString("f6"));
                                break;
                        }

                        dialogRet.Add(new torsafen.NativeShowDialogRet()
                        {
                            btnName = pro.btnName,
                            data = ZenleTec.Modules.Entities.Rpt.StrategyShowDialogItem.GetCtlRetData(vtExceptLs ||
                                                                                                    (!"checkbox".Equals(pro.type) &&
                                                                                                    !"industryids".Equals(pro.type) && !"dic".Equals(pro.type)),
                                                                                                    pro.data.type, lsValues)
                        });
                    }
                 
                sr.dialogRet = dialogRet.ToArray();
            }

            ViewModel.ShowItems.Remove(item);
            if (ViewModel.ShowItems.Count == 0)
                FindForm().Close();
            else
                RefreshPanel();

            System.Threading.Tasks.Task.Run(() =>
            {
                item.SetResult(sr);
            });
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            var item = GetCurrentItem();
            if (item == null)
            {
                FindForm().Close();
                return;
            }

            ViewModel.ShowItems.Remove(item);
            if (ViewModel.ShowItems.Count == 0)
                FindForm().Close();
            else
                RefreshPanel();

            System.Threading.Tasks.Task.Run(() =>
            {
                item.SetResult(ZenleTec.Modules.Entities.Rpt.StrategyShowDialogItem.CancelResult);
            });
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gcStrategyInfos = new DevExpress.XtraGrid.GridControl();
            this.gvStrategyInfos = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colGroupName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnitName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.pnCtls = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcStrategyInfos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStrategyInfos)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.gcStrategyInfos, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btOK, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btCancel, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnCtls, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(314, 156);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gcStrategyInfos
            // 
            this.gcStrategyInfos.Dock = System.Windows.Forms.DockStyle.Left;
            this.gcStrategyInfos.Location = new System.Drawing.Point(3, 3);
            this.gcStrategyInfos.MainView = this.gvStrategyInfos;
            this.gcStrategyInfos.Name = "gcStrategyInfos";
            this.tableLayoutPanel1.SetRowSpan(this.gcStrategyInfos, 2);
            this.gcStrategyInfos.Size = new System.Drawing.Size(20, 150);
            this.gcStrategyInfos.TabIndex = 1;
            this.gcStrategyInfos.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvStrategyInfos});
            // 
            // gvStrategyInfos
            // 
            this.gvStrategyInfos.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colGroupName,
            this.colUnitName});
            this.gvStrategyInfos.GridControl = this.gcStrategyInfos;
            this.gvStrategyInfos.Name = "gvStrategyInfos";
            this.gvStrategyInfos.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.False;
            this.gvStrategyInfos.OptionsCustomization.AllowColumnMoving = false;
            this.gvStrategyInfos.OptionsCustomization.AllowGroup = false;
            this.gvStrategyInfos.OptionsCustomization.AllowQuickHideColumns = false;
            this.gvStrategyInfos.OptionsDetail.EnableMasterViewMode = false;
            this.gvStrategyInfos.OptionsView.ShowGroupPanel = false;
            // 
            // colGroupName
            // 
            this.colGroupName.Caption = "模式";
            this.colGroupName.FieldName = "GroupName";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.OptionsColumn.AllowEdit = false;
            this.colGroupName.OptionsColumn.AllowMove = false;
            this.colGroupName.OptionsColumn.AllowShowHide = false;
            this.colGroupName.Visible = true;
            this.colGroupName.VisibleIndex = 0;
            this.colGroupName.Width = 100;
            // 
            // colUnitName
            // 
            this.colUnitName.Caption = "编号";
            this.colUnitName.FieldName = "UnitName";
            this.colUnitName.Name = "colUnitName";
            this.colUnitName.OptionsColumn.AllowEdit = false;
            this.colUnitName.OptionsColumn.AllowMove = false;
            this.colUnitName.OptionsColumn.AllowShowHide = false;
            this.colUnitName.Visible = true;
            this.colUnitName.VisibleIndex = 1;
            this.colUnitName.Width = 50;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(92, 128);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 25);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "确认(&O)";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Location = new System.Drawing.Point(173, 128);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 25);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "取消(&C)";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // pnCtls
            // 
            this.pnCtls.AutoScroll = true;
            this.tableLayoutPanel1.SetColumnSpan(this.pnCtls, 4);
            this.pnCtls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnCtls.Location = new System.Drawing.Point(26, 0);
            this.pnCtls.Margin = new System.Windows.Forms.Padding(0);
            this.pnCtls.Name = "pnCtls";
            this.pnCtls.Size = new System.Drawing.Size(288, 125);
            this.pnCtls.TabIndex = 4;
            // 
            // StrategyShowDialogUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "StrategyShowDialogUC";
            this.Size = new System.Drawing.Size(314, 156);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcStrategyInfos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStrategyInfos)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl gcStrategyInfos;
        private DevExpress.XtraGrid.Views.Grid.GridView gvStrategyInfos;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private DevExpress.XtraGrid.Columns.GridColumn colGroupName;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitName;
        private System.Windows.Forms.Panel pnCtls;

        internal static int GetWidth(System.Windows.Forms.Control control)
        {
            return control.Width + control.Margin.Left + control.Margin.Right + (int)(10 * CyvaNix.Common.Win32Helper.ScaleX);
        }
    }
}
