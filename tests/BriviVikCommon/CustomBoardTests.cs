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
            DataManager.Instance.Init(false);
            CustomQuoteHelper.LoadCustomQuote(false);
            var group = new CustomQuoteGroup("G1");
            group.CustomQuoteItems.Add(new CustomQuoteItem { ID = "g1a", Title = "a", GroupName = "G1" });
            SysGlobals.CustomQuoteList.Add(group);
            var container = new CompositionContainer();
            container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var view = new QuotesTypesView(false, false, false, showNewNode: true);
            var form = new Form();
            form.Controls.Add(view);
            object items = null;
            EventHandler dialog = (s, e) =>
            {
                var add = Application.OpenForms.Cast<Form>().Where(f => f.Modal).SelectMany(f => f.Controls.OfType<AddCustomQuotes>()).FirstOrDefault();
                if (add == null) return;
                items = add.ViewModel.CqiList;
                add.ViewModel.CancelWindowCmd.Execute(null);
            };
            try
            {
                form.Show();
                var tree = (TreeView)typeof(QuotesTypesView).GetField("treeView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "G1");
                Application.Idle += dialog;
                typeof(QuotesTypesView).GetMethod("btnAddNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, EventArgs.Empty });
            }
            finally
            {
                Application.Idle -= dialog;
                SysGlobals.CustomQuoteList.Remove(group);
                form.Close();
            }
            Assert.Same(group.CustomQuoteItems, items);
        }

        // 新建 on the custom root, which is no group: the picker asks for a group first instead of opening an add
        // dialog whose OK has no group list to add to.
        [Fact]
        public void AddOnTheCustomRootOpensNoDialogWithoutAGroup()
        {
            DataManager.Instance.Init(false);
            CustomQuoteHelper.LoadCustomQuote(false);
            var container = new CompositionContainer();
            container.ComposeExportedValue<IModuleService>(new global::CalvaVia.Services.CModuleService());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var view = new QuotesTypesView(false, false, false, showNewNode: true);
            var form = new Form();
            form.Controls.Add(view);
            Exception error = null;
            EventHandler dialog = (s, e) =>
            {
                var add = Application.OpenForms.Cast<Form>().Where(f => f.Modal).SelectMany(f => f.Controls.OfType<AddCustomQuotes>()).FirstOrDefault();
                if (add == null) return;
                try { add.ViewModel.AddCustomQuoteItemCmd.Execute(null); }
                catch (Exception ex) { error = ex; add.ViewModel.CancelWindowCmd.Execute(null); }
            };
            try
            {
                form.Show();
                var tree = (TreeView)typeof(QuotesTypesView).GetField("treeView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == Resource.QuotesTypeCustom);
                Application.Idle += dialog;
                typeof(QuotesTypesView).GetMethod("btnAddNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, EventArgs.Empty });
            }
            finally
            {
                Application.Idle -= dialog;
                form.Close();
            }
            Assert.Null(error);
        }
    }
}
