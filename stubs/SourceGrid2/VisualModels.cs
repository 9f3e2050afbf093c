// Stand-in for SourceGrid2 (not served by any registry): only what the program uses.
using System;
using System.Drawing;

namespace SourceGrid2.VisualModels
{
    /// <summary>How a cell is drawn: colours, font and text alignment.</summary>
    public interface IVisualModel
    {
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
        /// <summary>The text font; null draws with the grid's font.</summary>
        Font Font { get; set; }
        ContentAlignment TextAlignment { get; set; }
        /// <summary>Freezes the model, so that cells sharing it cannot change it.</summary>
        void MakeReadOnly();
    }

    /// <summary>The plain visual model: a filled cell with one line of text.</summary>
    public class Common : IVisualModel
    {
        /// <summary>The read-only model every new cell starts with.</summary>
        public static readonly Common Default = new Common(true);

        private Color _backColor = SystemColors.Window;
        private Color _foreColor = SystemColors.WindowText;
        private Font _font;
        private ContentAlignment _textAlignment = ContentAlignment.MiddleLeft;
        private bool _readOnly;

        public Common() : this(false)
        {
        }

        public Common(bool readOnly)
        {
            _readOnly = readOnly;
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { CheckWritable(); _backColor = value; }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { CheckWritable(); _foreColor = value; }
        }

        public Font Font
        {
            get { return _font; }
            set { CheckWritable(); _font = value; }
        }

        public ContentAlignment TextAlignment
        {
            get { return _textAlignment; }
            set { CheckWritable(); _textAlignment = value; }
        }

        public void MakeReadOnly()
        {
            _readOnly = true;
        }

        internal bool IsReadOnly
        {
            get { return _readOnly; }
        }

        /// <summary>A writable copy, for a cell that changes its own look.</summary>
        internal Common WritableCopy()
        {
            Common copy = new Common(false);
            copy._backColor = _backColor;
            copy._foreColor = _foreColor;
            copy._font = _font;
            copy._textAlignment = _textAlignment;
            return copy;
        }

        private void CheckWritable()
        {
            if (_readOnly)
                throw new InvalidOperationException("This visual model is read-only.");
        }

        /// <summary>Fills the cell and draws its text with this model's colours, font and alignment.</summary>
        internal void Draw(Graphics g, Rectangle r, string text, Font gridFont, bool greyed)
        {
            using (SolidBrush back = new SolidBrush(_backColor))
                g.FillRectangle(back, r);
            if (string.IsNullOrEmpty(text))
                return;
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (SolidBrush fore = new SolidBrush(greyed ? SystemColors.GrayText : _foreColor))
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.Alignment = Align(_textAlignment, ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter,
                    ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight);
                format.LineAlignment = Align(_textAlignment, ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight,
                    ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight);
                Rectangle textRect = Rectangle.Inflate(r, -2, 0);
                g.DrawString(text, _font ?? gridFont, fore, textRect, format);
            }
        }

        private static StringAlignment Align(ContentAlignment a, ContentAlignment center, ContentAlignment far)
        {
            if ((a & center) != 0)
                return StringAlignment.Center;
            if ((a & far) != 0)
                return StringAlignment.Far;
            return StringAlignment.Near;
        }
    }
}
