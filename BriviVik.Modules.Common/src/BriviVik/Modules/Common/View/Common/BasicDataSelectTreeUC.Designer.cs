namespace BriviVik.Modules.Common.View.Common
{
    partial class BasicDataSelectTreeUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.gcKey = new DevExpress.XtraGrid.GridControl();
            this.gvKey = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcSecondKey = new DevExpress.XtraGrid.GridControl();
            this.gvSecondKey = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.treeListAll = new DevExpress.XtraTreeList.TreeList();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pLinqInstantFeedbackSource_Key = new DevExpress.Data.PLinq.PLinqInstantFeedbackSource();
            this.pLinqInstantFeedbackSource_SecondKey = new DevExpress.Data.PLinq.PLinqInstantFeedbackSource();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcSecondKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSecondKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListAll)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.tableLayoutPanel1.Controls.Add(this.gcKey, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.gcSecondKey, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.treeListAll, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(746, 559);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gcKey
            // 
            this.gcKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcKey.Location = new System.Drawing.Point(153, 0);
            this.gcKey.MainView = this.gvKey;
            this.gcKey.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.gcKey.Name = "gcKey";
            this.gcKey.Size = new System.Drawing.Size(387, 524);
            this.gcKey.TabIndex = 18;
            this.gcKey.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvKey});
            // 
            // gvKey
            // 
            this.gvKey.GridControl = this.gcKey;
            this.gvKey.Name = "gvKey";
            this.gvKey.OptionsCustomization.AllowColumnMoving = false;
            this.gvKey.OptionsCustomization.AllowFilter = false;
            this.gvKey.OptionsCustomization.AllowGroup = false;
            this.gvKey.OptionsFind.FindNullPrompt = "搜索基础数据键名...";
            this.gvKey.OptionsFind.ShowClearButton = false;
            this.gvKey.OptionsFind.ShowFindButton = false;
            // 
            // gcSecondKey
            // 
            this.gcSecondKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcSecondKey.Location = new System.Drawing.Point(546, 0);
            this.gcSecondKey.MainView = this.gvSecondKey;
            this.gcSecondKey.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.gcSecondKey.Name = "gcSecondKey";
            this.gcSecondKey.Size = new System.Drawing.Size(197, 524);
            this.gcSecondKey.TabIndex = 19;
            this.gcSecondKey.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvSecondKey});

            // 
            // gvSecondKey
            // 
            this.gvSecondKey.GridControl = this.gcSecondKey;
            this.gvSecondKey.Name = "gvSecondKey";
            this.gvSecondKey.OptionsCustomization.AllowColumnMoving = false;
            this.gvSecondKey.OptionsCustomization.AllowFilter = false;
            this.gvSecondKey.OptionsCustomization.AllowGroup = false;
            this.gvSecondKey.OptionsFind.FindNullPrompt = "搜索关联标的...";
            this.gvSecondKey.OptionsFind.ShowClearButton = false;
            this.gvSecondKey.OptionsFind.ShowFindButton = false;
            // 
            // treeListAll
            // 
            this.treeListAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListAll.KeyFieldName = "UID";
            this.treeListAll.Location = new System.Drawing.Point(3, 3);
            this.treeListAll.Name = "treeListAll";
            this.treeListAll.OptionsBehavior.Editable = false;
            this.treeListAll.OptionsView.ShowColumns = true;
            this.treeListAll.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.treeListAll.OptionsView.ShowHorzLines = false;
            this.treeListAll.OptionsView.ShowIndicator = false;
            this.treeListAll.OptionsView.ShowVertLines = false;
            this.treeListAll.Size = new System.Drawing.Size(190, 373);
            this.treeListAll.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 3);
            this.flowLayoutPanel1.Controls.Add(this.btnOK);
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(581, 527);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(162, 29);
            this.flowLayoutPanel1.TabIndex = 20;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(3, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(84, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pLinqInstantFeedbackSource_Key
            // 
            this.pLinqInstantFeedbackSource_Key.GetEnumerable += new System.EventHandler<DevExpress.Data.PLinq.GetEnumerableEventArgs>(this.pLinqInstantFeedbackSource_Key_GetEnumerable);
            // 
            // pLinqInstantFeedbackSource_SecondKey
            // 
            this.pLinqInstantFeedbackSource_SecondKey.GetEnumerable += new System.EventHandler<DevExpress.Data.PLinq.GetEnumerableEventArgs>(this.pLinqInstantFeedbackSource_SecondKey_GetEnumerable);
            // 
            // BasicDataSelectTreeUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BasicDataSelectTreeUC";
            this.Size = new System.Drawing.Size(746, 559);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcSecondKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSecondKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListAll)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraTreeList.TreeList treeListAll;
        private DevExpress.XtraGrid.GridControl gcKey;
        private DevExpress.XtraGrid.Views.Grid.GridView gvKey;
        private DevExpress.XtraGrid.GridControl gcSecondKey;
        private DevExpress.XtraGrid.Views.Grid.GridView gvSecondKey;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnOK;

        private System.Windows.Forms.Button btnCancel;
        private DevExpress.Data.PLinq.PLinqInstantFeedbackSource pLinqInstantFeedbackSource_Key;
        private DevExpress.Data.PLinq.PLinqInstantFeedbackSource pLinqInstantFeedbackSource_SecondKey;
    }
}
