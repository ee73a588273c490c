/*
 * Shows a custom notification through the given DevExpress service. It fills a view-model from
 * ViewModelSource with a fixed caption and the given text, and does not await the returned show
 * task.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;

namespace LanroVik
{
    public class TBCustomNotificationViewModel
    {
        public string Caption { get; set; }
        public string Content { get; set; }
    }

    public class TBCustomNotificationHelper
    {
        public static void ShowNotification(INotificationService NotificationService, string notification)
        {
            var vm = ViewModelSource.Create<TBCustomNotificationViewModel>();
            vm.Caption = "ZenleTec Notification";
            vm.Content = notification;
            NotificationService.CreateCustomNotification(vm).ShowAsync();
        }
    }
}
