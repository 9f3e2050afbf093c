using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IEM.Model.Sample;
using IEM.Model.SamplePlate;

namespace Sample_Sheet_Generator.CustomControls
{
    /// <summary>
    /// A picture of the plate: its 8 x 12 wells, rows A-H and columns 1-12, each well showing the
    /// ID of its sample. The same drawing is painted on screen, printed and copied.
    /// </summary>
    public class PlateGraphic : UserControl
    {
        #region Members

        private const int ROWS = 8;
        private const int COLUMNS = 12;
        private const int LABEL_WIDTH = 24;
        private const int LABEL_HEIGHT = 20;
        private const int MARGIN = 4;

        private Plate _plate;

        #endregion // Members

        #region Constructors

        public PlateGraphic()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// The plate whose samples are drawn; later edits to its samples show after Invalidate.
        /// </summary>
        public void setPlate(Plate plate)
        {
            _plate = plate;
            Invalidate();
        }

        /// <summary>
        /// Draws the whole picture, sized to the control, onto any surface: the screen, a printed
        /// page or a bitmap.
        /// </summary>
        public void drawBackground(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.FillRectangle(Brushes.White, 0, 0, Width, Height);

            float wellWidth = (float)(Width - LABEL_WIDTH - 2 * MARGIN) / COLUMNS;
            float wellHeight = (float)(Height - LABEL_HEIGHT - 2 * MARGIN) / ROWS;
            if (wellWidth <= 2 || wellHeight <= 2)
                return;
            float left = MARGIN + LABEL_WIDTH;
            float top = MARGIN + LABEL_HEIGHT;

            StringFormat centered = new StringFormat();
            centered.Alignment = StringAlignment.Center;
            centered.LineAlignment = StringAlignment.Center;
            centered.Trimming = StringTrimming.EllipsisCharacter;

            using (Font labelFont = new Font(Font, FontStyle.Bold))
            using (Font idFont = new Font(Font.FontFamily, Math.Max(5f, Math.Min(8f, wellHeight / 4)), FontStyle.Regular))
            using (Pen wellPen = new Pen(Color.DimGray))
            using (SolidBrush wellBrush = new SolidBrush(Color.FromArgb(235, 240, 250)))
            {
                for (int col = 0; col < COLUMNS; col++)
                    g.DrawString((col + 1).ToString(), labelFont, Brushes.Black,
                        new RectangleF(left + col * wellWidth, MARGIN, wellWidth, LABEL_HEIGHT), centered);

                for (int row = 0; row < ROWS; row++)
                {
                    g.DrawString(((char)('A' + row)).ToString(), labelFont, Brushes.Black,
                        new RectangleF(MARGIN, top + row * wellHeight, LABEL_WIDTH, wellHeight), centered);

                    for (int col = 0; col < COLUMNS; col++)
                    {
                        RectangleF well = new RectangleF(left + col * wellWidth + 2, top + row * wellHeight + 2,
                            wellWidth - 4, wellHeight - 4);
                        g.FillEllipse(wellBrush, well);
                        g.DrawEllipse(wellPen, well);

                        PlateSample sample = _plate == null ? null : _plate.Samples[row, col];
                        if (sample == null)
                            continue;
                        string id = sample.GetValue(SampleFieldType.SampleID);
                        if (!string.IsNullOrEmpty(id))
                        {
                            well.Inflate(-well.Width / 10, -well.Height / 10);
                            g.DrawString(id, idFont, Brushes.Black, well, centered);
                        }
                    }
                }
            }
            centered.Dispose();
        }

        /// <summary>
        /// Puts the drawing, at the control's size, on the clipboard as an image. The bitmap is
        /// not disposed: under Mono the clipboard keeps it and reads it when it is pasted.
        /// </summary>
        public void CopyToClipboard()
        {
            Bitmap bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            using (Graphics g = Graphics.FromImage(bitmap))
                drawBackground(g);
            Clipboard.SetImage(bitmap);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            drawBackground(e.Graphics);
            base.OnPaint(e);
        }

        #endregion // Methods
    }
}
