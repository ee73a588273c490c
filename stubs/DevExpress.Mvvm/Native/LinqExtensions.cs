// Stand-in for DevExpress.Mvvm.Native extensions (DevExpress MVVM library): written from the client's calls.
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm.Native
{
    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }
    }
}
