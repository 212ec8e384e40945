using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using Xunit;

namespace SideAmp.Tests
{
    public class GadgetTests
    {
        [Fact]
        public void Start_RegistersTheGlanceAndTheTimerFollowsWinamp()
        {
            using (GadgetRun run = new GadgetRun())
            {
                run.StartWinamp();
                run.Playlist(run.Track("One"));
                run.Start();
                run.WaitFor(GadgetRun.Page("White", "One"));
                // The output starts with the glance naming the program, ahead of any track.
                Assert.StartsWith("glance:\n  Winamp SideShow\n", run.Output);

                // No device event comes: only the timer's next tick can show the new track.
                run.Playlist(run.Track("Two"));
                // Nothing is sent to standard input here, so the new track can only come from the
                // timer.
                run.WaitFor(GadgetRun.Page("White", "Two"));
            }
        }

        [Fact]
        public void NowPlaying_SendsThePageTheGlanceAndTheMenu()
        {
            using (GadgetRun run = new GadgetRun())
            {
                run.StartWinamp();
                run.Playlist(run.Track("One"));
                run.Start();
                // All three buttons lead back to page 1.
                run.WaitFor(GadgetRun.Page("White", "One") + "  button Right -> 1\n  button Left -> 1\n  button Select -> 1\n");
                run.WaitFor("glance:\n  Artist One\n  Song One\n");
                run.WaitFor("menu 2 (SideAmp Menu):\n  item 3 \"Black Text?\"\n  item 4 \"Remote On?\"\n");
            }
        }

        [Fact]
        public void NowPlaying_ShowsPlaceholdersAndWritesNoSidebarFile()
        {
            using (GadgetRun run = new GadgetRun())
            {
                run.Start();
                // No winamp process is started before this point.
                run.WaitFor("text White \"Can not find Winamp\"\n  text White \"Please restart SideAmp\"\n");

                // Winamp runs, but its playlist can't be read.
                run.StartWinamp();
                run.WaitFor("text White \"Winamp Connection Problem\"\n  text White \"Please restart SideAmp\"\n");
                Assert.False(File.Exists(Path.Combine(run.Folder, GadgetRun.GadgetFolder, "sideampoutput.js")));
            }
        }

        [Fact]
        public void CoverArt_FolderJpgAtHalfTheDeviceWidthElseNocover()
        {
            using (GadgetRun run = new GadgetRun())
            {
                run.StartWinamp();
                run.Playlist(run.Track("One", new Size(400, 200)), run.Track("Two"));
                run.Start();
                // 400x200 fitted to half of the 320 px width: 160x80.
                int at = run.WaitFor("content 1000: image 160x80\n");
                run.Send("navigate Right");
                // Track Two has no Folder.jpg, so a 170x170 image is sent instead; searching from
                // at requires it after the first cover.
                run.WaitFor("content 1000: image 170x170\n", at);
            }
        }

        [Fact]
        public void CoverArt_TextOnlySendsNoImage()
        {
            using (GadgetRun run = new GadgetRun())
            {
                run.StartWinamp();
                run.Playlist(run.Track("One", new Size(400, 200)));
                run.Start(null, "/textonly");
                run.WaitFor(GadgetRun.Page("White", "One"));
                // Gives the gadget a while, so an image sent late would appear in the output.
                Thread.Sleep(1500);
                Assert.DoesNotContain("content 1000", run.Output);
            }
        }

        [Fact]
        public void SidebarOutput_WritesTheEscapedTrackAndTheFittedCover()
        {
            using (GadgetRun run = new GadgetRun())
            {
                run.StartWinamp();
                // Artist, song and album hold a backslash, angle brackets, a quote and an
                // ampersand; the path comes from a track with a 400x200 cover.
                run.Playlist("<AC\\DC>\tIt's\tA & B\t" + run.Track("One", new Size(400, 200)).Split('\t')[3]);
                run.Start();
                run.WaitFor("text White \"<AC\\DC>\"");
                string folder = Path.Combine(run.Folder, GadgetRun.GadgetFolder);
                GadgetRun.Eventually(() => Assert.Equal(new[]
                {
                    "document.write('<b>Artist:</b> &lt;AC\\\\DC&gt;<br>');",
                    "document.write('<b>Song:</b> It&#39;s<br>');",
                    "document.write('<b>Album:</b> A &amp; B');",
                }, File.ReadAllLines(Path.Combine(folder, "sideampoutput.js"))));
                GadgetRun.Eventually(() =>
                {
                    using (Image cover = Image.FromStream(new MemoryStream(File.ReadAllBytes(Path.Combine(folder, "images/background.jpg")))))
                    {
                        // 400x200 fitted to 130 px wide: 130x65.
                        Assert.Equal(new Size(130, 65), cover.Size);
                    }
                });
            }
        }

        [Fact]
        public void DeviceButtons_SkipGoBackAndPauseWinamp()
        {
            using (GadgetRun run = new GadgetRun())
            {
                run.StartWinamp();
                run.Playlist(run.Track("One"), run.Track("Two"), run.Track("Three"));
                run.Start();
                int at = run.WaitFor(GadgetRun.Page("White", "One"));
                foreach (string[] step in new[]
                {
                    new[] { "Right", "playing 2" }, new[] { "Down", "playing 3" }, new[] { "Left", "playing 2" },
                    new[] { "Up", "playing 1" }, new[] { "Select", "paused 1" },
                })
                {
                    run.Send("navigate " + step[0]);
                    // Each search starts past the previous match, so the steps must appear in this
                    // order.
                    at = run.WaitFor("winamp: " + step[1] + ":", at);
                }
            }
        }

        [Fact]
        public void ContextMenu_TogglesTheSavedColourAndTheRemote()
        {
            using (GadgetRun run = new GadgetRun())
            {
                run.StartWinamp();
                run.Playlist(run.Track("One"));
                run.Start();
                int at = run.WaitFor(GadgetRun.Page("White", "One"));
                // Item 3 switches the colour, so the page is sent again in black and the item's
                // label flips.
                run.Send("menu 3");
                at = run.WaitFor(GadgetRun.Page("Black", "One"), at);
                at = run.WaitFor("  item 3 \"White Text?\"\n", at);
                run.Send("menu 4");
                at = run.WaitFor("  item 4 \"Remote Off?\"\n", at);
                run.Send("menu 4");
                run.WaitFor("  item 4 \"Remote On?\"\n", at);

                // The colour is kept in the registry for the next start.
                run.Gadget.Kill();
                // Start clears the output, so this wait sees only the new process.
                run.Start();
                run.WaitFor(GadgetRun.Page("Black", "One"));
            }
        }

        [Fact]
        public void IrRemote_SkipsOnEachReportOfTheReceiver()
        {
            using (GadgetRun run = new GadgetRun())
            {
                string fifo = Path.Combine(run.Folder, "receiver");
                // Needs a Unix mkfifo; reads from the receiver then wait for each line written.
                Process.Start("mkfifo", "\"" + fifo + "\"").WaitForExit();
                run.StartWinamp();
                run.Playlist(run.Track("One"), run.Track("Two"));
                // The receiver is listed under the vendor and product ids the gadget enumerates.
                run.Start("04d8:c001=" + fifo);
                run.WaitFor(GadgetRun.Page("White", "One"));
                // The remote starts off; item 4 turns it on and its label becomes "Remote Off?".
                run.Send("menu 4");
                int at = run.WaitFor("  item 4 \"Remote Off?\"\n");
                // Two tracks, so the second skip wraps from 2 back to 1.
                foreach (string track in new[] { "2", "1" })
                {
                    // The writer waits for the gadget to open the receiver.
                    Thread writer = new Thread(() => File.WriteAllText(fifo, "key\n"));
                    writer.Start();
                    // Fails if the gadget hasn't opened the receiver within ten seconds.
                    Assert.True(writer.Join(10000));
                    at = run.WaitFor("winamp: playing " + track + ":", at);
                }
            }
        }

        [Fact]
        public void DeviceGone_EndsTheProgram()
        {
            using (GadgetRun run = new GadgetRun())
            {
                run.StartWinamp();
                run.Playlist(run.Track("One"));
                run.Start();
                run.WaitFor(GadgetRun.Page("White", "One"));
                run.Send("removed");
                Assert.True(run.Gadget.WaitForExit(10000));
                // Removing the device ends the program normally, with exit code 0.
                Assert.Equal(0, run.Gadget.ExitCode);
            }
        }
    }
}
