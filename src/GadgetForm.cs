using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security;

using System.Windows.Forms;
using System.Diagnostics;

using Microsoft.Win32;

using Microsoft.SideShow;
using Microsoft.SideShow.SimpleContentFormat;

using ActiveWinamp;

using HIDLibrary;

namespace SideAmp
{
    public partial class GadgetForm : Form
    {
        #region Member Variables
        // The GUID for the gadget - in it's current format,
        // installing this gadget will update any older
        // SideAmp installations.
        private const string gadgetId = "{46dbaf0b-a6a9-46b1-86af-1fb7be547400}";
        // Registry value holding the text color
        private const string txtColor = "Color";
        // Output files read by the sidebar gadget
        private const string IMAGEFILE = "C:/Program Files/Windows Sidebar/Gadgets/SideAmp.gadget/images/background.jpg";
        private const string DATAFILE = "C:/Program Files/Windows Sidebar/Gadgets/SideAmp.gadget/sideampoutput.js";
        readonly string gadgetInfo = "Winamp SideShow";
        private readonly string pageTitle = "SideAmp Gadget";
        /// <summary>
        /// Holds six slots indexed only by the songTitleIDs constants: artist, song, album,
        /// combined, image and file path.
        /// </summary>
        private String[] songTitleArray = new String[songTitleIDs.titleTotal];
        //WinAmp Object to pull information from
        ActiveWinamp.Application winamp = new ActiveWinamp.Application();
        /// <summary>
        /// Recomputed on every getWinampData call. It gates writeFile and saveImage.
        /// </summary>
        private Boolean winampON = true;
        //gadget color
        private Color m_textColor = Color.White;
        /// <summary>
        /// Set to false when reading or writing the registry is refused with a SecurityException.
        /// </summary>
        private Boolean m_bRegAccess = true;
        //Remote String
        private String irRemoteString = "Remote On?";
        private String textColorString = "Black Text?";
        //Gadget Info
        private Microsoft.SideShow.SimpleContentFormat.ScfSideShowGadget oScfGadget;


        //HID Variables
        private HidDevice[] HidDeviceList;
        private HidDevice HidDevice;
        #endregion

        public GadgetForm(Boolean textOnly)
        {
            // Minimized, borderless and off the taskbar so the host form never shows. Load also
            // hides it.
            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.None;
            InitializeComponent();
            textOnlyDisplay = textOnly;
            // Creates oScfGadget before the message loop starts, so no timer tick can reach
            // UpdateContent without a gadget.
            InitializeSideShowPlatform();
        }

        #region SideShow Initizialition & Shutdown
        /// <summary>
        /// Sets up the gadget with the SideShow platform - need to
        /// do this prior to anything else.
        /// </summary>
        void InitializeSideShowPlatform()
        {
            // Note that we're using the "Scf" classes that have
            // been streamlined to reduce code overhead...they're
            // a little easier to use too.

            // Create the gadget and setup standard events
            this.oScfGadget = new ScfSideShowGadget(new Guid(gadgetId));

            // Handlers are attached before any content is added.
            this.oScfGadget.AllDevicesRemoved += new EventHandler(this.OnAllDevicesRemoved);
            this.oScfGadget.ContentMissing += new EventHandler<ContentMissingEventArgs>(this.OnContentMissing);
            this.oScfGadget.ContentNavigate += new EventHandler<ContentNavigateEventArgs>(this.OnContentNavigate);
            this.oScfGadget.ContextMenuSelect += new EventHandler<ContextMenuSelectEventArgs>(this.OnContextMenuSelect);
            this.oScfGadget.DeviceAdded += new EventHandler<DeviceCapabilityEventArgs>(this.OnDeviceAdded);
            this.oScfGadget.DeviceRemoved += new EventHandler<DeviceCapabilityEventArgs>(this.OnDeviceRemoved);
            this.oScfGadget.GadgetEnter += new EventHandler(this.OnGadgetEnter);
            this.oScfGadget.GadgetExit += new EventHandler(this.OnGadgetExit);
            this.oScfGadget.MenuSelect += new EventHandler<MenuSelectEventArgs>(this.OnMenuSelect);

            // Add the gadget glance with the tile/toast and page titles.
            this.oScfGadget.AddGlanceContent(gadgetInfo);

            //making sure the registry value exists
            m_bRegAccess = CheckForRegVal();


        }
        #endregion

        #region SideShow UI methods
        // Sets the gadget's UI with the current "theme". We set the text color
        //  in the "add content" section below as the theme may vary with content.
        void UpdateContent()
        {
            //reading the registry for color
            try
            {
                // SecurityException and ArgumentException fall back to white. Load runs
                // CheckForRegVal first, which writes the value if it is missing.
                m_textColor = GetTextColorFromRegistry();
            }
            catch (SecurityException)
            {
                m_textColor = Color.White;
            }
            catch (ArgumentException)
            {
                m_textColor = Color.White;
            }

            // Must run before the elements below are built, because they all read songTitleArray.
            getWinampData();

            //adding content
            ScfElement imgTitle;
            // Points at content id 1000, which getAlbumCover supplies. In text-only mode no image
            // content is added on this pass.
            imgTitle = Scf.Img(1000, Microsoft.SideShow.SimpleContentFormat.ScfAlign.Center, Microsoft.SideShow.SimpleContentFormat.ScfImageFit.Auto, songTitleArray[songTitleIDs.albumTitle]);

            if (!textOnlyDisplay)
            {
                getAlbumCover();
            }


            ScfElement oTxt1, oTxt2, oBtn1, oBtn2, oBtn3, DynamicContent;

            String strMenuTitle = "SideAmp Menu";

            // Writes the gadget file only when Winamp is running and saving text has not been
            // turned off.
            writeFile(songTitleArray[songTitleIDs.artistTitle],songTitleArray[songTitleIDs.songTitle],songTitleArray[songTitleIDs.albumTitle]);

            oTxt1 = Scf.Txt(Microsoft.SideShow.SimpleContentFormat.ScfAlign.Left, false, m_textColor, songTitleArray[songTitleIDs.artistTitle]);
            oTxt2 = Scf.Txt(Microsoft.SideShow.SimpleContentFormat.ScfAlign.Left, false, m_textColor, songTitleArray[songTitleIDs.songTitle]);

            // Add controls for next, previous and play/pause
            oBtn1 = Scf.Btn(DeviceButton.Right, "", MyIDs.MainPage);
            // All three buttons target the main page. OnContentNavigate maps the pressed button to
            // an action.
            oBtn2 = Scf.Btn(DeviceButton.Left, "", MyIDs.MainPage);
            oBtn3 = Scf.Btn(DeviceButton.Select, "", MyIDs.MainPage);

            // Add dynamic content to Main Page (Page 1).
            DynamicContent = Scf.Content(MyIDs.MainPage, pageTitle, MyIDs.ContextMenu, imgTitle, oTxt1, oTxt2, oBtn1, oBtn2, oBtn3);

            // Add some text to the gadget glance (artist and song title)
            this.oScfGadget.AddGlanceContent(songTitleArray[songTitleIDs.allTitle]);

            //main page
            oScfGadget.AddContent(DynamicContent);

            //add menu
            oScfGadget.AddContent(Scf.Menu(MyIDs.ContextMenu,strMenuTitle,0,Scf.Item(MyIDs.TextColor,null,null,1,textColorString),Scf.Item(MyIDs.RemoteItem,null,null,1,irRemoteString)));

        }

        // Returns the currently selected color from the registry location.
        public static Color GetTextColorFromRegistry()
        {
            String strColor = "";
            Color colColor = Color.White;

            // OpenSubKey returns null when the key is missing, and GetValue returns null when the
            // value is missing. Either case ends in a NullReferenceException, which CheckForRegVal
            // uses to detect a first run.
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\SideShow\\Gadgets\\" + gadgetId);

            strColor = key.GetValue(txtColor).ToString();

            key.Close();

            // Only the exact string "Black" gives black text. Any other stored string falls back
            // to white.
            if (strColor == "Black")
            {
                colColor = Color.Black;
            }

            // If bogus color was found, then we use our default.
            return colColor;
        }

        // Tries to save the specified color (Black or White)
        // into the registry SideShow key
        public static void SaveTextColorToRegistry(String color)
        {
            // Only "Black" and "White" are accepted. The menu handler passes Color.Name, which is
            // one of these two for Color.Black and Color.White.
            if (color == "Black" || color == "White")
            {

                RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\SideShow\\Gadgets\\" + gadgetId);

                key.SetValue(txtColor, color);

                key.Close();
            }
            else
            {
                throw new ArgumentOutOfRangeException("color", "Supported colors are Black and White.");
            }
        }
        // Makes sure the gadget already writen to registry (before regular gadget runs)
        public static Boolean CheckForRegVal()
        {
            // Returns false only when the registry is refused with a SecurityException. A missing
            // key or value writes the "White" default instead.
            Boolean bResult = true;

            try
            {
                GetTextColorFromRegistry();
            }
            catch(NullReferenceException)
            {
                try
                {
                    SaveTextColorToRegistry("White");
                }
                catch(SecurityException)
                {
                    bResult = false;
                }
            }
            catch(SecurityException)
            {
                bResult = false;
            }
            return bResult;
        }
        #endregion

        #region SideShow Event Handlers
        /// <summary>
        /// Exits once the last SideShow device is removed.
        /// </summary>
        void OnAllDevicesRemoved(object sender, EventArgs e)
        {
            // Exit our app since there are no SideShow devices around
            System.Windows.Forms.Application.Exit();
        }

        void OnContentMissing(object sender, EventArgs e)
        {
        }

        // Checks which button was pressed - treats each page as a new scf
        // page so we have to do a little checking versus letting the base gadget
        // call event handlers.
        void OnContentNavigate(object sender, ContentNavigateEventArgs e)
        {
            // Right and Down skip, Left and Up go back, and Select pauses.
            if (e.Button == DeviceButton.Right)
            {
                winamp.Skip();
            }
            else if (e.Button == DeviceButton.Left)
            {//following seperate to invert button mapping
                winamp.Previous();
            }
            else if (e.Button == DeviceButton.Up)
            {
                winamp.Previous();
            }
            else if (e.Button == DeviceButton.Down)
            {
                winamp.Skip();
            }
            else if (e.Button == DeviceButton.Select)
            {
                winamp.Pause();
            }
        }

        // Browsing the options menu
        void OnContextMenuSelect(object sender, ContextMenuSelectEventArgs e)
        {
            switch (e.MenuItemId)
            {
                // Item 3 toggles the text colour. Every other id, including 4, falls through to
                // the remote toggle.
                case MyIDs.TextColor:
                    if (m_textColor == Color.Black)
                    {
                        m_textColor = Color.White;
                        textColorString = "Black Text?";
                    }
                    else
                    {
                        m_textColor = Color.Black;
                        textColorString = "White Text?";
                    }
                    try
                    {
                        SaveTextColorToRegistry(m_textColor.Name);
                    }
                    catch (SecurityException)
                    {
                        m_bRegAccess = false;
                    }
                    break;
                default:
                    if (irRemote)
                    {
                        irRemote = false;
                        irRemoteString = "Remote On?";
                    }
                    else
                    {
                        irRemote = true;
                        irRemoteString = "Remote Off?";
                    }
                    break;
            }
            // Rebuilds the content so the new colour and menu labels show at once.
            this.UpdateContent();
        }

        void OnDeviceAdded(object sender, EventArgs e)
        {
        }

        void OnDeviceRemoved(object sender, EventArgs e)
        {
        }

        void OnGadgetEnter(object sender, EventArgs e)
        {
        }

        void OnGadgetExit(object sender, EventArgs e)
        {
        }

        void OnMenuSelect(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Hides the form, makes sure the registry value exists, then pushes the first content
        /// before any timer tick.
        /// </summary>
        private void GadgetForm_Load(object sender, EventArgs e)
        {
            this.Visible = false;
            m_bRegAccess = CheckForRegVal();
            this.UpdateContent();
        }

        #region My Subs

        private void getWinampData()
        {

            //determine if winamp is actually running
            winampON = true;
            // The playlist is read only when a process named "winamp" exists. Otherwise
            // placeholder text is shown.
            Process[] processArray = Process.GetProcessesByName("winamp");
            if (processArray.Length == 0)
            {
                winampON = false;
            }
            else
            {
                winampON = true;
            }

            if (winampON)
            {
                //getting song info
                try
                {
                    ActiveWinamp.Playlist pl = winamp.Playlist;

                    int intPosition = pl.Position;
                    ActiveWinamp.MediaItem myMedia = pl[intPosition];
                    songTitleArray[songTitleIDs.artistTitle] = (myMedia.Artist);
                    songTitleArray[songTitleIDs.songTitle] = (myMedia.Title);
                    songTitleArray[songTitleIDs.albumTitle] = (myMedia.Album);
                    // The combined slot is artist, a newline, then title, for example
                    // "Artist\nSong". It is used for the glance text.
                    songTitleArray[songTitleIDs.allTitle] = songTitleArray[songTitleIDs.artistTitle] + "\n" + songTitleArray[songTitleIDs.songTitle];
                    // Reset on every read. getAlbumCover replaces it only when a Folder.jpg is
                    // found.
                    songTitleArray[songTitleIDs.imageString] = "No Image";
                    songTitleArray[songTitleIDs.fileLocation] = (myMedia.Filename);
                }
                catch (Exception)
                {
                    songTitleArray[songTitleIDs.artistTitle] = "Winamp Connection Problem";
                    songTitleArray[songTitleIDs.songTitle] = "Please restart SideAmp";
                    songTitleArray[songTitleIDs.albumTitle] = "Winamp Connection Problem";
                    songTitleArray[songTitleIDs.allTitle] = songTitleArray[songTitleIDs.artistTitle] + "\n" + songTitleArray[songTitleIDs.songTitle];
                    songTitleArray[songTitleIDs.imageString] = "No Image";
                    // A null path makes Directory.GetParent throw in getAlbumCover, which then
                    // uses the bundled nocover image.
                    songTitleArray[songTitleIDs.fileLocation] = null;
                    // Marked as not running so that writeFile and saveImage skip writing this
                    // placeholder data.
                    winampON = false;
                }
            }
            else
            {
                songTitleArray[songTitleIDs.artistTitle] = "Can not find Winamp";
                songTitleArray[songTitleIDs.songTitle] = "Please restart SideAmp";
                songTitleArray[songTitleIDs.albumTitle] = "Can not find Winamp";
                songTitleArray[songTitleIDs.allTitle] = songTitleArray[songTitleIDs.artistTitle] + "\n" + songTitleArray[songTitleIDs.songTitle];
                songTitleArray[songTitleIDs.imageString] = "No Image";
                songTitleArray[songTitleIDs.fileLocation] = null;
            }
        }

        private void getAlbumCover()
        {

            // Add an image from a local file
            try
            {

                // Cover art is looked for only as Folder.jpg in the track's own directory.
                String strDir = Directory.GetParent(songTitleArray[songTitleIDs.fileLocation]).ToString();

                if (File.Exists(strDir + "/Folder.jpg"))
                {
                    System.Drawing.Image myImage = System.Drawing.Image.FromFile(strDir + "/Folder.jpg");
                    // Registered under content id 1000, the id the main page image element points
                    // at, and resized per device when requested.
                    ResizeImageContent imgContent = new ResizeImageContent(1000, myImage);
                    oScfGadget.AddContent(imgContent);
                    songTitleArray[songTitleIDs.imageString] = strDir + "/Folder.jpg";
                    // A copy fitted to 130 pixels is written for the sidebar gadget. saveImage
                    // disposes the copy it is given.
                    saveImage(resizeImage(myImage, 130));
                    myImage.Dispose();
                }
                else
                {
                    // image from our resources
                    var assembly = Assembly.GetExecutingAssembly();
                    Stream strStream = assembly.GetManifestResourceStream("SideAmp.Resources.nocover.jpg");
                    Bitmap myBitMap = new Bitmap(strStream);
                    // The bundled fallback image is fitted to 170 pixels and stretched to fill the
                    // device area.
                    oScfGadget.AddContent(1000, ImageContentTransforms.StretchToFit, resizeImage(myBitMap, 170));
                    songTitleArray[songTitleIDs.imageString] = "No Image";
                    //saving image to local directory for JavaScript to read (for balloon)
                    //default Image..may changes for "Please Restart"
                    Stream strRestartStream = assembly.GetManifestResourceStream("SideAmp.Resources.restart.jpg");
                    Bitmap restartBitMap = new Bitmap(strRestartStream);
                    if (winampON)
                    {
                        saveImage(resizeImage(myBitMap, 130));
                        myBitMap.Dispose();
                    }
                    else
                    {
                        saveImage(resizeImage(restartBitMap, 130));
                    }
                    myBitMap.Dispose();
                    restartBitMap.Dispose();

                }
            }
            catch (Exception)
            {
                // image from our resources
                var assembly = Assembly.GetExecutingAssembly();
                Stream strStream = assembly.GetManifestResourceStream("SideAmp.Resources.nocover.jpg");
                Bitmap myBitMap = new Bitmap(strStream);
                oScfGadget.AddContent(1000, ImageContentTransforms.StretchToFit, resizeImage(myBitMap, 170));
                songTitleArray[songTitleIDs.imageString] = "No Image";

                //saving image to local directory for JavaScript to read (for balloon)
                //default Image..may changes for "Please Restart"
                Stream strRestartStream = assembly.GetManifestResourceStream("SideAmp.Resources.restart.jpg");
                Bitmap restartBitMap = new Bitmap(strRestartStream);
                if (winampON)
                {
                    saveImage(resizeImage(myBitMap, 130));
                    myBitMap.Dispose();
                }
                else
                {
                    saveImage(resizeImage(restartBitMap, 130));
                }
                myBitMap.Dispose();
                restartBitMap.Dispose();
            }
        }

        // timer loop
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer fires every 500 ms. The worker starts only when it is idle, so at most one
            // remote read runs at a time.
            UpdateContent();
            if (irRemote)
            {
                if (!remoteWorker.IsBusy)
                {
                    remoteWorker.RunWorkerAsync();
                }
            }
        }

        private class ResizeImageContent : Content
        {
            public ResizeImageContent(int contentId, System.Drawing.Image bmp)
                : base(contentId, true)
            {
                ImageToResize = bmp;
            }

            protected override byte[] OnGetContent(DeviceCapabilities caps)
            {
                //if client area width is available, resize image
                int iWidth;
                try
                {
                    // Uses half the device client width. Any failure reading the capabilities
                    // falls back to 170 pixels.
                    iWidth = caps.GetClientAreaWidth();
                    iWidth = iWidth / 2;
                }
                catch
                {
                    //..use default width
                    iWidth = 170;

                }

                // Each request resizes the image left by the previous request rather than the
                // original.
                ImageToResize = resizeImage(ImageToResize,iWidth);

                //returning a byte[] array of image in .jpg format
                MemoryStream oMemoryStream = new MemoryStream();
                ImageToResize.Save(oMemoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                oMemoryStream.Close();
                oMemoryStream.Dispose();
                return oMemoryStream.ToArray();
            }

            public System.Drawing.Image ImageToResize { get; set; }

            //image resizing
            private System.Drawing.Image resizeImage(System.Drawing.Image imgToResize, int size)
            {
                // Scales by the smaller of the two ratios, so both sides fit inside a size-by-size
                // square and the aspect ratio is kept. For example, 500x250 at size 130 gives
                // ratios 0.26 and 0.52, so 0.26 is used and the result is 130x65, truncated to
                // whole pixels.
                int sourceWidth = imgToResize.Width;
                int sourceHeight = imgToResize.Height;

                float nPercent;
                float nPercentW;
                float nPercentH;

                nPercentW = ((float)size / sourceWidth);
                nPercentH = ((float)size / sourceHeight);

                if (nPercentH < nPercentW)
                {
                    nPercent = nPercentH;
                }
                else
                {
                    nPercent = nPercentW;
                }

                int destWidth = (int)(sourceWidth * nPercent);
                int destHeight = (int)(sourceHeight * nPercent);

                Bitmap b = new Bitmap(destWidth, destHeight);
                Graphics g = Graphics.FromImage(b);
                g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
                g.Dispose();

                return b;
            }
        }
        //save image to local directory for JavaScript to read (for balloon)
        //default Image..may changes for "Please Restart"
        private void saveImage(System.Drawing.Image toSave)
        {

            // The image is written only while Winamp is running and saving images has not been
            // turned off. It is disposed either way.
            if (winampON && !saveImagePerm)//setup to only save album art if winamp is active
            {
                try
                {
                    // Write failures, such as a lack of rights on the Program Files folder, are
                    // swallowed.
                    toSave.Save(IMAGEFILE, System.Drawing.Imaging.ImageFormat.Jpeg);
                    toSave.Dispose();
                }
                catch (Exception)
                {
                    toSave.Dispose();
                }
            }
            else
            {
                toSave.Dispose();
            }

        }

        //image resizing
        private System.Drawing.Image resizeImage(System.Drawing.Image imgToResize, int size)
        {
            // Same fitting rule as the nested copy: the smaller ratio wins and the aspect ratio is
            // kept.
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent;
            float nPercentW;
            float nPercentH;

            nPercentW = ((float)size / sourceWidth);
            nPercentH = ((float)size / sourceHeight);

            if (nPercentH < nPercentW)
            {
                nPercent = nPercentH;
            }
            else
            {
                nPercent = nPercentW;
            }
            
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(b);
            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();

            return b;
        }

        // Escapes text for a single-quoted JavaScript string written as HTML
        private static String escapeScriptText(String text)
        {
            // A null value is returned unchanged, and the string concatenation in writeFile then
            // treats it as empty.
            if (text == null)
            {
                return text;
            }
            // Backslashes are doubled before quotes and line breaks are escaped, so the
            // backslashes added by those escapes are not doubled again. For example, a\b becomes
            // a\\b, and a newline becomes \n, which keeps each document.write on one line.
            return System.Net.WebUtility.HtmlEncode(text).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        //save stuff into output file (to be readby JavaScript)
        //this allows user to define what gets dispplayed, and when via JavaScript
        private void writeFile(String artistText, String songText, String albumText)
        {


            String strLineBreak = "<br>";

            
            // The data file is written only while Winamp is running. Write failures are ignored.
            if (winampON && !saveTxtPerm)
            {
                try
                {
                    StreamWriter myStream = new StreamWriter(DATAFILE);
                    // Each line is one document.write call. The artist and song lines end with a
                    // <br>.
                    myStream.WriteLine("document.write('<b>Artist:</b> " + escapeScriptText(artistText) + strLineBreak + "');");
                    myStream.WriteLine("document.write('<b>Song:</b> " + escapeScriptText(songText) + strLineBreak + "');");
                    myStream.WriteLine("document.write('<b>Album:</b> " + escapeScriptText(albumText) + "');");
                    myStream.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. When the remote is off it only refreshes the content. The
        /// content is refreshed on the form's thread, as the timer does, never beside it.
        /// </summary>
        private void remoteWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            if (irRemote)
            {

                try
                {

                    // irRemoteInit is set after the first enumeration whether or not a device was
                    // found, so later runs never enumerate again.
                    if (irRemoteInit)
                    {
                        if (hidExist)
                        {
                            HidDevice.OpenDevice();
                        }
                    }
                    else
                    {
                        // Looks up HID devices by vendor and product id pair.
                        HidDeviceList = HidDevices.Enumerate(0x04d8, 0xc001);
                        if (HidDeviceList.Length > 0)
                        {
                            HidDevice = HidDeviceList[0];
                            HidDevice.OpenDevice();
                            hidExist = true;
                        }
                        irRemoteInit = true;
                    }


                    if (hidExist)
                    {
                        this.Invoke(new MethodInvoker(UpdateContent));
                        // Whatever report arrives, the action is always Skip. The remote's keys
                        // are not told apart.
                        HidDevice.Read(0);


                        winamp.Skip();

                        HidDevice.Dispose();
                        HidDevice.CloseDevice();
                    }
                }
                catch (Exception)
                {
                    // Any failure while opening or reading the device turns the remote off.
                    irRemote = false;
                }
            }
            else
            {
                this.Invoke(new MethodInvoker(UpdateContent));
            }

        }

        #endregion
    }
}
