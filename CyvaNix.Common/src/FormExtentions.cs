/*
 * Extension methods for WinForms forms. Two of them read a form's internal activation and closing
 * flags through reflection, with fallbacks for frameworks that store these flags differently. The
 * third resizes a form and keeps it within its screen's working area.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CyvaNix.Common
{
    public static class FormExtentions
    {
        public static bool IsActive(this Form form)
        {
            // The activated flag is one section of the private formState BitVector32. The section
            // descriptor is a static field, so GetValue ignores the form argument when reading it.
            var atvField = typeof(Form).GetField("formState", BindingFlags.Instance | BindingFlags.NonPublic);
            var atvProp = typeof(Form).GetField("FormStateIsWindowActivated", BindingFlags.Static | BindingFlags.NonPublic);
            if (atvField == null || atvProp == null) // Mono's Form keeps it in its own IsActive
                return (bool)typeof(Form).GetProperty("IsActive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            var formState = (System.Collections.Specialized.BitVector32)atvField.GetValue(form);
            var section = (System.Collections.Specialized.BitVector32.Section)atvProp.GetValue(form);
            return formState[section] == 1;
        }

        public static bool IsClosing(this Form form)
        {
            // Mono's Form keeps the flag in its field "closing" (no IsClosing property).
            var property = typeof(Form).GetProperty("IsClosing", BindingFlags.Instance | BindingFlags.NonPublic);
            return (bool)(property != null ? property.GetValue(form) : typeof(Form).GetField("closing", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
        }

        /// <summary>
        /// MinimumSize is applied before Size, so the new size is checked against the new minimum.
        /// Example: working area 1920x1040, form 800x600 at (1500,100). Since 2300 exceeds 1920, x
        /// becomes 1120 and centering is skipped. Had the form fitted, isCenter would place it at
        /// (560,220).
        /// </summary>
        public static void ResetFormSize(this Form Form, Size formSize, Size minSize, bool isCenter = false)
        {
            if (Form == null || Form.IsMdiChild)
                return;

            Form.MinimumSize = minSize;
            Form.Size = formSize;
            
            var isoutOfScreen = false;
            var x = Form.Location.X;
            var y = Form.Location.Y;
            var wa = Screen.GetWorkingArea(Form);
            if (Form.Location.X + Form.Width > wa.Right)
            {
                x = Math.Max(0, (wa.Right - Form.Width));
                isoutOfScreen = true;
            }
            if (Form.Location.Y + Form.Height > wa.Height)
            {
                y = Math.Max(0, (wa.Height - Form.Height));
                isoutOfScreen = true;
            }

            if (isoutOfScreen)
                Form.Location = new Point(x, y);
            else if (isCenter)
                Form.Location = new Point((wa.Width - Form.Width) / 2, (wa.Height - Form.Height) / 2);
        }
    }
}
