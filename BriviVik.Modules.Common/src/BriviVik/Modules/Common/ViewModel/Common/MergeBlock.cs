/*
 * Pairs a sequence number with a quotes type, and takes its display name from that type's full
 * title, giving null while no type is set.
 */
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    public class MergeBlock
    {
        public int Seq
        {
            get; set;
        }

        public QuotesType QuotesType
        {
            get; set;
        }

        public string BlockName
        {
            get
            {
                return this.QuotesType?.FullTitle;
            }
        }
    }
}
