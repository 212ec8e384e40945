using System;
using System.Windows.Forms;

namespace SideAmp
{
    static class Program
    {
        /// <summary>
        /// Runs the hidden gadget form; with /textonly no cover art is sent to the device.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new GadgetForm(Array.IndexOf(args, "/textonly") >= 0));
        }
    }
}
