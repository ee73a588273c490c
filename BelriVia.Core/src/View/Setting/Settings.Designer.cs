namespace BelriVia.Core.View.Setting
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using LanroVik;
    using BriviVik.Modules.Common;
    using BriviVik.Modules.Model;
    using CyvaNix.Common;

    /// <summary>设置界面</summary>
    public class Settings : BriviVik.Modules.Common.Forms.BaseUserControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBoxMenuLeft = new System.Windows.Forms.ListBox();
            this.panelSetContent = new LanroVik.PanelEx();
            this.panelSetTop = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxMenuLeft
            // 
            this.listBoxMenuLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(243)))), ((int)(((byte)(251)))));
            this.listBoxMenuLeft.DisplayMember = "ModuleTitle";
            this.listBoxMenuLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxMenuLeft.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxMenuLeft.FormattingEnabled = true;
            this.listBoxMenuLeft.Location = new System.Drawing.Point(0, 75);
            this.listBoxMenuLeft.Margin = new System.Windows.Forms.Padding(0);
            this.listBoxMenuLeft.Name = "listBoxMenuLeft";
            this.listBoxMenuLeft.TabIndex = 0;
            this.listBoxMenuLeft.ValueMember = "Value";
            // 
            // panelSetContent
            // 
            this.panelSetContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSetContent.Location = new System.Drawing.Point(132, 75);
            this.panelSetContent.Margin = new System.Windows.Forms.Padding(0);
            this.panelSetContent.Name = "panelSetContent";
            this.panelSetContent.TabIndex = 2;
            // 
            // panelSetTop
            // 
            this.panelSetTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(112)))), ((int)(((byte)(193)))));
            this.tableLayoutPanel1.SetColumnSpan(this.panelSetTop, 2);
            this.panelSetTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSetTop.Location = new System.Drawing.Point(0, 0);
            this.panelSetTop.Margin = new System.Windows.Forms.Padding(0);
            this.panelSetTop.Name = "panelSetTop";
            this.panelSetTop.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 132F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.listBoxMenuLeft, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelSetContent, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelSetTop, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(750, 620);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // Settings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "Settings";
            this.Size = new System.Drawing.Size(750, 620);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelSetContent;
        private System.Windows.Forms.ListBox listBoxMenuLeft;
        private System.Windows.Forms.Panel panelSetTop;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        #endregion
        
        #region Field
        /// <summary>加载标记</summary>
        private bool isLoaded;

        /// <summary>ViewModel</summary>
        private SettingsViewModel viewModel;

        #endregion

        /// <summary>
        /// Gets or sets view model
        /// </summary>
        /// <value>The view model</value>
        public SettingsViewModel ViewModel
        {
            get
            {
                return viewModel;
            }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        private BindingSource bs = new BindingSource();

        /// <summary>
        /// Initializes a new instance of the <see cref="Settings" /> class
        /// </summary>       
        public Settings()
        {
            this.InitializeComponent();
            this.ViewModel = new SettingsViewModel();
            this.Init();
        }

        /// <summary>
        /// Overrides OnLoad 初始化UI
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.isLoaded)
            {
                return;
            }

            this.isLoaded = true;
            this.SetBinding();
            this.listBoxMenuLeft.ItemHeight = (int)(25 * Win32Helper.ScaleY);
            this.AttachEvent();
        }

        /// <summary>初始化</summary>
        private void Init()
        {
            this.Text = "系统设置";
            this.AddRadioButtons();           
            ControlAppearance.ControlAutoSize(this, true, true, true, true);
        }

        /// <summary>添加顶级菜单栏</summary>
        private void AddRadioButtons()
        {
            int x = 10;
            int y = 6;
            foreach (ModuleType type in this.ViewModel.ModuleTypeList)
            {
                RadioButton radioBtn = new RadioButton();
                radioBtn.Size = new System.Drawing.Size(68, 64);
                radioBtn.Location = new System.Drawing.Point(x, y);
                radioBtn.Text = type.ModuleTitle;
                radioBtn.Image = type.ModuleImage;
                radioBtn.Appearance = System.Windows.Forms.Appearance.Button;
                radioBtn.BackColor = Color.FromArgb(8, 112, 193);
                radioBtn.FlatAppearance.BorderSize = 0;
                radioBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                radioBtn.ForeColor = System.Drawing.Color.White;
                radioBtn.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
                radioBtn.Padding = new System.Windows.Forms.Padding(1);
                radioBtn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                radioBtn.FlatAppearance.CheckedBackColor = Color.FromArgb(0, 194, 73);
                radioBtn.FlatAppearance.MouseOverBackColor = Color.FromArgb(1, 147, 56);
                radioBtn.FlatAppearance.MouseDownBackColor = Color.FromArgb(4, 130, 30);
                radioBtn.Tag = type;
                x += 85;
                radioBtn.CheckedChanged += this.Radio_CheckedChanged;
                this.panelSetTop.Controls.Add(radioBtn);
            }
        }
        
        /// <summary>设置子级菜单</summary>
        /// <param name="moduleItem">功能模块</param>
        public void SetSelectedModuleType(ModuleItem moduleItem)
        {
             if (this.ViewModel == null || moduleItem == null)
            {
                return;
            }

            foreach (RadioButton rdBtn in this.panelSetTop.Controls)
            {
                rdBtn.Checked = rdBtn.Text == moduleItem.ModuleType.ModuleTitle;
            }
            
            this.ViewModel.SelectedSubModuleItem = moduleItem;
            this.SetContentControl();
        }

        /// <summary>顶级菜单按钮切换事件</summary>
        /// <param name="sender">顶级菜单按钮</param>
        /// <param name="e">事件</param>
        private void Radio_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton r = (RadioButton)sender;
            this.ViewModel.SelectedModuleType = r.Tag as ModuleType;
        }

        /// <summary>绑定事件</summary>
        private void AttachEvent()
        {
            this.listBoxMenuLeft.DrawItem += this.ListBoxMenueft_DrawItem;
            this.listBoxMenuLeft.SelectedValueChanged += this.ListBoxMenuLeft_SelectedValueChanged;
        }

        /// <summary>设置ListBox的显示</summary>
        private void SetContentControl()
        {
            this.panelSetContent.Controls.Clear();
            this.panelSetContent.Controls.Add(this.ViewModel.ResultContent);
        }

        /// <summary>子级功能模块切换事件</summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The</param>
        private void ListBoxMenuLeft_SelectedValueChanged(object sender, EventArgs e)
        {
            this.ViewModel.SelectedSubModuleItem = this.listBoxMenuLeft.SelectedItem as ModuleItem;
            this.SetContentControl();
        }

        /// <summary>绑定数据源</summary>
        private void SetBinding()
        {   
            this.bs.DataSource = this.ViewModel;          
            this.listBoxMenuLeft.DataBindings.Add("DataSource", this.bs, "SubModuleList", false, DataSourceUpdateMode.OnPropertyChanged);
            this.listBoxMenuLeft.DataBindings.Add("SelectedItem", this.bs, "SelectedSubModuleItem", false, DataSourceUpdateMode.OnPropertyChanged);
            // Mono's BindingSource does not pass an item's PropertyChanged on to its bindings: the page list follows SubModuleList here.
            this.ViewModel.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(this.ViewModel.SubModuleList)) this.bs.ResetBindings(false); };
        }
        
        /// <summary>设计ListBox的样式</summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The</param>
        private void ListBoxMenueft_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= this.listBoxMenuLeft.Items.Count)
            {
                return;
            }

            Color lowColor = Color.FromArgb(162, 190, 229);
            Color highColor = Color.FromArgb(237, 243, 251);
            Brush top = null;
            string text = this.listBoxMenuLeft.GetItemText(this.listBoxMenuLeft.Items[e.Index]);
            e.DrawBackground();
            if ((e.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected)
            {
                top = new System.Drawing.SolidBrush(lowColor);
            }
            else
            {
                top = new System.Drawing.SolidBrush(highColor);
            }

            e.Graphics.FillRectangle(top, e.Bounds);
            e.DrawFocusRectangle();

            using (StringFormat centerFormat = new StringFormat())
            {
                centerFormat.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(text, e.Font, System.Drawing.Brushes.Black, e.Bounds, centerFormat);
            }

            top?.Dispose();
        }

        /// <summary>顶级菜单单选鼠标离开事件</summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The</param>
        private void rdBtnSettings_MouseLeave(object sender, EventArgs e)
        {
            ((RadioButton)sender).BackColor = Color.FromArgb(1, 147, 56);
        }
    }
}
