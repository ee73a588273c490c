using System.ComponentModel;

namespace DumpSender.Views
{
    /// <summary>
    /// A binding list whose items are found and removed by their Equals (DumpFile: by path).
    /// </summary>
    class KeyBindingList<T> : BindingList<T>
    {
    }
}
