/*
 * Wraps a native code name with validity and tradability flags that callers set, and derives
 * IsExpired as the negation of IsValid.
 */
using torsafen;

namespace BriviVik.Modules.Services.Futures
{
    public class NativeCodeNameEx
    {
        public NativeCodeNameEx(NativeCodeName codeName)
        {
            CodeName = codeName;
        }

        public NativeCodeName CodeName { get; set; }

        /// <summary>
        /// Read-only: a new instance counts as expired until IsValid is set to true.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                return !IsValid;
            }
        }

        public bool IsValid { get; set; }

        public bool IsTradable { get; set; }
    }
}
