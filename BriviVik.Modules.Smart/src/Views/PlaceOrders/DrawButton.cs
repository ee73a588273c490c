/*
 * Plain data holder for one drawn button: its rectangle, hover and pressed flags, and an attached
 * object.
 */
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public class DrawButton
    {
        public Rectangle DisplayRectangle;
        public bool IsHover;
        public bool IsMouseDown;
        public object Tag;
    }
}
