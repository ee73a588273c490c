/*
 * Extends a checked combo box with helpers that read and count its checked items, replace its
 * display text with a prompt or a count, and react to double-clicks in its drop-down list. Each
 * Enable method creates a private listener object, and that object lives on through the event
 * handler it subscribes, so the caller keeps no reference. The double-click listener attaches to
 * the internal list box on the first popup. It reads that list box's non-public view info through
 * a delegate built once by reflection.
 */
namespace DevExpress.XtraEditors
{
    using System.Linq;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;

    using Controls;
    using Data;
    using ViewInfo;
    using System.Windows.Forms;

    public static class CheckedComboBoxEditExtensions
    {
        public static IEnumerable GetCheckedItems(this CheckedComboBoxEdit edit)
        {
            return (IEnumerable)edit.Properties.GetCheckedItems();
        }
        /// <summary>
        /// ToArray copies the items at call time, so later check changes don't show in the result,
        /// and an item that is not a T throws at once.
        /// </summary>
        public static IEnumerable<T> GetCheckedItems<T>(this CheckedComboBoxEdit edit)
        {
            return edit.GetCheckedItems().Cast<T>().ToArray();
        }
        public static int GetCheckedItemsCount(this CheckedComboBoxEdit edit)
        {
            return edit.GetCheckedItems().Cast<object>().Count();
        }

        /// <summary>
        /// Each call subscribes one more handler, so calling it twice on one editor runs the text
        /// logic twice for every event.
        /// </summary>
        public static void EnableCustomDisplayText(this CheckedComboBoxEdit edit, string type)
        {
            new CheckedComboBoxEditCustomDisplayText(edit, type).Listen();
        }
        private class CheckedComboBoxEditCustomDisplayText
        {
            private readonly CheckedComboBoxEdit edit;
            private readonly string type;
            public CheckedComboBoxEditCustomDisplayText(CheckedComboBoxEdit edit, string type)
            {
                this.edit = edit;
                this.type = type;
            }
            public void Listen() { edit.CustomDisplayText += Edit_CustomDisplayText; }

            private void Edit_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
            {
                SetCustomDisplay(e, edit.GetCheckedItemsCount(), type);
            }

            /// <summary>
            /// A count of 0 gives a prompt ending with mark, and 1 keeps the text the editor
            /// already produced. A larger count gives mark with the count in brackets, e.g. 3
            /// checked items show mark followed by (3).
            /// </summary>
            private static void SetCustomDisplay(CustomDisplayTextEventArgs e, int checkedCount, string mark)
            {
                //多个类型
                switch (checkedCount)
                {
                    case 0:
                        e.DisplayText = "请选择" + mark;
                        break;
                    case 1:
                        break;
                    default:
                        e.DisplayText = string.Format("多{0} ({1})", mark, checkedCount);
                        break;
                }
            }
        }

        public static void EnableDoubleClickUnckeckedAllButThis(this CheckedComboBoxEdit edit)
        {
            new CCBEListControlDoubleClickUncheckAllButThis(edit).Listen();
        }
        private class CCBEListControlDoubleClickUncheckAllButThis
        {
            private readonly CheckedComboBoxEdit edit;
            /// <summary>
            /// Set on the first popup so that later popups don't add the DoubleClick handler again.
            /// </summary>
            private bool popupGot = false;
            private CheckedListBoxControl _listBox;
            private static readonly Func<CheckedListBoxControl, CheckedListBoxViewInfo> viewInfoGetter;

            /// <summary>
            /// Finds the non-public, parameterless ViewInfo property on BaseCheckedListBoxControl
            /// and binds its getter as an open-instance delegate. Each call then takes the list box
            /// as its argument with no further reflection, and this lookup runs once for the type.
            /// </summary>
            static CCBEListControlDoubleClickUncheckAllButThis()
            {
                viewInfoGetter = (Func<CheckedListBoxControl, CheckedListBoxViewInfo>)typeof(BaseCheckedListBoxControl)
                    .GetProperty("ViewInfo", BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(CheckedListBoxViewInfo), new Type[0], null)
                    .GetGetMethod(true)
                    .CreateDelegate(typeof(Func<CheckedListBoxControl, CheckedListBoxViewInfo>));
            }

            private CheckedListBoxViewInfo viewInfo;

            public CCBEListControlDoubleClickUncheckAllButThis(CheckedComboBoxEdit edit)
            {
                this.edit = edit;
            }
            public void Listen() { edit.Popup += Edit_Popup; }

            private void Edit_Popup(object sender, EventArgs e)
            {
                if (popupGot)
                    return;
                _listBox = edit.InternalListBox;
                _listBox.DoubleClick += _popup_DoubleClick;
                popupGot = true;
            }
            private void _popup_DoubleClick(object sender, EventArgs e)
            {
                if (viewInfo == null)
                    viewInfo = viewInfoGetter(_listBox);

                if (e is MouseEventArgs mouseEvent)
                {
                    var itemInfo = viewInfo.GetItemInfoByPoint(mouseEvent.Location);
                    if (itemInfo == null)
                        return;
                    var itemIndex = itemInfo.Index;
                    // Index 0 is left out, so double-clicking the first item changes nothing.
                    if (itemInfo != null && itemIndex > 0)
                    {
                        // The view info first gets the mouse event for the hit item, and then
                        // every item in the list box is unchecked.
                        viewInfo.UpdateItemActionState(mouseEvent, viewInfo.GetItemByIndex(itemIndex));
                        _listBox.UnCheckAll();

                    }
                }
            }

        }
    }
}
