using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using System.Security;

using Microsoft.Win32;

using Microsoft.SideShow;
using Microsoft.SideShow.SimpleContentFormat;

using ActiveWinamp;

using HIDLibrary;

namespace SideAmp
{
    partial class GadgetForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            remoteWorker = new BackgroundWorker();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // remoteWorker
            //
            remoteWorker.DoWork += new DoWorkEventHandler(remoteWorker_DoWork);
            // 
            // GadgetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.Name = "GadgetForm";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.GadgetForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timer1;
        private BackgroundWorker remoteWorker;
        private Boolean irRemote = false, irRemoteInit = false;

        private Boolean saveImagePerm = false;
        private Boolean saveTxtPerm = false;

        private Boolean hidExist = false;

        private Boolean textOnlyDisplay = false;

        // Content and menu item IDs
        private static class MyIDs
        {
            public const int MainPage = 1;
            public const int ContextMenu = 2;
            public const int TextColor = 3;
            public const int RemoteItem = 4;
        }

        private static class songTitleIDs
        {
            public const Int32 artistTitle = 0;
            public const Int32 songTitle = 1;
            public const Int32 albumTitle = 2;
            public const Int32 allTitle = 3;
            public const Int32 imageString = 4;
            public const Int32 fileLocation = 5;

            public const Int32 titleTotal = 6;
        }
    }
}
