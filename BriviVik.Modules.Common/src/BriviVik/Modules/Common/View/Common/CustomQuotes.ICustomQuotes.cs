/*
 * Implements the ICustomQuotes calls the view model uses to drive this control: opening the item
 * add/rename dialog and a text prompt, closing the hosting window with OK or Cancel, reading the
 * selected contract rows, and moving the current row of the group or item grid. Both dialogs are
 * hosted through the IModuleService resolved from ServiceLocator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.View.Common
{
    public partial class CustomQuotes : ICustomQuotes
    {
        /// <summary>
        /// Shows AddCustomQuotes in a modal, non-resizable window with no maximize or minimize box,
        /// sized 320x130 times the screen scale factors. For example, at ScaleX and ScaleY of 1.5
        /// the window is 480x195. The caller gets back whatever result DialogUserControl reports.
        /// </summary>
        public DialogResult ShowAddCustomQuotes(CustomQuoteItem customQuoteItem, string groupName, ICollection<CustomQuoteItem> customQuoteItemList, string title)
        {
            var ret = new AddCustomQuotes(customQuoteItem, groupName, customQuoteItemList, title);

            var customFormOptions = new FormOptions(title)
            {
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                PressEscKeyToClose = false,
                FormSize = new System.Drawing.Size((int)(320 * Win32Helper.ScaleX), (int)(130 * Win32Helper.ScaleY))
                , StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(this),
            };
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            return moduleService.DialogUserControl(ret, customFormOptions);
        }

        public void HideCustomQuotes(bool isCancel = false)
        {
            // With the default isCancel of false, the hosting window closes with OK.
            ClientHelper.CloseWindow(this, isCancel ? DialogResult.Cancel : DialogResult.OK);
        }

        public IList GetSelectedCp()
        {
            // Each selected row adds its bound item cast to ContractPropertyEntity, so a row bound
            // to another type adds null.
            var selected = new List<ContractPropertyEntity>();
            if (dgvCustomQuote.SelectedRows != null)
            {
                foreach (var selectRow in dgvCustomQuote.SelectedRows)
                {
                    var entity = ((DataGridViewRow)selectRow).DataBoundItem as ContractPropertyEntity;
                    selected.Add(entity);
                }
            }
            return selected;
        }

        public DialogResult ShowInputText(string title, string caption, ref string text)
        {
            var inputText = new InputText();
            inputText.Description = caption;
            inputText.Input = text;

            var result = DialogResult.None;
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // The text argument is written into the prompt and then overwritten with the prompt's
            // input after the dialog closes, whatever button was used, so callers must check the
            // returned DialogResult.
            using (var form = moduleService.CreateUserControlForm(inputText, FindForm(), true))
            {
                form.Text = title;
                form.AcceptButton = inputText.btnOk;
                form.ShowInTaskbar = false;
                result = form.ShowDialog();
                form.AcceptButton = null;
                text = inputText.Input;
            }
            return result;
        }

        public void SelectQuoteGroup(int index)
        {
            // An index past the end is clamped to the last row, so 5 with 3 rows becomes 2. With
            // no rows it becomes -1, and only the current cell is cleared.
            if (index >= dgvQuoteGroup.RowCount)
            {
                index = dgvQuoteGroup.RowCount - 1;
                dgvQuoteGroup.CurrentCell = null;
            }

            if (index >= 0 && index < dgvQuoteGroup.RowCount)
            {
                dgvQuoteGroup.CurrentCell = dgvQuoteGroup.Rows[index].Cells[0];
            }
        }

        /// <summary>
        /// Uses the same clamping as SelectQuoteGroup, applied to the second-level item grid.
        /// </summary>
        public void SelectQuoteItem(int index)
        {
            if (index >= dgvQuoteItem.RowCount)
            {
                index = dgvQuoteItem.RowCount - 1;
                dgvQuoteItem.CurrentCell = null;
            }

            if (index >= 0 && index < dgvQuoteItem.RowCount)
            {
                dgvQuoteItem.CurrentCell = dgvQuoteItem.Rows[index].Cells[0];
            }
        }
    }
}
