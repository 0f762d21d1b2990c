/*
 * Modal dialog that reads two corner points as text, checks them against a 640 by 480 area and
 * returns a Rectangle. The OK button runs ValidateFields and only sets DialogResult.OK and closes
 * when every check passes, so callers should read GetRectangle only after ShowDialog returns OK.
 * GetCoord turns text that is not an integer into -1, which the non-negative check then rejects.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Signpad
{
    public class InputDialog : Form
    {
        private TextBox tbPoint1x;
        private TextBox tbPoint1y;
        private TextBox tbPoint2x;
        private TextBox tbPoint2y;
        private Label label1;
        private Label label2;
        private Label label5;
        private Button btOk;
        private Label label3;
        private Label label4;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        public InputDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Width and height are the differences between the corners. With the default texts 0, 160,
        /// 640 and 330 this returns X 0, Y 160, width 640 and height 170. It does not validate
        /// again, so it depends on OK having been pressed.
        /// </summary>
        public Rectangle GetRectangle()
        {
            var x1 = GetCoord(tbPoint1x);
            var y1 = GetCoord(tbPoint1y);
            var x2 = GetCoord(tbPoint2x);
            var y2 = GetCoord(tbPoint2y);

            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, showing one message. All four values
        /// must be non-negative, then the corners must be strictly ordered so width and height are
        /// at least 1, then the lower right corner must lie within 640 by 480.
        /// </summary>
        bool ValidateFields()
        {
            var x1 = GetCoord(tbPoint1x);
            var y1 = GetCoord(tbPoint1y);
            var x2 = GetCoord(tbPoint2x);
            var y2 = GetCoord(tbPoint2y);

            bool success = x1 >= 0 && y1 >= 0 && x2 >= 0 && y2 >= 0;
            if (!success)
            {
                MessageBox.Show("Must be integer greater than zero");
                return false;
            }

            success = x1 < x2;
            if (!success)
            {
                MessageBox.Show("Upper left x must be less than lower right x");
                return false;
            }

            success = y1 < y2;
            if (!success)
            {
                MessageBox.Show("Upper left y must be less than lower right y");
                return false;
            }

            success = x2 <= 640;
            if (!success)
            {
                MessageBox.Show("Lower right X must not exceed 640");
                return false;
            }

            success = y2 <= 480;
            if (!success)
            {
                MessageBox.Show("Lower right Y must not exceed 480");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Empty, non-numeric or out-of-range text gives -1, which ValidateFields always rejects.
        /// </summary>
        private int GetCoord(TextBox box)
        {
            int i;
            return TryParse(box.Text, out i) ? i : -1;
        }

        /// <summary>
        /// Catches only format and overflow errors from int.Parse; when false is returned, result
        /// stays int.MinValue.
        /// </summary>
        bool TryParse(string val, out int result)
        {
            result = int.MinValue;
            try
            {
                result = int.Parse(val);
                return true;
            }
            catch (FormatException) { }
            catch (OverflowException) { }
            return false;
        }
        private void btOk_Click(object sender, EventArgs e)
        {
            if (!ValidateFields())
                return;

            DialogResult = DialogResult.OK;
            Close();
        }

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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tbPoint1x = new TextBox();
            tbPoint1y = new TextBox();
            tbPoint2x = new TextBox();
            tbPoint2y = new TextBox();
            label1 = new Label();
            label2 = new Label();
            label5 = new Label();
            btOk = new Button();
            label3 = new Label();
            label4 = new Label();
            SuspendLayout();
            // 
            // tbPoint1x
            // 
            tbPoint1x.Location = new Point(94, 47);
            tbPoint1x.Name = "tbPoint1x";
            tbPoint1x.Size = new Size(60, 21);
            tbPoint1x.TabIndex = 0;
            tbPoint1x.Text = "0";
            // 
            // tbPoint1y
            // 
            tbPoint1y.Location = new Point(160, 47);
            tbPoint1y.Name = "tbPoint1y";
            tbPoint1y.Size = new Size(60, 21);
            tbPoint1y.TabIndex = 1;
            tbPoint1y.Text = "160";
            // 
            // tbPoint2x
            // 
            tbPoint2x.Location = new Point(94, 74);
            tbPoint2x.Name = "tbPoint2x";
            tbPoint2x.Size = new Size(60, 21);
            tbPoint2x.TabIndex = 2;
            tbPoint2x.Text = "640";
            // 
            // tbPoint2y
            // 
            tbPoint2y.Location = new Point(160, 73);
            tbPoint2y.Name = "tbPoint2y";
            tbPoint2y.Size = new Size(60, 21);
            tbPoint2y.TabIndex = 3;
            tbPoint2y.Text = "330";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(15, 50);
            label1.Name = "label1";
            label1.Size = new Size(63, 13);
            label1.TabIndex = 4;
            label1.Text = "Upper left";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(15, 76);
            label2.Name = "label2";
            label2.Size = new Size(71, 13);
            label2.TabIndex = 5;
            label2.Text = "Lower right";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(18, 9);
            label5.Name = "label5";
            label5.Size = new Size(226, 13);
            label5.TabIndex = 8;
            label5.Text = "Enter rectangle coordinates to capture";
            // 
            // btOk
            // 
            btOk.Location = new Point(176, 112);
            btOk.Name = "btOk";
            btOk.Size = new Size(75, 23);
            btOk.TabIndex = 9;
            btOk.Text = "OK";
            btOk.Click += btOk_Click;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(91, 31);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(15, 11);
            label3.TabIndex = 10;
            label3.Text = "X";
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(157, 31);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(14, 11);
            label4.TabIndex = 11;
            label4.Text = "Y";
            // 
            // InputDialog
            // 
            ClientSize = new System.Drawing.Size(263, 138);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(btOk);
            Controls.Add(label5);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(tbPoint2y);
            Controls.Add(tbPoint2x);
            Controls.Add(tbPoint1y);
            Controls.Add(tbPoint1x);
            Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "InputDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "InputDialog";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
