/*
 * Mouse-up event data for a chart shape. The constructor copies button, clicks, position and wheel
 * delta from an existing MouseEventArgs and records the given shape type. Shape stays null until a
 * caller assigns it.
 */
using System.Windows.Forms;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart.Common
{
    public class ShapeMouseButtonUpEventArgs : MouseEventArgs
    {
        private BaseShape shape;
        public BaseShape Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        private ShapeType selectShapeType;
        public ShapeType SelectShapeType
        {
            get { return selectShapeType; }
            set { selectShapeType = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public ShapeMouseButtonUpEventArgs(MouseEventArgs e, ShapeType shapeType)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            selectShapeType = shapeType;
        }
    }
}
