/*
 * Sets the caption shown for a module control. Calls from another thread are queued on the UI
 * thread with BeginInvoke and return before the caption changes. A plain top-level form gets the
 * title and, if asked, a new icon; otherwise the docking document's caption is set.
 */
using DevExpress.XtraBars.Docking2010.Views;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using System.Drawing;
using CyvaNix;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.Forms
{
    public static class BaseUserControlExtensions
    {
        /// <summary>
        /// 设置中心栏显示
        /// </summary>
        /// <param name="bResetIcon"></param>
        /// <param name="title"></param>
        /// <param name="imgKey"></param>
        /// <param name="icon"></param>
        public static void SetOwnerTitle(this BaseUserControl uc, bool bResetIcon, string title, string imgKey, Bitmap icon)
        {
            if (uc.InvokeRequired)
            {
                uc.BeginInvoke(new Action(() =>
                {
                    uc.SetOwnerTitle(bResetIcon, title, imgKey, icon);
                }));
                return;
            }

            var form = uc.Form;
            // MDI children, MDI containers and form types whose full name ends in "Page" are
            // skipped here and fall to the document caption; with neither, nothing changes.
            if (form != null && !form.IsMdiChild && !form.IsMdiContainer  && !form.GetType().FullName.EndsWith("Page"))
            {
                form.Text = title;
                if (bResetIcon)
                {
                    NormalCommon.SetFormIcon(form, imgKey, icon);
                }
            }
            else if (uc.Document != null)
            {
                uc.Document.Caption = title;
            }
        }
    }
}
