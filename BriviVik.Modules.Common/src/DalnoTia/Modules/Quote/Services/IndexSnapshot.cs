/*
 * Describes one index variable column, identified by group, tactic code, author and variable name,
 * and builds these snapshots from setting groups, one per variable of each tactic index. Each
 * snapshot lazily builds a caption, a '##'-joined field name and a comparison key. Deconstruct
 * reads the group id, author, code and variable back from a field name, and Compare tests whether
 * two snapshot collections hold the same columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Model.Quote;
using DalnoTia.Modules.Quote.Model;

namespace DalnoTia.Modules.Quote.Services
{
    public class IndexSnapshot
    {
        private readonly Lazy<string> toCompare;
        public const string Sep = "##";
        public static readonly string[] Seps = new string[] { Sep };

        private const bool GroupNameWhenSingleGroup = false;

        public IndexSnapshot(Guid groupId, string groupName, string formulaCode, string formulaAuth, string formulaVarName, bool captionWithGroupName)
        {
            this.GroupId = groupId;
            this.GroupName = groupName;
            this.FormulaCode = formulaCode;
            this.FormulaAuth = formulaAuth;
            this.FormulaVarName = formulaVarName;

            // The key leaves out the author, so two snapshots that differ only in author compare
            // equal. The key and the caption capture the constructor's groupName, so later
            // assignments to GroupName don't change them.
            this.toCompare = new Lazy<string>(() => groupId.ToString("D") + "." + groupName + "." + formulaCode + "." + formulaVarName);

            if (captionWithGroupName)
            {
                this.ColumnCaption = new Lazy<string>(() => formulaVarName + "_" + groupName);
            }
            else
            {
                this.ColumnCaption = new Lazy<string>(() => formulaVarName);
            }

            // Before the attach call the value reads ##groupId##author##code##var, with the Guid
            // in hyphenated D form; this is the layout Deconstruct splits.
            this.FieldName = new Lazy<string>(() => (Sep + groupId.ToString("D") + Sep + formulaAuth + Sep + formulaCode + Sep + formulaVarName).AttachToIndexFieldName());
        }

        public Guid GroupId { get; }
        public string GroupName { get; set; }
        public string FormulaCode { get; }
        public string FormulaAuth { get; }
        public string FormulaVarName { get; }

        public Lazy<string> ColumnCaption { get; }

        public Lazy<string> FieldName { get; }

        public static IEnumerable<IndexSnapshot> Create(IEnumerable<QuotesIndexSettingGroup> groups, bool isSingleGroup)
        {
            if (groups == null)
            {
                throw new ArgumentNullException(nameof(groups));
            }

            return groups.SelectMany(x => Create(x, isSingleGroup)).ToArray();
        }

        public static bool Deconstruct(string fieldName, out Guid groupId, out string formularAuthor, out string formulaCode, out string formulaVarName)
        {
            var seps = fieldName.Split(Seps, StringSplitOptions.None);
            // A string like ##a##b##c##d splits into five parts, with an empty first part. A
            // segment that itself contains ## changes the count, so the string is rejected.
            if (seps.Length != 5)
            {
                groupId = Guid.Empty;
                formularAuthor = string.Empty;
                formulaCode = string.Empty;
                formulaVarName = string.Empty;
                return false;
            }

            // When the parse fails, TryParse has already set groupId to Guid.Empty, so only the
            // strings need defaults here.
            if (!Guid.TryParse(seps[1], out groupId))
            {
                formularAuthor = string.Empty;
                formulaCode = string.Empty;
                formulaVarName = string.Empty;
                return false;
            }

            formularAuthor = seps[2];
            formulaCode = seps[3];
            formulaVarName = seps[4];
            return true;
        }

        private static IEnumerable<IndexSnapshot> Create(QuotesIndexSettingGroup group, bool isSingleGroup)
        {
            bool captionWithGroupName = !isSingleGroup;

            // A group without an index setting or a tactic list contributes no snapshots instead
            // of throwing.
            return (group.IndexSetting?.TacticIndexs ?? Enumerable.Empty<TacticIndex>())
                     .SelectMany(x => x.Vars.Select(y => new IndexSnapshot(group.Id, group.Name, x.TacticCode, x.TacticAuth, y.Name, captionWithGroupName)))
                     .ToArray();
        }

        public static bool Compare(IEnumerable<IndexSnapshot> snapshots1, IEnumerable<IndexSnapshot> snapshots2)
        {
            // Order and duplicates are ignored: each side is treated as a set under the key
            // comparer, so a collection holding A twice equals one holding A once.
            var set1 = new HashSet<IndexSnapshot>(snapshots1, IndexColumnSnapshotEquanlityComparer.Default);
            return set1.SetEquals(snapshots2);
        }

        private class IndexColumnSnapshotEquanlityComparer : IEqualityComparer<IndexSnapshot>
        {
            public static readonly IEqualityComparer<IndexSnapshot> Default = new IndexColumnSnapshotEquanlityComparer();

            public bool Equals(IndexSnapshot x, IndexSnapshot y)
            {
                return x.toCompare.Value == y.toCompare.Value;
            }

            public int GetHashCode(IndexSnapshot obj)
            {
                return obj.toCompare.Value.GetHashCode();
            }
        }

    }
}
