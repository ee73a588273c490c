/*
 * An observable tooltip entry for an indicator shape. Code, ShapeID, ShapeColor and Value raise
 * property-change notifications through ObservableEntity on every set. SignalInfo and ShapeIndex
 * are plain properties, and OrderID builds an ordering key from these values when it is read.
 */
using System.Drawing;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model
{
    public class IndexTooltip : ObservableEntity
    {
        /// <summary>
        /// 指标代码
        /// </summary>
        private string code;

        /// <summary>
        /// 指标代码
        /// </summary>
        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
                // Notifies on every assignment, even when the new code equals the old one.
                RaisePropertyChanged("Code");
            }
        }

        /// <summary>
        /// 元素ID
        /// </summary>
        private string shapeID;

        /// <summary>
        /// 元素ID
        /// </summary>
        public string ShapeID
        {
            get
            {
                return shapeID;
            }
            set
            {
                shapeID = value;
                RaisePropertyChanged("ShapeID");
            }
        }

        /// <summary>
        /// 元素颜色
        /// </summary>
        private Color shapeColor = Color.White;

        /// <summary>
        /// 元素颜色
        /// </summary>
        public Color ShapeColor
        {
            get
            {
                return shapeColor;
            }
            set
            {
                shapeColor = value;
                RaisePropertyChanged("ShapeColor");
            }
        }

        /// <summary>
        /// 元素值
        /// </summary>
        private string value;

        /// <summary>
        /// 元素值
        /// </summary>
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Setting SignalInfo or ShapeIndex raises no notification, and OrderID, which reads them,
        /// is not announced either.
        /// </summary>
        public string SignalInfo { get; set; }

        public long ShapeIndex { get; set; }

        public string OrderID
        {
            get
            {
                // With an empty or null Value the key is just the code, so Code "MA" gives "MA".
                if (string.IsNullOrEmpty(Value))
                    return Code;
                // Otherwise Code, SignalInfo and ShapeIndex are joined by underscores: "MA", "S1"
                // and 3 give "MA_S1_3", and a null SignalInfo gives "MA__3".
                return string.Format("{0}_{1}_{2}", Code, SignalInfo, ShapeIndex);
            }
        }
    }
}
