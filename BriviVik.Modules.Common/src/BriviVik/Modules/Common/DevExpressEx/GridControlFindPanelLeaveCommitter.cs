/*
 * Makes a grid view apply its find-panel search text as soon as the search box loses focus. The
 * constructor looks for the grid's find control among its child controls if the grid is already
 * loaded, and otherwise waits for one to be added. Once found, the find editor's Leave event calls
 * ApplyFindFilter with the typed text.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Base;

namespace BriviVik.Modules.Common.DevExpressEx
{
    /// <summary>
    /// 解决在GridControl的FindPanel文本输入完后直接复制GridView导致复制被搜索过滤的问题
    /// </summary>
    public class GridControlFindPanelLeaveCommitter
    {
	    private readonly ColumnView cv;
	    private FindControl findControl;

	    public GridControlFindPanelLeaveCommitter(ColumnView cv)
	    {
		    this.cv = cv;
			TryGetFindControl(cv.GridControl);
	    }


	    private void TryGetFindControl(GridControl gc)
	    {
		    if (gc.IsLoaded)
		    {
				FindControl fc = gc.Controls.OfType<FindControl>().FirstOrDefault();
			    if (fc != null)
			    {
				    SetFindControl(fc);
				    return;
			    }
		    }

			//找不到再去订阅事件直到找到
		    ControlEventHandler handler = null;
		    handler = (sender, e) =>
		    {
			    FindControl fc = e.Control as FindControl;
			    if (fc != null)
			    {
					// Unsubscribing here lets the handler take only the first find control that is
					// added.
					gc.ControlAdded -= handler;
				    SetFindControl(fc);
			    }
		    };
		    gc.ControlAdded += handler;
	    }
	    void SetFindControl(FindControl fc)
	    {
		    if(findControl != null || fc == null)
			    return;
		    findControl = fc;
			findControl.FindEdit.Leave += FindEdit_Leave;
	    }

	    private void FindEdit_Leave(object sender, System.EventArgs e)
	    {
		    cv.ApplyFindFilter(findControl.FindEdit.Text);
	    }
    }
}
