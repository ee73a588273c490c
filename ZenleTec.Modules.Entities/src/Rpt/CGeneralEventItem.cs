/*
 * Pairs a code with a lookup key; when only a code is given, it doubles as the key.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public class CGeneralEventItem
    {
        public CGeneralEventItem(string code)
        {
            Code = code;
            Key = code;
        }
        public CGeneralEventItem(string code, string key)
        {
            Code = code;
            Key = key;
        }
        public string Code { get; set; }
        public string Key { get; set; }
    }
}
