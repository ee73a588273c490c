using System;
using System.Linq;
using System.Windows.Forms;
using BelriVia.Core.ViewModel.Common;
using BriviVik.Common;

namespace BelriVia.Core.View.Common
{
    /// <summary>
    /// 消息设置：按消息类型勾选“接收”与“弹出”，确定后写入消息设置文件并生效。
    /// </summary>
    public class MsgSettingsUC : UserControl
    {
        private readonly MsgSettingsViewModel viewModel = new MsgSettingsViewModel();

        public MsgSettingsUC()
        {
            this.Size = new System.Drawing.Size(420, 460);
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "消息类型", DataPropertyName = nameof(MsgTypeSelectItem.MsgTypeDesc), ReadOnly = true });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "接收", DataPropertyName = nameof(MsgTypeSelectItem.Selected) });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "弹出", DataPropertyName = nameof(MsgTypeSelectItem.PopupSelected) });
            grid.DataSource = viewModel.MsgTypeSelects;
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = "取消" };
            btnCancel.Click += (s, e) => Close(DialogResult.Cancel);
            var btnOk = new Button { Text = "确定" };
            btnOk.Click += BtnOk_Click;
            bar.Controls.Add(btnCancel);
            bar.Controls.Add(btnOk);
            this.Controls.Add(grid);
            this.Controls.Add(bar);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            var model = viewModel.Model;
            var selects = viewModel.MsgTypeSelects.ToList();
            model.MsgUpdateTypeSetting.HsUpdateTypes = new System.Collections.Generic.HashSet<torsafen.ENotifyMsgType>(selects.Where(it => it.Selected).Select(it => it.MsgType));
            model.MsgUpdateTypeSetting.HsPopupTypes = new System.Collections.Generic.HashSet<torsafen.ENotifyMsgType>(selects.Where(it => it.PopupSelected).Select(it => it.MsgType));
            // Inited keeps the next load from replacing the choices with the defaults.
            model.MsgUpdateTypeSetting.Inited = true;
            Serializer.XmlSerializerToFile(model, SystemConfig.MsgSettingsFile);
            CommonHelper.LoadMsgSettings();
            Close(DialogResult.OK);
        }

        private void Close(DialogResult result)
        {
            var form = this.FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }
    }
}
