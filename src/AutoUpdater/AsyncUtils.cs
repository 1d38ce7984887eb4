/*
 * Polls a condition about every millisecond until it holds or the timeout elapses, then returns
 * true or false to say which happened.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace AutoUpdater
{
    public class AsyncUtils
    {
        public static async Task<bool> WaitUntilTrue(Func<bool> action, TimeSpan timeout = default)
        {
            // A default timeout is TimeSpan.Zero, so zero cannot be requested; it becomes five
            // seconds.
            if (timeout == default)
            {
                timeout = TimeSpan.FromSeconds(5);
            }

            DateTime startTime = DateTime.Now;

            while (!action.Invoke())
            {
                if (DateTime.Now - startTime > timeout)
                {
                    return false;
                }

                await Task.Delay(1);
            }

            return true;
        }
    }
}
