/*
 * Finds a serial port that answers a probe. Each port name is tried in turn: it is opened with
 * default settings, sent the command, and read after 100 ms. The first port whose reply satisfies
 * the predicate is returned open; otherwise the result is null.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace ALMETO.Core
{
    public static class SerialPortHelper
    {
        /// <summary>
        /// Matches only when the whole reply equals the response, compared ordinally, so a trailing
        /// newline makes it fail.
        /// </summary>
        public static SerialPort DiscoverPort(string command, string response) => DiscoverPort(command, n => n == response);

        public static SerialPort DiscoverPort(string command, Func<string, bool> predicate)
        {
            string[] ports = SerialPort.GetPortNames();

            SerialPort port = null;

            string answer = string.Empty;

            foreach (var portName in ports)
            {
                try
                {
                    port = new SerialPort(portName);
                    port.Open();
                    port.Write(command);
                    // Only data that has arrived within this fixed wait is read; a slower reply is
                    // not seen.
                    Thread.Sleep(100);

                    answer = port.ReadExisting();

                    if (predicate(answer))
                    {
                        // The port is returned still open, and the caller takes it over and must
                        // close it.
                        return port;
                    }
                    else
                    {
                        port.Close();
                    }
                }
                catch (Exception e)
                {
                    // A port that cannot be opened or written is skipped and the search goes on; a
                    // port that failed after opening is closed here.
                    Console.WriteLine(e.ToString());
                    port?.Close();
                }
            }

            return null;
        }
    }
}
