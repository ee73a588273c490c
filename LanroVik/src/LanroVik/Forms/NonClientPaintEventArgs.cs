/*
 * Carries the Graphics and bounds rectangle for a non-client paint, both fixed at construction.
 */
using System;
using System.Drawing;

namespace LanroVik.Forms
{
    public class NonClientPaintEventArgs : EventArgs
    {
        public NonClientPaintEventArgs(Graphics g, Rectangle bounds)
        {
            Graphics = g;
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }

        public Graphics Graphics { get; }
    }
}
