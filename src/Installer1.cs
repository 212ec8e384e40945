/*
 * Hooks custom steps into the .NET installer pipeline: after the base commit and after the base
 * uninstall, it launches schtasks.exe with a hidden window to run the named scheduled task under
 * Microsoft\Windows\SideShow, while install only defers to the base class.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Security.Permissions;

namespace SideAmp
{
    /// <summary>
    /// RunInstaller(true) lets installer tools such as InstallUtil find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public Installer1()
        {
            InitializeComponent();
        }

        [SecurityPermissionAttribute(SecurityAction.Demand)]
        public override void Commit(IDictionary savedState)
        {
            // The base step runs first, so if it throws, the task is never started.
            base.Commit(savedState);
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = "schtasks.exe";
            p.StartInfo.Arguments = "/run /tn Microsoft\\Windows\\SideShow\\GadgetManager";
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            // Start does not wait for schtasks to finish; Dispose frees only this Process object,
            // not the started process.
            p.Start();
            p.Dispose();
        }

        [SecurityPermissionAttribute(SecurityAction.Demand)]
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
        }

        [SecurityPermissionAttribute(SecurityAction.Demand)]
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = "schtasks.exe";
            p.StartInfo.Arguments = "/run /tn Microsoft\\Windows\\SideShow\\GadgetManager";
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            p.Start();
            p.Dispose();
        }
    }
}
