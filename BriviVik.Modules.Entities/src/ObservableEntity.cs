using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 实体基类：属性变化时通知绑定的界面
    /// </summary>
    public class ObservableEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
