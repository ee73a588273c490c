using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Interfaces;

namespace Tests.BriviVikCommon
{
    [Collection("ServiceLocator")]
    public class CustomBoardTests
    {
        // 新建 on a custom group of the board picker opens the add dialog on that group's own items.
        [Fact]
        public void AddOnACustomGroupOpensTheDialogOnItsItems()
        {
            var group = new CustomQuoteGroup("G1");
            group.CustomQuoteItems.Add(new CustomQuoteItem { ID = "g1a", Title = "a", GroupName = "G1" });
            object items = null;
            try
            {
                AddNewOn(tree => tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "G1"), add =>
                {
                    items = add.ViewModel.CqiList;
                    add.ViewModel.CancelWindowCmd.Execute(null);
                }, () => SysGlobals.CustomQuoteList.Add(group));
            }
            finally
            {
                SysGlobals.CustomQuoteList.Remove(group);
            }
            Assert.Same(group.CustomQuoteItems, items);
        }

        // 新建 on the custom root, which is no group: the picker asks for a group first instead of opening an add
        // dialog whose OK has no group list to add to.
        [Fact]
        public void AddOnTheCustomRootOpensNoDialogWithoutAGroup()
        {
            Exception error = null;
            AddNewOn(tree => tree.Nodes.Cast<TreeNode>().Single(n => n.Text == Resource.QuotesTypeCustom), add =>
            {
                try { add.ViewModel.AddCustomQuoteItemCmd.Execute(null); }
                catch (Exception ex) { error = ex; add.ViewModel.CancelWindowCmd.Execute(null); }
            });
            Assert.Null(error);
        }

        // Shows the picker with its 新建 node on a form, selects the node that pick finds and clicks 新建; an add
        // dialog that opens is handed to answer. loaded runs once the saved custom boards are read.
        private static void AddNewOn(Func<TreeView, TreeNode> pick, Action<AddCustomQuotes> answer, Action loaded = null)
        {
            DataManager.Instance.Init(false);
            CustomQuoteHelper.LoadCustomQuote(false);
            loaded?.Invoke();
            var container = new CompositionContainer();
            container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var view = new QuotesTypesView(false, false, false, showNewNode: true);
            var form = new Form();
            form.Controls.Add(view);
            EventHandler dialog = (s, e) =>
            {
                var add = Application.OpenForms.Cast<Form>().Where(f => f.Modal).SelectMany(f => f.Controls.OfType<AddCustomQuotes>()).FirstOrDefault();
                if (add != null) answer(add);
            };
            try
            {
                form.Show();
                var tree = (TreeView)typeof(QuotesTypesView).GetField("treeView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                tree.SelectedNode = pick(tree);
                Application.Idle += dialog;
                typeof(QuotesTypesView).GetMethod("btnAddNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, EventArgs.Empty });
            }
            finally
            {
                Application.Idle -= dialog;
                form.Close();
            }
        }
    }
}
