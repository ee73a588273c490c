/*
 * Orders instrument items so that higher Times come first, ties go to the earlier Date and then to
 * the lower Seq, and null items sort after all others.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Services
{
    public class CUserInstrumentItemComparer : IComparer<CUserInstrumentItem>
    {
        public int Compare(CUserInstrumentItem x, CUserInstrumentItem y)
        {
            // A null x sorts after a non-null y; two nulls compare equal.
            if (x == null)
            {
                if (y != null)
                {
                    return 1;
                }

                return 0;
            }
            else
            {
                if (y == null)
                {
                    return -1;
                }

                // Higher Times returns -1 and puts x first: Times 5 against 3 puts x ahead, while
                // 3 against 5 falls through to the final return 1.
                if (x.Times > y.Times)
                {
                    return -1;
                }
                else if (x.Times == y.Times)
                {
                    if (x.Date < y.Date)
                    {
                        return -1;
                    }
                    else if (x.Date == y.Date)
                    {
                        if (x.Seq < y.Seq)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return 1;
                    }

                }
                return 1;
            }
        }
    }
}
