/*
 * WinForms control with a caption label above a DevExpress TreeList that shows each record's Name
 * from FuncInvokeTreeViewModel.InvokeRecords. The constructor gets the view model from the
 * ServiceLocator and binds the tree outside design mode. A left double-click on a cell or expand
 * button passes that node's data record to the view model's OpenCommand. Expanding or collapsing a
 * node copies its state into the TacticInvokeDataItem's IsExpanded. When node indents are drawn,
 * that flag is pushed back onto the node, so the item's flag decides what the tree shows.
 */
using DevExpress.Mvvm;
using DevExpress.XtraTreeList;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms;
using System.Drawing;
using BriviVik.Common;

namespace ZenleTec.Modules.Tactic.Views
{
    public class FuncInvokeTreeUC : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TreeList treeInvoke;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;

        public FuncInvokeTreeUC()
        {
            InitializeComponent();
            // The view model must be resolved before BindData, which reads its InvokeRecords and
            // OpenCommand.
            ViewModel = ServiceLocator.Current.GetInstance<FuncInvokeTreeViewModel>();
            if (!this.DesignMode)
            {
                BindData();
            }
        }

        public FuncInvokeTreeViewModel ViewModel { get; set; }

        private void BindData()
        {
            treeInvoke.DataSource = ViewModel.InvokeRecords;
            treeInvoke.CustomDrawNodeIndent += TreeInvoke_CustomDrawNodeIndent;
            treeInvoke.AfterCollapse += TreeInvoke_AfterCollapse;
            treeInvoke.AfterExpand += TreeInvoke_AfterExpand;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Only left double-clicks that land on a cell or on a node's expand button open anything;
        /// hits elsewhere in the tree are ignored.
        /// </summary>
        private void treeInvoke_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            TreeListHitInfo info = treeInvoke.CalcHitInfo(e.Location);
            if (info.HitInfoType == HitInfoType.Button || info.HitInfoType == HitInfoType.Cell)
            {
                // Passes the node's data record as it is; OpenCommand's handler decides what to do
                // with it.
                var funcInfo = treeInvoke.GetDataRecordByNode(info.Node);
                ViewModel.OpenCommand.Execute(funcInfo);
            }
        }

        /// <summary>
        /// Copies the node's expanded state into the item so the drawing handler later restores
        /// this same state. Records that are not TacticInvokeDataItem are skipped.
        /// </summary>
        private void TreeInvoke_AfterExpand(object sender, NodeEventArgs e)
        {
            var item = this.treeInvoke.GetDataRecordByNode(e.Node) as TacticInvokeDataItem;
            if (item != null)
            {
                item.IsExpanded = e.Node.Expanded;
            }

        }

        /// <summary>
        /// Same copy as the expand handler, run after a collapse.
        /// </summary>
        private void TreeInvoke_AfterCollapse(object sender, NodeEventArgs e)
        {
            var item = this.treeInvoke.GetDataRecordByNode(e.Node) as TacticInvokeDataItem;
            if (item != null)
            {
                item.IsExpanded = e.Node.Expanded;
            }
        }

        /// <summary>
        /// When a node's expanded state differs from its item's flag, the flag wins. For example, a
        /// node shown collapsed whose item has IsExpanded true is expanded again while its indent
        /// is drawn.
        /// </summary>
        private void TreeInvoke_CustomDrawNodeIndent(object sender, CustomDrawNodeIndentEventArgs e)
        {
            var data = this.treeInvoke.GetDataRecordByNode(e.Node) as TacticInvokeDataItem;
            if (data != null && e.Node.Expanded != data.IsExpanded)
            {
                e.Node.Expanded = data.IsExpanded;
            }
        }

        /// <summary>
        /// Only the label is recoloured: Dark uses ThemeColors.TextDefaultWhite, and every other
        /// theme uses black.
        /// </summary>
        public void SetTheme(ThemeType themeType)
        {
            if (themeType == ThemeType.Dark)
            {
                this.label1.ForeColor = ThemeColors.TextDefaultWhite;
            }
            else
            {
                this.label1.ForeColor = System.Drawing.Color.Black;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.treeInvoke = new DevExpress.XtraTreeList.TreeList();
            this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.treeInvoke)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "调用列表";
            // 
            // treeInvoke
            // 
            this.treeInvoke.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeInvoke.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colName});
            this.treeInvoke.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeInvoke.Location = new System.Drawing.Point(0, 21);
            this.treeInvoke.Margin = new System.Windows.Forms.Padding(0);
            this.treeInvoke.Name = "treeInvoke";
            this.treeInvoke.OptionsBehavior.Editable = false;
            this.treeInvoke.OptionsBehavior.ReadOnly = true;
            this.treeInvoke.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeInvoke.OptionsView.ShowColumns = false;
            this.treeInvoke.OptionsView.ShowHorzLines = false;
            this.treeInvoke.OptionsView.ShowIndicator = false;
            this.treeInvoke.OptionsView.ShowVertLines = false;
            this.treeInvoke.RowHeight = 20;
            this.treeInvoke.Size = new System.Drawing.Size(220, 299);
            this.treeInvoke.TabIndex = 1;
            this.treeInvoke.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeInvoke_MouseDoubleClick);
            // 
            // colName
            // 
            this.colName.Caption = "名称";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            // 
            // FuncInvokeTreeUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.treeInvoke);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FuncInvokeTreeUC";
            this.Size = new System.Drawing.Size(220, 320);
            ((System.ComponentModel.ISupportInitialize)(this.treeInvoke)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
