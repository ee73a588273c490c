/*
 * A view exposing its WorkStatus and a WorkStatusChanging event with CancelStatusEventArgs.
 */
using System;

namespace DumpSender.Views
{
    internal interface IHasStatus
    {
        WorkStatus WorkStatus { get; }

        event EventHandler<CancelStatusEventArgs> WorkStatusChanging;
    }
}
