using System;
using System.Drawing;
using Microsoft.Win32;
using Xunit;

namespace SideAmp.Tests
{
    /// <summary>
    /// The public colour helpers, called in this process: Mono keeps its registry under the HOME this
    /// test runs with, so the gadget's own key there is put back as it was.
    /// </summary>
    public class ColourHelperTests
    {
        private const string Key = "Software\\Microsoft\\SideShow\\Gadgets\\{46dbaf0b-a6a9-46b1-86af-1fb7be547400}";

        [Fact]
        public void FirstRunWritesWhiteOnlyBlackIsBlackAndOtherColoursAreRefused()
        {
            object saved = Registry.CurrentUser.OpenSubKey(Key)?.GetValue("Color");
            try
            {
                Registry.CurrentUser.DeleteSubKeyTree(Key, false);
                Assert.Throws<NullReferenceException>(() => GadgetForm.GetTextColorFromRegistry());
                Assert.True(GadgetForm.CheckForRegVal());
                Assert.Equal("White", Registry.GetValue("HKEY_CURRENT_USER\\" + Key, "Color", null));

                GadgetForm.SaveTextColorToRegistry("Black");
                Assert.Equal(Color.Black, GadgetForm.GetTextColorFromRegistry());
                Registry.SetValue("HKEY_CURRENT_USER\\" + Key, "Color", "black");
                Assert.Equal(Color.White, GadgetForm.GetTextColorFromRegistry());

                Assert.Throws<ArgumentOutOfRangeException>(() => GadgetForm.SaveTextColorToRegistry("Red"));
                Assert.Equal("black", Registry.GetValue("HKEY_CURRENT_USER\\" + Key, "Color", null));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(Key, false);
                if (saved != null)
                {
                    Registry.SetValue("HKEY_CURRENT_USER\\" + Key, "Color", saved);
                }
            }
        }
    }
}
