/*
 * Extends WebBrowser with a BeforeNewWindow event. DetachInterfaces drops the held SHDocVw
 * reference before the base detaches. Wb2_NewWindow3 cancels the new window and raises
 * BeforeNewWindow with URL data, only when a handler exists.
 */
using System;
using 	System.Windows.Forms;


namespace LanroVik.Common
{
    /// <summary>
    /// A class that inherits WebBrowser in order to provide new properties
    /// and fire new events.
    /// </summary>
    public class WebBrowserEx : WebBrowser
    {
        SHDocVw.WebBrowser wb2;
     
        public event EventHandler BeforeNewWindow;

        protected override void DetachInterfaces()
        {
            this.wb2 = null;
            base.DetachInterfaces();
        }

        private void Wb2_NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, String bstrUrlContext, String bstrUrl)
        {
            if (this.BeforeNewWindow != null)
            {
                // With no subscribers Cancel stays unchanged; otherwise handlers receive
                // WebBrowserExNavigatingEventArgs and must cast from EventArgs to read Url.
                Cancel = true;
                this.BeforeNewWindow(this, new WebBrowserExNavigatingEventArgs()
                {
                    UrlContext = bstrUrlContext,
                    Url = bstrUrl
                });
            }
        }
    }

    public class WebBrowserExNavigatingEventArgs : EventArgs
    {
        public string UrlContext { get; set; }
        public string Url { get; set; }
        
    }
}
