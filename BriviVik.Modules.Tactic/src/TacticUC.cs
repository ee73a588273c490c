using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Tactic.Views.OutInfoSubItems;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 公式管理 (ModuleItemConstant.TacticView) 的外壳: 工具栏(TacticViewModel 的命令), 文档区(首页为公式/函数管理,
    /// 其后每个打开的函数或公式一页 DocumentUC), 下方错误信息/查找结果与状态栏.
    /// </summary>
    public class TacticUC : UserControl
    {
        private readonly TabControl m_Documents = new TabControl { Dock = DockStyle.Fill };
        private readonly TabControl m_Outputs = new TabControl();
        private readonly Label m_Status = new Label { Dock = DockStyle.Bottom, Height = 20, AutoEllipsis = true };
        private readonly TacticManagerUC m_Manager = new TacticManagerUC { Dock = DockStyle.Fill };
        private TBFindReplaceManager m_FindReplace;

        public TacticUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<TacticViewModel>();

            var bar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            AddButton(bar, "新建公式", ViewModel.NewUserFormularCommand);
            AddButton(bar, "新建函数", ViewModel.NewUserFunctionCommand);
            AddButton(bar, "打开", ViewModel.OpenCommand);
            AddButton(bar, "保存", ViewModel.SaveCommand);
            AddButton(bar, "全部保存", ViewModel.SaveAllCommand);
            AddButton(bar, "另存为", ViewModel.SaveAsCommand);
            AddButton(bar, "关闭", null).Click += (s, e) => CloseDocument(m_Documents.SelectedTab);
            AddButton(bar, "删除", ViewModel.DeleteCommand);
            bar.Items.Add(new ToolStripSeparator());
            AddButton(bar, "编译", ViewModel.CompileCurrentCommand);
            AddButton(bar, "批量编译", ViewModel.BatchCompileCommand);
            AddButton(bar, "全部编译", ViewModel.CompileAllCommand);
            bar.Items.Add(new ToolStripSeparator());
            AddButton(bar, "查找", null).Click += (s, e) => ActiveDocumentUC?.ShowFind();
            AddButton(bar, "替换", null).Click += (s, e) => ActiveDocumentUC?.ShowReplace();
            AddButton(bar, "高级查找", ViewModel.FullTextSearchCommand);
            AddButton(bar, "跳转到行", ViewModel.GotoLineCommand);
            bar.Items.Add(new ToolStripSeparator());
            AddButton(bar, "导入", ViewModel.ImportCommand);
            AddButton(bar, "导出", ViewModel.ExportCommand);
            AddButton(bar, "分组", ViewModel.GroupSettingCommand);
            AddButton(bar, "默认设置", ViewModel.TacticSettingCommand);
            AddButton(bar, "制表符宽", ViewModel.SetTabWidthCommand);
            AddButton(bar, "序列变量", ViewModel.SetSeriesVarCommand);

            var page = new TabPage(m_Manager.ViewModel.Caption) { Tag = m_Manager };
            page.Controls.Add(m_Manager);
            m_Documents.TabPages.Add(page);
            m_Documents.SelectedIndexChanged += (s, e) => ActivateSelected();
            m_Documents.MouseDoubleClick += (s, e) =>
            {
                for (int i = 0; i < m_Documents.TabCount; i++)
                {
                    if (m_Documents.GetTabRect(i).Contains(e.Location))
                    {
                        CloseDocument(m_Documents.TabPages[i]);
                        return;
                    }
                }
            };

            var errorPage = new TabPage("错误信息");
            errorPage.Controls.Add(new ErrorInfoUC { Dock = DockStyle.Fill });
            var searchPage = new TabPage("查找结果");
            searchPage.Controls.Add(new SearchInfoUC { Dock = DockStyle.Fill });
            m_Outputs.TabPages.Add(errorPage);
            m_Outputs.TabPages.Add(searchPage);

            // 文档区与输出区之间用 Splitter 而非 SplitContainer: 后者是容器控件, 键盘精灵由 ActiveControl 链判断焦点是否在编辑器中.
            m_Outputs.Dock = DockStyle.Bottom;
            m_Outputs.Height = 180;
            Controls.Add(m_Documents);
            Controls.Add(new Splitter { Dock = DockStyle.Bottom });
            Controls.Add(m_Outputs);
            Controls.Add(m_Status);
            Controls.Add(bar);

            ViewModel.UIUpdate = action => RunOnUI(action);
            ViewModel.RegisterCreateDocumentAction(item => RunOnUI(() => CreateDocument(item)));
            ViewModel.RegisterRemoveDocumentAction(keys => RunOnUI(() => RemoveDocuments(keys)));
            ViewModel.RegisterResetDocumentContent(doc => RunOnUI(() => doc.CheckResetText()));
            ViewModel.RegisterUpdateUIStatusAction(func => RunOnUI(() =>
            {
                if (func != null && func == (ViewModel.ActivedDocumentViewModel as DocumentViewModel)?.FuncModel)
                {
                    ViewModel.TacticStatusInfo.ResetInfo(func);
                }
            }));
            ViewModel.RegisterShowFindReplaceDialog(arg => RunOnUI(() => ShowFindReplace(arg)));
            ViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "SelectOutIndex")
                {
                    RunOnUI(() => m_Outputs.SelectedIndex = Math.Max(0, Math.Min(ViewModel.SelectOutIndex, m_Outputs.TabCount - 1)));
                }
            };
            ViewModel.TacticStatusInfo.PropertyChanged += (s, e) => RunOnUI(ShowStatus);
        }

        public TacticViewModel ViewModel { get; private set; }

        private DocumentUC ActiveDocumentUC
        {
            get { return m_Documents.SelectedTab?.Tag as DocumentUC; }
        }

        private IEnumerable<DocumentUC> DocumentUCs
        {
            get { return m_Documents.TabPages.Cast<TabPage>().Select(c => c.Tag).OfType<DocumentUC>(); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ActivateSelected();
        }

        private ToolStripButton AddButton(ToolStrip bar, string text, System.Windows.Input.ICommand command)
        {
            var button = new ToolStripButton(text) { DisplayStyle = ToolStripItemDisplayStyle.Text };
            if (command != null)
            {
                button.Click += (s, e) =>
                {
                    // 编辑器中的文字先交给各文档的视图模型, 命令才保存/编译所见的内容.
                    foreach (var uc in DocumentUCs)
                    {
                        uc.UpdateDocContent();
                    }
                    command.Execute(null);
                };
            }
            bar.Items.Add(button);
            return button;
        }

        private void RunOnUI(System.Action action)
        {
            if (IsDisposed)
            {
                return;
            }
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void CreateDocument(INavigationItem item)
        {
            if (item.FuncModel == null)
            {
                return;
            }
            string key = ServiceLocator.Current.GetInstance<IDocumentManager>().GetDocumentKey(item);
            var opened = m_Documents.TabPages.Cast<TabPage>().FirstOrDefault(c => (c.Tag as DocumentUC)?.ViewModel.Key == key);
            if (opened == null)
            {
                var uc = new DocumentUC { Dock = DockStyle.Fill };
                uc.ViewModel.Key = key;
                uc.ViewModel.FuncModel = item.FuncModel;
                opened = new TabPage(uc.ViewModel.Caption) { Tag = uc };
                var page = opened;
                uc.ViewModel.RegistorCaptionChangedAction(caption => RunOnUI(() => page.Text = caption));
                opened.Controls.Add(uc);
                m_Documents.TabPages.Add(opened);
            }
            m_Documents.SelectedTab = opened;
            ActivateSelected();
        }

        private void ActivateSelected()
        {
            foreach (TabPage page in m_Documents.TabPages)
            {
                var view = page.Tag as ITacticView;
                if (view != null)
                {
                    view.DocumentModel.IsActive = page == m_Documents.SelectedTab;
                }
            }
            var selected = m_Documents.SelectedTab?.Tag as ITacticView;
            ViewModel.ActivedDocumentViewModel = selected?.DocumentModel;
            ShowStatus();
        }

        private void CloseDocument(TabPage page)
        {
            var uc = page?.Tag as DocumentUC;
            if (uc == null)
            {
                return;
            }
            uc.UpdateDocContent();
            if (!uc.ViewModel.Close())
            {
                return;
            }
            RemovePage(page);
        }

        private void RemoveDocuments(List<string> keys)
        {
            foreach (var page in m_Documents.TabPages.Cast<TabPage>().Where(c => c.Tag is DocumentUC && keys.Contains((c.Tag as DocumentUC).ViewModel.Key)).ToList())
            {
                RemovePage(page);
            }
        }

        private void RemovePage(TabPage page)
        {
            var uc = (DocumentUC)page.Tag;
            ViewModel.CloseOpenedTacticDocument(uc.ViewModel);
            uc.ManualClose();
            m_Documents.TabPages.Remove(page);
            page.Dispose();
            ActivateSelected();
        }

        private void ShowFindReplace(TBFindReplaceDisplayEventArgs arg)
        {
            if (m_FindReplace == null)
            {
                m_FindReplace = new TBFindReplaceManager(FindForm());
            }
            if (arg.DisplayMode == EFindReplaceMode.EFindReplaceMode_Replace)
            {
                m_FindReplace.ShowReplace(arg.SelectedText);
            }
            else
            {
                m_FindReplace.ShowFind(arg.SelectedText);
            }
        }

        private void ShowStatus()
        {
            var info = ViewModel.TacticStatusInfo;
            m_Status.Text = string.Join("    ", new[] { info.OutPutString, info.CompileStatusInfo, info.SaveStatusInfo, info.RowColNumStatusInfo }.Where(c => !string.IsNullOrEmpty(c)));
        }
    }
}
