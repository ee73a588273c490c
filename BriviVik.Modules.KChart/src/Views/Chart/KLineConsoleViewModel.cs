/*
 * Keeps a bindable list of console messages for a chart console view and updates it in batches.
 * Each method that changes the list turns off change notifications, edits the list, then turns
 * them back on and calls ResetBindings, so bound controls refresh once per batch instead of once
 * per item. AddConsoleItem gives each new entry the view's current background type, and it raises
 * IsScroll when IsRequireScroll is set.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.ComponentModel;
using BriviVik.Modules.KChart.Models;
using BriviVik.Modules.Common.ViewModels;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public class KLineConsoleViewModel : BaseGangedViewModel
    {
        #region *** 字段 ***
        private IKLineConsole view;
        #endregion

        #region *** 属性 ***
        public bool IsScroll { get; set; }
        public BindingList<ConsoleItem> ConsoleItemList { get; set; } = new BindingList<ConsoleItem>();
        public bool IsRequireScroll { get; set; } = true;
        #endregion

        public KLineConsoleViewModel(IKLineConsole view)
        {
            this.view = view;
        }

        public void AddConsoleItem(List<ConsoleItem> consoleItemList)
        {
            ConsoleItemList.RaiseListChangedEvents = false;

            foreach (var consoleItem in consoleItemList)
            {
                // An item whose Info equals this marker is not added; it clears the list,
                // including items added earlier in the same batch, so a batch of a, marker, b
                // leaves only b.
                if (consoleItem.Info == "@!@cls!@!")
                {
                    ConsoleItemList.Clear();
                }
                else
                {
                    consoleItem.BgType = view.GetBgType();
                    ConsoleItemList.Add(consoleItem);
                }
            }

            ConsoleItemList.RaiseListChangedEvents = true;
            ConsoleItemList.ResetBindings();

            if (IsRequireScroll)
            {
                IsScroll = true;
            }
        }

        public void ClearConsoleDatas()
        {
            ConsoleItemList.RaiseListChangedEvents = false;

            ConsoleItemList.Clear();

            ConsoleItemList.RaiseListChangedEvents = true;
            ConsoleItemList.ResetBindings();
        }

        public void UpdateConsoleBgType(EBgType bgType)
        {
            ConsoleItemList.RaiseListChangedEvents = false;

            // Changes the background type on the existing items in place; the single ResetBindings
            // call afterwards is what makes bound controls show the change.
            foreach (var consoleItem in ConsoleItemList)
            {
                consoleItem.BgType = bgType;
            }

            ConsoleItemList.RaiseListChangedEvents = true;
            ConsoleItemList.ResetBindings();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Runs after the base cleanup and empties the list so bound controls drop their items.
            ClearConsoleDatas();
        }
    }
}
