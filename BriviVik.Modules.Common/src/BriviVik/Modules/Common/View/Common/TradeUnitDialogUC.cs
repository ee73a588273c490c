using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Input;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 交易单元模块设置对话框的最简界面: 视图模型的各项由 PlainViewModelPanel 编辑, 底部确定/取消.
    /// 确定时依次经 CheckFunc, CheckOkFunc 与视图模型的 OKCommand/OkCommand(参数可取消), 都通过才以 OK 关闭.
    /// </summary>
    public class TradeUnitDialogUC : UserControl
    {
        protected readonly PlainViewModelPanel m_Grid = new PlainViewModelPanel { Dock = DockStyle.Fill };

        public Func<bool> CheckFunc { get; set; }

        public Func<bool> CheckOkFunc { get; set; }

        public TradeUnitDialogUC()
        {
            Size = new Size(580, 500);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = "取消" };
            var btnOk = new Button { Text = "确定" };
            btnOk.Click += (s, e) => { if (CanClose()) Close(DialogResult.OK); };
            btnCancel.Click += (s, e) => Close(DialogResult.Cancel);
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOk);
            Controls.Add(m_Grid);
            Controls.Add(panel);
        }

        protected virtual bool CanClose()
        {
            m_Grid.CommitEdits();
            if (CheckFunc != null && !CheckFunc()) return false;
            if (CheckOkFunc != null && !CheckOkFunc()) return false;
            object vm = m_Grid.SelectedObject;
            var command = vm == null ? null : TypeDescriptor.GetProperties(vm).Find("OKCommand", true)?.GetValue(vm) as ICommand;
            if (command == null) return true;
            var args = new CancelEventArgs();
            command.Execute(args);
            return !args.Cancel;
        }

        protected void Close(DialogResult result)
        {
            Form form = FindForm();
            if (form == null) return;
            form.DialogResult = result;
            form.Close();
        }
    }
    /// <summary>
    /// 视图模型的朴素界面: 每个给用户的成员一行(文字/数字框, 勾选框, 枚举或有选项表的下拉框,
    /// 集合为表格并与同类型的 Current/Selected 成员同步), 每个命令一个按钮; 成员中的其他对象
    /// (子视图模型、设置)在其标题下同样列出. 编辑即写回, 视图模型的属性变化即显示.
    /// </summary>
    public class PlainViewModelPanel : Panel
    {
        private static readonly string[] s_BaseTypes = { "ViewModelBase", "BindableBase", "TBViewModel", "DocumentModuleViewModel" };
        private readonly TableLayoutPanel m_Table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
        private readonly FlowLayoutPanel m_Buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly List<Action> m_Readers = new List<Action>();
        private readonly List<Action> m_Unhooks = new List<Action>();
        private readonly List<DataGridView> m_Grids = new List<DataGridView>();
        private readonly HashSet<object> m_Listed = new HashSet<object>(new ReferenceComparer());
        private object m_Object;
        private bool m_Reading;
        private bool m_Rebinding;

        public PlainViewModelPanel()
        {
            AutoScroll = true;
            m_Table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            m_Table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(m_Table);
            Controls.Add(m_Buttons);
        }

        /// <summary>对话框的确定/取消等已有按钮执行的命令, 不再成按钮</summary>
        public HashSet<string> HiddenCommands { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "OKCommand", "CancelCommand", "CloseViewCommand" };

        /// <summary>命令的参数(按命令名), 如表中选中的行; 为 null 时取默认</summary>
        public Func<string, object> CommandParameter { get; set; }

        /// <summary>列出该集合的表中选中的行</summary>
        public List<object> SelectedRows(object collection)
        {
            return m_Grids.Where(g => ReferenceEquals((g.DataSource as BindingSource)?.DataSource, collection)).SelectMany(Picked).ToList();
        }

        /// <summary>表中选中的行(按行序)</summary>
        private static List<object> Picked(DataGridView grid)
        {
            return grid.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => r.DataBoundItem).Where(c => c != null).ToList();
        }

        /// <summary>命令执行后</summary>
        public event EventHandler CommandExecuted;

        /// <summary>用户改了一项之后</summary>
        public event EventHandler PropertyValueChanged;

        public object SelectedObject
        {
            get { return m_Object; }
            set { m_Object = value; Bind(); }
        }

        /// <summary>表格中正在编辑的单元格写回</summary>
        public void CommitEdits()
        {
            foreach (DataGridView grid in m_Grids) grid.EndEdit();
        }

        public override void Refresh()
        {
            ReadAll();
            base.Refresh();
        }

        /// <summary>显示时再读一遍: 绑定之后、显示之前换掉的集合(如 Init 换上的新表)也列出</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ReadAll();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Unhook();
            base.Dispose(disposing);
        }

        private void Unhook()
        {
            foreach (Action unhook in m_Unhooks) unhook();
            m_Unhooks.Clear();
        }

        private void Bind()
        {
            Unhook();
            m_Readers.Clear();
            m_Grids.Clear();
            m_Listed.Clear();
            // The table lays its rows out once, not again for every row added (a long sheet took seconds)
            SuspendLayout();
            m_Table.SuspendLayout();
            foreach (Control c in m_Table.Controls.Cast<Control>().Concat(m_Buttons.Controls.Cast<Control>()).ToList()) c.Dispose();
            m_Table.Controls.Clear();
            m_Buttons.Controls.Clear();
            m_Table.RowCount = 0;
            if (m_Object != null) AddSection(m_Object, null, new List<object>());
            m_Table.ResumeLayout();
            ResumeLayout();
            ReadAll();
        }

        /// <summary>一个对象的成员: 标题行, 命令按钮行, 各成员行; 其中的对象成员递归列出(至多三层)</summary>
        private void AddSection(object model, string caption, List<object> owners)
        {
            List<PropertyInfo> props = model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null && IsUserMember(p)).ToList();
            var partners = new HashSet<string>();
            foreach (PropertyInfo p in props.Where(p => ElementType(p.PropertyType) != null))
            {
                partners.UnionWith(Partners(props, p).Where(c => c != null).Select(c => c.Name));
            }
            var readers = new Dictionary<string, Action>();
            var nested = new List<PropertyInfo>();
            FlowLayoutPanel buttons = m_Buttons;
            if (caption != null)
            {
                AddFull(new Label { Text = caption, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(3, 8, 3, 3) });
                buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
                if (props.Any(p => typeof(ICommand).IsAssignableFrom(p.PropertyType) && !HiddenCommands.Contains(p.Name))) AddFull(buttons);
            }
            foreach (PropertyInfo p in props)
            {
                if (typeof(ICommand).IsAssignableFrom(p.PropertyType)) AddCommand(model, p, buttons);
                else if (!partners.Contains(p.Name) && !AddRow(model, props, p, readers)) nested.Add(p);
            }
            foreach (PropertyInfo p in nested)
            {
                object value = p.GetValue(model);
                if (value == null || owners.Contains(value) || owners.Count >= 3 || !m_Listed.Add(value)) continue;
                AddSection(value, (caption == null ? "" : caption + " / ") + Caption(p), owners.Concat(new[] { model }).ToList());
                readers[p.Name] = () => { if (!ReferenceEquals(p.GetValue(model), value)) Rebind(); };
            }
            m_Readers.AddRange(readers.Values);
            if (model is INotifyPropertyChanged notify)
            {
                PropertyChangedEventHandler handler = (s, e) => Run(() =>
                {
                    if (m_Reading) return;
                    m_Reading = true;
                    try
                    {
                        if (!string.IsNullOrEmpty(e.PropertyName) && readers.TryGetValue(e.PropertyName, out Action read)) read();
                        else foreach (Action r in readers.Values) r();
                    }
                    catch (Exception ex) { CyvaNix.Log.Logger.Error(ex); }
                    finally { m_Reading = false; }
                });
                notify.PropertyChanged += handler;
                m_Unhooks.Add(() => notify.PropertyChanged -= handler);
            }
        }

        /// <summary>成员中的对象换了: 重新列出</summary>
        private void Rebind()
        {
            if (m_Rebinding) return;
            if (!IsHandleCreated) { Bind(); return; }
            m_Rebinding = true;
            BeginInvoke((Action)(() => { m_Rebinding = false; Bind(); }));
        }

        private static string Caption(PropertyInfo p)
        {
            return p.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? p.GetCustomAttribute<DescriptionAttribute>()?.Description ?? p.Name;
        }

        private static bool IsUserMember(PropertyInfo p)
        {
            Type type = p.PropertyType;
            if (s_BaseTypes.Contains(p.DeclaringType.Name) || p.DeclaringType.Assembly.GetName().Name == "DevExpress.Mvvm") return false;
            if (p.GetCustomAttribute<BrowsableAttribute>()?.Browsable == false) return false;
            if (typeof(Delegate).IsAssignableFrom(type) || type == typeof(object) || type.IsPointer) return false;
            if (type.IsInterface && type.Name.EndsWith("Service")) return false;
            // 选项表、字典和数据块(byte[] 等)不是给用户编辑的
            return !IsOptions(type) && !typeof(IDictionary).IsAssignableFrom(type) && ElementType(type)?.IsPrimitive != true;
        }

        /// <summary>选项表: 键值对的集合, 为同名(去掉 List/s)成员的下拉框提供选项</summary>
        private static bool IsOptions(Type type)
        {
            Type element = ElementType(type);
            return element != null && element.IsGenericType && element.GetGenericTypeDefinition() == typeof(KeyValuePair<,>);
        }

        private static bool IsSimple(Type type)
        {
            type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
            return type != null && (type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(DateTime));
        }

        private static Type ElementType(Type type)
        {
            if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type)) return null;
            if (type.IsArray) return type.GetElementType();
            Type list = new[] { type }.Concat(type.GetInterfaces()).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return list?.GetGenericArguments()[0];
        }

        /// <summary>集合的当前项(同类型的可写成员)与选中项(名为 Selected* 的同类集合)</summary>
        private static PropertyInfo[] Partners(List<PropertyInfo> props, PropertyInfo collection)
        {
            Type element = ElementType(collection.PropertyType);
            PropertyInfo current = props.FirstOrDefault(c => c.PropertyType == element && c.CanWrite && c.GetSetMethod() != null);
            PropertyInfo selected = props.FirstOrDefault(c => c != collection && c.Name.StartsWith("Selected") && ElementType(c.PropertyType) == element);
            return new[] { current, selected };
        }

        private void AddCommand(object model, PropertyInfo p, FlowLayoutPanel buttons)
        {
            if (HiddenCommands.Contains(p.Name)) return;
            var button = new Button { Text = p.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? p.Name.Replace("Command", ""), AutoSize = true };
            button.Click += (s, e) =>
            {
                CommitEdits();
                var command = p.GetValue(model) as ICommand;
                Type arg = p.PropertyType.IsGenericType ? p.PropertyType.GetGenericArguments()[0] : null;
                object parameter = CommandParameter?.Invoke(p.Name) ?? (arg != null && arg.IsInstanceOfType(this) ? this : null);
                if (command == null || !command.CanExecute(parameter)) return;
                command.Execute(parameter);
                ReadAll();
                CommandExecuted?.Invoke(this, EventArgs.Empty);
            };
            buttons.Controls.Add(button);
        }

        private void AddFull(Control control)
        {
            m_Table.Controls.Add(control, 0, m_Table.RowCount++);
            m_Table.SetColumnSpan(control, 2);
        }

        /// <summary>加一行; 返回 false 表示该成员是要在自己标题下列出的对象</summary>
        private bool AddRow(object model, List<PropertyInfo> props, PropertyInfo p, Dictionary<string, Action> readers)
        {
            Type type = p.PropertyType;
            bool canWrite = p.CanWrite && p.GetSetMethod() != null;
            string caption = Caption(p);
            Control editor;
            Action read;
            // 选项表不是给用户的成员(不在 props 中), 按名字在视图模型上找
            PropertyInfo options = new[] { p.Name + "List", p.Name + "s" }.Select(n => model.GetType().GetProperty(n)).FirstOrDefault(c => c != null && IsOptions(c.PropertyType));
            Type baseType = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool))
            {
                var check = new CheckBox { Text = caption, AutoSize = true, Enabled = canWrite };
                check.CheckedChanged += (s, e) => Write(model, p, check.Checked);
                read = () => check.Checked = (bool)p.GetValue(model);
                editor = check;
                caption = null;
            }
            else if (options != null || baseType.IsEnum)
            {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220, Enabled = canWrite };
                Func<List<Choice>> choices = () => options != null
                    ? ((IEnumerable)options.GetValue(model) ?? new object[0]).Cast<object>().Select(Choice.FromPair).ToList()
                    : Enum.GetValues(baseType).Cast<Enum>().Select(c => new Choice(c, c.GetDesciption())).ToList();
                combo.SelectedIndexChanged += (s, e) => { if (combo.SelectedItem is Choice c) Write(model, p, ConvertTo(c.Value, baseType)); };
                read = () =>
                {
                    List<Choice> items = choices();
                    if (combo.Items.Count != items.Count) { combo.Items.Clear(); combo.Items.AddRange(items.ToArray()); }
                    object value = p.GetValue(model);
                    combo.SelectedItem = combo.Items.Cast<Choice>().FirstOrDefault(c => Equals(ConvertTo(c.Value, baseType), value));
                };
                editor = combo;
            }
            else if (ElementType(type) != null)
            {
                editor = AddGrid(model, props, p, out read);
            }
            else if (type == typeof(string) || baseType.IsValueType)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                if (!converter.CanConvertFrom(typeof(string))) return true;
                var box = new TextBox { Width = 220, ReadOnly = !canWrite };
                box.TextChanged += (s, e) =>
                {
                    if (m_Reading || !canWrite) return;
                    object value = Parse(converter, box.Text);
                    if (value != null || type == typeof(string)) Write(model, p, value);
                };
                read = () =>
                {
                    object value = p.GetValue(model);
                    string text = converter.ConvertToString(value);
                    if (box.Text != text && !(box.Focused && Equals(Parse(converter, box.Text), value))) box.Text = text;
                };
                editor = box;
            }
            else
            {
                return false;
            }
            readers[p.Name] = read;
            int row = m_Table.RowCount++;
            if (caption != null) m_Table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            m_Table.Controls.Add(editor, caption == null ? 0 : 1, row);
            if (caption == null) m_Table.SetColumnSpan(editor, 2);
            return true;
        }

        private Control AddGrid(object model, List<PropertyInfo> props, PropertyInfo p, out Action read)
        {
            PropertyInfo[] partners = Partners(props, p);
            var grid = new DataGridView { Size = new Size(480, 130), AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false };
            object bound = null;
            // 列: 元素的简单成员, 文字在前
            foreach (PropertyInfo c in ElementType(p.PropertyType).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(c => c.GetIndexParameters().Length == 0 && IsSimple(c.PropertyType) && c.GetCustomAttribute<BrowsableAttribute>()?.Browsable != false)
                .OrderBy(c => c.PropertyType == typeof(string) ? 0 : 1))
            {
                DataGridViewColumn column = c.PropertyType == typeof(bool) ? new DataGridViewCheckBoxColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                column.DataPropertyName = c.Name;
                column.HeaderText = Caption(c);
                column.ReadOnly = !c.CanWrite || c.GetSetMethod() == null;
                grid.Columns.Add(column);
            }
            grid.DataError += (s, e) => e.ThrowException = false;
            grid.SelectionChanged += (s, e) =>
            {
                if (m_Reading) return;
                List<object> rows = Picked(grid);
                if (partners[0] != null) Write(model, partners[0], rows.FirstOrDefault());
                if (partners[1] != null && partners[1].GetValue(model) is IList selected && !selected.IsReadOnly)
                {
                    selected.Clear();
                    foreach (object row in rows) selected.Add(row);
                }
            };
            // 集合变了就重新绑定整个表(行数变化时 Mono 的表格不能只刷新)
            Action rebind = () =>
            {
                grid.DataSource = null;
                grid.DataSource = new BindingSource { DataSource = bound is IList ? bound : (object)((IEnumerable)bound)?.Cast<object>().ToList() ?? new List<object>() };
            };
            NotifyCollectionChangedEventHandler changedHandler = (s, e) => Run(() => { m_Reading = true; try { rebind(); } finally { m_Reading = false; } });
            read = () =>
            {
                object value = p.GetValue(model);
                if (!ReferenceEquals(bound, value))
                {
                    if (bound is INotifyCollectionChanged old) old.CollectionChanged -= changedHandler;
                    bound = value;
                    if (value is INotifyCollectionChanged changed) changed.CollectionChanged += changedHandler;
                }
                if (!(bound is IList list) || grid.RowCount != list.Count) rebind();
                else grid.Invalidate();
                object current = partners[0]?.GetValue(model);
                foreach (DataGridViewRow row in grid.Rows) row.Selected = current != null && ReferenceEquals(row.DataBoundItem, current);
            };
            m_Unhooks.Add(() => { if (bound is INotifyCollectionChanged old) old.CollectionChanged -= changedHandler; });
            m_Grids.Add(grid);
            return grid;
        }

        private void Write(object model, PropertyInfo p, object value)
        {
            if (m_Reading || !p.CanWrite || p.GetSetMethod() == null) return;
            if (value != null && !p.PropertyType.IsInstanceOfType(value)) return;
            if (value == null && p.PropertyType.IsValueType && Nullable.GetUnderlyingType(p.PropertyType) == null) return;
            if (Equals(p.GetValue(model), value)) return;
            p.SetValue(model, value);
            ReadAll();
            PropertyValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ReadAll()
        {
            bool reading = m_Reading;
            m_Reading = true;
            try
            {
                foreach (Action read in m_Readers.ToList())
                {
                    try { read(); } catch (Exception ex) { CyvaNix.Log.Logger.Error(ex); }
                }
            }
            finally { m_Reading = reading; }
        }

        private void Run(Action action)
        {
            if (IsDisposed) return;
            if (InvokeRequired) { if (IsHandleCreated) BeginInvoke(action); }
            else action();
        }

        private static object Parse(TypeConverter converter, string text)
        {
            try { return converter.ConvertFromString(text); } catch (Exception) { return null; }
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }

        private class Choice
        {
            public Choice(object value, string text) { Value = value; Text = text; }
            public object Value { get; }
            public string Text { get; }
            public override string ToString() => Text;

            public static Choice FromPair(object pair)
            {
                Type type = pair.GetType();
                return new Choice(type.GetProperty("Key").GetValue(pair), Convert.ToString(type.GetProperty("Value").GetValue(pair)));
            }
        }
    }
}
