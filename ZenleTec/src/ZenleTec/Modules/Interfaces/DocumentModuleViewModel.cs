/*
 * A base view model for modules shown in the document area. Nearly all of its operations are
 * virtual and do nothing here, and Save, SaveAs and Close return true, so a subclass overrides
 * only what it supports. The dialog, window, message-box, notification and dispatcher services are
 * looked up on every property read rather than cached. Each read therefore reflects whatever
 * service is registered at that moment.
 */
using DevExpress.Mvvm;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.WorkSpace;

namespace ZenleTec.Modules.Interfaces
{
    /// <summary>
    /// NonShared means MEF builds a fresh instance for each import or export request, so instances
    /// share no state through the container.
    /// </summary>
    [Export(typeof(DocumentModuleViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DocumentModuleViewModel : ViewModelBase, IDocumentModule
    {
        /// <summary>
        /// The parameterless constructor sets ActiveGoodsTerm and IsAskedSave; the importing
        /// constructor chains to it.
        /// </summary>
        public DocumentModuleViewModel()
        {
            // Gives ActiveGoodsTerm a non-null default (Tick, count 0), so bindings and overrides
            // can read it before any term is chosen.
            ActiveGoodsTerm = new CGoodsTerm();
            // Starts true; nothing in this base class reads it.
            IsAskedSave = true;
        }

        /// <summary>
        /// MEF uses this constructor; it runs the default initialisation and sets DocumentService.
        /// </summary>
        [ImportingConstructor]
        public DocumentModuleViewModel(IDocumentService documentservice)
            : this()
        {
            // Because of the chained this() call, the defaults above are already set when
            // DocumentService is assigned.
            DocumentService = documentservice;
        }

        protected virtual ICurrentDialogService CurrentDialogService
        {
            // Resolved through this view model's own services on every read; the result is not
            // kept in a field.
            get { return this.GetService<ICurrentDialogService>(); }
        }

        protected virtual ICurrentWindowService CurrentWindowService
        {
            get { return this.GetService<ICurrentWindowService>(); }
        }

        protected virtual IMessageBoxService MessageBoxService
        {
            // Unlike the other service properties, this one queries the shared
            // ServiceContainer.Default instead of this view model's own services.
            get { return ServiceContainer.Default.GetService<IMessageBoxService>(ServiceSearchMode.PreferLocal); }
        }

        protected virtual INotificationService NotificationService
        {
            get { return this.GetService<INotificationService>(); }
        }

        protected virtual IDispatcherService DispatcherService
        {
            get
            {
                // Any exception from the lookup is swallowed and turned into null, so callers must
                // null-check the dispatcher before using it.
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

        public string Key { get; set; }

        /// <summary>
        /// These auto-properties are virtual so that subclasses can add behaviour. In this base
        /// class they raise no change notification, unlike ActiveGoodsTerm.
        /// </summary>
        public virtual string FileName { get; set; }

        /// <summary>
        /// 视图Title或者当前文件名
        /// </summary>
        public virtual string Caption { get; set; }

        public virtual bool IsActive { get; set; }

        public virtual bool IsAskedSave { get; set; }

        public virtual EChartFunction ChartFunction { get; set; }

        /// <summary>
        /// 商品周期对象
        /// </summary>
        public CGoodsTerm ActiveGoodsTerm
        {
            // Goes through ViewModelBase's GetProperty/SetProperty, so assigning a different term
            // raises PropertyChanged for ActiveGoodsTerm.
            get { return GetProperty(() => ActiveGoodsTerm); }
            set { SetProperty(() => ActiveGoodsTerm, value); }
        }

        /// <summary>
        /// Ignores the layout; a subclass must override this method to restore anything from it.
        /// </summary>
        public virtual void Init(CWorkSpaceLayout layout)
        {

        }

        /// <summary>
        /// 更新页面
        /// </summary>
        public virtual void Update()
        {
        }

        /// <summary>
        /// 视图拆分
        /// </summary>
        /// <param name="orientation"></param>
        public virtual void SplitScreen(EOrientation orientation)
        {
        }

        /// <summary>
        /// K线图，分时图，及五档行情切换
        /// </summary>
        public virtual void SwitchChart()
        {

        }

        /// <summary>
        /// 更改商品周期
        /// </summary>
        /// <param name="e"></param>
        public virtual void ChangeGoodsTerm(CGoodsTerm e)
        {
        }

        /// <summary>
        /// 批量更改商品
        /// </summary>
        /// <param name="goodslist"></param>
        public virtual void ChangeGoods(System.Collections.Generic.List<ZenleTec.Services.Model.GoodsProperty.GoodsKey> goodslist)
        {
        }

        /// <summary>
        /// 插入交易单元
        /// </summary>
        /// <param name="goodslist"></param>
        public virtual void InsertGoods(System.Collections.Generic.List<ZenleTec.Services.Model.GoodsProperty.GoodsKey> goodslist)
        {
        }

        /// <summary>
        /// 插入策略
        /// </summary>
        /// <param name="tacticlist"></param>
        public virtual void InsertTactics(System.Collections.Generic.List<ZenleTec.Modules.Entities.Tactic.CFuncModel> tacticlist)
        {
        }

        /// <summary>
        /// Returns true without saving anything, so a caller that checks the result treats a module
        /// without save support as saved.
        /// </summary>
        public virtual bool Save()
        {
            return true;
        }

        public virtual bool SaveAs()
        {
            return true;
        }

        /// <summary>
        /// Returning true lets a close go ahead for any module that does not override this method.
        /// </summary>
        public virtual bool Close()
        {
            return true;
        }

        /// <summary>
        /// 页面设置
        /// </summary>
        public virtual void ShowPageSettingDialog()
        {
        }

        /// <summary>
        /// 商品设置
        /// </summary>
        public virtual void ShowGoodsSettingDialog()
        {
        }

        /// <summary>
        /// 交易设置
        /// </summary>
        public virtual void ShowTradingSettingDialog()
        {
        }

        /// <summary>
        /// 批量策略设置
        /// </summary>
        public virtual void ShowTacticsSettingDialog()
        {
        }

        /// <summary>
        /// 启用批量交易
        /// </summary>
        public virtual void EnableAutoTrade()
        {
        }

        /// <summary>
        /// Set only by the importing constructor; after the parameterless constructor it stays null
        /// until a caller assigns it.
        /// </summary>
        public IDocumentService DocumentService { get; set; }
    }  
}
