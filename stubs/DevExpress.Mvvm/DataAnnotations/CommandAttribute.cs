// Stand-in for DevExpress.Mvvm.DataAnnotations.CommandAttribute (DevExpress MVVM library): written from the client's calls.
using System;

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>[Command(false)] marks a public method that is not to be exposed as a command.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public CommandAttribute(bool isCommand)
        {
            IsCommand = isCommand;
        }

        public bool IsCommand { get; }
    }
}
