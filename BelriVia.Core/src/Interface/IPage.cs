using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;

namespace BelriVia.Core.Interface
{
    // BelriVia页签接口
    public interface IPage : ITheme
    {
        // 锁定
        bool IsLock { get; }

        // 临时程序
        bool IsTemp { get; set; }

        // 禁用编辑
        bool DisableEdit { get; set; }

        // 禁用悬浮
        bool DisableLockUI { get; set; }

        // 自定义工作区
        bool IsUserCustom { get; set; }

        // 是否保存关闭时的布局
        bool SaveLayoutWhenClose { get; set; }

        // 隐藏关闭保存布局提示
        bool IsCloseNotPopSave { get; set; }

        // 隐藏
        bool IsCloseAsHide { get; set; }

        // 关闭后不会带走其他模块
        bool IsSystemWorkspaces { get; set; }

        // 最后一个页签关闭时，关闭窗体
        bool IsCloseFormAfterLastDocumentClosed { get; set; }

        // 支持超级复制粘贴标识
        bool IsSuperPageMode { get; set; }

        // 获取工作区是否修改
        bool WorkspaceIsChanged { get; }

        // 获取当前页签组
        DocumentGroup GetActiveGroup();

        // 添加模块
        BaseUserControl AddModulePane(ModuleItem moduleItem, DocumentGroup documentGroup = null, UserControl control = null);

        // 检查能否添加模块
        bool CheckCanNewModule(ModuleItem moduleItem);

        // 添加悬浮模块
        BaseUserControl NewFloatingModulePane(ModuleItem moduleItem);
 

        // 通过控件删除DocGroup
        void RemoveDocumentByControl(UserControl control);

        // 模块数量
        int ModuleCount { get; }

        // 获取模块名称
        List<ModuleItem> GetModuleItemList();

        // 获取模块
        List<object> GetModuleList();

        // 移除所有模块
        void RemoveLoadedModulePanes();

        // 是否已关闭
        bool IsClosed { get; }

        // 获取当前页签的组件
        ModuleItem GetCurrentModuleItem();

        // 获取当前页签的组件
        BaseUserControl GetCurrentModule();

        // 切换锁定状态
        void SwithLockStatus(bool isLock);

        // 获取工作区是否修改
        bool GetWorkspaceIsChanged();

        // 保存工作区
        bool SaveWorkspace(bool isForce =false);

        // 保存工作区(不弹出保存询问框)
        void SaveWorkspaceNoPopSaveDialog();

        // 保存工作区
        void SaveWorkspace(string workspaceName, string workspacePath =null);

        // 恢复工作区默认布局
        void RestoreWorkspaceLayout();

        // 恢复布局
        void RestoreDefaultWorkspaceLayout();

        // 刷新布局
        void RefreshLayout();

        // 刷新显示名称
        void RefreshWorkspaceName(bool issaveas=false);
    }
}
