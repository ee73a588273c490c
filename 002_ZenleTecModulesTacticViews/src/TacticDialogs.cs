using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Tactic;

namespace ZenleTec.Modules.Tactic.Views
{
    public class GroupSettingUC : TacticDialogUC
    {
        public GroupSettingUC() { m_Grid.SelectedObject = ViewModel; }
        public GroupSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<GroupSettingViewModel>();
    }

    public class TacticSettingUC : TacticDialogUC
    {
        public TacticSettingUC() { m_Grid.SelectedObject = ViewModel; }
        public TacticSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<TacticSettingViewModel>();
    }

    public class EditorOptionsUC : TacticDialogUC
    {
        public EditorOptionsUC() { m_Grid.SelectedObject = ViewModel; }
        public EditorOptionsViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<EditorOptionsViewModel>();
    }

    public class SearchAllTacticUC : TacticDialogUC
    {
        public SearchAllTacticUC() { m_Grid.SelectedObject = ViewModel; }
        public SearchAllTacticViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<SearchAllTacticViewModel>();
    }

    public class GotoLineUC : TacticDialogUC
    {
        public GotoLineUC() { m_Grid.SelectedObject = ViewModel; }
        public GotoLineViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<GotoLineViewModel>();
    }

    public class SeriesVarSettingUC : TacticDialogUC
    {
        public SeriesVarSettingUC() { m_Grid.SelectedObject = ViewModel; }
        public SeriesVarSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<SeriesVarSettingViewModel>();
    }

    public class SaveAsUC : TacticDialogUC
    {
        public SaveAsUC() { m_Grid.SelectedObject = ViewModel; }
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
            if (bFunc)
            {
                FuncViewModel = new NewUserFuncViewModel();
                m_Grid.SelectedObject = FuncViewModel;
            }
            else
            {
                FormularViewModel = new NewUserFormularViewModel();
                m_Grid.SelectedObject = FormularViewModel;
            }
            GroupText = ZenleTec.Services.Tactic.TacticService.Instance.GetDefaultGroup(bFunc);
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

    public class FindTextViewUC : UserControl
    {
        private readonly PropertyGrid m_Grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        public FindTextViewUC()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            var btnPre = new Button { Text = "查找上一个" };
            var btnNext = new Button { Text = "查找下一个" };
            btnPre.Click += (s, e) => ViewModel?.FindPreAction?.Invoke();
            btnNext.Click += (s, e) => ViewModel?.FindNextAction?.Invoke();
            panel.Controls.Add(btnPre);
            panel.Controls.Add(btnNext);
            Controls.Add(m_Grid);
            Controls.Add(panel);
        }

        public ReplaceTextViewModel ViewModel
        {
            get { return m_Grid.SelectedObject as ReplaceTextViewModel; }
            set { m_Grid.SelectedObject = value; }
        }
    }

    public class ReplaceTextViewUC : UserControl
    {
        private readonly PropertyGrid m_Grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        public ReplaceTextViewUC()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            var btnNext = new Button { Text = "查找下一个" };
            var btnReplace = new Button { Text = "替换" };
            var btnAll = new Button { Text = "全部替换" };
            btnNext.Click += (s, e) => ViewModel?.NextAction?.Invoke();
            btnReplace.Click += (s, e) => ViewModel?.ReplaceAction?.Invoke();
            btnAll.Click += (s, e) => ViewModel?.ReplaceAllAction?.Invoke();
            panel.Controls.Add(btnNext);
            panel.Controls.Add(btnReplace);
            panel.Controls.Add(btnAll);
            Controls.Add(m_Grid);
            Controls.Add(panel);
        }

        public ReplaceTextViewModel ViewModel
        {
            get { return m_Grid.SelectedObject as ReplaceTextViewModel; }
            set { m_Grid.SelectedObject = value; }
        }
    }

    /// <summary>
    /// 输入公式密码 (bCheck) 或设置导出密码.
    /// </summary>
    public class TacticExportPwdUC : TacticDialogUC
    {
        private readonly TextBox m_Pwd = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };

        public TacticExportPwdUC(bool bCheck)
        {
            Controls.Remove(m_Grid);
            Controls.Add(m_Pwd);
            Size = new System.Drawing.Size(320, 90);
        }
        public Func<string, string> CheckPwdAction { get; set; }
        protected override string Check() { return CheckPwdAction?.Invoke(m_Pwd.Text); }
    }

    public class TacticExportUC : TacticDialogUC
    {
        public TacticExportUC() { m_Grid.SelectedObject = ViewModel; }
        public TacticExportViewModel ViewModel { get; } = new TacticExportViewModel(ServiceLocator.Current.GetInstance<IExportTacticService>());
        protected override string Check()
        {
            using (var dlg = new SaveFileDialog())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return "请选择导出文件";
                }
                return ViewModel.Export(dlg.FileName);
            }
        }
    }

    public class TacticImportUC : TacticDialogUC
    {
        public TacticImportUC() { m_Grid.SelectedObject = ViewModel; }
        public TacticImportViewModel ViewModel { get; } = new TacticImportViewModel(ServiceLocator.Current.GetInstance<ITacticManagerService>());
        protected override string Check()
        {
            using (var dlg = new OpenFileDialog())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return "请选择导入文件";
                }
                return ViewModel.Import(dlg.FileName);
            }
        }
    }
}
