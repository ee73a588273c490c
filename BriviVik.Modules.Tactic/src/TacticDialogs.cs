using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;

namespace ZenleTec.Modules.Tactic.Views
{
    public class GroupSettingUC : TacticDialogUC
    {
        public GroupSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<GroupSettingViewModel>();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // 分组列表由 Init 在显示前填入.
            var group = AddRow("分组", new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, DisplayMember = "Value" });
            foreach (var item in ViewModel.GroupKeyValues)
            {
                group.Items.Add(item);
            }
            group.DataBindings.Add("Text", ViewModel, "GroupText", false, DataSourceUpdateMode.OnPropertyChanged);
            AddField("重命名分组", ViewModel, "EnableRename");
            AddField("新名称", ViewModel, "RenameText");
            AddButton("删除分组", () =>
            {
                if (group.SelectedItem != null)
                {
                    ViewModel.DelComboBoxItemCommand.Execute(group.SelectedItem);
                    if (!ViewModel.GroupKeyValues.Contains((KeyValuePair<int, string>)group.SelectedItem))
                    {
                        group.Items.Remove(group.SelectedItem);
                    }
                }
            });
        }

        protected override string Check() { return ViewModel.Do(); }
    }

    public class TacticSettingUC : TacticDialogUC
    {
        public TacticSettingUC() { Size = new System.Drawing.Size(640, 520); }
        public TacticSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<TacticSettingViewModel>();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // 参数, 输出线, 信号与交易线由 Init 在显示前读入; 勾选的部分在确定时写回公式.
            if (ViewModel.EnableSetting == null)
            {
                ViewModel.EnableSetting = new TacticEnableSetting();
            }
            AddField("修改参数", ViewModel.EnableSetting, "EnableParam");
            AddRow("参数", new DataGridView { DataSource = ViewModel.Parameters, Height = 100 });
            AddField("修改输出线", ViewModel.EnableSetting, "EnableLines");
            AddRow("输出线", new DataGridView { DataSource = ViewModel.Lines, Height = 100 });
            AddField("修改信号", ViewModel.EnableSetting, "EnableSymbles");
            AddRow("信号", new DataGridView { DataSource = ViewModel.Symbles, Height = 100 });
            AddField("修改交易线", ViewModel.EnableSetting, "EnableDeal");
            AddField("交易线样式", ViewModel.Deal, "TradeLineStyle");
            AddField("交易线宽", ViewModel.Deal, "TradeLineWidth");
        }

        protected override string Check()
        {
            ViewModel.CopyToTactic();
            return string.Empty;
        }
    }

    public class EditorOptionsUC : TacticDialogUC
    {
        public EditorOptionsUC() { AddField("制表符宽", ViewModel, "TabWidth"); }
        public EditorOptionsViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<EditorOptionsViewModel>();
    }

    public class SearchAllTacticUC : TacticDialogUC
    {
        public SearchAllTacticUC()
        {
            AddField("查找内容", ViewModel, "SearchText");
            AddField("用户函数", ViewModel, "EnableUserFunction");
            AddField("公式应用", ViewModel, "EnableUserFormular");
            AddField("全字匹配", ViewModel, "EnableAllWord");
            AddField("区分大小写", ViewModel, "EnableDiffCase");
        }
        public SearchAllTacticViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<SearchAllTacticViewModel>();
        protected override string Check() { return ViewModel.Do(); }
    }

    public class GotoLineUC : TacticDialogUC
    {
        public GotoLineUC() { AddField("跳转到行", ViewModel, "GotoLine"); }
        public GotoLineViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<GotoLineViewModel>();
        protected override string Check() { return ViewModel["GotoLine"]; }
    }

    public class SeriesVarSettingUC : TacticDialogUC
    {
        public SeriesVarSettingUC()
        {
            AddField("启用最大范围", ViewModel, "EnableMaxSetting");
            AddField("最大值", ViewModel, "MaxValue");
        }
        public SeriesVarSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<SeriesVarSettingViewModel>();
    }

    public class SaveAsUC : TacticDialogUC
    {
        public SaveAsUC()
        {
            AddField("简称", ViewModel, "Abbr");
            AddField("名称", ViewModel, "Name");
        }
        public SaveAsViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<SaveAsViewModel>();
        public Func<string> CheckSaveFunc { get; set; }
        protected override string Check() { return CheckSaveFunc?.Invoke(); }
    }

    /// <summary>
    /// 新建用户函数 (bFunc) 或公式应用.
    /// </summary>
    public class NewUserStrategyUC : TacticDialogUC
    {
        public NewUserStrategyUC(bool bFunc)
        {
            CFuncModel model;
            if (bFunc)
            {
                FuncViewModel = new NewUserFuncViewModel();
                model = FuncViewModel;
            }
            else
            {
                FormularViewModel = new NewUserFormularViewModel();
                model = FormularViewModel;
            }
            GroupText = ZenleTec.Services.Tactic.TacticService.Instance.GetDefaultGroup(bFunc);
            AddField("简称", model, "Abbr");
            AddField("名称", model, "Name");
            AddField("分组", this, "GroupText");
            AddField(bFunc ? "返回值类型" : "显示方式", model, bFunc ? "TacticsFuncRetType" : "ShowMode");
            AddField("注释", model, "Remark");
        }
        public NewUserFuncViewModel FuncViewModel { get; private set; }
        public NewUserFormularViewModel FormularViewModel { get; private set; }
        public string GroupText { get; set; }
        public Func<string> CheckParamsFunc { get; set; }
        protected override string Check() { return CheckParamsFunc?.Invoke(); }
    }

    /// <summary>
    /// 替换范围: 仅当前文档, 或全部.
    /// </summary>
    public enum ECheckReplaceOption
    {
        Cancel,
        Current,
        All,
    }

    public class CheckReplaceOption : UserControl
    {
        public CheckReplaceOption()
        {
            Size = new System.Drawing.Size(300, 80);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (var item in new[] { Tuple.Create("当前文档", ECheckReplaceOption.Current), Tuple.Create("全部", ECheckReplaceOption.All), Tuple.Create("取消", ECheckReplaceOption.Cancel) })
            {
                var btn = new Button { Text = item.Item1 };
                var option = item.Item2;
                btn.Click += (s, e) =>
                {
                    Option = option;
                    FindForm()?.Close();
                };
                panel.Controls.Add(btn);
            }
            Controls.Add(panel);
        }
        public ECheckReplaceOption Option { get; private set; } = ECheckReplaceOption.Cancel;
    }

    /// <summary>
    /// 查找页: 查找内容与选项, 查找上一个/下一个.
    /// </summary>
    public class FindTextViewUC : UserControl
    {
        private readonly TextBox m_Search = new TextBox { Dock = DockStyle.Fill };
        private readonly CheckBox m_AllWord = new CheckBox { Text = "全字匹配", AutoSize = true };
        private readonly CheckBox m_DiffCase = new CheckBox { Text = "区分大小写", AutoSize = true };
        private ReplaceTextViewModel m_ViewModel;

        public FindTextViewUC()
        {
            var fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            fields.Controls.Add(new Label { Text = "查找内容", AutoSize = true });
            fields.Controls.Add(m_Search);
            fields.Controls.Add(new Label());
            fields.Controls.Add(m_AllWord);
            fields.Controls.Add(new Label());
            fields.Controls.Add(m_DiffCase);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            var btnPre = new Button { Text = "查找上一个", AutoSize = true };
            var btnNext = new Button { Text = "查找下一个", AutoSize = true };
            btnPre.Click += (s, e) => ViewModel?.FindPreAction?.Invoke();
            btnNext.Click += (s, e) => ViewModel?.FindNextAction?.Invoke();
            panel.Controls.Add(btnPre);
            panel.Controls.Add(btnNext);
            Controls.Add(fields);
            Controls.Add(panel);
        }

        public ReplaceTextViewModel ViewModel
        {
            get { return m_ViewModel; }
            set
            {
                m_ViewModel = value;
                BindSearchModel(value, m_Search, null, m_AllWord, m_DiffCase);
            }
        }

        /// <summary>
        /// 查找/替换页的控件绑定到视图模型的查找条件 (SearchModel 由 Init 给出或更换).
        /// </summary>
        internal static void BindSearchModel(ReplaceTextViewModel viewModel, TextBox search, TextBox replace, CheckBox allWord, CheckBox diffCase)
        {
            System.Action bind = () =>
            {
                foreach (var control in new Control[] { search, replace, allWord, diffCase })
                {
                    control?.DataBindings.Clear();
                }
                var model = viewModel.SearchModel;
                if (model == null)
                {
                    return;
                }
                search.DataBindings.Add("Text", model, "SearchText", false, DataSourceUpdateMode.OnPropertyChanged);
                replace?.DataBindings.Add("Text", model, "ReplaceText", false, DataSourceUpdateMode.OnPropertyChanged);
                allWord.DataBindings.Add("Checked", model, "EnableAllWord", false, DataSourceUpdateMode.OnPropertyChanged);
                diffCase.DataBindings.Add("Checked", model, "EnableDiffCase", false, DataSourceUpdateMode.OnPropertyChanged);
            };
            bind();
            viewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "SearchModel")
                {
                    bind();
                }
            };
        }
    }

    /// <summary>
    /// 替换页: 查找内容, 替换为与选项, 查找下一个/替换/全部替换.
    /// </summary>
    public class ReplaceTextViewUC : UserControl
    {
        private readonly TextBox m_Search = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox m_Replace = new TextBox { Dock = DockStyle.Fill };
        private readonly CheckBox m_AllWord = new CheckBox { Text = "全字匹配", AutoSize = true };
        private readonly CheckBox m_DiffCase = new CheckBox { Text = "区分大小写", AutoSize = true };
        private ReplaceTextViewModel m_ViewModel;

        public ReplaceTextViewUC()
        {
            var fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
            fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            fields.Controls.Add(new Label { Text = "查找内容", AutoSize = true });
            fields.Controls.Add(m_Search);
            fields.Controls.Add(new Label { Text = "替换为", AutoSize = true });
            fields.Controls.Add(m_Replace);
            fields.Controls.Add(new Label());
            fields.Controls.Add(m_AllWord);
            fields.Controls.Add(new Label());
            fields.Controls.Add(m_DiffCase);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            var btnNext = new Button { Text = "查找下一个", AutoSize = true };
            var btnReplace = new Button { Text = "替换", AutoSize = true };
            var btnAll = new Button { Text = "全部替换", AutoSize = true };
            btnNext.Click += (s, e) => ViewModel?.NextAction?.Invoke();
            btnReplace.Click += (s, e) => ViewModel?.ReplaceAction?.Invoke();
            btnAll.Click += (s, e) => ViewModel?.ReplaceAllAction?.Invoke();
            panel.Controls.Add(btnNext);
            panel.Controls.Add(btnReplace);
            panel.Controls.Add(btnAll);
            Controls.Add(fields);
            Controls.Add(panel);
        }

        public ReplaceTextViewModel ViewModel
        {
            get { return m_ViewModel; }
            set
            {
                m_ViewModel = value;
                FindTextViewUC.BindSearchModel(value, m_Search, m_Replace, m_AllWord, m_DiffCase);
            }
        }
    }

    /// <summary>
    /// 输入公式密码 (bCheck) 或设置导出密码.
    /// </summary>
    public class TacticExportPwdUC : TacticDialogUC
    {
        private readonly TextBox m_Pwd = new TextBox { UseSystemPasswordChar = true };

        public TacticExportPwdUC(bool bCheck)
        {
            AddRow("密码", m_Pwd);
            Size = new System.Drawing.Size(320, 110);
        }
        public Func<string, string> CheckPwdAction { get; set; }
        protected override string Check() { return CheckPwdAction?.Invoke(m_Pwd.Text); }
    }

    /// <summary>
    /// 导出公式: 已选的函数/公式, 隐藏源码, 导出文件.
    /// </summary>
    public class TacticExportUC : TacticDialogUC
    {
        private readonly TextBox m_File = new TextBox();

        public TacticExportUC()
        {
            Size = new System.Drawing.Size(460, 320);
            AddRow("已选公式", m_Tactics);
            AddField("隐藏源码", ViewModel, "HideCode");
            AddRow("导出文件", m_File);
            AddButton("浏览...", () =>
            {
                using (var dlg = new SaveFileDialog { FileName = m_File.Text })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        m_File.Text = dlg.FileName;
                    }
                }
            });
        }
        private readonly ListBox m_Tactics = new ListBox { DisplayMember = "Code", Height = 120 };

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // 待导出列表由 InitAddedTactics 在显示前换新.
            m_Tactics.DataSource = ServiceLocator.Current.GetInstance<IExportTacticService>().AddedTactics;
        }

        public TacticExportViewModel ViewModel { get; } = new TacticExportViewModel(ServiceLocator.Current.GetInstance<IExportTacticService>());
        protected override string Check()
        {
            if (string.IsNullOrWhiteSpace(m_File.Text))
            {
                return "请选择导出文件";
            }
            return ViewModel.Export(m_File.Text);
        }
    }

    /// <summary>
    /// 导入公式: 导入文件, 导入源码, 导入后全部编译.
    /// </summary>
    public class TacticImportUC : TacticDialogUC
    {
        private readonly TextBox m_File = new TextBox();

        public TacticImportUC()
        {
            AddRow("导入文件", m_File);
            AddField("导入源码", ViewModel, "IsContentType");
            AddField("导入后全部编译", ViewModel, "EnableCompileAll");
            AddButton("浏览...", () =>
            {
                using (var dlg = new OpenFileDialog { FileName = m_File.Text })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        m_File.Text = dlg.FileName;
                    }
                }
            });
        }
        public TacticImportViewModel ViewModel { get; } = new TacticImportViewModel(ServiceLocator.Current.GetInstance<ITacticManagerService>());
        protected override string Check()
        {
            if (string.IsNullOrWhiteSpace(m_File.Text))
            {
                return "请选择导入文件";
            }
            return ViewModel.Import(m_File.Text);
        }
    }
}
