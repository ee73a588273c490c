using System;
using System.Linq;
using System.Windows.Forms;
using torsafen;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 黑白名单: 每个交易账户一行, 选中的行在下方编辑其禁止的方向、禁止的下单来源与白名单合约,
    /// 保存时由BlackAndWhiteViewModel把改过的行交给交易中心并写入设置文件.
    /// </summary>
    public partial class BlackAndWhiteListUC : UserControl
    {
        // Set while the focused row is copied into the editors, so their events don't mark it modified.
        private bool showing;

        public BlackAndWhiteListUC()
        {
            InitializeComponent();

            ViewModel = new BlackAndWhiteViewModel();
            Init();
        }

        public BlackAndWhiteViewModel ViewModel { get; }

        private TradeForbidModel CurrentRow => dataGridView.CurrentRow?.DataBoundItem as TradeForbidModel;

        private void Init()
        {
            Text = "黑白名单";

            ClientHelper.InitGridView(dataGridView, false, false, false);
            clbDirection.DisplayMember = clbEvent.DisplayMember = "Caption";
            clbDirection.Items.AddRange(ViewModel.DirectSrcList.Cast<object>().ToArray());
            clbEvent.Items.AddRange(ViewModel.EventSrcList.Cast<object>().ToArray());
            dataGridView.DataSource = ViewModel.TradeBlackAndWhiteNameList;

            dataGridView.SelectionChanged += (s, e) => ShowRow();
            clbDirection.ItemCheck += ClbDirection_ItemCheck;
            clbEvent.ItemCheck += ClbEvent_ItemCheck;
            btnAdd.Click += BtnAdd_Click;
            btnRemove.Click += BtnRemove_Click;
            btnSave.Click += BtnSave_Click;
            btnClose.Click += (s, e) => ClientHelper.CloseWindow(this, DialogResult.Cancel);

            ControlAppearance.ControlAutoSize(this);
            ShowRow();
        }

        /// <summary>
        /// 把选中行的名单放入下方的编辑框
        /// </summary>
        private void ShowRow()
        {
            var row = CurrentRow;
            showing = true;
            for (int i = 0; i < clbDirection.Items.Count; i++)
                clbDirection.SetItemChecked(i, row != null && row.BlackDirectionList.Contains(((TBComboxIem<NativeDirectionType>)clbDirection.Items[i]).Data));
            for (int i = 0; i < clbEvent.Items.Count; i++)
                clbEvent.SetItemChecked(i, row != null && row.BlackEventSrcList.Contains(((TBComboxIem<NativeEventSourceId>)clbEvent.Items[i]).Data));
            lbWhite.Items.Clear();
            if (row != null && !string.IsNullOrEmpty(row.WhiteNameDisplay))
                lbWhite.Items.AddRange(row.WhiteNameDisplay.Split(','));
            showing = false;
        }

        private void SetModified(TradeForbidModel row)
        {
            row.IsModified = true;
            dataGridView.Refresh();
        }

        private void ClbDirection_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var row = CurrentRow;
            if (showing || row == null)
                return;
            var direction = ((TBComboxIem<NativeDirectionType>)clbDirection.Items[e.Index]).Data;
            row.BlackDirectionList.Remove(direction);
            if (e.NewValue == CheckState.Checked)
                row.BlackDirectionList.Add(direction);
            row.BlackDirecionDisplay = string.Join(",", row.BlackDirectionList);
            SetModified(row);
        }

        private void ClbEvent_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var row = CurrentRow;
            if (showing || row == null)
                return;
            var eventId = ((TBComboxIem<NativeEventSourceId>)clbEvent.Items[e.Index]).Data;
            row.BlackEventSrcList.Remove(eventId);
            if (e.NewValue == CheckState.Checked)
                row.BlackEventSrcList.Add(eventId);
            row.BlackEventDisplay = string.Join(",", row.BlackEventSrcList);
            SetModified(row);
        }

        /// <summary>
        /// 白名单的文本以逗号分隔, 保存时由视图模型拆回列表
        /// </summary>
        private void SetWhiteNames(TradeForbidModel row)
        {
            row.WhiteNameDisplay = string.Join(",", lbWhite.Items.Cast<string>());
            SetModified(row);
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            var row = CurrentRow;
            var code = txtWhite.Text.Trim();
            if (row == null || code.Length == 0 || code.Contains(",") || lbWhite.Items.Contains(code))
                return;
            lbWhite.Items.Add(code);
            txtWhite.Clear();
            SetWhiteNames(row);
        }

        private void BtnRemove_Click(object sender, EventArgs e)
        {
            var row = CurrentRow;
            if (row == null || lbWhite.SelectedIndex < 0)
                return;
            lbWhite.Items.RemoveAt(lbWhite.SelectedIndex);
            SetWhiteNames(row);
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            ViewModel.SetTradeForbid();
            dataGridView.Refresh();
            ShowRow();
        }
    }
}
