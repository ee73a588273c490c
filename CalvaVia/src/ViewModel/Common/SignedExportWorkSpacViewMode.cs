using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace CalvaVia.ViewModel.Common
{
    /// <summary>
    /// 导出工作区: 选中的工作区文件(.sws)写到导出位置; 一个工作区时导出位置即目标文件, 多个时为目标目录
    /// </summary>
    public class SignedExportWorkSpacViewMode : ViewModelCore
    {
        private string destination;
        private List<ModuleItem> workspaces;
        private bool isSystem;

        public BindingList<string> MsgList { get; } = new BindingList<string>();

        public void Init(bool issystem, string fileName, List<ModuleItem> listNormal, List<ModuleItem> listSigned, string pagePath)
        {
            isSystem = issystem;
            destination = fileName;
            workspaces = listSigned.Concat(listNormal).ToList();
        }

        public void Run()
        {
            bool toDirectory = workspaces.Count > 1;
            foreach (var item in workspaces)
            {
                var source = DockingHelper.ReadSignedWorkSetting(item.ModuleTitle, isSystem).FileName;
                var target = toDirectory ? Path.Combine(destination, item.ModuleTitle + ".sws") : destination;
                if (!File.Exists(source))
                {
                    MsgList.Add($"工作区[{item.ModuleTitle}]导出失败:文件不存在");
                    continue;
                }
                FileHelper.FileCopy(source, target, true);
                MsgList.Add($"工作区[{item.ModuleTitle}]导出成功");
            }
        }
    }
}
