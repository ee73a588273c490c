namespace ZenleTec.Modules.Tactic.Views
{
    partial class DocumentUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.sciScript = new TBTacticEditor();
            this.cmMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmFind = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCopyLine = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmAutoComplete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmBathComment = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLineComment = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmUnLineComment = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.sciScript)).BeginInit();
            this.cmMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // sciScript
            // 
            this.sciScript.ContextMenuStrip = this.cmMain;
            this.sciScript.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sciScript.LineWrapping.VisualFlags = ScintillaNET.LineWrappingVisualFlags.End;
            this.sciScript.Location = new System.Drawing.Point(0, 0);
            this.sciScript.Margins.Margin1.AutoToggleMarkerNumber = 0;
            this.sciScript.Margins.Margin1.IsClickable = true;
            this.sciScript.Margins.Margin2.Width = 24;
            this.sciScript.Name = "sciScript";
            this.sciScript.Size = new System.Drawing.Size(766, 462);
            this.sciScript.Styles.BraceBad.Bold = true;
            this.sciScript.Styles.BraceBad.FontName = "Consolas";
            this.sciScript.Styles.BraceLight.Bold = true;
            this.sciScript.Styles.BraceLight.FontName = "Consolas";
            this.sciScript.Styles.CallTip.FontName = "Consolas";
            this.sciScript.Styles.ControlChar.FontName = "Consolas";
            this.sciScript.Styles.Default.FontName = "Consolas";
            this.sciScript.Styles.IndentGuide.FontName = "Consolas";
            this.sciScript.Styles.LastPredefined.FontName = "Consolas";
            this.sciScript.Styles.LineNumber.FontName = "Consolas";
            this.sciScript.Styles.Max.FontName = "Consolas";
            this.sciScript.TabIndex = 0;
            this.sciScript.AutoCompleteAccepted += new System.EventHandler<ScintillaNET.AutoCompleteAcceptedEventArgs>(this.sciScript_AutoCompleteAccepted);
            this.sciScript.CharAdded += new System.EventHandler<ScintillaNET.CharAddedEventArgs>(this.sciScript_CharAdded);
            this.sciScript.ModifiedChanged += new System.EventHandler(this.sciScript_ModifiedChanged);
            this.sciScript.StyleNeeded += new System.EventHandler<ScintillaNET.StyleNeededEventArgs>(this.sciScript_StyleNeeded);
            this.sciScript.TextChanged += new System.EventHandler(this.sciScript_TextChanged);
            this.sciScript.Paint += new System.Windows.Forms.PaintEventHandler(this.sciScript_Paint);
            this.sciScript.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sciScript_KeyDown);
            // 
            // cmMain
            // 
            this.cmMain.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmUndo,
            this.tsmRedo,
            this.toolStripSeparator1,
            this.tsmCut,
            this.tsmCopy,
            this.tsmPaste,
            this.toolStripSeparator2,
            this.tsmDelete,
            this.tsmSelectAll,
            this.toolStripSeparator3,
            this.tsmFind,
            this.tsmReplace,
            this.tsmCopyLine,
            this.toolStripSeparator4,
            this.tsmSave,
            this.tsmAutoComplete,
            this.toolStripSeparator5,
            this.tsmBathComment,
            this.tsmLineComment,
            this.tsmUnLineComment});
            this.cmMain.Name = "cmMain";
            this.cmMain.Size = new System.Drawing.Size(167, 238);
            this.cmMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmMain_Opening);
            // 
            // tsmUndo
            // 
            this.tsmUndo.Name = "tsmUndo";
            this.tsmUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.tsmUndo.Size = new System.Drawing.Size(166, 24);
            this.tsmUndo.Text = "撤销";
            this.tsmUndo.Click += new System.EventHandler(this.tsmUndo_Click);
            // 
            // tsmRedo
            // 
            this.tsmRedo.Name = "tsmRedo";
            this.tsmRedo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.tsmRedo.Size = new System.Drawing.Size(166, 24);
            this.tsmRedo.Text = "重复";
            this.tsmRedo.Click += new System.EventHandler(this.tsmRedo_Click);
            // 
            // tsmCut
            // 
            this.tsmCut.Name = "tsmCut";
            this.tsmCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.tsmCut.Size = new System.Drawing.Size(166, 24);
            this.tsmCut.Text = "剪切";
            this.tsmCut.Click += new System.EventHandler(this.tsmCut_Click);
            // 
            // tsmCopy
            // 
            this.tsmCopy.Name = "tsmCopy";
            this.tsmCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.tsmCopy.Size = new System.Drawing.Size(166, 24);
            this.tsmCopy.Text = "复制";
            this.tsmCopy.Click += new System.EventHandler(this.tsmCopy_Click);
            // 
            // tsmPaste
            // 
            this.tsmPaste.Name = "tsmPaste";
            this.tsmPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.tsmPaste.Size = new System.Drawing.Size(166, 24);
            this.tsmPaste.Text = "粘贴";
            this.tsmPaste.Click += new System.EventHandler(this.tsmPaste_Click);
            // 
            // tsmDelete
            // 
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.tsmDelete.Size = new System.Drawing.Size(166, 24);
            this.tsmDelete.Text = "删除";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // 
            // tsmSelectAll
            // 
            this.tsmSelectAll.Name = "tsmSelectAll";
            this.tsmSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.tsmSelectAll.Size = new System.Drawing.Size(166, 24);
            this.tsmSelectAll.Text = "全选";
            this.tsmSelectAll.Click += new System.EventHandler(this.tsmSelectAll_Click);
            // 
            // tsmFind
            // 
            this.tsmFind.Name = "tsmFind";
            this.tsmFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.tsmFind.Size = new System.Drawing.Size(166, 24);
            this.tsmFind.Text = "查找";
            this.tsmFind.Click += new System.EventHandler(this.tsmFind_Click);
            // 
            // tsmReplace
            // 
            this.tsmReplace.Name = "tsmReplace";
            this.tsmReplace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.tsmReplace.Size = new System.Drawing.Size(166, 24);
            this.tsmReplace.Text = "替换";
            this.tsmReplace.Click += new System.EventHandler(this.tsmReplace_Click);
            // 
            // tsmCopyLine
            // 
            this.tsmCopyLine.Name = "tsmCopyLine";
            this.tsmCopyLine.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.tsmCopyLine.Size = new System.Drawing.Size(166, 24);
            this.tsmCopyLine.Text = "复制光标行";
            this.tsmCopyLine.Click += new System.EventHandler(this.tsmCopyLine_Click);
            // 
            // tsmSave
            // 
            this.tsmSave.Name = "tsmSave";
            this.tsmSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.tsmSave.Size = new System.Drawing.Size(166, 24);
            this.tsmSave.Text = "保存";
            this.tsmSave.Click += new System.EventHandler(this.tsmSave_Click);
            // 
            // tsmAutoComplete
            // 
            this.tsmAutoComplete.Name = "tsmAutoComplete";
            this.tsmAutoComplete.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.J)));
            this.tsmAutoComplete.Size = new System.Drawing.Size(166, 24);
            this.tsmAutoComplete.Text = "自动完成";
            this.tsmAutoComplete.Click += new System.EventHandler(this.tsmAutoComplete_Click);
            // 
            // tsmLineComment
            // 
            this.tsmLineComment.Name = "tsmLineComment";
            this.tsmLineComment.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.tsmLineComment.Size = new System.Drawing.Size(166, 24);
            this.tsmLineComment.Text = "行注释";
            this.tsmLineComment.Click += new System.EventHandler(this.tsmLineComment_Click);
            // 
            // tsmUnLineComment
            // 
            this.tsmUnLineComment.Name = "tsmUnLineComment";
            this.tsmUnLineComment.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.tsmUnLineComment.Size = new System.Drawing.Size(166, 24);
            this.tsmUnLineComment.Text = "取消行注释";
            this.tsmUnLineComment.Click += new System.EventHandler(this.tsmUnLineComment_Click);
            // 
            // tsmBathComment
            // 
            this.tsmBathComment.Name = "tsmBathComment";
            this.tsmBathComment.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.tsmBathComment.Size = new System.Drawing.Size(166, 24);
            this.tsmBathComment.Text = "块注释";
            this.tsmBathComment.Click += new System.EventHandler(this.tsmBatchComment_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(163, 6);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(163, 6);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(163, 6);
            // 
            // DocumentUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.sciScript);
            this.Name = "DocumentUC";
            this.Size = new System.Drawing.Size(766, 462);
            ((System.ComponentModel.ISupportInitialize)(this.sciScript)).EndInit();
            this.cmMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TBTacticEditor sciScript;
        private System.Windows.Forms.ContextMenuStrip cmMain;
        private System.Windows.Forms.ToolStripMenuItem tsmUndo;
        private System.Windows.Forms.ToolStripMenuItem tsmRedo;
        private System.Windows.Forms.ToolStripMenuItem tsmCut;
        private System.Windows.Forms.ToolStripMenuItem tsmCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmPaste;
        private System.Windows.Forms.ToolStripMenuItem tsmDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmSelectAll;
        private System.Windows.Forms.ToolStripMenuItem tsmFind;
        private System.Windows.Forms.ToolStripMenuItem tsmReplace;
        private System.Windows.Forms.ToolStripMenuItem tsmCopyLine;
        private System.Windows.Forms.ToolStripMenuItem tsmSave;
        private System.Windows.Forms.ToolStripMenuItem tsmAutoComplete;
        private System.Windows.Forms.ToolStripMenuItem tsmBathComment;
        private System.Windows.Forms.ToolStripMenuItem tsmLineComment;
        private System.Windows.Forms.ToolStripMenuItem tsmUnLineComment;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    }
}
