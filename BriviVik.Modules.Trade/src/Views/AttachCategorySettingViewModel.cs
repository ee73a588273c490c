/*
 * Manages the list of attached categories shown in a settings view and keeps it in step with
 * IAttachCategorySettingService. ReSet fills the list from the service. Add, delete and clear
 * change the service first and then mirror the result into the bound list. The include-reference
 * flag given to ReSet decides which search the insert dialog uses, and the settle and close
 * commands report success or cancellation to the service. ReSet must run before any command
 * touches AttachCategories, which is null until then.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Trade.Views;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;

namespace ZenleTec.Modules.Trade.Views
{
    /// <summary>
    /// Exported as Shared, so one instance is reused across imports, and ReSet is what refreshes it
    /// for each use.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(AttachCategorySettingViewModel))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class AttachCategorySettingViewModel : TBViewModel, DevExpress.Mvvm.IDocumentContent
    {
        //持仓的商品是否包含引用
        bool m_bIncludeRef = false;

        private IAttachCategorySettingService m_service;
        [System.ComponentModel.Composition.ImportingConstructor]
        public AttachCategorySettingViewModel(IAttachCategorySettingService AttachCategorySettingService)
        {
            // The service is required because every command reads or changes categories through
            // it.
            if (AttachCategorySettingService == null)
            {
                throw new ArgumentNullException("AttachCategorySettingService");
            }
            this.m_service = AttachCategorySettingService;
            IntCommand();
        }

        public void ReSet(bool includeRef = false)
        {
            this.m_bIncludeRef = includeRef;
            // Creates a new list object from the service's current entries; the add handler later
            // refills the existing object in place instead.
            this.AttachCategories = new BindingList<CategoryItem>(m_service.GetShowAttachedCategories());
        }

        /// <summary>
        /// 监听序列
        /// </summary>
        public BindingList<CategoryItem> AttachCategories { get; set; }

        //选中项的回调
        public Func<List<CategoryItem>> GetSelectItemsFunc { get; set; }

        protected virtual IDocumentManagerService DocumentManagerService { get { return this.GetService<IDocumentManagerService>(); } }

        private void IntCommand()
        {
            this.AddCategoryCommand = new DelegateCommand(AddCategory_Executed);
            this.DeleteCategoryCommand = new DelegateCommand(DeleteCategory_Executed);
            this.ClearAllCategoryCommand = new DelegateCommand(ClearAllCategory_Executed);
            this.SettingCategoryCommand = new DelegateCommand(SettingCategory_Executed);
            this.CloseViewCommand = new DelegateCommand(CloseView_Executed);
        }

        public DelegateCommand AddCategoryCommand { get; set; }
        public DelegateCommand DeleteCategoryCommand { get; set; }
        public DelegateCommand ClearAllCategoryCommand { get; set; }
        public DelegateCommand SettingCategoryCommand { get; set; }
        public DelegateCommand CloseViewCommand { get; set; }

        /// <summary>
        /// 添加附加的商品
        /// </summary>
        private void AddCategory_Executed()
        {
            // With the flag on, the search covers all categories; otherwise it uses the variant
            // without references. The handler below receives the items the user picked.
            ClientHelper.ShowInsertGoodsTactic(
                m_bIncludeRef ? ESearchType.Category : ESearchType.CategoryExRef,
                insertGoodsService_Inserted, true, true, false);
        }

        private void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // Null or empty results are ignored. When the service accepts the additions, the list
            // is cleared and refilled in place from the service, so the bound object stays the
            // same.
            if (e.InsertCategoryItems != null && e.InsertCategoryItems.Count > 0)
            {
                List<string> categoryNameList = new List<string>();
                if (m_service.AddCategories(e.InsertCategoryItems, categoryNameList))
                {
                    this.AttachCategories.Clear();
                    CollectionCommon.AddBatch(this.AttachCategories, m_service.GetShowAttachedCategories());
                }
                // The names the service reported are turned into a message, which is shown whether
                // or not the add succeeded, as long as it is non-empty.
                string info = m_service.GetDisInfo(categoryNameList);
                if (!string.IsNullOrEmpty(info))
                {
                    this.MessageBoxService.ShowMessage(info, "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
        }

        /// <summary>
        /// 删除移除设置的附加附加的商品
        /// </summary>
        private void DeleteCategory_Executed()
        {
            // The selection comes from the view's callback; a null callback, a null result or an
            // empty selection does nothing.
            List<CategoryItem> competingList = GetSelectItemsFunc != null ? GetSelectItemsFunc() : null;
            if (competingList == null || competingList.Count < 1)
            {
                return;
            }
            foreach (var competingItem in competingList)
            {
                // An item leaves the list only if the service confirms removing the goods key
                // built from its exchange ID and category code, so items the service refuses stay
                // visible.
                if (m_service.RemoveCategory(GoodsKey.GetGoodsEx(competingItem.CategoryID.ExchangeID,
                   competingItem.CategoryID.CategoryCode)))
                {
                    AttachCategories.Remove(competingItem);
                }
            }
        }

        /// <summary>
        /// 清空所有附加的商品
        /// </summary>
        private void ClearAllCategory_Executed()
        {
            // The service store is emptied before the bound list, so the view is cleared even when
            // nothing was attached.
            m_service.ClearAttachedCategories();
            AttachCategories.Clear();
        }

        private void SettingCategory_Executed()
        {
            // The settle and close commands differ only in the flag passed to the service: true
            // here, false on close.
            m_service.SetAttachCategorySuccess(true);
        }

        private void CloseView_Executed()
        {
            m_service.SetAttachCategorySuccess(false);
        }
        //////////////////////////////////IDocumentContent/////////////////////////////////////////////
        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
        }

        public object Title
        {
            get;
            private set;
        }

        //////////////////////////////////////////////////////////////////////////////////////////////
    }
}
