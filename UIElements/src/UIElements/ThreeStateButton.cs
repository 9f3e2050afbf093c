using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.IO;

namespace UIElements
{
    /// <summary>
    ///   this is a three state button. The idea is that it is something
    ///   not as tall as a checkbox or as images as a large. We draw it slightly raised and lowered while
    ///   the mouse is hovering over it. When the mouse clicks, it stays set.
    /// </summary>
    public class ThreeStateButton : Button
    {
        private Object _tag;
        private Image _pressedImage;

        /// <summary>
        /// A missing resource gives a null stream, which Image.FromStream rejects with an
        /// exception.
        /// </summary>
        private static Image LoadImage(Assembly thisExe, string name)
        {
            return Image.FromStream(thisExe.GetManifestResourceStream(name));
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }


        [Browsable(false)]
        public Image ImagePressed
        {
            get { return _pressedImage; }
            set { _pressedImage = value; }
        }

        public void SetImages(Assembly thisExe, string imagename, object tag)
        {
            // The name is PrefixForResourceString + imagename + "_depressed.jpg", so prefix
            // "pages.inputdata." and "run" give "pages.inputdata.run_depressed.jpg". The normal
            // image is not loaded here.
            ImagePressed = LoadImage(thisExe, PrefixForResourceString + imagename + "_depressed.jpg");
            Tag = tag;
        }
        public void SetImages(Assembly thisExe, string imagename)
        {
            ImagePressed = LoadImage(thisExe, PrefixForResourceString + imagename + "_depressed.jpg");
        }

        /// <summary>
        /// Setting this neither repaints nor clears sibling buttons; only a mouse release does
        /// both.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// Returns f2 x f1, note the order: result[i][j] sums f2[i][k] * f1[k][j]. Both must be
        /// 5x5. In the row-vector form ColorMatrix uses, f2 acts on a pixel first, then f1.
        /// </summary>
        private float[][] Multiply( float[][] f1, float[][] f2)
        {
                float[][] result = new float[5][];
                for (int i = 0; i < 5; i++) result[i] = new float[5];
                int size = 5;
                float[] column = new float[5];
                for (int j = 0; j < 5; j++)
                {
                    for (int k = 0; k < 5; k++)
                    {
                        column[k] = f1[k][j];
                    }
                    for (int i = 0; i < 5; i++)
                    {
                        float[] row = f2[i];
                        float s = 0;
                        for (int k = 0; k < size; k++)
                        {
                            s += row[k] * column[k];
                        }
                        result[i][j] = s;
                    }
                }
                return result;
            }    

            /// <summary>
            ///   create the high lighted color matrices
            /// </summary>
            private ImageAttributes inverseAttributes = new ImageAttributes();

        /// <summary>
        /// _pressed lasts only from mouse down to mouse up; _selected stays until a sibling is
        /// clicked.
        /// </summary>
        private bool _pressed = false; // true if pressed (runs onclick)
        private bool _selected = false; // true if selected - stays on after press

        public ThreeStateButton()
        {
            Name = "ThreeStateButton";
            Size = new Size(50, 50);
            MouseDown += mouseDown;
            MouseUp += mouseUp;


            // build inverse matrix
            //      State-based simulation of the negative, taking into account the enlightenment effect.
            //      See: http://www.webreference.com/dlab/9903/main.html

            float t = -0.8f;    // -1.0 = inversion
            // http://www.webreference.com/dlab/9903/main.html
            float lumr = 0.3086f;
            float lumg = 0.6094f;
            float lumb = 0.0820f;

            // With t = -0.8 the factor (1 - t) is 1.8, so the diagonal is 1.8 * lum - 0.8 (red:
            // -0.24452) and the rest 1.8 * lum (red: 0.55548). Each column sums to 1.8 * (0.3086 +
            // 0.6094 + 0.0820) - 0.8 = 1.0, so grays pass through unchanged.
            float coeffR0 = ((1 - t) * lumr + t); // red
            float coeffR1 = ((1 - t) * lumr);
            float coeffR2 = ((1 - t) * lumr);
            float coeffG0 = ((1 - t) * lumg);  // green
            float coeffG1 = ((1 - t) * lumg + t);
            float coeffG2 = ((1 - t) * lumg);
            float coeffB0 = ((1 - t) * lumb);   // blue
            float coeffB1 = ((1 - t) * lumb);
            float coeffB2 = ((1 - t) * lumb + t);
            var matrix1 = new float[5][];
            matrix1[0] = new[] {coeffR0, coeffR1, coeffR2, 0f, 0f};
            matrix1[1] = new[] {coeffG0, coeffG1, coeffG2, 0f, 0f};
            matrix1[2] = new[] {coeffB0, coeffB1, coeffB2, 0f, 0f};
            matrix1[3] = new[] {0f, 0f, 0f, 1f, 0f};
            matrix1[4] = new[] {0f, 0f, 0f, 0f, 1f};

            var matrix2 = new float[5][];
            // With the offset row this maps each channel c to 1 - 0.85c: white becomes 0.15, black
            // becomes 1.0.
            matrix2[0] = new[] { -0.85f, 0f, 0f, 0f, 0f };
            matrix2[1] = new[] { 0, -0.85f, 0f, 0f, 0f };
            matrix2[2] = new[] { 0, 0, -0.85f, 0f, 0f };
            matrix2[3] = new[] { 0f, 0f, 0f, 1f, 0f };
            matrix2[4] = new[] { 1f, 1f, 1f, 0f, 1f };

            // matrix2 acts first, then matrix1; since matrix1 keeps grays, white still ends at
            // 0.15 and black at 1.0. Alpha is unchanged.
            float[][] matrix = Multiply(matrix1, matrix2);

            var cmatrix = new ColorMatrix(matrix);


            inverseAttributes.SetColorMatrix(cmatrix);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawButton(e.Graphics, ClientRectangle);
        }


        protected virtual void DrawButton(Graphics g, Rectangle buttonRect)
        {
            int imageInset = 20;

            // Corners grow to 20 px for images wider than 100 px.
            int roundedCorners = 16;
            if (Image != null)
            {
                if (Image.Width > 100)
                    roundedCorners = 20;
            }

            // Without an image the blue placeholder fills this fixed 110x110 area.
            Rectangle imageRectangle = new Rectangle(10, 10, 110, 110);
            if (Image != null)
            {
                int imageHeight = Image.Height;
                int crop = 0;
                // Images more than 10% taller than wide are cut to width - 12 px high and moved 2
                // px left: a 100x120 image is drawn at (18, 20) with height 88.
                if (imageHeight > Image.Width*1.10)
                {
                    imageHeight = Image.Width - 12;
                    crop = 2;
                }
                imageRectangle = new Rectangle(imageInset - crop, imageInset, Image.Width, imageHeight);
            }


            // clear it
            g.Clear(Color.White);

            // if this is a selected item, then draw a selected rounded rect for it
            if (_selected) {
                using (GraphicsPath path = new GraphicsPath()) {
                    // The selection background keeps a 5 px margin inside the control.
                    Rectangle selectedrect = new Rectangle(5, 5, Width - 10, Height - 10);
                    RoundedButton.AddRoundRectPath(path, selectedrect, roundedCorners);
                    using (Brush selBrush = new SolidBrush(Color.FromArgb(220, 220, 220)))
                        {
                        g.FillPath(selBrush, path);
                        }
                    g.DrawPath(Pens.Black, path);
                    }
                }


            // display image
            using (GraphicsPath path = new GraphicsPath())
            {
                // The clip is shifted 1 px right and down, so the image's top row and left column
                // are cut off.
                Rectangle crect = new Rectangle(imageRectangle.Left+1, imageRectangle.Top+1, imageRectangle.Width,
                                                imageRectangle.Height);
                RoundedButton.AddRoundRectPath(path, crect, roundedCorners);
                g.SetClip(path);

                if (_pressed && (Image != null || _pressedImage != null))
                {
                    // Without a pressed image the normal image goes through the inverting matrix;
                    // its source area matches imageRectangle from the top left, so it is drawn
                    // unscaled like the other branches.
                    if (_pressedImage == null)
                        g.DrawImage(Image, imageRectangle, 0, 0, imageRectangle.Width, imageRectangle.Height,
                                    GraphicsUnit.Pixel, inverseAttributes);
                    else
                        g.DrawImageUnscaledAndClipped(_pressedImage, imageRectangle);
                }
                else if (Image != null)
                    g.DrawImageUnscaledAndClipped(Image, imageRectangle);
                else
                {
                    // if we didn't draw the image, let's draw something other wise we don't see anything and 
                    // don't know it's a button
                    g.FillRectangle(Brushes.Blue, imageRectangle);
                }
                g.ResetClip();
            }

            // get format used to position string on canvas
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // draw text
            Rectangle textRect = new Rectangle(5,
                                        imageRectangle.Bottom, Width - 10, Height-imageRectangle.Bottom);

            // Text fills the space from the image bottom to the control bottom, centered both
            // ways, with 5 px side margins.
            g.DrawString(Text, Font, Brushes.Black, textRect, format);
            format.Dispose();
        }
            #region Event handling

            protected void mouseDown(object sender, MouseEventArgs e)
            {
                buttonDown();
            }

            protected void mouseUp(object sender, MouseEventArgs e)
            {
                _pressed = false;
                Invalidate();
            }

            // A click selects the button, whether it comes from the mouse, the keyboard or
            // PerformClick, so the selection and the Click handlers always agree.
            protected override void OnClick(EventArgs e)
            {
                buttonUp();
                base.OnClick(e);
            }

            protected void buttonDown()
            {
                _pressed = true;
                Invalidate();
            }

            protected void buttonUp()
            {
                _pressed = false; // always go back to unpressed

                // uncheck any other ones with this same parent
                foreach (Control c in Parent.Controls)
                {
                    // Sibling buttons under the same Parent form one exclusive group; only those
                    // actually deselected are repainted.
                    if (c is ThreeStateButton)
                    {
                        ThreeStateButton t = c as ThreeStateButton;
                        if (t != this)
                        {
                            if (t._selected)
                            {
                                t._selected = false;
                                t.Invalidate();
                            }
                        }
                    }
                }
            

                _selected = true; // select rather than press
            Invalidate();
            }

            #endregion

            /// <summary>
            /// Prepended to every pressed-image resource name, so it must be set before SetImages
            /// is called.
            /// </summary>
            public static string PrefixForResourceString = ""; // I.e. "pages.inputdata.";
    }
}
