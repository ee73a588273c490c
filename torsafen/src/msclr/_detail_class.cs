/*
 * Holds two internal static string fields: _safe_true takes its value from the nested struct's
 * static readonly field, and _safe_false is null.
 */
namespace msclr
{
     internal struct _detail_class
     {
         public struct dummy_struct{ 
            public static readonly string dummy_string = "";
        };
        public static string _safe_true = dummy_struct.dummy_string; 
        public static string _safe_false = null; 
    };
}
