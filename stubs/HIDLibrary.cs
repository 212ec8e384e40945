// Stand-in for HIDLibrary; the IR receiver is a device these machines lack. The devices are the
// entries of the environment variable HID_DEVICES, "vvvv:pppp=path" with hex ids and ";" between
// entries; a device's reports are the lines of its path, a FIFO or a file.
using System;
using System.IO;
using System.Linq;

namespace HIDLibrary
{
    public static class HidDevices
    {
        public static HidDevice[] Enumerate(int vendorId, int productId)
        {
            string ids = vendorId.ToString("x4") + ":" + productId.ToString("x4") + "=";
            return (Environment.GetEnvironmentVariable("HID_DEVICES") ?? "").Split(';')
                .Where(entry => entry.StartsWith(ids, StringComparison.OrdinalIgnoreCase))
                .Select(entry => new HidDevice(entry.Substring(ids.Length)))
                .ToArray();
        }
    }

    public class HidDevice : IDisposable
    {
        private readonly string path;
        private StreamReader reader;

        internal HidDevice(string path)
        {
            this.path = path;
        }

        /// <summary>Opens the path for reading; a FIFO waits here for its writer.</summary>
        public void OpenDevice()
        {
            reader = new StreamReader(path);
        }

        /// <summary>Takes one report, one line, waiting for it on a FIFO.</summary>
        public string Read(int timeout)
        {
            return reader.ReadLine();
        }

        public void CloseDevice()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }
        }
    }
}
