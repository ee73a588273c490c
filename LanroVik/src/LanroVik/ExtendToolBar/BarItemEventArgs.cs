/*
 * Declares the handler signature for bar item clicks, receiving sender and BarItemClickEventArgs.
 */
using System.Windows.Forms;

namespace LanroVik.ExtendToolBar
{
    public delegate void BarItemClickEventHandler(object sender, BarItemClickEventArgs e);
}
