/*
 * Grid view that, with dynamic locating on, tries to keep the visible rows steady when a data
 * refresh moves the focused row, instead of letting the grid scroll after it. Each focus change
 * computes a target top row index from how far focus moved. InternalSetTopRowIndex substitutes
 * that target when the data version has advanced or within 20 ms of the last locate. Short timers
 * then reapply the top row and an earlier focus once the grid settles. DataLocateVersion is only
 * read here, so raising it from outside marks a new data load.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.DevExpressEx
{
    public class GridViewTopIndex : DevExpress.XtraGrid.Views.Grid.GridView
    {

        /// <summary>
        /// Time of the last locate; focus changes and top row requests within 20 ms of it count as
        /// one burst.
        /// </summary>
        private DateTime TopRowLocateDateTime { get; set; } = DateTime.Now;
        public int TopSourceIndex { get; set; } = -1;
        /// <summary>
        /// Pending top row target, -1 when none; it is cleared after each InternalSetTopRowIndex.
        /// </summary>
        protected int NewTopRowIndex { get; set; } = -1;
        /// <summary>
        /// Focus handle to restore after a data change that arrived while the view was at the top
        /// row; -1 when none.
        /// </summary>
        protected int PrevFocusedRowHandle { get; set; } = -1;

        /// <summary>
        /// Focused handle captured while the view sits at the top row, before a sort or data change
        /// moves it.
        /// </summary>
        private int RestoreFocusedRowHandle { get; set; } = -1;

        public GridViewTopIndex() : base()
        {
            
        }
        public bool EnableDynamicLocate
        {
            get;set;
        }
        
        public ulong DataLocateVersion { get; set; }

        /// <summary>
        /// Last DataLocateVersion seen; when it lags, the next focus change or top row request
        /// treats the data as new.
        /// </summary>
        private ulong TopRowLocateVersion { get; set; }

        public object TopRowData { get; set; }

        /// <summary>
        /// True while HandleRestoreFocusedRow sets focus itself, so that change computes no new
        /// target.
        /// </summary>
        private bool RestoreFocusedRowChainge { get; set; }

        /// <summary>
        /// RowCount after the last focus change; outside the 20 ms window, an unchanged count marks
        /// a user move rather than a data change.
        /// </summary>
        private int VersionRowCount { get; set; }

        protected override void OnBeforeSorting()
        {
            if (!EnableDynamicLocate)
            {
                base.OnBeforeSorting();
                return;
            }

            // Saves the focused row only when scrolled to the top and none is saved yet, for the
            // focus restore in DoChangeFocusedRow.
            if (this.TopRowIndex == 0 && RestoreFocusedRowHandle == -1 && base.FocusedRowHandle >= 0)
            {
                RestoreFocusedRowHandle = base.FocusedRowHandle;
            }

            base.OnBeforeSorting();
        }

        protected override void InternalSetTopRowIndex(int newTopRowIndex)
        {
            if (!EnableDynamicLocate)
            {
                base.InternalSetTopRowIndex(newTopRowIndex);
                return;
            }

            int IndexNew = newTopRowIndex;
            // A new data version takes the pending target once. Otherwise the target is used only
            // within 20 ms of the last locate and is dropped when stale.
            if (this.TopRowLocateVersion < DataLocateVersion)
            {
                this.TopRowLocateVersion = this.DataLocateVersion;

                if (NewTopRowIndex != -1)
                {
                    IndexNew = NewTopRowIndex;
                }
            }
            else if (NewTopRowIndex != -1)
            {
                DateTime CurrDateTime = DateTime.Now;
                if ((CurrDateTime - this.TopRowLocateDateTime).TotalMilliseconds > 20)
                {
                    NewTopRowIndex = -1;
                }
                else
                {
                    IndexNew = NewTopRowIndex;
                }
            }

            base.InternalSetTopRowIndex(IndexNew);
            // Whichever path ran, the pending target is cleared so it applies once.
            NewTopRowIndex = -1;
        }

        protected override void DoChangeFocusedRow(int currentRowHandle, int newRowHandle, bool raiseUpdateCurrentRow)
        {
            if (!EnableDynamicLocate)
            {
                base.DoChangeFocusedRow(currentRowHandle, newRowHandle, raiseUpdateCurrentRow);
                return;
            }

            if (!RestoreFocusedRowChainge)
            {
                // rowtop_delta is how far focus moved. From no row (a negative handle) it is the
                // new handle, and moving to a negative handle leaves it 0. For example, top 5 with
                // focus moving from 10 to 13 gives delta 3 and a target of 8.
                int rowtop_delta = 0;
                if (currentRowHandle < 0)
                {
                    if (newRowHandle >= 0)
                        rowtop_delta = newRowHandle;
                }
                else
                {
                    if (newRowHandle >= 0)
                        rowtop_delta = newRowHandle - currentRowHandle;
                }


                // On the first focus change after a new data version, this stamps the time, saves
                // the focus if at the top, and shifts the target by the focus movement, clamped at
                // 0.
                if (TopRowLocateVersion < DataLocateVersion)
                {
                    TopRowLocateVersion = DataLocateVersion;
                    TopRowLocateDateTime = DateTime.Now;
                    if (this.TopRowIndex == 0)
                    {
                        if (RestoreFocusedRowHandle == -1 && base.FocusedRowHandle >= 0)
                        {
                            RestoreFocusedRowHandle = base.FocusedRowHandle;
                        }
                        if (PrevFocusedRowHandle == -1)
                        {
                            PrevFocusedRowHandle = RestoreFocusedRowHandle;
                        }
                    }

                    if (NewTopRowIndex != -1)
                    {
                        //topIndex未改变，直接加上rowtop_delta
                        NewTopRowIndex += rowtop_delta;
                    }
                    else
                    {
                        NewTopRowIndex = this.TopRowIndex + rowtop_delta;
                    }

                    if (NewTopRowIndex < 0)
                    {
                        NewTopRowIndex = 0;
                    }
                }
                else
                {
                    DateTime CurrDateTime = DateTime.Now;
                    // Outside the 20 ms window, an unchanged row count drops pending targets; a
                    // changed count shifts the target like a new version.
                    if ((CurrDateTime - this.TopRowLocateDateTime).TotalMilliseconds > 20)
                    {
                        TopRowLocateDateTime = CurrDateTime;
                        //数据版本没有发生变化，表示是用户点击了上下键
                        if (this.VersionRowCount == this.RowCount)
                        {
                            NewTopRowIndex = -1;
                            RestoreFocusedRowHandle = -1;
                        }
                        else
                        {
                            if (this.TopRowIndex == 0 && PrevFocusedRowHandle == -1)
                            {
                                PrevFocusedRowHandle = RestoreFocusedRowHandle;
                            }

                            if (NewTopRowIndex != -1)
                            {
                                //topIndex未改变，直接加上rowtop_delta
                                NewTopRowIndex += rowtop_delta;
                            }
                            else
                            {
                                NewTopRowIndex = this.TopRowIndex + rowtop_delta;
                            }

                            if (NewTopRowIndex < 0)
                            {
                                NewTopRowIndex = 0;
                            }

                        }

                    }
                    else
                    {
                        // Within the window, the movement accumulates onto the pending target.
                        if (this.TopRowIndex == 0 && PrevFocusedRowHandle == -1)
                        {
                            PrevFocusedRowHandle = RestoreFocusedRowHandle;
                        }
                        if (NewTopRowIndex != -1)
                        {
                            //topIndex未改变，直接加上rowtop_delta
                            NewTopRowIndex += rowtop_delta;
                        }
                        else
                        {
                            NewTopRowIndex = this.TopRowIndex + rowtop_delta;
                        }

                        if (NewTopRowIndex < 0)
                        {
                            NewTopRowIndex = 0;
                        }
                    }
                }
            }

            base.DoChangeFocusedRow(currentRowHandle, newRowHandle, raiseUpdateCurrentRow);

            // After the base change, this records the row count and schedules the top row and
            // focus restores.
            VersionRowCount = this.RowCount;
            RestoreTopRowData(NewTopRowIndex);
            // A saved focus is restored once, and only if it differs from the current focus.
            if (PrevFocusedRowHandle != -1 && PrevFocusedRowHandle != base.FocusedRowHandle)
            {
                HandleRestoreFocusedRow(PrevFocusedRowHandle);
                PrevFocusedRowHandle = -1;
            }
        }


        private void RestoreTopRowData(int newTopRowIndex)
        {
            // Nothing to do when there is no target, the view is already there, or it sits at the
            // top row.
            if (newTopRowIndex == -1 || newTopRowIndex == this.TopRowIndex || this.TopRowIndex == 0)
            {
                return;
            }

            var oldFocusedRowHandle = this.FocusedRowHandle;
            // The WinForms Timer ticks on the UI thread after 10 ms, letting the grid finish its
            // own scrolling. The tick re-checks that the target is still current and focus hasn't
            // moved, then disposes itself.
            var _timer = new Timer();
            _timer.Interval = 10;
            _timer.Tick += (obj, ev) =>
            {
                _timer.Stop();
                _timer.Enabled = false;
                if (newTopRowIndex != -1 && newTopRowIndex != this.TopRowIndex && newTopRowIndex == NewTopRowIndex && base.FocusedRowHandle == oldFocusedRowHandle)
                {
                    this.InternalSetTopRowIndex(NewTopRowIndex);
                }
                _timer.Dispose();
            };
            _timer.Start();
        }

        private void HandleRestoreFocusedRow(int focusedRowHandle)
        {
            var _timer = new Timer();
            var oldFocusedRowHandle = this.FocusedRowHandle;
            _timer.Interval = 10;
            _timer.Tick += (obj, ev) =>
            {
                _timer.Stop();
                _timer.Enabled = false;
                if (focusedRowHandle != this.FocusedRowHandle && base.FocusedRowHandle == oldFocusedRowHandle)
                {
                    // Scrolls to the top and rebuilds the selection relative to the restored row.
                    if (this.TopRowIndex != 0)
                    {
                        this.InternalSetTopRowIndex(0);
                    }

                    int[] selectedRows = this.GetSelectedRows();
                    this.BeginSelection();
                    this.ClearSelection();

                    this.SelectRow(focusedRowHandle);
                    // downrow is how far focus drifted from the saved row. Each selected row
                    // shifts back by it, and rows that would fall below 0 are dropped. For
                    // example, with focus 7 and saved row 5, rows 7 and 8 become 5 and 6.
                    var downrow = FocusedRowHandle - focusedRowHandle;
                    foreach(var row in selectedRows)
                    {
                        var rowNew = row - downrow;
                        if (rowNew >= 0)
                        {
                            this.SelectRow(rowNew);
                        }
                    }
                    this.EndSelection();

                    // The flag makes this focus change skip target computation in
                    // DoChangeFocusedRow.
                    RestoreFocusedRowChainge = true;
                    this.FocusedRowHandle = focusedRowHandle;
                    RestoreFocusedRowHandle = -1;
                    RestoreFocusedRowChainge = false;
                }
               _timer.Dispose();
            };
            _timer.Start();
        }

    }
}
