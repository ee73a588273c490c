/*
 * Base view model for document modules: it supplies service lookups, plain document properties,
 * and virtual hooks for workspace, goods, tactic, save and dialog actions that derived modules
 * override. Every hook here is empty, and Save, SaveAs and Close just report success, so a
 * subclass keeps that behaviour unless it overrides them. Only ActiveGoodsTerm raises change
 * notifications; the other properties are plain auto-properties. The document service passed in or
 * assigned is held in DocumentService.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.WorkSpace;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.Common.ViewModels
{
    /// <summary>
    /// NonShared policy gives each MEF import its own instance, so no module state is shared
    /// between documents.
    /// </summary>
    [Export(typeof(BaseDocumentGangedViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class BaseDocumentGangedViewModel : BaseGangedViewModel, IDocumentModule
    {
        /// <summary>
        /// The parameterless path creates a fresh goods term and turns on the save prompt.
        /// </summary>
        public BaseDocumentGangedViewModel()
        {
            ActiveGoodsTerm = new CGoodsTerm();
            IsAskedSave = true;
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so ActiveGoodsTerm stays unset and
        /// IsAskedSave stays false on this path.
        /// </summary>
        public BaseDocumentGangedViewModel(ZenleTec.Modules.Interfaces.IDocumentService documentservice)
        {
            DocumentService = documentservice;
        }

        #region 服务

        /// <summary>
        /// 弹出窗口服务
        /// </summary>
        protected virtual ICurrentDialogService CurrentDialogService
        {
            get
            {
                // Each service property looks its service up on every read instead of caching it.
                return this.GetService<ICurrentDialogService>();
            }
        }
        /// <summary>
        /// 当前窗口服务
        /// </summary>
        protected virtual ICurrentWindowService CurrentWindowService
        {
            get
            {
                return this.GetService<ICurrentWindowService>();
            }
        }
        /// <summary>
        /// 提示信息服务
        /// </summary>
        protected virtual IMessageBoxService MessageBoxService
        {
            get
            {
                // Unlike the others, the message box comes from the global default container, not
                // from this view model's own service lookup.
                return ServiceContainer.Default.GetService<IMessageBoxService>();
            }
        }
        /// <summary>
        /// 通知服务
        /// </summary>
        protected virtual INotificationService NotificationService
        {
            get
            {
                return this.GetService<INotificationService>();
            }
        }
        /// <summary>
        /// 异步任务服务
        /// </summary>
        protected virtual IDispatcherService DispatcherService
        {
            get
            {
                // Lookup errors are swallowed and turned into null, so callers must check for null
                // before dispatching.
                try
                {
                    return this.GetService<IDispatcherService>();
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion

        #region 公开属性

        /// <summary>
        /// 模块主键
        /// </summary>
        public string Key
        {
            get;
            set;
        }
        /// <summary>
        /// 导出文件名
        /// </summary>
        public virtual string FileName
        {
            get;
            set;
        }
        /// <summary>
        /// 标题
        /// </summary>
        public virtual string Caption
        {
            get;
            set;
        }
        /// <summary>
        /// 是否活动
        /// </summary>
        public virtual bool IsActive
        {
            get;
            set;
        }
        /// <summary>
        /// 是否询问保存
        /// </summary>
        public virtual bool IsAskedSave
        {
            get;
            set;
        }
        /// <summary>
        /// 绘图功能函数
        /// </summary>
        public virtual EChartFunction ChartFunction
        {
            get;
            set;
        }
        /// <summary>
        /// 操作期限
        /// </summary>
        public CGoodsTerm ActiveGoodsTerm { get { return GetProperty(() => ActiveGoodsTerm); } set { SetProperty(() => ActiveGoodsTerm, value); } }
        #endregion

        #region 事件处理

        /// <summary>
        /// 初始化工作区
        /// </summary>
        /// <param name="layout">布局信息</param>
        public virtual void Init(CWorkSpaceLayout layout)
        {
        }

        /// <summary>
        /// 更新工作区数据
        /// </summary>
        public virtual void Update()
        {
        }
        /// <summary>
        /// 分屏操作
        /// </summary>
        /// <param name="orientation"></param>
        public virtual void SplitScreen(EOrientation orientation)
        {
        }
        /// <summary>
        /// 切换图标
        /// </summary>
        public virtual void SwitchChart()
        {
        }
        /// <summary>
        /// 切换品种期限
        /// </summary>
        public virtual void ChangeGoodsTerm(CGoodsTerm e)
        {
        }

        /// <summary>
        /// 切换品种
        /// </summary>
        public virtual void ChangeGoods(List<GoodsKey> goodslist)
        {
        }
        /// <summary>
        /// 插入品种
        /// </summary>
        public virtual void InsertGoods(List<GoodsKey> goodslist)
        {
        }
        /// <summary>
        /// 插入策略
        /// </summary>
        public virtual void InsertTactics(List<CFuncModel> tacticlist)
        {
        }
        /// <summary>
        /// 保存
        /// </summary>
        public virtual bool Save()
        {
            // Base save writes nothing and reports success.
            return true;
        }

        /// <summary>
        /// 另存为
        /// </summary>
        public virtual bool SaveAs()
        {
            // Base save-as also writes nothing and reports success.
            return true;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public virtual bool Close()
        {
            // Reports success by default; overrides decide whether closing is refused.
            return true;
        }
        /// <summary>
        /// 显示页面设置窗口
        /// </summary>
        public virtual void ShowPageSettingDialog()
        {
        }
        /// <summary>
        /// 显示品种设置窗口
        /// </summary>
        public virtual void ShowGoodsSettingDialog()
        {
        }
        /// <summary>
        /// 显示交易设置窗口
        /// </summary>
        public virtual void ShowTradingSettingDialog()
        {
        }
        /// <summary>
        /// 显示策略设置窗口
        /// </summary>
        public virtual void ShowTacticsSettingDialog()
        {
        }
        /// <summary>
        /// 开启/关闭自动下单程序交易
        /// </summary>
        public virtual void EnableAutoTrade()
        {
        }

        #endregion

        #region IDocumentModule 成员

        /// <summary>
        /// 获得或设置文档服务
        /// </summary>
        public ZenleTec.Modules.Interfaces.IDocumentService DocumentService { get; set; }

        #endregion
    }
}
