// Stand-in for the Windows SideShow platform with one connected device, 320 px wide. The device
// writes what the gadget sends as plain text on standard output, each thing only when it differs
// from what it already holds under that id, and reads its events from standard input, one a line:
// "navigate Right" (any DeviceButton name), "menu 3" (a context menu item id) or "removed".
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;

namespace Microsoft.SideShow
{
    public enum DeviceButton { Select, Up, Down, Left, Right }

    public enum ImageContentTransforms { StretchToFit }

    public class DeviceCapabilities
    {
        public int GetClientAreaWidth()
        {
            // A fixed width, where the platform reports each device's own client area.
            return 320;
        }
    }

    /// <summary>Content that the device asks the gadget for, with the device's capabilities.</summary>
    public abstract class Content
    {
        protected Content(int contentId, bool isDynamic)
        {
            ContentId = contentId;
        }

        internal int ContentId { get; private set; }

        protected abstract byte[] OnGetContent(DeviceCapabilities caps);

        internal byte[] GetContent(DeviceCapabilities caps)
        {
            return OnGetContent(caps);
        }
    }

    public class ContentMissingEventArgs : EventArgs { }

    public class DeviceCapabilityEventArgs : EventArgs { }

    public class MenuSelectEventArgs : EventArgs { }

    public class ContentNavigateEventArgs : EventArgs
    {
        public DeviceButton Button { get; internal set; }
    }

    public class ContextMenuSelectEventArgs : EventArgs
    {
        public int MenuItemId { get; internal set; }
    }
}

namespace Microsoft.SideShow.SimpleContentFormat
{
    public enum ScfAlign { Left, Center }

    public enum ScfImageFit { Auto }

    /// <summary>A page, menu or element, held as the text the device shows for it.</summary>
    public class ScfElement
    {
        internal ScfElement(int id, string text)
        {
            Id = id;
            Text = text;
        }

        internal int Id { get; private set; }
        internal string Text { get; private set; }
    }

    public static class Scf
    {
        public static ScfElement Img(int id, ScfAlign align, ScfImageFit fit, string alt)
        {
            return new ScfElement(id, "image " + id + " \"" + alt + "\"");
        }

        public static ScfElement Txt(ScfAlign align, bool wrap, Color color, string text)
        {
            return new ScfElement(0, "text " + color.Name + " \"" + text + "\"");
        }

        public static ScfElement Btn(DeviceButton key, string text, int target)
        {
            return new ScfElement(0, "button " + key + " -> " + target);
        }

        public static ScfElement Item(int id, string target, string image, int enabled, string text)
        {
            return new ScfElement(id, "item " + id + " \"" + text + "\"");
        }

        public static ScfElement Content(int id, string title, int menuId, params ScfElement[] elements)
        {
            return Block(id, "page " + id + " (" + title + ", menu " + menuId + "):", elements);
        }

        public static ScfElement Menu(int id, string title, int selectAction, params ScfElement[] items)
        {
            return Block(id, "menu " + id + " (" + title + "):", items);
        }

        private static ScfElement Block(int id, string heading, ScfElement[] elements)
        {
            return new ScfElement(id, heading + string.Concat(elements.Select(e => "\n  " + e.Text)));
        }
    }

    /// <summary>The gadget, registered with the platform, and the one device that shows it.</summary>
    public class ScfSideShowGadget
    {
        private readonly Dictionary<string, string> held = new Dictionary<string, string>();
        private readonly DeviceCapabilities device = new DeviceCapabilities();
        private readonly SynchronizationContext context;

        public event EventHandler AllDevicesRemoved;
        public event EventHandler<ContentNavigateEventArgs> ContentNavigate;
        public event EventHandler<ContextMenuSelectEventArgs> ContextMenuSelect;
        // The device raises none of the events below; the gadget only wires them.
#pragma warning disable 67
        public event EventHandler<ContentMissingEventArgs> ContentMissing;
        public event EventHandler<DeviceCapabilityEventArgs> DeviceAdded;
        public event EventHandler<DeviceCapabilityEventArgs> DeviceRemoved;
        public event EventHandler GadgetEnter;
        public event EventHandler GadgetExit;
        public event EventHandler<MenuSelectEventArgs> MenuSelect;
#pragma warning restore 67

        public ScfSideShowGadget(Guid gadgetId)
        {
            // Events reach the gadget on the thread that registered it, as its form's messages do.
            context = SynchronizationContext.Current ?? new SynchronizationContext();
            new Thread(ReadDeviceEvents) { IsBackground = true }.Start();
        }

        public void AddGlanceContent(string text)
        {
            Show("glance", "glance:\n  " + text.Replace("\n", "\n  "));
        }

        public void AddContent(ScfElement content)
        {
            Show("content " + content.Id, content.Text);
        }

        public void AddContent(Content content)
        {
            ShowImage(content.ContentId, content.GetContent(device));
        }

        public void AddContent(int contentId, ImageContentTransforms transforms, Image image)
        {
            // The transform is ignored here, so the size printed is the image's own, not one
            // stretched to the device.
            MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            ShowImage(contentId, stream.ToArray());
        }

        private void ShowImage(int contentId, byte[] data)
        {
            Size size;
            using (Image image = Image.FromStream(new MemoryStream(data)))
            {
                size = image.Size;
            }
            Show("content " + contentId, "content " + contentId + ": image " + size.Width + "x" + size.Height, Convert.ToBase64String(data));
        }

        private void Show(string id, string text, string data = "")
        {
            lock (held)
            {
                string old;
                if (held.TryGetValue(id, out old) && old == text + data)
                {
                    return;
                }
                held[id] = text + data;
                Console.WriteLine(text);
            }
        }

        private void ReadDeviceEvents()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                DeviceButton button;
                int itemId;
                if (words.Length == 2 && words[0] == "navigate" && Enum.TryParse(words[1], out button))
                {
                    ContentNavigateEventArgs e = new ContentNavigateEventArgs { Button = button };
                    context.Post(_ => ContentNavigate?.Invoke(this, e), null);
                }
                else if (words.Length == 2 && words[0] == "menu" && int.TryParse(words[1], out itemId))
                {
                    ContextMenuSelectEventArgs e = new ContextMenuSelectEventArgs { MenuItemId = itemId };
                    context.Post(_ => ContextMenuSelect?.Invoke(this, e), null);
                }
                else if (words.Length == 1 && words[0] == "removed")
                {
                    context.Post(_ => AllDevicesRemoved?.Invoke(this, EventArgs.Empty), null);
                }
            }
        }
    }
}
