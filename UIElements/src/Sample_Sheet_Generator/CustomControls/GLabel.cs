/*
 * Paints a label whose top 38 pixels hold a vertical gradient from Color1 to Color3, with Text
 * drawn in ForeColor over that band. The constructor applies a fixed font and colors through
 * InitializeComponent, and OnPaint does all of the drawing itself.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Sample_Sheet_Generator.CustomControls
{
    /// <summary>
    ///   this is a sleek fancy label that has three colors
    /// </summary>
    public class GLabel : Label
    {
        private Color color1;
        private Color color2;
        private Color color3;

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
            this.SuspendLayout();

            // GLabel
            BackColor = Color.FromArgb(69, 132, 193);
            Font = new Font("Arial", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ForeColor = Color.White;
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            ResumeLayout(false);

        }

        private IContainer components = null;

        public GLabel()
        {
            InitializeComponent();
        }




        /// <summary>
        /// DefaultValue only guides the designer, so the backing fields start as Color.Empty and
        /// OnPaint uses its built-in pair until Color1 is set.
        /// </summary>
        [DefaultValue(typeof(Color), "0xFECB7A")]
        public Color Color1
        {
            get { return color1; }
            set { color1 = value; }
        }
        [DefaultValue(typeof(Color), "0xFFBC54")]
        public Color Color2
        {
            get { return color2; }
            set { color2 = value; }
        }

        [DefaultValue(typeof(Color), "0xFEB542")]
        public Color Color3
        {
            get { return color3; }
            set { color3 = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
            Color thecolor1 = Color1, thecolor3 = Color3;
            // Only Color1 is tested: if it is empty, both ends fall back, even when Color3 was
            // set.
            if (Color1 == Color.Empty)
            {
                thecolor1 = Color.FromArgb(98, 125, 153);
                thecolor3 = Color.FromArgb(50, 67, 84);
            }

            // At an angle of 90 the gradient runs top to bottom. The band is 38 pixels tall
            // whatever the control's Height, and anything below it stays white from Clear.
            LinearGradientBrush topBrush = new LinearGradientBrush(new Rectangle(0, 0, Width, 38),
                                                                   thecolor1, thecolor3, 90);
            e.Graphics.FillRectangle(topBrush, topBrush.Rectangle);
            SolidBrush brush1 = new SolidBrush(ForeColor);
            StringFormat drawFormat1 = new System.Drawing.StringFormat();
            drawFormat1.Alignment = StringAlignment.Near;
            int labelheight = 38;
            // Centers one line of text in the band using integer division: a 25-pixel font gives
            // 19 - 12 = 7 as the top.
            RectangleF textrect = new RectangleF(0,
                                                 labelheight / 2 - Font.Height / 2, Width, labelheight);
            e.Graphics.DrawString(Text, Font, brush1, textrect, drawFormat1);
            topBrush.Dispose(); brush1.Dispose(); drawFormat1.Dispose();
        }
    }
}
