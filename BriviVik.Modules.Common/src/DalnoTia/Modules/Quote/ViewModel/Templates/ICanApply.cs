/*
 * Adds to IHasColumn an Applied flag and an event whose bool argument carries the change.
 */
using System;

namespace DalnoTia.Modules.Quote.ViewModel.Templates
{
    public interface ICanApply : IHasColumn
    {
        bool Applied { get; set; }

        event EventHandler<bool> AppliedChanged;
    }
}
