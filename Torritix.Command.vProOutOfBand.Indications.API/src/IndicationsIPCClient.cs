/*
 * Sends one IPC message code as a text line to a named-pipe server, retrying a fresh
 * connect-and-write a fixed number of times. Each attempt waits briefly to connect, writes the
 * enum's integer value and pauses before the stream is closed. Errors are logged, never thrown to
 * the caller.
 */
using Torritix.CommonFramework.Logging;
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Torritix.Command.vProOutOfBand.Indications.API
{
    public static class IndicationsIPCClient
    {
        private const string NAMED_PIPE_NAME = @"\\.\pipe\OOBIndicationsIPC";
        /// <summary>
        /// With three attempts, a caller blocks for at most about 300 ms of connect waits before
        /// giving up.
        /// </summary>
        private const int NAMED_PIPE_CONNECTION_TIMEOUT_IN_MILLISECONDS = 100;
        private const int NAMED_PIPE_MAXIMUM_CONNECTION_ATTEMPTS = 3;
        private const int NAMED_PIPE_SERVER_DELAY_IN_MILLISECONDS = 10;

        public static string PipeName { get { return NAMED_PIPE_NAME; } }

        public static void SendMessage(IPCMessages message, string pipeName = null)
        {
            NamedPipeClientStream pipe = null;
            bool wrote = false;
            int attempt = 0;

            if (string.IsNullOrWhiteSpace(pipeName))
            {
                pipeName = PipeName;
            }

            while (!wrote && (attempt < NAMED_PIPE_MAXIMUM_CONNECTION_ATTEMPTS))
            {
                try
                {
                    pipe = new NamedPipeClientStream(pipeName);
                    if (pipe.IsConnected == false)
                    {
                        pipe.Connect(NAMED_PIPE_CONNECTION_TIMEOUT_IN_MILLISECONDS);
                        using (var writter = new StreamWriter(pipe))
                        {
                            // Writes the numeric value, e.g. SettingsChanged as "1";
                            // BlocklistChanged shares BlockListChanged's value 2, so the server
                            // cannot tell them apart.
                            writter.WriteLine((int)message);
                            writter.Flush();
                            wrote = true;
                            Log.Write(LogLevelEnum.Verbose, "OOBI-IIC-SM01", "Wrote message ({0}) to named pipe ({1})", message, pipeName);
                            Thread.Sleep(NAMED_PIPE_SERVER_DELAY_IN_MILLISECONDS);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Log.Write(LogLevelEnum.Error, exception, "OOBI-IIC-SM02");
                }
                finally
                {
                    if (pipe != null)
                    {
                        pipe.Dispose();
                    }
                }

                // Only a failed attempt advances the counter, so the loop ends on the first
                // successful write or after three failures. The logged attempt number starts at 0.
                if (wrote == false)
                {
                    Log.Write(LogLevelEnum.Verbose, "OOBI-IIC-SM03", "Failed to write message ({0}) to named pipe ({1}) (attempts: {2} of {3})", message, pipeName,
                                attempt, NAMED_PIPE_MAXIMUM_CONNECTION_ATTEMPTS);
                    attempt++;
                }
            }
        }
    }
}
