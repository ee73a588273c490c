// Stand-in for the Internet Explorer COM interop (SHDocVw): the browser interfaces the client
// casts the COM object to. There is no COM server here, so nothing implements them.
using System.Runtime.InteropServices;

namespace SHDocVw
{
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebBrowser2
    {
        [DispId(402)]
        bool Visible { get; set; }

        [DispId(104)]
        void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
    }

    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), CoClass(typeof(InternetExplorerClass))]
    public interface InternetExplorer : IWebBrowser2
    {
    }

    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E")]
    public interface WebBrowser : IWebBrowser2
    {
    }

    [ComImport, Guid("0002DF01-0000-0000-C000-000000000046"), ClassInterface(ClassInterfaceType.None)]
    public class InternetExplorerClass
    {
    }
}
