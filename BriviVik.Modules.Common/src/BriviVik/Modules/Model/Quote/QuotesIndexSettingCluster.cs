/*
 * Holds the quote type, a file name, a list of indicator setting groups and a version tag. The
 * cluster can be copied in two ways that share one private constructor and differ only in how each
 * group is copied. A full copy keeps each group's id and name. A copy based on the source gives
 * each group a new id and a name from a resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Base;

namespace BriviVik.Modules.Model.Quote
{
    public class QuotesIndexSettingCluster
    {
        public QuotesIndexSettingCluster()
        {
            Groups = new List<QuotesIndexSettingGroup>();
        }

        public static QuotesIndexSettingCluster CreateFullCopy(QuotesIndexSettingCluster source)
        {
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The full copy keeps group ids and names, so the copy's groups still match the
            // source's groups by Id.
            return new QuotesIndexSettingCluster(source,
                x => QuotesIndexSettingGroup.CreateFullCopy(x));
        }

        internal static QuotesIndexSettingCluster CreateCopyBaseOn(QuotesIndexSettingCluster source, NameResolverBase groupNameResolver)
        {
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (groupNameResolver is null)
            {
                throw new ArgumentNullException(nameof(groupNameResolver));
            }

            // The groupNameResolver supplies a new name for each group, in the order of the
            // source's Groups list.
            return new QuotesIndexSettingCluster(source,
                x => QuotesIndexSettingGroup.CreateCopyBaseOn(x, groupNameResolver));
        }

        /// <summary>
        /// Scalar fields are copied directly, and each group is built by the factory passed in. A
        /// null Groups list becomes an empty list, so Groups is never null after copying. Only
        /// Version is carried into a new Metadata object, so source.Metadata must not be null.
        /// </summary>
        QuotesIndexSettingCluster(QuotesIndexSettingCluster source, Func<QuotesIndexSettingGroup, QuotesIndexSettingGroup> groupFactory)
        {
            QuotesType = source.QuotesType;
            AfterFileName = source.AfterFileName;
            Groups = source.Groups?.Select(x => groupFactory.Invoke(x)).ToList() ?? Enumerable.Empty<QuotesIndexSettingGroup>().ToList();
            Metadata = new Metadata_
            {
                Version = source.Metadata.Version
            };
        }

        public QuotesType QuotesType { get; set; }

        public string AfterFileName { get; set; }

        public List<QuotesIndexSettingGroup> Groups { get; set; }

        /// <summary>
        /// A new cluster starts at version V1 unless the version is set or copied from another
        /// cluster.
        /// </summary>
        public Metadata_ Metadata { get; set; } = new Metadata_();

        public class Metadata_
        {
            public const string V1 = "v1.0";

            public string Version { get; set; } = V1;
        }
    }
}
