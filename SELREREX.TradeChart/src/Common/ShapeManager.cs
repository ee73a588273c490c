/*
 * Keeps the chart's shapes in a SortedList keyed and ordered by ShapeID. It answers lookups by ID,
 * by div and by shape type. Adding ignores null and IDs that are already present. Removal resets
 * the digits of the shape's div before dropping the entry. ClearShapes does not remove entries
 * itself: it asks the owning chart to delete each shape, so it needs an owner.
 */
using System.Linq;
using System.Collections.Generic;

namespace SELREREX.TradeChart.Common
{
    public class ShapeManager
    {
        private TradeChart owner;

        private SortedList<string, BaseShape> shapes { get; set; } = new SortedList<string, BaseShape>();

        public ShapeManager(TradeChart chart)
        {
            this.owner = chart;
        }
        /// <summary>
        /// If the ID is already present, the shape registered first is kept and the new one is
        /// dropped without notice.
        /// </summary>
        public void AddShape(BaseShape shape)
        {
            if(shape == null)
            {
                return;
            }
            if (!shapes.ContainsKey(shape.ShapeID))
            {
                shapes.Add(shape.ShapeID, shape);
            }

        }

        /// <summary>
        /// Returns null when no shape has this ID.
        /// </summary>
        public BaseShape GetShape(string shapeName)
        {
            BaseShape shape = null;
            shapes.TryGetValue(shapeName,out shape);
            return shape;
        }

        /// <summary>
        /// Returns a new list holding only the shapes in the given div. Changing it does not affect
        /// the manager.
        /// </summary>
        public SortedList<string, BaseShape> GetShapeDic(int divID)
        {
            SortedList<string, BaseShape> shapeList = new SortedList<string, BaseShape>();
            if (shapes.Count == 0)
            {
                return shapeList;
            }

            foreach (var baseShape in this.shapes.Values)
            {
                if (baseShape.DivID == divID)
                {
                    shapeList[baseShape.ShapeID] = baseShape;
                }
            }

            return shapeList;

        }



        public List<BaseShape> GetAllShapes()
        {
            return this.GetShapesInner();
        }      

        public List<BaseShape> GetShapes(int divID)
        {
            return this.GetShapesInner(divID);
        }
        public List<BaseShape> GetShapes(int divID,ShapeType shapeType)
        {
            return this.GetShapesInner(divID, shapeType);
        }

        /// <summary>
        /// A null divID or shapeType means that filter is not applied. With both null, every shape
        /// is returned in ID order.
        /// </summary>
        internal List<BaseShape> GetShapesInner(int? divID=null, ShapeType? shapeType = null)
        {
            List<BaseShape> shapeList = new List<BaseShape>();
            foreach (var shape in this.shapes.Values)
            {
                if (divID == null || divID.Value == shape.DivID)
                {
                    if (shapeType == null || shapeType == shape.ShapeType)
                    {
                        shapeList.Add(shape);
                    }
                }
            }
            return shapeList;
        }

        /// <summary>
        /// Shapes are cleared before the owner is dropped, because ClearShapes does nothing once
        /// owner is null.
        /// </summary>
        public void Dispose()
        {
            this.ClearShapes();
            this.owner = null;
        }

        public void ClearShapes()
        {
            // Iterates over a copy, so DeleteShape can change the shape list during the loop.
            foreach (var shape in this.shapes.Values.ToList())
            {
                this.owner?.DeleteShape(shape);
            }
        }

        public void RemoveShape(string shapeName)
        {
            if (shapes.ContainsKey(shapeName))
            {
                // The shape's div digits are reset first, while the shape is still reachable by
                // its ID.
                shapes[shapeName].GetChartDiv()?.ResetDigits();
                shapes.Remove(shapeName);
            }
        }

        public void RemoveShape(BaseShape shape)
        {
            if (shape == null)
            {
                return;
            }
            this.RemoveShape(shape.ShapeID);
        }
    }
}
