/*
 * Tracks the process working set in megabytes. The constructor takes a baseline reading, and each
 * Calculate call moves the last reading to PreTotalUsed, takes a new one and logs the difference.
 */
using System.Diagnostics;
using CyvaNix.Log;

namespace CyvaNix.Common
{
    public class ProcessUsedMemory
    {
        public ProcessUsedMemory()
        {
            PreTotalUsed = 0;
            CurrentTotalUsed = GetProcessUsedMemory();
            CurrentUsed = 0;
        }
        public double CurrentUsed { get; private set; }
        public double PreTotalUsed { get; private set; }

        public double CurrentTotalUsed { get; private set; }
        
        public void Calculate(string action)
        {
            PreTotalUsed = CurrentTotalUsed;
            CurrentTotalUsed = GetProcessUsedMemory();
            // For example, a previous reading of 120.5 and a current one of 130.0 give 9.5. The
            // value is negative when memory was released.
            CurrentUsed = CurrentTotalUsed - PreTotalUsed;
            Logger.Info(string.Format("After {0}, UsedMemory:{1}, Current Total:{2}, Pre Total:{3}", action, CurrentUsed, CurrentTotalUsed, PreTotalUsed));
        }

        private double GetProcessUsedMemory()
        {
            // Converts bytes to megabytes; for example, 104857600 bytes gives 100.
            return Process.GetCurrentProcess().WorkingSet64 / 1024.0 / 1024;
        }

    }
}
