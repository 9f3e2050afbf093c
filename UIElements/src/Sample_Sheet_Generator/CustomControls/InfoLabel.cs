/*
 * Draws a rounded panel with a gray-to-white gradient and one line of left-aligned text. Setting
 * Text stores it and invalidates the control, so OnPaint redraws it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Sample_Sheet_Generator.CustomControls
{
    public class InfoLabel : UserControl
    {
        private string _text = "";
        private IContainer components = null;

        public InfoLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each assignment triggers a repaint with the new string.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                this.Invalidate(); // repaint
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The panel is inset 5 pixels at the sides and 10 at the top, but it is as tall as the
            // control, so its bottom 10 pixels lie past the client area.
            Rectangle bgrect = new Rectangle(5, 10, this.Width - 10, this.Height);
            using (GraphicsPath path = new GraphicsPath())
            {
                UIElements.RoundedButton.AddRoundRectPath(path, bgrect, 18);
                // Clipping keeps the rectangular gradient fill inside the rounded corners until
                // ResetClip.
                e.Graphics.SetClip(path);
                LinearGradientBrush topBrush = new LinearGradientBrush(bgrect, Color.FromArgb(230, 230, 230), Color.White, 90);
                e.Graphics.FillRectangle(topBrush, topBrush.Rectangle);
                SolidBrush textBrush = new SolidBrush(this.ForeColor);
                StringFormat drawFormat = new System.Drawing.StringFormat();
                drawFormat.Alignment = StringAlignment.Near;
                // With Height 40 and a font height of 15, the text top is 20 - 7 = 13.
                RectangleF textRect = new RectangleF(20, this.Height / 2 - this.Font.Height / 2, this.Width - 40,
                    this.Font.Height);
                e.Graphics.DrawString(Text, this.Font, textBrush, textRect, drawFormat);
                topBrush.Dispose(); textBrush.Dispose(); drawFormat.Dispose();
                e.Graphics.ResetClip();
            }
        }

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
            components = new Container();
        }
    }
}
