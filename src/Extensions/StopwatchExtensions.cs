/*
 * Times an action; because Start resumes rather than resets, Elapsed includes time already on the
 * watch.
 */
using System;
using System.Diagnostics;

namespace Common.Licensing.Extensions
{
    public static class StopwatchExtensions
    {
        public static TimeSpan Measure(this Stopwatch watch, Action action)
        {
            watch.Start();
            action.Invoke();
            watch.Stop();
            return watch.Elapsed;
        }
    }
}
