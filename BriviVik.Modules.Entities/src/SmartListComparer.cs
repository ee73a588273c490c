using CyvaNix.Common;
using System;
using System.Collections.Generic;

namespace BriviVik.Modules.Entities
{
    public class SmartListComparer<T> : IEqualityComparer<T>
    {
        /// <summary>
        /// 智能比较器
        /// </summary>
        public delegate bool SmartEqualsComparer<F>(F obj1, F obj2);

        private SmartEqualsComparer<T> smartEqualsComparer;

        public SmartListComparer(SmartEqualsComparer<T> smartEqualsComparer)
        {
            this.smartEqualsComparer = smartEqualsComparer;
        }

        public bool Equals(T obj1, T obj2)
        {
            // Without a supplied comparison, equality falls back to obj1's own Equals, so obj1
            // must not be null in that case.
            if (smartEqualsComparer != null)
            {
                return smartEqualsComparer(obj1, obj2);
            }

            return obj1.Equals(obj2);
        }

        /// <summary>
        /// Hashing uses the object's own hash code only when no comparison was supplied; otherwise all items share one hash code.
        /// </summary>
        public int GetHashCode(T obj)
        {
            return smartEqualsComparer != null ? 0 : obj.GetHashCode();
        }
    }
}
