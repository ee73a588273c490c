/*
 * Control showing a double progress value with text, raising ProgressChanged on changes.
 */
using System;

namespace System.Windows.Forms.Controls
{
    public interface IProgressControl
    {
        double Value { get; }
        void Clear();
        void Apply(double value, string text);
        void Complete(string text);

        event EventHandler<double> ProgressChanged;
    }
}
