/*
 * Main window that drives a SignpadControl. Capture starts capture, clears it and can load a
 * bitmap the user picks. Save asks InputDialog for a rectangle and writes that region of the
 * control's image as a JPEG. Quit clears and closes. Pen presses from the control trigger a
 * repaint, which draws the control's pen points and the last saved rectangle in red. Closing the
 * form disconnects the device.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Signpad.DataObject;

namespace Signpad
{
    public class MainForm : Form
    {
        /// <summary>
        /// Region last passed to GetImage; it stays empty until the first save and is drawn on
        /// every paint.
        /// </summary>
        private Rectangle lastRect;
        private SignpadControl control = new SignpadControl();

        private Button btCapture;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        private Button btSave;
        private Button btQuit;


        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Load += MainForm_Load;
            Closing += MainForm_Closing;

            control.PenPressed += control_PenPressed;
            // Double buffering, with all painting done in WM_PAINT, reduces flicker from the
            // repeated Invalidate calls on pen presses.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            //Logging is enabled; the log file name is in SignpadConfig.LogFileName
            SignpadConfig.Logging = true;
            SignpadHelpers.LogToFile("Signpad App started. Using .NET Framework: " + Environment.Version, SignpadConfig.LogFileName);
        }

        /// <summary>
        /// Runs on every close path, including Quit.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            control.DisconnectDevice();
        }


        private void MainForm_Load(object sender, EventArgs e)
        {
            // Replaces the designer's 474 by 291 client size once the form loads.
            ClientSize = new Size(645, 525);
        }

        /// <summary>
        /// Each call has its own try block, so if StartCapture fails the error is shown and Clear
        /// is still attempted. The bitmap load is skipped only when the file dialog is cancelled.
        /// </summary>
        private void btCapture_Click(object sender, EventArgs e)
        {
            try
            {
                control.StartCapture();
            }
            catch (InvalidOperationException ex)
            {
                ShowError(ex);
            }
            try
            {
                control.Clear();
            }
            catch (InvalidOperationException ex)
            {
                ShowError(ex);
            }


            var dialog = new OpenFileDialog();
            dialog.Filter = "Bitmap Files|*.bmp";
            if (dialog.ShowDialog() == DialogResult.OK)
            {

                try
                {
                    control.SetImage(dialog.FileName);
                }
                catch (InvalidOperationException ex)
                {
                    ShowError(ex);
                }
            }
        }

        private void ShowError(Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        void control_PenPressed(PenPoint args)
        {
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // Fills the whole client area with the white back colour before OnPaint draws the
            // current points.
            using (var brush = new SolidBrush(BackColor)) e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SignpadHelpers.DrawPoints(control.PenPoints, e.Graphics, Color.Black);
            e.Graphics.DrawRectangle(Pens.Red, lastRect);
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            SaveImage();
        }

        /// <summary>
        /// The dialog is disposed either way. On OK the region is kept in lastRect, cropped from
        /// the control, saved as signatureoutput.jpg in the current directory, and the form is
        /// invalidated so the red outline appears.
        /// </summary>
        void SaveImage()
        {
            var dlg = new InputDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Rectangle r = dlg.GetRectangle();
                lastRect = r;
                Bitmap image = control.GetImage(r);
                string imgFile = System.IO.Path.Combine(Environment.CurrentDirectory, "signatureoutput.jpg");
                image.Save(imgFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                image.Dispose();
                Invalidate();
                MessageBox.Show("Saved to " + imgFile);
            }
            dlg.Dispose();
        }

        private void btQuit_Click(object sender, EventArgs e)
        {
            try
            {
                // A Clear error is shown but does not stop Close, which raises Closing and so
                // disconnects the device.
                control.Clear();
            }
            catch (InvalidOperationException ex)
            {
                ShowError(ex);
            }
            Close();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            btCapture = new Button();
            btSave = new Button();
            btQuit = new Button();
            SuspendLayout();
            // 
            // btCapture
            // 
            btCapture.Anchor = AnchorStyles.Bottom;
            btCapture.Location = new Point(12, 260);
            btCapture.Name = "btCapture";
            btCapture.Size = new Size(75, 23);
            btCapture.TabIndex = 0;
            btCapture.Text = "Capture";
            btCapture.UseVisualStyleBackColor = false;
            btCapture.Click += btCapture_Click;
            // 
            // btSave
            // 
            btSave.Anchor = AnchorStyles.Bottom;
            btSave.Location = new Point(200, 260);
            btSave.Name = "btSave";
            btSave.Size = new Size(75, 23);
            btSave.TabIndex = 3;
            btSave.Text = "Save";
            btSave.UseVisualStyleBackColor = false;
            btSave.Click += btSave_Click;
            // 
            // btQuit
            // 
            btQuit.Anchor = AnchorStyles.Bottom;
            btQuit.Location = new Point(387, 260);
            btQuit.Name = "btQuit";
            btQuit.Size = new Size(75, 23);
            btQuit.TabIndex = 4;
            btQuit.Text = "Quit";
            btQuit.UseVisualStyleBackColor = false;
            btQuit.Click += btQuit_Click;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(474, 291);
            Controls.Add(btQuit);
            Controls.Add(btSave);
            Controls.Add(btCapture);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Signpad Signature Capture";
            ResumeLayout(false);
        }
        #endregion
    }
}
