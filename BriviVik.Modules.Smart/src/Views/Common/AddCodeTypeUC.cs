using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Smart.ViewModels.Common;

namespace BriviVik.Modules.Smart.Views.Common
{
    /// <summary>
    /// 添加合约品种: exchanges with their commodity types as a tree of check boxes; OK hands the
    /// ticked types to the view model's CheckedCodeTypeList.
    /// </summary>
    public class AddCodeTypeUC : BaseUserControl, IAddCodeType
    {
        private readonly TreeView treeCodeType = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };
        private readonly Button btnOk = new Button { Text = "确定", Dock = DockStyle.Bottom };

        public AddCodeTypeUC()
        {
            this.Size = new System.Drawing.Size(300, 400);
            Controls.Add(treeCodeType);
            Controls.Add(btnOk);
            ViewModel = new AddCodeTypeViewModel(this);
            base.ViewModel = ViewModel;

            var exchNodes = new Dictionary<Guid, TreeNode>();
            foreach (var item in ViewModel.ContractNodeList)
            {
                var node = new TreeNode(item.Category) { Tag = item };
                if (item.ParentID == Guid.Empty)
                {
                    exchNodes[item.UID] = node;
                    treeCodeType.Nodes.Add(node);
                }
                else if (exchNodes.ContainsKey(item.ParentID))
                {
                    exchNodes[item.ParentID].Nodes.Add(node);
                }
            }
            treeCodeType.AfterCheck += TreeCodeType_AfterCheck;
            btnOk.Click += BtnOk_Click;
        }

        public new AddCodeTypeViewModel ViewModel { get; private set; }

        private void TreeCodeType_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Action == TreeViewAction.Unknown)
                return;
            foreach (TreeNode child in e.Node.Nodes)
                child.Checked = e.Node.Checked;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            ViewModel.CheckedCodeTypeList = treeCodeType.Nodes.Cast<TreeNode>()
                .SelectMany(x => x.Nodes.Cast<TreeNode>())
                .Where(x => x.Checked)
                .Select(x => (CategoryEntity)x.Tag)
                .ToList();
            if (Form != null)
                Form.DialogResult = DialogResult.OK;
        }
    }
}
