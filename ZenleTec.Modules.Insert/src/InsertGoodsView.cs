using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;

namespace ZenleTec.Modules.Insert
{
    /// <summary>
    /// 键盘精灵：输入代码或拼音，回车插入选中项，Esc取消。
    /// </summary>
    public class InsertGoodsView : UserControl
    {
        private readonly TextBox txtSearch = new TextBox();
        private readonly ListView lvItems = new ListView();
        private InsertGoodsViewModel viewModel;

        public InsertGoodsView()
        {
            this.Width = 300;
            this.Height = 320;
            txtSearch.Dock = DockStyle.Top;
            lvItems.Dock = DockStyle.Fill;
            lvItems.View = View.Details;
            lvItems.FullRowSelect = true;
            lvItems.HideSelection = false;
            lvItems.MultiSelect = false;
            lvItems.Columns.Add("代码", 90);
            lvItems.Columns.Add("名称", 110);
            lvItems.Columns.Add("分组", 80);
            this.Controls.Add(lvItems);
            this.Controls.Add(txtSearch);

            viewModel = ServiceLocator.Current.GetInstance<InsertGoodsViewModel>();
            viewModel.ShowSearchItems.ListChanged += (s, e) => ShowItems();
            viewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "SearchGoods" && txtSearch.Text != viewModel.SearchGoods)
                {
                    txtSearch.Text = viewModel.SearchGoods;
                    txtSearch.SelectionStart = txtSearch.Text.Length;
                }
                else if (e.PropertyName == "SearchStart" && !txtSearch.IsDisposed)
                {
                    txtSearch.Focus();
                }
            };
            txtSearch.TextChanged += (s, e) => viewModel.SearchGoods = txtSearch.Text;
            txtSearch.KeyDown += OnKeyDown;
            lvItems.KeyDown += OnKeyDown;
            lvItems.DoubleClick += (s, e) => InsertSelected(false);
            lvItems.SelectedIndexChanged += (s, e) =>
            {
                if (lvItems.SelectedItems.Count > 0) viewModel.SelectedSearchItem = (ISearchItem)lvItems.SelectedItems[0].Tag;
            };
        }

        public void Init(ESearchType searchType, string searchCode, bool bHaveTactic, bool bIgnoreOther)
        {
            IInsertGoodsService service = ServiceLocator.Current.GetInstance<IInsertGoodsService>();
            service.SetSearchType(searchType);
            service.SearchCode = searchCode;
            viewModel.Reset(bHaveTactic, false, bIgnoreOther);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            Form form = this.ParentForm;
            if (form != null)
            {
                form.FormClosed -= ParentForm_FormClosed;
                form.FormClosed += ParentForm_FormClosed;
            }
        }

        private void ParentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            viewModel.ClosedCommand.Execute(null);
        }

        private void ShowItems()
        {
            if (!viewModel.ShowSearchItems.RaiseListChangedEvents) return;
            lvItems.BeginUpdate();
            lvItems.Items.Clear();
            foreach (ISearchItem item in viewModel.ShowSearchItems)
            {
                lvItems.Items.Add(new ListViewItem(new[] { item.Code, item.Name, item.Group }) { Tag = item });
            }
            if (lvItems.Items.Count > 0) lvItems.Items[0].Selected = true;
            lvItems.EndUpdate();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    InsertSelected(e.Shift);
                    e.Handled = true;
                    break;
                case Keys.Escape:
                    viewModel.CloseCommand.Execute(null);
                    e.Handled = true;
                    break;
                case Keys.Down:
                case Keys.Up:
                    if (sender == txtSearch && lvItems.Items.Count > 0)
                    {
                        int index = lvItems.SelectedIndices.Count > 0 ? lvItems.SelectedIndices[0] : 0;
                        index = Math.Max(0, Math.Min(lvItems.Items.Count - 1, index + (e.KeyCode == Keys.Down ? 1 : -1)));
                        lvItems.Items[index].Selected = true;
                        lvItems.EnsureVisible(index);
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void InsertSelected(bool useShift)
        {
            if (lvItems.SelectedItems.Count == 0) return;
            viewModel.InsertGoods(new ObservableCollection<object> { lvItems.SelectedItems[0].Tag }, useShift);
        }
    }
}
