/*
 * Persists, per account, the dates known to have no data, together with a reset flag. Storage goes
 * through Read and Write extensions on a section string built from the account, for example
 * account "A1" uses section "NoDataMemory_UniqueA1", with the account as key. A NoDataMemory
 * instance loads the stored dates into a set when constructed, collects more with AddSkip, and
 * saves only when Write is called. Reset and NoResetAfterImport write records directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BriviVik.Modules.Services;

namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    public class TradeDataInfo
    {
        public string Account { get; set; }

        public bool NeedReset { get; set; }

        public IEnumerable<DateTime> SkipDates { get; set; }
    }

    public class NoDataMemory
    {
        const string SectionFormat = "NoDataMemory_Unique{0}";
        readonly string account;
        readonly string section;
        readonly HashSet<DateTime> skipDates;

        public NoDataMemory(string account)
        {
            this.account = account;
            this.section = GetSection(account);
            var info = GetInfo(section, account);
            // The set removes duplicate dates; later writes save this set.
            this.skipDates = new HashSet<DateTime>(info.SkipDates);
        }

        static string GetSection(string account)
        {
            return string.Format(SectionFormat, account);
        }

        static TradeDataInfo GetInfo(string section, string account)
        {
            // When nothing is stored, the default record has no skip dates and NeedReset false.
            return section.Read(account, () => new TradeDataInfo
            {
                Account = account,
                NeedReset = false,
                SkipDates = Enumerable.Empty<DateTime>()
            });
        }

        public static TradeDataInfo GetInfo(string account)
        {
            return GetInfo(GetSection(account), account);
        }

        public void AddSkip(DateTime date)
        {
            // Only the calendar day is kept, so 10:30 and 15:00 on the same day become one entry.
            this.skipDates.Add(date.Date);
        }

        public void Write()
        {
            // Saving always stores NeedReset as false, which overwrites a pending reset flag.
            this.section.Write(account, new TradeDataInfo
            {
                NeedReset = false,
                Account = account,
                SkipDates = this.skipDates
            });
        }

        public static void Reset(string account)
        {
            var section = GetSection(account);
            // Clears every stored skip date and raises NeedReset.
            section.Write(account, new TradeDataInfo
            {
                NeedReset = true,
                Account = account,
                SkipDates = Enumerable.Empty<DateTime>()
            });
        }

        public static void NoResetAfterImport(string account)
        {
            var section = GetSection(account);
            // Writes only when a reset is pending; it clears the flag and leaves the skip dates
            // empty.
            if (GetInfo(section, account).NeedReset)
                section.Write(account, new TradeDataInfo
                {
                    NeedReset = false,
                    Account = account,
                    SkipDates = Enumerable.Empty<DateTime>()
                });
        }
    }

    static class NoDataMemoryExtensions
    {
        /// <summary>
        /// Each date goes through AddSkip, so the time of day is dropped; nothing is saved until
        /// Write.
        /// </summary>
        public static void AddRangeSkip(this NoDataMemory memory, IEnumerable<DateTime> dates)
        {
            foreach (var item in dates)
            {
                memory.AddSkip(item);
            }
        }
    }
}
