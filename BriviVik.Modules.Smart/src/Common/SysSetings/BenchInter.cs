/*
 * Pairs the benchmark-interest enable flag with the account interest rows that go with it.
 */
using System.Collections.Generic;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.Common.SysSetings
{
    public sealed class BenchInter
    {
        public bool Enabled { set; get; }

        public IEnumerable<AccBenchmarkInterest> Datas { set; get; }
    }
}
