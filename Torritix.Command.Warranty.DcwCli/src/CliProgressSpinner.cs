using System;
using System.Threading;

namespace Torritix.Command.Warranty.DcwCli
{
    /// <summary>
    /// Turns a character at the cursor every interval while a long job runs, so the user sees the
    /// tool is busy. Dispose stops it and wipes the character. Nothing is drawn when the output is
    /// redirected to a file or a pipe.
    /// </summary>
    class CliProgressSpinner : IDisposable
    {
        private static readonly char[] Frames = { '|', '/', '-', '\\' };
        private readonly int _interval;
        private readonly object _consoleLock = new object();
        private Timer _timer;
        private int _frame;
        private bool _drawn;

        public CliProgressSpinner(int interval)
        {
            _interval = interval;
        }

        public void Start()
        {
            if (Console.IsOutputRedirected || _timer != null)
            {
                return;
            }

            _timer = new Timer(Turn, null, 0, _interval);
        }

        private void Turn(object state)
        {
            lock (_consoleLock)
            {
                if (_timer == null)
                {
                    return;
                }

                Console.Write((_drawn ? "\b" : string.Empty) + Frames[_frame++ % Frames.Length]);
                _drawn = true;
            }
        }

        public void Dispose()
        {
            lock (_consoleLock)
            {
                _timer?.Dispose();
                _timer = null;
                if (_drawn)
                {
                    Console.Write("\b \b");
                    _drawn = false;
                }
            }
        }
    }
}
