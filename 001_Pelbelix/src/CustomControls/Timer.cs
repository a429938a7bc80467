/*
 * Raises Elapsed every WaitTime seconds from an async loop that waits one second per pass; Stop
 * and Dispose clear IsRunning, which ends the loop after its current delay.
 */
using System;
using System.Threading.Tasks;

namespace Pelbelix.CustomControls
{
    public class Timer : IDisposable
    {
        public Timer() { }

        public Timer(int waitTime)
        {
            WaitTime = waitTime;
        }

        public int WaitTime { get; set; }

        public bool IsRunning { get; set; }

        public event EventHandler Elapsed;

        // Counts the starts, so a loop left from an earlier start ends instead of running beside the new one.
        private int starts;

        protected virtual void OnTimerElapsed()
        {
            if (Elapsed != null)
            {
                Elapsed(this, new EventArgs());
            }
        }

        public async void Start()
        {
            int sec = 0;
            int start = ++starts;
            IsRunning = true;

            while (IsRunning && start == starts)
            {
                // WaitTime is a divisor and must be nonzero; the sec != 0 test skips the first
                // pass, so with WaitTime 3 Elapsed fires near 3, 6 and 9 seconds after Start.
                if (sec != 0 && sec % WaitTime == 0)
                    OnTimerElapsed();

                await Task.Delay(1000);
                sec += 1;
            }
        }

        public void Stop()
        {
            IsRunning = false;
        }

        public void Dispose()
        {
            IsRunning = false;
        }
    }
}
