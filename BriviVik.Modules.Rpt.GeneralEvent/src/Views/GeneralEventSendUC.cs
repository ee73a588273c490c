using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 事件发送：选择事件，编辑键值，发送给目标。
    /// </summary>
    public class GeneralEventSendUC : BaseUserControl
    {
        private readonly ComboBox cbEvents = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly DataGridView gvKeyValues = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false };
        private readonly TextBox txtKey = new TextBox { Width = 100 };
        private readonly TextBox txtValue = new TextBox { Width = 100 };
        private readonly Button btnSend = new Button { Text = "发送", AutoSize = true };

        public GeneralEventSendUC() : this(new GeneralEventManagerViewModel())
        {
        }

        public GeneralEventSendUC(GeneralEventManagerViewModel viewModel)
        {
            ViewModel = viewModel;
            GetTargets = () => ViewModel.SelectEventTargets;
            this.Size = new System.Drawing.Size(460, 320);
            gvKeyValues.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Key", HeaderText = "键", ReadOnly = true, Width = 150 });
            gvKeyValues.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Value", HeaderText = "值", Width = 200 });
            gvKeyValues.DataSource = ViewModel.KeyValueDatas;
            cbEvents.DataSource = ViewModel.Events;

            Button btnAdd = new Button { Text = "添加", AutoSize = true };
            Button btnRemove = new Button { Text = "删除", AutoSize = true };
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            top.Controls.Add(new Label { Text = "事件", AutoSize = true });
            top.Controls.Add(cbEvents);
            top.Controls.Add(btnSend);
            FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30 };
            bottom.Controls.AddRange(new Control[] { new Label { Text = "键", AutoSize = true }, txtKey, new Label { Text = "值", AutoSize = true }, txtValue, btnAdd, btnRemove });
            this.Controls.Add(gvKeyValues);
            this.Controls.Add(top);
            this.Controls.Add(bottom);

            cbEvents.SelectedIndexChanged += (s, e) =>
            {
                if (ViewModel.SelectEventIndex != cbEvents.SelectedIndex) ViewModel.SelectEventIndex = cbEvents.SelectedIndex;
            };
            btnAdd.Click += (s, e) =>
            {
                if (string.IsNullOrEmpty(txtKey.Text)) return;
                ViewModel.AddKeyValue(txtKey.Text, txtValue.Text);
            };
            btnRemove.Click += (s, e) =>
            {
                var keyValue = gvKeyValues.CurrentRow?.DataBoundItem as GeneralEventKeyValueData;
                if (keyValue != null) ViewModel.RemoveKeyValue(keyValue);
            };
            btnSend.Click += (s, e) =>
            {
                gvKeyValues.EndEdit();
                if (string.IsNullOrEmpty(ViewModel.SelectEvent)) return;
                var msg = ViewModel.Send(ViewModel.KeyValueDatas.ToList(), GetTargets());
                MessageBox.Show(string.IsNullOrEmpty(msg) ? "事件已发送" : msg, "提示");
            };
            ViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "EnableSendEvents") btnSend.Enabled = ViewModel.EnableSendEvents;
                else if (e.PropertyName == "SelectEventIndex" && cbEvents.SelectedIndex != ViewModel.SelectEventIndex && ViewModel.SelectEventIndex < cbEvents.Items.Count) cbEvents.SelectedIndex = ViewModel.SelectEventIndex;
            };
            // Mono's bound combo box drops its selection when a second event is added to the list; the
            // view model's index, unchanged, raises nothing, so the selection is set again once the change is done.
            ViewModel.Events.ListChanged += (s, e) =>
            {
                if (IsHandleCreated) BeginInvoke(new Action(() =>
                {
                    if (cbEvents.SelectedIndex != ViewModel.SelectEventIndex && ViewModel.SelectEventIndex < cbEvents.Items.Count) cbEvents.SelectedIndex = ViewModel.SelectEventIndex;
                }));
            };
            btnSend.Enabled = ViewModel.EnableSendEvents;
        }

        public GeneralEventManagerViewModel ViewModel { get; private set; }

        /// <summary>
        /// 发送目标，默认为含当前事件的目标。
        /// </summary>
        public Func<List<string>> GetTargets { get; set; }
    }
}
