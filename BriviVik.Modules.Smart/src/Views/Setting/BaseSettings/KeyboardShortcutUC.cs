/*
 * Shows and edits the application's keyboard shortcuts: a read-only grid of generic key
 * descriptions, one row per local command shortcut, and a workspace picker with its own open-page
 * shortcut box. The constructor creates the view model with this control as its IKeyboardShortcut,
 * and that view model has already built LocalShortcutList before OnLoad turns it into rows.
 * Buttons pass a SysShortcutID or ModuleItem to the view model's commands, which call back into
 * GetOpenModuleShortcutKeys or GetOpenPageShortcutKeys to read the keys typed into the matching
 * box. Focus handlers switch the shared hot-key manager off while a box is being edited, and
 * Cleanup switches it back on and saves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Model;
using HotkeyManagement.Win;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using System.Drawing;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Setting.BaseSettings
{
    public partial class KeyboardShortcutUC : BaseUserControl, IKeyboardShortcut
    {
        /// <summary>
        /// Guards the one-time build in OnLoad; running Init and GetShortcutList twice would add
        /// duplicate rows and subscribe every handler again.
        /// </summary>
        private bool isLoaded = false;
        public KeyboardShortcutViewModel viewModel { get; set; }
        /// <summary>
        /// Setting this also sets the base class ViewModel, so the two references always point to
        /// the same instance.
        /// </summary>
        public KeyboardShortcutViewModel ViewModel
        {
            get
            {
                return this.viewModel;
            }
            set
            {
                this.viewModel = value;
                base.ViewModel = value;
            }
        }

        private BindingSource bs = new BindingSource();
        /// <summary>
        /// Maps each command id to its generated box so ResetHotKeyText and
        /// GetOpenModuleShortcutKeys can find it; a repeated id keeps only the last box.
        /// </summary>
        Dictionary<SysShortcutID, HotKeyControl> keyValuePairs = new Dictionary<SysShortcutID, HotKeyControl>();
        public KeyboardShortcutUC()
        {
            InitializeComponent();
            this.ViewModel = new KeyboardShortcutViewModel(this);

            ControlAppearance.ControlAutoSize(this, true, false, true, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // This retry runs on every load, before the isLoaded guard, and any failure is
            // swallowed so the page still opens.
            if (SysGlobals.ShortcutKey.InitIsFaild)
            {
                try
                {
                    SysGlobals.ShortcutKey.InitHotKeys();
                }
                catch { }
            }
            if (isLoaded) return;
            isLoaded = true;

            Init();
            GetShortcutList();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Turns the manager back on in case a focus handler left it off, then persists the
            // current shortcuts.
            SysGlobals.ShortcutKey.HotKeyManager.Enabled = true;
            SysGlobals.ShortcutKey.SaveShortcutKey();
        }

        private void GetShortcutList()
        {
            // Design-unit offsets are scaled and truncated; at a scale of 1.5, left is 7, the
            // first row's top is 82, and each box starts at 7 + 292 = 299.
            int left = (int)(5 * Win32Helper.ScaleX);
            int top = (int)(55 * Win32Helper.ScaleY);

            int tbWidth = (int)(150 * Win32Helper.ScaleX);
            int tbSizeHeight = (int)(25 * Win32Helper.ScaleY);
            int btnWidth = (int)(77 * Win32Helper.ScaleX);
            foreach (var item in this.ViewModel.LocalShortcutList)
            {
                Label label = new Label();
                label.Location = new System.Drawing.Point(left, top);
                label.Text = item.ShortcutDescription;
                label.AutoSize = true;

                HotKeyControl tbShortcut = new HotKeyControl();
                tbShortcut.ForceModifiers = false; 
                tbShortcut.Size = new System.Drawing.Size(tbWidth, tbSizeHeight);
                tbShortcut.Location = new System.Drawing.Point(left + (int)(195 * Win32Helper.ScaleX), top);
                tbShortcut.Text = item.ShortcutText;
                // The Tag carries the SysShortcutID that HotKeyControl_HotKeyRemove passes on to
                // the delete command.
                tbShortcut.Tag = item.ShortcutId;
                tbShortcut.HotKeyIsSet += TbShortcut_HotKeyIsSet;
                tbShortcut.HotKeyRemove += HotKeyControl_HotKeyRemove;
                tbShortcut.GotFocus += TbShortcut_GotFocus;
                tbShortcut.LostFocus += TbShortcut_LostFocus;
                keyValuePairs[item.ShortcutId] = tbShortcut;

                Button btnSet = new Button();
                btnSet.Location = new System.Drawing.Point(left + (int)(370 * Win32Helper.ScaleX), top);
                btnSet.Size = new System.Drawing.Size(btnWidth, tbSizeHeight);
                btnSet.Text = "分配";
                // The Tag carries the SysShortcutID that btnSet_Click passes to SetShortcutKeyCmd.
                btnSet.Tag = item.ShortcutId;
                btnSet.UseVisualStyleBackColor = true;
                btnSet.Click += btnSet_Click;

                panelList.Controls.Add(label);
                panelList.Controls.Add(tbShortcut);
                panelList.Controls.Add(btnSet);

                // Rows are 28 design units apart, which is 42 pixels at a scale of 1.5, so a long
                // list overflows and panelList's AutoScroll takes over.
                top = top + (int)(28 * Win32Helper.ScaleY);
            }
        }
       
        private void Init()
        {
            this.bs.DataSource = this.ViewModel;

            // The combo's list comes from the lazily loaded ModuleItemList, whose first entry is a
            // blank placeholder.
            this.cmbOpen.DataBindings.Add("DataSource", this.bs, "ModuleItemList", false, DataSourceUpdateMode.OnPropertyChanged);
            // Two-way binding: when ChangeModuleItemCmd sets OpenPageShortcut, the open-page box
            // shows the chosen workspace's current key.
            this.hotKeyControlOpenPage.DataBindings.Add("Text", this.bs, "OpenPageShortcut", false, DataSourceUpdateMode.OnPropertyChanged);
            
            ClientHelper.InitGridView(dgvShortcutDesc, false, false);
            dgvShortcutDesc.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvShortcutDesc.DataSource = this.ViewModel.KeyGenericData;
            this.btnResetDefault.Click += BtnResetDefault_Click;
            this.btnSetShortcutKey.Click += BtnSetShortcutKey_Click;

            this.hotKeyControlOpenPage.HotKeyIsSet += HotKeyControlOpenPage_HotKeyIsSet;
            this.hotKeyControlOpenPage.HotKeyRemove += HotKeyControl_HotKeyRemove;
            this.hotKeyControlOpenPage.GotFocus += HotKeyControlOpenPage_GotFocus;
            this.hotKeyControlOpenPage.LostFocus += HotKeyControlOpenPage_LostFocus;
            this.cmbOpen.SelectedIndexChanged += CmbOpen_SelectedIndexChanged;
        }

        private void CmbOpen_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast yields null when nothing is selected; the open-page box's Tag is what its
            // remove handler sends to the delete command.
            ModuleItem moduleItem = this.cmbOpen.SelectedItem as ModuleItem;
            this.hotKeyControlOpenPage.Tag = moduleItem;

            this.ViewModel.MyModuleItem = moduleItem;
            this.ViewModel.ChangeModuleItemCmd.Execute(moduleItem);
        }

        #region ---事件---
        private void TbShortcut_HotKeyIsSet(object sender, HotKeyIsSetEventArgs e)
        {
            // Only warns; the entry is not cleared, and the key is registered only when the row's
            // assign button is pressed.
            if (SysGlobals.ShortcutKey.HotKeyManager.HotKeyExists(e.Shortcut, HotKeyManager.CheckKey.Local))
            {
                CyvaNix.Common.ClientMessage.ShowMessage("警告", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "快捷键已被占用，请输入其他的快捷键。");
            }
        }

        private void HotKeyControl_HotKeyRemove(object sender, HotKeyIsSetEventArgs e)
        {
            HotKeyControl tbShortcut = sender as HotKeyControl;
            // Shared by the row boxes and the open-page box, so the Tag may be a SysShortcutID or
            // a ModuleItem.
            if (tbShortcut == null || this.ViewModel == null) return;

            tbShortcut.Text = "";
            this.ViewModel.DelShortcutKeyCmd.Execute(tbShortcut.Tag);
        }

        private void TbShortcut_GotFocus(object sender, EventArgs e)
        {
            // Switches the shared manager off while a box records keys; the matching LostFocus
            // handler switches it back on.
            SysGlobals.ShortcutKey.HotKeyManager.Enabled = false;
        }

        private void TbShortcut_LostFocus(object sender, EventArgs e)
        {
            SysGlobals.ShortcutKey.HotKeyManager.Enabled = true;
        }

        //打开工作区的快捷键
        private void HotKeyControlOpenPage_HotKeyIsSet(object sender, HotKeyIsSetEventArgs e)
        {
            if (SysGlobals.ShortcutKey.HotKeyManager.HotKeyExists(e.Shortcut, HotKeyManager.CheckKey.Local))
            {
                CyvaNix.Common.ClientMessage.ShowMessage("警告", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, string.Format("快捷键【{0}】已被占用，请输入其他的快捷键。", e.Shortcut));
            }
        }

        private void HotKeyControlOpenPage_GotFocus(object sender, EventArgs e)
        {
            SysGlobals.ShortcutKey.HotKeyManager.Enabled = false;
        }

        private void HotKeyControlOpenPage_LostFocus(object sender, EventArgs e)
        {
            SysGlobals.ShortcutKey.HotKeyManager.Enabled = true;
        }

        private void BtnSetShortcutKey_Click(object sender, EventArgs e)
        {
            // An empty-titled placeholder selection is ignored by the command.
            this.ViewModel.SetShortcutKeyCmd.Execute(this.cmbOpen.SelectedItem);
        }

        private void BtnResetDefault_Click(object sender, EventArgs e)
        {
            // The command rebuilds LocalShortcutList, but the row boxes already exist, so
            // ResetHotKeyText copies the new texts into them by id.
            this.ViewModel.RestoreDefaultShortcutCmd.Execute(null);
            ResetHotKeyText();
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            this.ViewModel.SetShortcutKeyCmd.Execute(b.Tag);
        }
        #endregion

        private void ResetHotKeyText()
        {
            foreach (var item in this.ViewModel.LocalShortcutList)
            {
                // Ids with no generated box are skipped.
                if (keyValuePairs.ContainsKey(item.ShortcutId))
                {
                    HotKeyControl tbShortcut = keyValuePairs[item.ShortcutId];
                    if (tbShortcut == null) continue;

                    tbShortcut.Text = item.ShortcutText;
                }
            }
        }

        public void GetOpenPageShortcutKeys(ref Modifiers modifier, ref Keys key)
        {
            modifier = this.hotKeyControlOpenPage.UserModifier;
            key = this.hotKeyControlOpenPage.UserKey;
        }

        public void GetOpenModuleShortcutKeys(SysShortcutID shortcutId, ref Modifiers modifier, ref Keys key)
        {
            // If the id has no box, modifier and key keep whatever the caller passed in.
            if (keyValuePairs.ContainsKey(shortcutId))
            {
                HotKeyControl tbShortcut = keyValuePairs[shortcutId];
                if (tbShortcut == null) return;

                modifier = tbShortcut.UserModifier;
                key = tbShortcut.UserKey;
            }
        }

    }
}
