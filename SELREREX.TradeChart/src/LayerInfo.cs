/*
 * Identifies a chart layer with a visibility flag. Equals and GetHashCode use only LayerID, so
 * instances with the same ID but different Visible values count as equal in sets and dictionaries.
 */
using System.Xml.Serialization;
using System.Xml.Schema;

namespace SELREREX.TradeChart
{
    public class LayerInfo
    {
        public LayerInfo() { }

        public int LayerID { get; set; } = -1;
        public bool Visible { get; set; } = true;

        public static LayerInfo FromID(int layerId)
        {
            return new LayerInfo() { LayerID = layerId };
        }

        public override bool Equals(object obj)
        {
            LayerInfo li = obj as LayerInfo;
            if (li != null)
            {
                return this.LayerID == li.LayerID;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return LayerID;
        }
    }
}
