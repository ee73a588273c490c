/*
 * Drives the selector strip of stock-select groups: it builds one checkable button per group
 * setting, keeps the checked button and ControlModel.CurrentGroup in step, and lets the user
 * rename a group by clicking its already-checked button. When buttons spill past the strip's
 * width, the left/right buttons rotate the items, held down they repeat on a timer, and a
 * drop-down button opens a popup listing the groups. Selecting a group that sits on the overflow
 * can rebuild the whole strip from ControlModel.SortedGroupItemList.
 * AttachEventForThirdBlocksCtrls must run first so that the buttons and the painter are wired.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using LanroVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using ZenleTec.Modules.Rpt.Views.StockSelect;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 选股界面
    /// </summary>
    public partial class StockSelectUC
    {
        #region StockSelectUC 初始化
        public void LoadThirdQuotesTypeUI(IEnumerable<StockSelectGroupSetting> list)
        {
            if (IsDisposed || !IsHandleCreated)
                return;

            // Calls from other threads are reposted to the UI thread and return at once, so the
            // strip is rebuilt later, not before this call returns.
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => LoadThirdQuotesTypeUI(list)));
                return;
            }

            List<ToolStripItem> thirdTypeItems = new List<ToolStripItem>();

            foreach (var tie in list)
            {
                var tsb = new ToolStripButton
                {
                    Margin = new Padding(1),
                    Text = tie.GroupText,
                    Tag = tie
                };

                // One click on an unchecked button selects its group; a click on the button that
                // is already checked opens the rename dialog instead.
                tsb.Click += (o, e) =>
                {
                    if (tsb.Checked)
                    {
                        changeGroupName(tsb, tie);
                    }
                    else
                    {
                        CheckTypeEntityItem(tie, true);
                    }
                };


                // The initial check follows the current group's Seq; with no current group, the
                // button whose Seq is 0 starts checked.
                if (ControlModel != null && ControlModel.CurrentGroup != null)
                {
                    if (tie.Seq == ControlModel.CurrentGroup.Seq)
                    {
                        tsb.Checked = true;
                    }
                }
                else
                {
                    if (tie.Seq == 0)
                        tsb.Checked = true;
                }

                thirdTypeItems.Add(tsb);
            }

            // The strip is cleared and refilled in one step, so rotation or overflow from the
            // previous load does not carry over.
            tsThirdBlocks.Items.Clear();
            tsThirdBlocks.Items.AddRange(thirdTypeItems.ToArray());

            SetLeftRightButton();

            panelBottom.Visible = true;

            // ControlModel is checked for null here as above, so a null ControlModel keeps the
            // Seq 0 default.
            if (ControlModel != null && ControlModel.CurrentGroup != null)
            {
                // allowResetSort is false here because CheckTypeEntityItem with true can call back
                // into this method, and this stops that from looping.
                this.CheckTypeEntityItem(ControlModel.CurrentGroup, false);
            }
        }

        private void changeGroupName(ToolStripButton tsb, StockSelectGroupSetting tie)
        {
            if(tie == null)
            {
                return;
            }

            InputText it = new InputText();
            it.Description = "分组名称:";
            it.Input = tie.GroupName;

            using (var form = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(it, this.FindForm(), true))
            {
                form.Text = string.Format("请输入分组{0}的新名称", tie.Seq);
                form.AcceptButton = it.btnOk;
                form.ShowInTaskbar = false;
        
                // The validator always returns an empty string, so every input is accepted,
                // including an empty name.
                it.CheckError = () =>
                {
                    return string.Empty;
                };

                var result = form.ShowDialog();

                // The dialog's hooks are cleared before the result is checked, so they are reset
                // whether the user confirmed or cancelled.
                form.AcceptButton = null;
                it.CheckError = null;

                if (result != DialogResult.OK)
                    return;


                // The new name is written only on OK; the button shows GroupText, not the raw
                // GroupName.
                tie.GroupName = it.Input;
                tsb.Text = tie.GroupText;
            }
        }

        private void CheckTypeEntityItem(StockSelectGroupSetting selectedTie, bool allowResetSort = true)
        {
            if (selectedTie == null || ControlModel == null)
            {
                return;
            }

            ToolStripButton s = null;

            ToolStripButton selected = null;

            // Every button whose tagged group has the same Seq as selectedTie is checked and all
            // others are cleared; if several share a Seq, selected ends up as the last of them.
            foreach (var item in tsThirdBlocks.Items)
            {
                s = (ToolStripButton)item;

                if (s != null)
                {
                    var tie = s.Tag as StockSelectGroupSetting;

                    if (tie != null && tie.Seq == selectedTie.Seq)
                    {
                        s.Checked = true;
                        selected = s;
                    }
                    else
                    {
                        s.Checked = false;
                    }
                }
            }

            ControlModel.CurrentGroup = selectedTie;

            // When the chosen button is hidden on the overflow, the strip is rebuilt from the
            // re-sorted list; the nested load passes false, so this branch runs at most once per
            // selection.
            if(allowResetSort && selected != null && selected.IsOnOverflow && tsThirdBlocks.OverflowButton.Visible)
            {
                ControlModel.ResetSortedGroupItemList(true);

                this.LoadThirdQuotesTypeUI(ControlModel.SortedGroupItemList);
            }
        }

        private void SetLeftRightButton()
        {
            // The scroll buttons appear only while the strip's overflow button is visible, which
            // means some groups do not fit.
            buttonLeft.Visible = buttonRight.Visible = tsThirdBlocks.OverflowButton.Visible;
        }

        private void ToolStripThirdBlocks_SizeChanged(object sender, EventArgs e)
        {
            // The check is posted through TryBeginInvoke instead of running inside the resize
            // handler.
            this.TryBeginInvoke(() => { this.SetLeftRightButton(); });
        }

        private void InitThirdBlocksTimer()
        {
            // The timer is created once and reused; each tick (every 200 ms) moves one step in the
            // direction last stored in isMoveLeft.
            if (timerThirdBlocks == null)
            {
                //第三栏定时器
                timerThirdBlocks = new Timer()
                {
                    Interval = 200
                };

                timerThirdBlocks.Tick += (a, b) =>
                {
                    MoveTypeItem(isMoveLeft);
                };
            }
        }

        private void ButtonLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            StartMoveTypeItem(true);
        }

        private void ButtonRight_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            StartMoveTypeItem(false);
        }

        private void ButtonMoveType_MouseUp(object sender, MouseEventArgs e)
        {
            // InitThirdBlocksTimer runs first so the timer exists even if mouse-up arrives without
            // an earlier mouse-down.
            InitThirdBlocksTimer();

            timerThirdBlocks.Stop();
            timerThirdBlocks.Enabled = false;
        }

        private void StartMoveTypeItem(bool isLeft)
        {
            // One step happens at once on press; the timer repeats it while the button is held.
            // Setting isMoveLeft after Start is fine because a Windows Forms timer ticks only from
            // the message loop, after this method returns.
            MoveTypeItem(isLeft);
            InitThirdBlocksTimer();

            timerThirdBlocks.Enabled = true;
            timerThirdBlocks.Start();

            isMoveLeft = isLeft;
        }

        /// <summary>
        /// Rotates the items by one place: with A,B,C, left gives C,A,B and right gives B,C,A.
        /// Fewer than two items leave the strip unchanged.
        /// </summary>
        private void MoveTypeItem(bool isLeft)
        {
            if (tsThirdBlocks.Items.Count < 2)
                return;

            List<ToolStripButton> itemList = new List<ToolStripButton>();

            foreach (ToolStripButton tsb in tsThirdBlocks.Items)
            {
                if (tsb != null)
                    itemList.Add(tsb);
            }

            var first = itemList.FirstOrDefault();
            var last = itemList.LastOrDefault();

            if (first == null || last == null)
                return;

            if (isLeft)
            {
                tsThirdBlocks.Items.Remove(last);
                tsThirdBlocks.Items.Insert(0, last);
            }
            else
            {
                tsThirdBlocks.Items.Remove(first);
                tsThirdBlocks.Items.Add(first);
            }
        }
      
        private QuoteThirdBlocks QuoteThirdBlocks
        {
            get
            {
                // The popup content is created on first use and its SelectedItemChanged handler is
                // attached only then, so it is never subscribed twice.
                if (quoteThirdBlocks == null)
                {
                    quoteThirdBlocks = new QuoteThirdBlocks();
                    quoteThirdBlocks.SelectedItemChanged += QuoteThirdBlocks_SelectedItemChanged;
                }
                return quoteThirdBlocks;
            }
        }

        private Popup CategoryItemsPopup
        {
            get { ;return categoryItemsPopup ?? (categoryItemsPopup = new Popup(this.QuoteThirdBlocks)); }
        }

        private void AttachEventForThirdBlocksCtrls()
        {
            tsThirdBlocks.Renderer = new BriviVik.Modules.KChart.Views.Chart.ToolStripRender();
            // The built-in overflow button is disabled; the drop-down button and the scroll
            // buttons are used in its place.
            tsThirdBlocks.OverflowButton.Enabled = false;
            buttonLeft.MouseDown += ButtonLeft_MouseDown;
            buttonLeft.MouseUp += ButtonMoveType_MouseUp;
            buttonRight.MouseDown += ButtonRight_MouseDown;
            buttonRight.MouseUp += ButtonMoveType_MouseUp;
            buttonDropDownL.Click += TypeItemsDropDownButton_Click;
            buttonDropDownL.Paint += ButtonDropDown_Paint;
        }

        private void QuoteThirdBlocks_SelectedItemChanged(object sender, EventArgs e)
        {
            // Uses the default allowResetSort of true, so picking a group in the popup that sits
            // on the overflow rebuilds the strip.
            this.CheckTypeEntityItem(this.QuoteThirdBlocks.SelectedTypeItem);
        }

        private void TypeItemsDropDownButton_Click(object sender, EventArgs e)
        {
            var s = sender as Control;

            if (ControlModel == null || s == null)
                return;

            var dropDownDirection = ToolStripDropDownDirection.BelowRight;

            // Every group is first marked visible; IsVisible is then set to false only for groups
            // whose buttons are currently on the overflow.
            ControlModel.GroupSettings.ForEach(it => it.IsVisible = true);

            foreach (ToolStripButton item in tsThirdBlocks.Items)
            {
                if (item == null || item.IsOnOverflow == false)
                    continue;

                var tie = item.Tag as StockSelectGroupSetting;

                if (tie == null)
                    continue;

                tie.IsVisible = false;
            }

            QuoteThirdBlocks.SelectedTypeItem = ControlModel.CurrentGroup;
            QuoteThirdBlocks.TypeItemList = ControlModel.GroupSettings.ToList();


            CategoryItemsPopup.Size = QuoteThirdBlocks.GetContentSize();
            // The popup opens at the bottom-right corner of the clicked control and drops below
            // and to the right.
            this.CategoryItemsPopup.Show(s, new System.Drawing.Point(s.Width, s.Height), dropDownDirection);

            //有可能长度不足一行
            if (this.CategoryItemsPopup.Size.Width != QuoteThirdBlocks.CorrectWidth)
            {
                this.CategoryItemsPopup.Size = QuoteThirdBlocks.GetContentSize();
                this.CategoryItemsPopup.Show(s, new System.Drawing.Point(s.Width, s.Height), dropDownDirection);
            }
        }

        private void ButtonDropDown_Paint(object sender, PaintEventArgs e)
        {
            // Drawing stops once IsCleared is set.
            if (IsCleared)
                return;

            //绘制下拉按钮
            var pt = new Point[] { Win32Helper.DpiPt(5, 11), Win32Helper.DpiPt(13, 11), Win32Helper.DpiPt(9, 15) };
            // The shared pen's colour is set again on each paint. The points form a downward
            // triangle 8 units wide and 4 high before DPI scaling, filled and then outlined in
            // black.
            pen.Color = Color.Black;
            using (var brush = new SolidBrush(Color.Black))
            {
                e.Graphics.FillPolygon(brush, pt);
                e.Graphics.DrawPolygon(pen, pt);
            }
        }
        #endregion
    }
}
