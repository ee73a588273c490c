/*
 * Holds the axis settings of one chart page (left and right coordinate types, value range, axis
 * type, axis width and right space) as plain fields behind BindableBase properties. Each setter
 * stores the value and then raises a change notification through the base class. CopyFrom pulls
 * all eight values from another instance through those setters, and Clone makes an independent
 * memberwise copy.
 */
using DevExpress.Mvvm;
using System;
using BriviVik.Entities.Enums;

namespace ZenleTec.Modules.Entities.KChart
{
    /// <summary>
    /// Axis settings for a chart page; every setter raises change notification.
    /// </summary>
    public class PageSettingCoordinate:BindableBase, ICloneable
    {
        /// <summary>
        /// Defaults are arithmetic left axis, logarithmic right axis, range 0 to 100, axis width 50
        /// and right space 100.
        /// </summary>
        private ECoordinateType leftCoordinateType = ECoordinateType.Price;

        public ECoordinateType LeftCoordinateType
        {
            get { return leftCoordinateType; }
            // The notification is raised on every assignment, even when the new value equals the
            // old one, because the setter compares nothing before calling RaisePropertyChanged.
            set { 
                leftCoordinateType = value;
                base.RaisePropertyChanged(()=> LeftCoordinateType);
            }
        }

        private ECoordinateType rightCoordinateType = ECoordinateType.Percent;

        public ECoordinateType RightCoordinateType
        {
            get { return rightCoordinateType; }
            set 
            { 
                rightCoordinateType = value;
                base.RaisePropertyChanged(() => RightCoordinateType);
            }
        }

        /// <summary>
        /// Has no initializer, so it starts at the zero value of ECoordinateRange.
        /// </summary>
        private ECoordinateRange coorDinateRange;

        public ECoordinateRange CoordinateRange
        {
            get { return coorDinateRange; }
            set
            {
                coorDinateRange = value;
                base.RaisePropertyChanged(() => CoordinateRange);
            }
        }

        private double highRange = 100;

        /// <summary>
        /// HighRange and LowRange are set separately, so changing both raises two notifications,
        /// and listeners can observe the pair between the two assignments.
        /// </summary>
        public double HighRange
        {
            get { return highRange; }
            set {
                highRange = value;
                base.RaisePropertyChanged(() => HighRange);
            }
        }

        private double lowRange;

        public double LowRange
        {
            get { return lowRange; }
            set
            {
                lowRange = value;
                base.RaisePropertyChanged(() => LowRange);
            }
        }

        /// <summary>
        /// Has no initializer, so it starts at the zero value of EAxisType.
        /// </summary>
        private EAxisType axisType;

        public EAxisType AxisType
        {
            get { return axisType; }
            set { 
                axisType = value;
                base.RaisePropertyChanged(() => AxisType);
            }
        }

        private int axisWidth = 50;

        public int AxisWidth
        {
            get { return axisWidth; }
            set
            {
                axisWidth = value;
                base.RaisePropertyChanged(() => AxisWidth);
            }
        }

        private int rightSpace = 100;

        public int RightSpace
        {
            get { return rightSpace; }
            set { 
                rightSpace = value;
                base.RaisePropertyChanged(() => RightSpace);
            }
        }

        /// <summary>
        /// Assigns through the setters, so each property raises a change notification.
        /// </summary>
        public void CopyFrom(PageSettingCoordinate initCoordinate)
        {
            // Copies all eight values, so listeners get eight notifications, one per property,
            // even when the two instances already match.
            this.LeftCoordinateType = initCoordinate.LeftCoordinateType;
            this.RightCoordinateType = initCoordinate.RightCoordinateType;
            this.CoordinateRange = initCoordinate.CoordinateRange;
            this.HighRange = initCoordinate.HighRange;
            this.LowRange = initCoordinate.LowRange;
            this.AxisType = initCoordinate.AxisType;
            this.AxisWidth = initCoordinate.AxisWidth;
            this.RightSpace = initCoordinate.RightSpace;
        }

        /// <summary>
        /// The result is typed as object, so callers must cast it back to PageSettingCoordinate.
        /// </summary>
        public object Clone()
        {
            // Shallow copy; every field is a value type, so the copy is independent apart from
            // change event subscribers carried over from BindableBase.
            return this.MemberwiseClone();
        }
    }
}
