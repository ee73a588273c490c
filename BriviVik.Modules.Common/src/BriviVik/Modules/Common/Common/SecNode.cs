/*
 * Holds a display text, an arbitrary Tag object and a list of WinForms tree nodes; the list starts
 * out empty.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using static BriviVik.Common.SysGlobals;

namespace BriviVik.Modules.Common.Common
{
    public class SecNode
    {
        public string Text
        {
            get;
            set;
        }
        public List<TreeNode> Nodes
        {
            get;
            set;
        } = new List<TreeNode>();

        public object Tag { get; set; }
    }
}
