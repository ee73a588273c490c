using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelriVia.Core.View.Page;
using BriviVik.Common;
using BriviVik.Common.Services;
using BriviVik.Modules.Model;
using CalvaVia.View.Common;
using CalvaVia.ViewModel.Common;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Interfaces;

namespace Tests.Workspace
{
    /// <summary>
    /// The workspace service keeps the workspace caches in step with the pages: components added
    /// to or closed in a page show in its summary (which the open-or-new dialog filters by), and a
    /// deleted workspace loses its file and its cache entries.
    /// </summary>
    [Collection("ServiceLocator")]
    public class OperationOnWorkspaceTests
    {
        /// <summary>A saved custom workspace that the caches know, with no components yet.</summary>
        private static string SavedWorkspace(string name)
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(OperationOnWorkspaceService).Assembly));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            Directory.CreateDirectory(Path.GetFullPath(SystemConfig.CustomPagePath));
            var file = Path.Combine(Path.GetTempPath(), name + ".sws");
            File.WriteAllText(file, name);
            WorkspaceAbstractionManager.Instance.Build(new string[0], new string[0]);
            WorkspaceCacheExtensions.Update(name, new SignedWorkSpaceSetting
            {
                Name = name,
                FileName = file,
                PageAttr = new PageDockAttr { PageTitle = name, ModuleItems = new List<ModuleItem>() }
            });
            return file;
        }

        [Fact]
        public void ComponentAddedToPage_IsInWorkspaceSummary_UntilClosed()
        {
            var name = "组件同步测试";
            SavedWorkspace(name);
            // The settings (theme) the program loads before its pages exist.
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            using (var page = new FormPage { Text = name })
            {
                Assert.NotNull(page.NewFloatingModulePane(ModuleItemConstant.DealReport));
                Assert.NotNull(page.NewFloatingModulePane(ModuleItemConstant.DealReport));
            }
            WorkspaceAbstractionManager.Instance.TryGetItemByName(name, out var item);
            Assert.Equal("成交明细,成交明细", item.Modules);

            // Closing one of the two copies leaves the other in the summary.
            var service = ServiceLocator.Current.GetInstance<IOperationOnWorkspaceService>();
            service.RemoveComponent(name, ModuleItemConstant.DealReport);
            Assert.True(item.ContainsModule(ModuleItemConstant.DealReport.ModuleClass));
            service.RemoveComponent(name, ModuleItemConstant.DealReport);
            Assert.False(item.ContainsModule(ModuleItemConstant.DealReport.ModuleClass));
            Assert.Equal(string.Empty, item.Modules);
        }

        [Fact]
        public void RenamedWorkspace_IsListedUnderItsNewName()
        {
            var folder = Path.GetFullPath(SystemConfig.CustomPagePath);
            File.Delete(Path.Combine(folder, "WS_R4B.sws"));
            // A user's workspace: the shipped QuoteKLine page signed again as the user's own.
            WorkspaceIOOperator.ExtractSignedFile(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resources", "SystemWorkspace", "QuoteKLine.sws"), out var info);
            WorkspaceIOOperator.CreateSignedFile(Path.Combine(folder, "WS_R4A.sws"), new List<torsafen.CNativeStrategyKey>(), info.ExtInfo, torsafen.NativeOptionExportType.EOption_None, "");
            WorkspaceFolderCacheManager.Instance.Build();

            DockingHelper.ChangeSignedWorkspaceName("WS_R4A", "WS_R4B", false);

            // The list that 打开工作区 shows for the folder.
            var listed = WorkspaceFolderCacheManager.Instance.ReadWorkspaceCaches(WorkspaceMode.User, folder, true).Select(x => x.ModuleTitle).ToList();
            Assert.Contains("WS_R4B", listed);
            Assert.DoesNotContain("WS_R4A", listed);
        }

        [Fact]
        public void RenamedWorkspace_IsSignedUnderItsNewName()
        {
            var folder = Path.GetFullPath(SystemConfig.CustomPagePath);
            File.Delete(Path.Combine(folder, "WS_R6B.sws"));
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            // Saved by its page, as 保存工作区 does: the 成交明细 in it keeps the workspace's name in its settings.
            using (var page = new FormPage { Text = "WS_R6A" })
            {
                page.AddModulePane(ModuleItemConstant.DealReport);
                page.SaveWorkspace("WS_R6A");
            }
            WorkspaceFolderCacheManager.Instance.Build();

            DockingHelper.ChangeSignedWorkspaceName("WS_R6A", "WS_R6B", false);

            // The renamed file passes the signature check and names the new workspace throughout, so its page opens unchanged.
            var attr = WorkspaceIOOperator.ReadWorkspaceAttr(Path.Combine(folder, "WS_R6B.sws"), out var data);
            Assert.Equal("WS_R6B", data.Title);
            Assert.Contains("<WorkspaceName>WS_R6B</WorkspaceName>", attr.ModuleItems.Single().SettingsXml);
        }

        [Fact]
        public void RenameOntoAnotherWorkspacesName_IsRefused()
        {
            var folder = Path.GetFullPath(SystemConfig.CustomPagePath);
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            foreach (var name in new[] { "WS_R61A", "WS_R61B" })
                using (var page = new FormPage { Text = name })
                {
                    page.AddModulePane(ModuleItemConstant.DealReport);
                    page.SaveWorkspace(name);
                }
            WorkspaceFolderCacheManager.Instance.Build();
            var files = new[] { "WS_R61A.sws", "WS_R61B.sws" }.Select(x => Path.Combine(folder, x)).ToList();
            var saved = files.Select(File.ReadAllBytes).ToList();

            // 工作区更名 of WS_R61A to WS_R61B, 保存; the message box it shows is closed.
            using (var form = global::CalvaVia.Common.Common.CreatePageSettingForm(new ModuleItem { ModuleTitle = "WS_R61A" }, null))
            {
                form.Show();
                var setting = form.Controls.OfType<PageSetting>().Single();
                setting.Controls.OfType<TextBox>().Single().Text = "WS_R61B";
                int shown = 0;
                EventHandler close = (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => { shown++; f.Close(); });
                Application.Idle += close;
                setting.simpleButtonSave.PerformClick();
                Application.Idle -= close;
                Assert.Equal(1, shown);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);

                // Its own name is accepted and changes nothing.
                setting.Controls.OfType<TextBox>().Single().Text = "WS_R61A";
                setting.simpleButtonSave.PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Equal(saved, files.Select(File.ReadAllBytes).ToList());
        }

        [Fact]
        public void DeletedWorkspace_LosesItsFileAndCacheEntries()
        {
            var name = "删除测试工作区";
            var file = SavedWorkspace(name);
            new OpenOrNewWSViewModel().DeleteWorkspaceCmd.Execute(new ModuleItem { ModuleTitle = name });
            Assert.False(File.Exists(file));
            Assert.Null(SignedWorkspaceCacheManager.Instance.Get(name));
            Assert.False(WorkspaceAbstractionManager.Instance.TryGetItemByName(name, out _));
        }

        [Fact]
        public void WorkspacesDeletedTogether_LoseTheirCacheEntries()
        {
            var name = "批量删除测试工作区";
            var file = SavedWorkspace(name);
            // The selected files of 删除 in the workspace list, given by their full paths.
            WorkspaceFolderCacheManager.Instance.DeleteWorkspaceFiles(WorkspaceMode.User, new List<string> { file });
            Assert.Null(SignedWorkspaceCacheManager.Instance.Get(name));
            Assert.False(WorkspaceAbstractionManager.Instance.TryGetItemByName(name, out _));
        }
    }
}
