/*
 * Collects BarCommentary entries for one layer index, which is fixed at construction; the list
 * starts empty and grows in place.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.KChart
{
    public class LayerCommentary
    {
        public LayerCommentary(long layerIndex)
        {
            LayerIndex = layerIndex;
            BarCommentaryList = new List<BarCommentary>();
        }

        public long LayerIndex { get; private set; }
        public List<BarCommentary> BarCommentaryList { get; private set; }
    }
}
