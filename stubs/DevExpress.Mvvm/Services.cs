// Stand-in for the DevExpress.Mvvm service interfaces and message-box types (DevExpress MVVM library):
// written from the client's calls. The views that implement the services come from the WinForms stand-in.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace DevExpress.Mvvm
{
    public enum MessageButton { OK, OKCancel, YesNoCancel, YesNo }

    public enum MessageIcon { None, Error, Question, Warning, Information, Hand = Error, Stop = Error, Exclamation = Warning, Asterisk = Information }

    public enum MessageResult { None, OK, Cancel, Yes, No }

    public interface IMessageBoxService
    {
        MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult);
    }

    public static class MessageBoxServiceExtensions
    {
        public static MessageResult ShowMessage(this IMessageBoxService service, string messageBoxText, string caption = "", MessageButton button = MessageButton.OK, MessageIcon icon = MessageIcon.None)
        {
            return service.Show(messageBoxText, caption, button, icon, MessageResult.None);
        }
    }

    public interface IDocumentOwner
    {
        void Close(IDocumentContent documentContent, bool force = true);
    }

    public interface IDocumentContent
    {
        IDocumentOwner DocumentOwner { get; set; }
        object Title { get; }
        void OnClose(CancelEventArgs e);
        void OnDestroy();
    }

    public interface IDocumentManagerService { }

    public interface IDialogService { }

    public interface IDispatcherService { }

    public interface ICurrentDialogService { }

    public interface ICurrentWindowService { }

    public enum NotificationResult { Activated, UserCanceled, TimedOut, ApplicationHidden, Dropped }

    public interface INotification
    {
        Task<NotificationResult> ShowAsync();
    }

    public interface INotificationService
    {
        INotification CreateCustomNotification(object viewModel);
    }

    public enum ServiceSearchMode { PreferLocal, LocalOnly, PreferParents }

    /// <summary>Holds services by type and key; a view model's container falls back to Default.</summary>
    public class ServiceContainer
    {
        public static ServiceContainer Default { get; set; } = new ServiceContainer(null);

        readonly ServiceContainer parent;
        readonly List<KeyValuePair<string, object>> services = new List<KeyValuePair<string, object>>();

        public ServiceContainer(ServiceContainer parent)
        {
            this.parent = parent;
        }

        public void RegisterService(object service, bool yieldToParent = false)
        {
            RegisterService(null, service, yieldToParent);
        }

        public void RegisterService(string key, object service, bool yieldToParent = false)
        {
            services.RemoveAll(p => p.Key == key && ReferenceEquals(p.Value, service));
            services.Add(new KeyValuePair<string, object>(key, service));
        }

        public T GetService<T>(ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class
        {
            return GetService<T>(null, searchMode);
        }

        public T GetService<T>(string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class
        {
            T local = null;
            for (int i = services.Count - 1; i >= 0 && local == null; i--)
            {
                if ((key == null || services[i].Key == key) && services[i].Value is T)
                    local = (T)services[i].Value;
            }
            T fromParent = searchMode == ServiceSearchMode.LocalOnly || parent == null ? null : parent.GetService<T>(key, searchMode);
            if (searchMode == ServiceSearchMode.PreferParents)
                return fromParent ?? local;
            return local ?? fromParent;
        }
    }

    /// <summary>A view model whose state a host saves and gives back.</summary>
    public interface ISupportState<T>
    {
        T SaveState();
        void RestoreState(T state);
    }
}
