using System.Diagnostics;
using System.IO;
using Xunit;

namespace SideAmp.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void InstallUtilCommitRunsTheGadgetManagerTask()
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe SideAmp.exe")
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(GadgetRun.Exe),
                RedirectStandardOutput = true,
            };
            info.EnvironmentVariables["PATH"] = GadgetRun.Stubs + ":" + info.EnvironmentVariables["PATH"];
            using (Process installUtil = Process.Start(info))
            {
                // Mono's argument split takes the backslashes out of the task's name.
                Assert.Contains("schtasks.exe /run /tn MicrosoftWindowsSideShowGadgetManager\n", installUtil.StandardOutput.ReadToEnd());
                installUtil.WaitForExit();
                Assert.Equal(0, installUtil.ExitCode);
            }
        }
    }
}
