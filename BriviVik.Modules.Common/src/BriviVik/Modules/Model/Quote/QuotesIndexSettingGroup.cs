/*
 * A named indicator group identified by a Guid, holding an index setting and a calculation type. A
 * new group gets a fresh id and new, empty parts. Both copy methods build a new index setting and
 * calculation type from the source's through their copy constructors. A full copy keeps the
 * source's Id and Name. A copy based on the source gets a new Guid and a name from the resolver.
 */
using System;

namespace BriviVik.Modules.Model.Quote
{
    public class QuotesIndexSettingGroup
    {
        public QuotesIndexSettingGroup()
        {
            Id = Guid.NewGuid();
            IndexSetting = new QuotesIndexSetting();
            IndexCalcType = new QuoteIndexCalcType();
        }

        public static QuotesIndexSettingGroup CreateFullCopy(QuotesIndexSettingGroup source)
        {
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            return new QuotesIndexSettingGroup(source, source.Id, source.Name);
        }

        internal static QuotesIndexSettingGroup CreateCopyBaseOn(QuotesIndexSettingGroup source, Base.NameResolverBase nameResolver)
        {
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (nameResolver is null)
            {
                throw new ArgumentNullException(nameof(nameResolver));
            }

            // New is called once per copy, so copying several groups asks the resolver for one
            // name each time.
            return new QuotesIndexSettingGroup(source, Guid.NewGuid(), nameResolver.New());
        }

        /// <summary>
        /// Name is not taken from the source here. Each caller decides both the id and the name.
        /// </summary>
        QuotesIndexSettingGroup(QuotesIndexSettingGroup source, Guid id, string name)
        {
            Id = id;
            Name = name;

            IndexSetting = new QuotesIndexSetting(source.IndexSetting);
            IndexCalcType = new QuoteIndexCalcType(source.IndexCalcType);
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public QuotesIndexSetting IndexSetting { get; set; }

        public QuoteIndexCalcType IndexCalcType { get; set; }
    }
}
