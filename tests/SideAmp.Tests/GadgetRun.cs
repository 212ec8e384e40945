using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SideAmp.Tests
{
    /// <summary>
    /// One run of the built SideAmp.exe under Mono, as a user starts it: in a working folder of its
    /// own that holds the sidebar gadget's folder, with its own HOME (Mono's registry), a playlist for
    /// the Winamp stand-in, and the stand-in device on its standard input and output.
    /// </summary>
    sealed class GadgetRun : IDisposable
    {
        public static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SideAmp.exe");
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
        public const string GadgetFolder = "C:/Program Files/Windows Sidebar/Gadgets/SideAmp.gadget/";

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "sideamp-" + Guid.NewGuid().ToString("N"));
        private readonly string playlistFile;
        private readonly StringBuilder output = new StringBuilder();
        private Process winamp;

        public GadgetRun()
        {
            Directory.CreateDirectory(Path.Combine(Folder, GadgetFolder, "images"));
            playlistFile = Path.Combine(Folder, "playlist.txt");
        }

        public Process Gadget { get; private set; }

        /// <summary>Writes the playlist, one "artist\ttitle\talbum\tpath" a track.</summary>
        public void Playlist(params string[] tracks)
        {
            File.WriteAllLines(playlistFile, tracks);
        }

        /// <summary>A track whose file lies in a folder of its own, with a Folder.jpg of the given size when it has one.</summary>
        public string Track(string name, Size? cover = null)
        {
            string dir = Directory.CreateDirectory(Path.Combine(Folder, name)).FullName;
            if (cover.HasValue)
            {
                using (Bitmap image = new Bitmap(cover.Value.Width, cover.Value.Height))
                {
                    image.Save(Path.Combine(dir, "Folder.jpg"), ImageFormat.Jpeg);
                }
            }
            return "Artist " + name + "\tSong " + name + "\tAlbum " + name + "\t" + Path.Combine(dir, name + ".mp3");
        }

        public void StartWinamp()
        {
            winamp = Process.Start(new ProcessStartInfo(Path.Combine(Stubs, "winamp")) { UseShellExecute = false });
            for (int i = 0; i < 50 && Process.GetProcessesByName("winamp").Length == 0; i++)
            {
                Thread.Sleep(100);
            }
        }

        public void Start(string hidDevices = null, params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Exe + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                WorkingDirectory = Folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            info.EnvironmentVariables["HOME"] = Path.Combine(Folder, "home");
            info.EnvironmentVariables["WINAMP_PLAYLIST"] = playlistFile;
            info.EnvironmentVariables.Remove("HID_DEVICES");
            if (hidDevices != null)
            {
                info.EnvironmentVariables["HID_DEVICES"] = hidDevices;
            }
            output.Clear();
            Gadget = Process.Start(info);
            Gadget.OutputDataReceived += (sender, e) =>
            {
                lock (output)
                {
                    output.Append(e.Data).Append('\n');
                }
            };
            Gadget.BeginOutputReadLine();
        }

        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        /// <summary>Waits for the device or Winamp to show the text after position from; gives the position past it.</summary>
        public int WaitFor(string text, int from = 0)
        {
            for (int i = 0; i < 200; i++)
            {
                int at = Output.IndexOf(text, from, StringComparison.Ordinal);
                if (at >= 0)
                {
                    return at + text.Length;
                }
                Thread.Sleep(100);
            }
            throw new Xunit.Sdk.XunitException("not shown: " + text + "\nshown:\n" + Output.Substring(from));
        }

        /// <summary>Checks again while the gadget may be rewriting what is checked, every tick.</summary>
        public static void Eventually(Action check)
        {
            for (int i = 1; ; i++)
            {
                try
                {
                    check();
                    return;
                }
                catch (Exception) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Send(string line)
        {
            Gadget.StandardInput.WriteLine(line);
            Gadget.StandardInput.Flush();
        }

        public static string Page(string color, string name)
        {
            return "page 1 (SideAmp Gadget, menu 2):\n  image 1000 \"Album " + name + "\"\n  text " + color + " \"Artist " + name + "\"\n  text " + color + " \"Song " + name + "\"\n";
        }

        public void Dispose()
        {
            foreach (Process process in new[] { Gadget, winamp })
            {
                if (process != null && !process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
            Directory.Delete(Folder, true);
        }
    }
}
