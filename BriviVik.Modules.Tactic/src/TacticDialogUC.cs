using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyvaNix.Common;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 公式管理各对话框的最简界面: 每行一个说明与其控件(文字, 列表, 勾选, 数字), 绑定到视图模型的成员; 底部确定/取消.
    /// 确定时先执行检查, 返回非空文字则提示并保持对话框.
    /// </summary>
    public class TacticDialogUC : UserControl
    {
        protected readonly TableLayoutPanel m_Fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(8) };
        protected readonly FlowLayoutPanel m_Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };

        public TacticDialogUC()
        {
            Size = new Size(420, 300);
            m_Fields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            m_Fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            var btnCancel = new Button { Text = "取消" };
            var btnOk = new Button { Text = "确定" };
            btnOk.Click += (s, e) => OnOk();
            btnCancel.Click += (s, e) => Close(DialogResult.Cancel);
            m_Buttons.Controls.Add(btnCancel);
            m_Buttons.Controls.Add(btnOk);
            Controls.Add(m_Fields);
            Controls.Add(m_Buttons);
        }

        /// <summary>
        /// 确定前的检查, 返回错误文字; 空表示通过.
        /// </summary>
        protected virtual string Check()
        {
            return string.Empty;
        }

        private void OnOk()
        {
            // 编辑中的数字框等先提交其值, 检查才读到所见的内容 (Mono 的数字框失去焦点后不再提交键入的文字: 由其文字取值).
            ValidateChildren();
            foreach (var number in m_Fields.Controls.OfType<NumericUpDown>())
            {
                decimal value;
                if (decimal.TryParse(number.Text, out value))
                {
                    number.Value = Math.Max(number.Minimum, Math.Min(number.Maximum, value));
                }
            }
            string err = Check();
            if (!string.IsNullOrEmpty(err))
            {
                MessageBox.Show(this, err, "提示");
                return;
            }
            Close(DialogResult.OK);
        }

        protected void Close(DialogResult result)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }

        /// <summary>
        /// 加一行: 说明与控件.
        /// </summary>
        protected T AddRow<T>(string caption, T control) where T : Control
        {
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            m_Fields.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top });
            m_Fields.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// 加一行绑定到 source 的成员 member: 文字为文本框, bool 为勾选框, 整数为数字框, 枚举为其说明文字的下拉列表.
        /// </summary>
        protected Control AddField(string caption, object source, string member)
        {
            Type type = TypeDescriptor.GetProperties(source)[member].PropertyType;
            if (type == typeof(bool))
            {
                var check = new CheckBox { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top };
                check.DataBindings.Add("Checked", source, member, false, DataSourceUpdateMode.OnPropertyChanged);
                m_Fields.Controls.Add(new Label());
                m_Fields.Controls.Add(check);
                return check;
            }
            if (type == typeof(int) || type == typeof(long) || type == typeof(double))
            {
                var number = new NumericUpDown { Maximum = int.MaxValue, Minimum = int.MinValue, DecimalPlaces = type == typeof(double) ? 2 : 0 };
                number.DataBindings.Add("Value", source, member, true, DataSourceUpdateMode.OnPropertyChanged);
                return AddRow(caption, number);
            }
            if (type.IsEnum)
            {
                var values = Enum.GetValues(type).Cast<Enum>().Select(c => new ListItem(c, NormalCommon.GetDescription(c))).ToList();
                return AddList(caption, source, member, values, "Value", "Text");
            }
            var textBox = new TextBox();
            textBox.DataBindings.Add("Text", source, member, false, DataSourceUpdateMode.OnPropertyChanged);
            return AddRow(caption, textBox);
        }

        /// <summary>
        /// 加一行下拉列表, 选中项的 valueMember 绑定到 source 的成员 member.
        /// </summary>
        protected ComboBox AddList(string caption, object source, string member, IList items, string valueMember, string displayMember)
        {
            var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = displayMember, ValueMember = valueMember, DataSource = items };
            AddRow(caption, comboBox);
            comboBox.DataBindings.Add("SelectedValue", source, member, false, DataSourceUpdateMode.OnPropertyChanged);
            return comboBox;
        }

        /// <summary>
        /// 加一个按钮到底部按钮栏.
        /// </summary>
        protected Button AddButton(string text, Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            m_Buttons.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// 下拉列表的一项: 值与其显示文字.
        /// </summary>
        public class ListItem
        {
            public ListItem(object value, string text)
            {
                Value = value;
                Text = text;
            }

            public object Value { get; private set; }
            public string Text { get; private set; }
        }
    }
}
