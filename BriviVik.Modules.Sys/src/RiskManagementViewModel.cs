/*
 * Lets the user edit two category lists stored on a CRiskManageSetting: StrAttachGoods and
 * StrNetPosionAttachGoods. Each command passes the list being edited, the other list and a message
 * string to the shared IAttachCategorySettingService. It then resets the
 * AttachCategorySettingViewModel and shows AttachCategorySettingUC as a modal dialog through
 * IModuleService. The edited list is overwritten from the service only when the service reports
 * success. The wrapper properties write straight through to the model, so the model is the only
 * store for both strings.
 */
using ZenleTec.Modules.Entities.Sys;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Trade.Views;
using ZenleTec.Modules.Trade.Views.TradeCenter;

namespace ZenleTec.Modules.Sys.ViewModels
{
    public class RiskManagementViewModel:  LanroVik.TBViewModel
    {
        public RiskManagementViewModel()
        {
            // The model must exist before any binding reads the wrapper properties, because their
            // getters dereference it without a null check.
            SysSettingModel = new CRiskManageSetting();
            CategorySettingCommand =new DelegateCommand(CategorySetting_Executed);
            NetPositionCategorySettingCommand =new DelegateCommand(NetPositionCategorySetting_Executed);
        }
        public CRiskManageSetting SysSettingModel { get; set; }

        public string StrAttachGoods
        {
            get{ return SysSettingModel.StrAttachGoods; }
            // There is no equality check, so every assignment raises a change notification, even
            // one with an unchanged value.
            set
            {
                SysSettingModel. StrAttachGoods = value;
                RaisePropertyChanged(() => StrAttachGoods);
            }
        }
        public string StrNetPosionAttachGoods
        {
            get { return SysSettingModel.StrNetPosionAttachGoods; }
            set
            {
                SysSettingModel.StrNetPosionAttachGoods = value;
                RaisePropertyChanged(() => StrNetPosionAttachGoods);
            }
        }
        protected virtual IDocumentManagerService DocumentManagerService
        {
            get { return GetService<IDocumentManagerService>(); }
        }

        public DelegateCommand CategorySettingCommand { get; set; }
        public DelegateCommand NetPositionCategorySettingCommand { get; set; }

        private void CategorySetting_Executed()
        {
            var attachService = ServiceLocator.Current.GetInstance<IAttachCategorySettingService>();
            // The list being edited goes first and the other list second. The second handler swaps
            // these arguments, so one service and one dialog serve both lists.
            attachService.SetAttachedCategories(StrAttachGoods,StrNetPosionAttachGoods,"已设置净头寸,无法添加到开平互转");
            // ReSet(false) runs after the service has received the lists and before the control is
            // created; keep this order when changing the flow.
            ServiceLocator.Current.GetInstance<AttachCategorySettingViewModel>().ReSet(false);
            AttachCategorySettingUC attachCategorySettingUC = new AttachCategorySettingUC();
            // The dialog is modal, fixed-size and sized to the control, and pressing Esc closes
            // it.
            FormOptions fo = new FormOptions("关联品种设置")
            {
                Owner = null,
                FormSize = attachCategorySettingUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(attachCategorySettingUC, fo);
            // When the service does not report success, StrAttachGoods keeps its old value.
            // Assigning through the property rather than the model raises the change notification.
            if (attachService.GetAttachCategorySuccess())
            {
                StrAttachGoods = attachService.GetAttachedCategories();
            }
        }

        /// <summary>
        /// Mirrors CategorySetting_Executed with the two lists in swapped roles. Only
        /// StrNetPosionAttachGoods is updated afterwards.
        /// </summary>
        private void NetPositionCategorySetting_Executed()
        {
            var attachService = ServiceLocator.Current.GetInstance<IAttachCategorySettingService>();
            attachService.SetAttachedCategories(StrNetPosionAttachGoods,StrAttachGoods,"已设置开平互转,无法添加到净头寸");
            ServiceLocator.Current.GetInstance<AttachCategorySettingViewModel>().ReSet(false);
            AttachCategorySettingUC attachCategorySettingUC = new AttachCategorySettingUC();
            FormOptions fo = new FormOptions("关联品种设置")
            {
                Owner = null,
                FormSize = attachCategorySettingUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(attachCategorySettingUC, fo);
            if (attachService.GetAttachCategorySuccess())
            {
                StrNetPosionAttachGoods = attachService.GetAttachedCategories();
            }
        }
    }
}
