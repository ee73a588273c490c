/*
 * Panel of toggle buttons, one per group in CommonHelper.Groups, for picking groups on a view
 * model. Each click runs the view model's select command, then RefreshStatus checks the buttons
 * whose group IDs the view model holds. The cancel button clears all groups through
 * CancelAllGroupCmd. After Cleanup the view model is dropped and clicks do nothing.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.Forms
{
    public partial class UCGangedGroup : UserControl
    {
        private BaseGangedViewModel vm;

        public UCGangedGroup(BaseGangedViewModel gangedVm)
        {
            InitializeComponent();
            vm = gangedVm;
            InitData();
            ControlAppearance.ControlAutoSize(this);
        }

        public void Cleanup()
        {
            vm = null;
        }

        public void RefreshStatus()
        {
            if (vm == null)
                return;

            var Groups = new Dictionary<GroupID, GroupID>();
            // Distinct before ToDictionary avoids a duplicate key error when GroupIds repeats an
            // ID; with null IDs every button ends unchecked.
            if (vm != null && vm.GroupIds != null)
                Groups = vm.GroupIds.Distinct().ToDictionary(it => it, it => it);

            foreach (ToolStripButton item in tsGroupList.Items)
            {
                var Group = item.Tag as GroupEntity;
                item.Checked = Group != null && Groups.ContainsKey(Group.ID);
            }
        }

        private void InitData()
        {
            foreach (var gp in CommonHelper.Groups)
            {
                // Each button holds a clone of the group, which the click handler captures for its
                // ID.
                var Group = gp.Clone() as GroupEntity;
                var item = new ToolStripButton();
                item.ForeColor = Group.GpColor;
                // Both width and height scale by ScaleX; for example, 1.5 gives 120 by 36.
                item.Width = (int)(80f * Win32Helper.ScaleX);
                item.Height = (int)(24f * Win32Helper.ScaleX);
                item.AutoSize = false;
                item.Name = string.Format("bbiGroupID{0}", Group.ID);
                item.Text = string.Format("{0}{1}", Group.Title, Group.IdStr);
                item.Tag = Group;
                item.Margin = new Padding(1);
                item.Click += delegate
                {
                    if (vm != null)
                    {
                        vm.SelectGroupCmd.Execute(Group.ID);
                        RefreshStatus();
                    }
                };
                tsGroupList.Items.Add(item);
            }
        }

        private void btnCancelAll_Click(object sender, EventArgs e)
        {
            if (vm != null)
            {
                vm.CancelAllGroupCmd.Execute(null);
                RefreshStatus();
            }
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            // Close hides whichever popup hosts the control, a ToolStripDropDown or a DevExpress
            // PopupControlContainer; any other parent is left alone.
            var dd = Parent as ToolStripDropDown;
            if (dd != null)
            {
                dd.Hide();
                return;
            }

            var popupContainer = Parent as DevExpress.XtraBars.PopupControlContainer;
            if (popupContainer != null)
            {
                popupContainer.HidePopup();
            }
        }
    }
}
