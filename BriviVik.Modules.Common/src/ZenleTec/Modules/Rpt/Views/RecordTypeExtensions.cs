/*
 * Maps each source mode to the record kinds it offers, as a read-only lookup built once from the
 * subsets on RecordType.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
// ReSharper disable InconsistentNaming

namespace ZenleTec.Modules.Rpt.Views {
    public sealed class RecordTypeExtensions {
        public RecordTypeExtensions() {}

        /// <summary>
        /// Keys compare by reference, which works because SourceMode instances are only its fixed
        /// static fields. Every mode in SourceMode.All has an entry, so indexing with any of them
        /// succeeds, and only Local yields Order records.
        /// </summary>
        public static readonly ReadOnlyDictionary< SourceMode, IEnumerable< RecordType > > Caches
            = new ReadOnlyDictionary< SourceMode, IEnumerable< RecordType > >(new Dictionary< SourceMode, IEnumerable< RecordType > > {
                                                                                 {SourceMode.Import, RecordType.AllOfImport},
                                                                                 {SourceMode.Local, RecordType.AllOfLocal},
                                                                                 {SourceMode.Stock, RecordType.AllOfStock},
                                                                                 {SourceMode.Simulator, RecordType.AllOfSimulator},
                                                                                 {SourceMode.Cloud, RecordType.AllOfCloud},
                                                                             });
    }
}
