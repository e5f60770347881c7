/*
 * A borderless 400×300 splash window, centred on screen, that loads its stretched background
 * picture from a relative file path when it is shown and closes on any mouse click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace StudentRecords
{
    public sealed class SplashForm : Form
    {
        private IContainer components;

        public SplashForm()
        {
            InitializeComponent();
        }

        private void SplashForm_Load(object sender, EventArgs e)
        {
            BackgroundImageLayout = ImageLayout.Stretch;
            // The relative path resolves against the process's current directory, and
            // Image.FromFile throws if the file is missing or is not a valid image.
            BackgroundImage = Image.FromFile("Resources/download (2).jpg");
        }

        private void SplashForm_MouseClick(object sender, MouseEventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(400, 300);
            FormBorderStyle = FormBorderStyle.None;
            Name = StringTable.Resolve(36155);
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringTable.Resolve(36155);
            Load += new EventHandler(SplashForm_Load);
            MouseClick += new MouseEventHandler(SplashForm_MouseClick);
            ResumeLayout(false);
        }
    }
}
