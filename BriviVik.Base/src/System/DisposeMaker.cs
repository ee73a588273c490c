/*
 * Wraps a pair of actions as an IDisposable: Make runs begin at once, and Dispose runs end, so a
 * using block brackets a scope with both.
 */
using System;

namespace System
{
    public class DisposeMaker : IDisposable
    {
        private readonly Action end;
        private readonly Action begin;

        public static IDisposable Make(Action begin, Action end)
        {
            return new DisposeMaker(begin, end);
        }

        private DisposeMaker(Action begin, Action end)
        {
            this.begin = begin;
            this.end = end;
            begin();
        }

        public void Dispose()
        {
            end();
        }
    }
}
