/*
 * Lets the user pick a group in a tree, one key of that group in the middle grid and any number of
 * its second keys in the right grid, then hands the choice back to the hosting form. The
 * constructor starts a background load of the groups through the view model. On completion the
 * tree is bound and both instant-feedback sources are refreshed. Focus changes then cascade: the
 * tree's focused group refreshes the key source, and the focused key refreshes the second-key
 * source. Each stage runs a locate step that reads the shared locateInfo to restore a preset
 * selection, and the OK button copies the checked second keys into
 * ControlModel.SelectedSecondKeys.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Practices.ServiceLocation;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Rpt;

namespace BriviVik.Modules.Common.View.Common
{
    public partial class BasicDataSelectTreeUC : UserControl
    {


        /// <summary>
        /// Screen scale factors read once for the class. CalcX uses them to turn design pixel
        /// widths into scaled ones.
        /// </summary>
        protected static float scaleX = CyvaNix.Common.Win32Helper.ScaleX;
        protected static float scaleY = CyvaNix.Common.Win32Helper.ScaleY;
        /// <summary>
        /// Runs ControlModel.LoadGroups off the UI thread. It is started from the constructor, so
        /// its completion handler is raised back on the UI thread, where touching the controls is
        /// allowed.
        /// </summary>
        private BackgroundWorker bgWorker;

        /// <summary>
        /// Holds the group, key and second-key lists that the tree and the two feedback sources
        /// read, plus the selection result filled by the OK button.
        /// </summary>
        public BasicDataSelectTreeViewModel ControlModel { get; private set; }


        /// <summary>
        /// Shared locate state: Init writes locateKey, InitGroups receives it by ref, and the three
        /// locate methods consume its indices, resetting them so each preset is applied only once.
        /// </summary>
        BasicDataLocateInfo locateInfo = new BasicDataLocateInfo();

        /// <summary>
        /// InitializeComponent must come first, because everything below touches the designer
        /// controls.
        /// </summary>
        public BasicDataSelectTreeUC()
        {
            InitializeComponent();


            ControlModel = ServiceLocator.Current.GetInstance<BasicDataSelectTreeViewModel>();
            bgWorker = new BackgroundWorker();
            bgWorker.WorkerSupportsCancellation = true;
            bgWorker.WorkerReportsProgress = true;
            bgWorker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            // The completion handler is queued to the UI message loop, so the constructor finishes
            // and the columns exist before the tree and grids are bound.
            bgWorker.RunWorkerAsync();


            ControlAppearance.ControlAutoSize(this);

            if (!this.DesignMode)
            {
                // Columns are built in code, not in the designer, and only outside design mode.
                CreateGridColumns();
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // InitGroups fills locateInfo with the preset key's positions, so it must run before
            // the refreshes and the locate steps that read them. If LoadGroups threw, reading
            // e.Result would rethrow that error, so the error is logged and nothing is loaded.
            if (e.Error != null || e.Cancelled)
            {
                System.Console.WriteLine("BasicDataSelectTreeUC LoadGroups failed: " + (e.Error != null ? e.Error.Message : "cancelled"));
                return;
            }
            ControlModel.InitGroups(e.Result as List<CBasicDataSettingGroup>, ref locateInfo);
            // The tree binds straight to the list and uses UID as its key field, which
            // GroupGridLocate relies on when it looks up nodes.
            treeListAll.DataSource = ControlModel.GroupItems;

            // Refresh makes each source raise GetEnumerable again, so it picks up the lists that
            // InitGroups has just filled.
            pLinqInstantFeedbackSource_Key.Refresh();
            pLinqInstantFeedbackSource_SecondKey.Refresh();

            // The tree is bound synchronously, so its locate can run here; the grids load
            // asynchronously and locate in their AsyncCompleted handlers instead.
            GroupGridLocate();
        }

        /// <summary>
        /// Focusing the stored group's node fires TreeListAll_FocusedNodeChanged. That refreshes
        /// the key source, whose AsyncCompleted then runs KeyGridLocate, so the three locate steps
        /// run as a chain.
        /// </summary>
        private void GroupGridLocate()
        {
            if (!locateInfo.NeedLocate)
            {
                return;
            }

            if (locateInfo.GroupSourceIndex == -1)
            {
                return;
            }

            // An index of -1 means no match; the upper bound check guards against a list shorter
            // than the stored index.
            if (locateInfo.GroupSourceIndex < ControlModel.GroupItems.Count)
            {
                var node = treeListAll.FindNodeByKeyID(ControlModel.GroupItems[locateInfo.GroupSourceIndex].UID);
                treeListAll.FocusedNode = node;

            }

        }


        private void KeyGridLocate()
        {
            if (!locateInfo.NeedLocate)
            {
                return;
            }

            if (locateInfo.KeySourceIndex == -1)
            {
                return;
            }

            // Converts the position in the source list to a grid row handle, which is what
            // FocusedRowHandle expects.
            var newrowhandle = gvKey.GetRowHandle(locateInfo.KeySourceIndex);


            // Cleared before the handle check, so later refreshes (for example after the user
            // picks another group) never jump back to the preset key.
            locateInfo.KeySourceIndex = -1;

            if (newrowhandle < 0)
            {
                return;
            }

            // Setting focus raises GvKey_FocusedRowObjectChanged, which loads the second keys and
            // leads to SecondGridLocate.
            gvKey.FocusedRowHandle = newrowhandle;

        }

        private void SecondGridLocate()
        {
            if (!locateInfo.NeedLocate)
            {
                return;
            }

            if (locateInfo.ListSecondKeyIndex.Count == 0)
            {
                return;
            }

            // BeginSelection/EndSelection batch all SelectRow calls into one selection change. The
            // stored indices are passed to SelectRow as row handles, and any index at or past
            // RowCount is skipped.
            gvSecondKey.BeginSelection();

            foreach (var index in locateInfo.ListSecondKeyIndex)
            {
                if(index< gvSecondKey.RowCount)
                {
                    gvSecondKey.SelectRow(index);
                }
                
            }

            if(locateInfo.ListSecondKeyIndex.Count>0)
            {
                gvSecondKey.FocusedRowHandle = locateInfo.ListSecondKeyIndex[0];
            }
            

            // Emptied so the same rows are not reselected on the next refresh of this grid.
            locateInfo.ListSecondKeyIndex.Clear();


            gvSecondKey.EndSelection();


        }



        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it only loads data; the result reaches
            // Worker_RunWorkerCompleted through e.Result.
            e.Result = ControlModel.LoadGroups();
        }


        private void CreateGridColumns()
        {
            ((System.ComponentModel.ISupportInitialize)(this.gcKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcSecondKey)).BeginInit();
                      

            // Widths below go through CalcX; for example 140 at a scale of 1.5 gives (int)(210 +
            // 0.5) = 210.
            int colindex = 0;

            var gcName = treeListAll.Columns.AddVisible("Desc");
            gcName.Caption = "分类";
            // Custom sort mode routes every comparison on this column to
            // TreeListAll_CustomColumnSort.
            gcName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;


           

           

            treeListAll.OptionsSelection.UseIndicatorForSelection = true;

            treeListAll.OptionsSelection.EnableAppearanceFocusedCell = false;  //添加强化,可以禁用选择项，或是隐藏选择项目的方框虚线框
           
            treeListAll.OptionsSelection.SelectNodesOnRightClick = false;

            treeListAll.CustomColumnSort += TreeListAll_CustomColumnSort;

            treeListAll.FocusedNodeChanged += TreeListAll_FocusedNodeChanged;
                        



            // key
            DevWfHelper.InitGridViewOptions(gvKey);
           
            gvKey.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;


            // Single selection: exactly one current key decides which second keys are listed.
            gvKey.OptionsSelection.MultiSelect = false;



            gvKey.FocusedRowObjectChanged += GvKey_FocusedRowObjectChanged;
            gvKey.AsyncCompleted += GvKey_AsyncCompleted;




            colindex = 0;
            gvKey.Columns.Add(DevWfHelper.CreateGridColumn("Code", "键名",
                colindex++, CalcX(140)));
            gvKey.Columns.Add(DevWfHelper.CreateGridColumn("Desc", "说明", colindex++,
                CalcX(130)));
            gvKey.Columns.Add(DevWfHelper.CreateGridColumn("TypeDesc", "类型", colindex++,
                CalcX(86)));




            // second key
            DevWfHelper.InitGridViewOptions(gvSecondKey);
            gvSecondKey.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;


            gvSecondKey.OptionsSelection.MultiSelect = true;



            gvSecondKey.OptionsView.ShowIndicator = true ;
            // Wide enough for the index number that HandleCustomDrawRowIndicator draws.
            gvSecondKey.IndicatorWidth = 30;

            gvSecondKey.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;           //添加强化，用于解决，选择列表项目时，ctrl+A功能丧失的问题
            gvSecondKey.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DevExpress.Utils.DefaultBoolean.True;   //添加强化
            gvSecondKey.OptionsSelection.CheckBoxSelectorColumnWidth = CalcX(25);   //添加强化


            gvSecondKey.CustomDrawRowIndicator += HandleCustomDrawRowIndicator;



            gvSecondKey.AsyncCompleted += GvSecondKey_AsyncCompleted;


            colindex = 0;
            DevExpress.XtraGrid.Columns.GridColumn gc = DevWfHelper.CreateGridColumn("Code", "二级键名", colindex++, CalcX(110));
            // Sorting is disabled, so the rows stay in source order. SecondGridLocate uses source
            // indices directly as row handles.
            gc.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gvSecondKey.Columns.Add(gc);





            ((System.ComponentModel.ISupportInitialize)(this.gcKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcSecondKey)).EndInit();


        }



        private void TreeListAll_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
             // A root node that has children stands in for its first child. Clicking a top-level
             // entry selects the group under it; a root without children uses its own record.
             var row = treeListAll.GetDataRecordByNode(e.Node);

            if (e.Node.ParentNode == null)
            {
                if (e.Node.HasChildren)
                {
                    row = treeListAll.GetDataRecordByNode(e.Node.FirstNode);
                }
                
            }


            if (row is CBasicDataSettingGroup)
            {
                CBasicDataSettingGroup item = row as CBasicDataSettingGroup;
                // The key source is refreshed only when SetCurrentGroup reports a change.
                if (ControlModel.SetCurrentGroup(item))
                {
                    pLinqInstantFeedbackSource_Key.Refresh();
                }
            }
        }




        /// <summary>
        /// Only pairs of root nodes that are both groups are ordered, by TagPrio; other pairs leave
        /// e.Result untouched. For example, TagPrio 1 against 3 sorts 1 first when ascending and 3
        /// first when descending, because the comparison is negated.
        /// </summary>
        private void TreeListAll_CustomColumnSort(object sender, DevExpress.XtraTreeList.CustomColumnSortEventArgs e)
        {
            if ((e.Node1.ParentNode == null) && (e.Node2.ParentNode == null))
            {
                CBasicDataSettingGroup gp1, gp2;
                gp1 = e.RowObject1 as CBasicDataSettingGroup;
                if (gp1 != null)
                {
                    gp2 = e.RowObject2 as CBasicDataSettingGroup;
                    if (gp2 != null)
                    {
                        if (e.SortOrder == SortOrder.Ascending)
                            e.Result = gp1.TagPrio.CompareTo(gp2.TagPrio);
                        else if (e.SortOrder == SortOrder.Descending)
                            e.Result = -gp1.TagPrio.CompareTo(  gp2.TagPrio );
                    }
                }
            }
        }





        // ! event
        private void GvGroup_FocusedRowObjectChanged(object sender, FocusedRowObjectChangedEventArgs e)
        {
            CBasicDataSettingGroup row = e.Row as CBasicDataSettingGroup;
            if (row != null)
            {
                System.Console.WriteLine(string.Format("GvGroup_FocusedRowObjectChanged, FocusedRowHandle:{0}, RowHandle:{1}",
                    e.FocusedRowHandle, e.RowHandle) );
                if (ControlModel.SetCurrentGroup(row))
                {
                    pLinqInstantFeedbackSource_Key.Refresh();
                }

            }
        }

        // ! event
        private void GvKey_FocusedRowObjectChanged(object sender, FocusedRowObjectChangedEventArgs e)
        {
            // The row object goes through DevWfHelper.SourceRow before the cast; rows that are not
            // keys are ignored.
            CBasicDataSettingKey row = DevWfHelper.SourceRow(e.Row) as CBasicDataSettingKey;

            if (row != null)
            {
                System.Console.WriteLine(string.Format("GvKey_FocusedRowObjectChanged, FocusedRowHandle:{0}, RowHandle:{1}",
                    e.FocusedRowHandle, e.RowHandle));
                // Refreshing the second-key source restarts its async load, and
                // GvSecondKey_AsyncCompleted then applies any pending second-key selection.
                if (ControlModel.SetCurrentKey(row))
                {
                    pLinqInstantFeedbackSource_SecondKey.Refresh();
                }


            }
        }


        private void GvSecondKey_AsyncCompleted(object sender, EventArgs e)
        {
            System.Console.WriteLine("GvSecondKey_AsyncCompleted");
            // The locate must wait for this event, because before the async load completes the
            // grid has no rows to select.
            SecondGridLocate();
        }

        private void GvKey_AsyncCompleted(object sender, EventArgs e)
        {
            System.Console.WriteLine("GvKey_AsyncCompleted");
            KeyGridLocate();

       
        }

        private void GvGroup_AsyncCompleted(object sender, EventArgs e)
        {
            System.Console.WriteLine("GvGroup_AsyncCompleted");

            GroupGridLocate();

        }

        /// <summary>
        /// Draws the item's own Index in the indicator, not its row handle, so numbering follows
        /// the source list even when the search filters rows.
        /// </summary>
        private void HandleCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            if (e.RowHandle < 0) return;

            BasicDataSecondKey md = DevWfHelper.SourceRow(gvSecondKey.GetRow(e.RowHandle))as BasicDataSecondKey;            
            if (md == null) return;

            int i = md.Index;

            string rowNumber = i.ToString();
            // The format is cloned so that right-aligning it does not change the appearance's
            // shared format.
            StringFormat format = e.Appearance.GetStringFormat().Clone() as StringFormat;
            format.Alignment = StringAlignment.Far;
            Rectangle r = e.Bounds;
            // Text is drawn inside the bounds shrunk by 4 px on each side and 2 px top and bottom,
            // after the right and bottom border lines. Handled stops the default indicator
            // drawing.
            r.Inflate(-4, -2);
            e.Graphics.DrawLines(e.Appearance.GetBackPen(e.Cache), new Point[]{
                new Point(e.Bounds.Right - 1, e.Bounds.Top),
                new Point(e.Bounds.Right - 1, e.Bounds.Bottom - 1),
                new Point(e.Bounds.Left, e.Bounds.Bottom - 1) });
            e.Cache.DrawString(rowNumber, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), r, format);
            e.Handled = true;
        }






        // deprecated
        private void GvGroup_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {

        }


        // deprecated
        private void GvKey_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {

        }


        private int CalcX(int x)
        {
            // Adding 0.5 before truncating rounds to the nearest pixel for positive values; for
            // example 25 at a scale of 1.25 gives (int)31.75 = 31.
            return (int)(x * scaleX+0.5);
        }

        private int CalcY(int y)
        {
            return (int)(y * scaleY + 0.5);
        }





        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            BindData();
        }

        private void BindData()
        {
            // The grids are attached to their sources on load, after the constructor has created
            // their columns.
            gcKey.DataSource = pLinqInstantFeedbackSource_Key;
            gcSecondKey.DataSource = pLinqInstantFeedbackSource_SecondKey;
        }




        private void btnOK_Click(object sender, EventArgs e)
        {
            // Cleared first, so repeated OK clicks never pile up earlier selections.
            ControlModel.SelectedSecondKeys.Clear();

            var indexs = gvSecondKey.GetSelectedRows();
            if (indexs.Length == ControlModel.SecondKeyItems.Count)      // 如果有全选动作，是无法判断出来选取多列的。
            {
                // When every row is checked, the whole list is copied in model order; for example,
                // 5 checked of 5 copies all 5 items.
                ControlModel.SelectedSecondKeys.AddRange(ControlModel.SecondKeyItems);
            }
            else
            {

                foreach (var ind in indexs)
                {

                    // Each selected handle is resolved to its source BasicDataSecondKey; rows that
                    // are not second keys are skipped.
                    BasicDataSecondKey ele = DevWfHelper.SourceRow(gvSecondKey.GetRow(ind)) as BasicDataSecondKey;
                    if (ele != null)
                    {
                        ControlModel.SelectedSecondKeys.Add(ele);
                    }

                }
            }
        




            // Setting the hosting form's DialogResult closes it when it is shown modally.
            FindForm().DialogResult = DialogResult.OK;
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            FindForm().DialogResult = DialogResult.Cancel;
        }




        private void pLinqInstantFeedbackSource_Group_GetEnumerable(object sender, DevExpress.Data.PLinq.GetEnumerableEventArgs e)
        {
            e.Source = ControlModel.GroupItems;
        }



        private void pLinqInstantFeedbackSource_Key_GetEnumerable(object sender, DevExpress.Data.PLinq.GetEnumerableEventArgs e)
        {
            // Raised on every Refresh of the key source, so it always supplies the current group's
            // keys.
            e.Source = ControlModel.KeyItems;

        }

        private void pLinqInstantFeedbackSource_SecondKey_GetEnumerable(object sender, DevExpress.Data.PLinq.GetEnumerableEventArgs e)
        {
            e.Source = ControlModel.SecondKeyItems;
        }



        public void Init(string basedatakey)
        {

            // The key is trimmed before it is stored for locating; a null argument throws on Trim.
            locateInfo.locateKey = basedatakey.Trim();
        }

    }
}
