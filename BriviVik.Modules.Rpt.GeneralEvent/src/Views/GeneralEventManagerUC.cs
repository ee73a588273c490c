using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 事件管理：按工作区/分类/单元/策略/像限/品种筛选运行中的策略或选择其它订阅者，取得事件后发送。
    /// </summary>
    public class GeneralEventManagerUC : BaseUserControl
    {
        private static readonly string[] LevelNames = { "工作区", "分类", "单元", "策略", "交易像限", "交易品种" };
        private readonly GeneralEventManagerViewModel viewModel = new GeneralEventManagerViewModel();
        private readonly Dictionary<EGeneralEventItemType, ListBox> levelLists = new Dictionary<EGeneralEventItemType, ListBox>();
        private readonly Dictionary<EGeneralEventItemType, Label> levelCaptions = new Dictionary<EGeneralEventItemType, Label>();
        private readonly DataGridView gvDatas = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        private readonly ListBox lbOtherTargets = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, DisplayMember = "Code" };

        public GeneralEventManagerUC()
        {
            this.Size = new System.Drawing.Size(900, 600);
            TableLayoutPanel levels = new TableLayoutPanel { Dock = DockStyle.Top, Height = 150, ColumnCount = 7, RowCount = 2 };
            foreach (EGeneralEventItemType type in Enum.GetValues(typeof(EGeneralEventItemType)))
            {
                ListBox lb = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, DisplayMember = "Code", DataSource = GetItems(type) };
                Label caption = new Label { Text = LevelNames[(int)type], AutoSize = true };
                lb.SelectedIndexChanged += (s, e) => viewModel.SelectItemsChanged(type, lb.SelectedItems.Cast<CGeneralEventItem>().ToList());
                levelLists[type] = lb;
                levelCaptions[type] = caption;
                levels.Controls.Add(caption, (int)type, 0);
                levels.Controls.Add(lb, (int)type, 1);
                levels.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14F));
            }
            levels.Controls.Add(new Label { Text = "其它订阅者", AutoSize = true }, 6, 0);
            levels.Controls.Add(lbOtherTargets, 6, 1);
            levels.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16F));
            levels.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            levels.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            lbOtherTargets.DataSource = viewModel.OtherTargetItems;
            lbOtherTargets.SelectedIndexChanged += (s, e) => viewModel.SelectOtherTargetsChanged(lbOtherTargets.SelectedItems.Cast<CGeneralEventItem>().ToList());

            foreach (var col in new[] { "Seq|序号", "WorkSpace|工作区", "Group|分类", "Unit|单元", "Strategy|策略", "Category|交易像限", "Goods|交易品种", "CreateSource|事件源" })
            {
                var parts = col.Split('|');
                gvDatas.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = parts[0], HeaderText = parts[1] });
            }
            gvDatas.DataSource = viewModel.DataItems;

            Button btnRefresh = new Button { Text = "刷新策略", AutoSize = true };
            Button btnEvents = new Button { Text = "获取事件", AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            buttons.Controls.Add(btnRefresh);
            buttons.Controls.Add(btnEvents);
            GeneralEventSendUC sendUC = new GeneralEventSendUC(viewModel) { Dock = DockStyle.Bottom, Height = 220 };
            sendUC.GetTargets = () => GetSelectDatas().Select(c => c.CreateSource).Distinct().ToList();

            this.Controls.Add(gvDatas);
            this.Controls.Add(buttons);
            this.Controls.Add(levels);
            this.Controls.Add(sendUC);

            viewModel.GetSelectDatasFunc = GetSelectDatas;
            viewModel.GridSelectAction = (type, indexes) =>
            {
                ListBox lb = levelLists[type];
                lb.ClearSelected();
                foreach (int index in indexes.Where(c => c >= 0 && c < lb.Items.Count)) lb.SetSelected(index, true);
            };
            viewModel.RefreshColCaptionAction = type =>
            {
                int level = viewModel.LevelTypes.IndexOf(type);
                levelCaptions[type].Text = level < 0 ? LevelNames[(int)type] : string.Format("{0}({1})", LevelNames[(int)type], level + 1);
            };
            viewModel.DataGridSelectAction = indexes =>
            {
                gvDatas.ClearSelection();
                foreach (int index in indexes) gvDatas.Rows[index].Selected = true;
            };
            viewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "EnableDataItems") gvDatas.Enabled = viewModel.EnableDataItems;
            };
            gvDatas.SelectionChanged += (s, e) =>
            {
                if (viewModel.IsRecounting || viewModel.IsRefreshing) return;
                viewModel.EnableSendEvents = false;
            };
            btnRefresh.Click += (s, e) =>
            {
                viewModel.RefreshData();
                viewModel.RefreshUI();
            };
            btnEvents.Click += (s, e) => viewModel.RefreshEvents();
        }

        private List<CGeneralEventUnitData> GetSelectDatas()
        {
            return gvDatas.SelectedRows.Cast<DataGridViewRow>().Select(c => c.DataBoundItem as CGeneralEventUnitData).Where(c => c != null).ToList();
        }

        private BindingList<CGeneralEventItem> GetItems(EGeneralEventItemType type)
        {
            switch (type)
            {
                case EGeneralEventItemType.WorkSpace: return viewModel.WorkSpaceItems;
                case EGeneralEventItemType.Group: return viewModel.GroupItems;
                case EGeneralEventItemType.Unit: return viewModel.UnitItems;
                case EGeneralEventItemType.Strategy: return viewModel.StrategyItems;
                case EGeneralEventItemType.Category: return viewModel.CategoryItems;
                default: return viewModel.GoodsItems;
            }
        }
    }
}
