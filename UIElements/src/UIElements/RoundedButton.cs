/*
 * Paints a button's face itself: the parent's colour behind, a filled rounded rectangle on top, or
 * an ellipse for an info button, and the text centred over it. A disabled button is filled grey
 * instead of its BackColor. AddRoundRectPath is public and static, so the same outline can be
 * built for other shapes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UIElements
{
    /// <summary>
    ///   A button painted as a rounded rectangle in its BackColor; an info button is painted as a
    ///   circle, as used for the round "?" help buttons.
    /// </summary>
    public class RoundedButton : Button
    {
        public bool IsInfoButton { get; set; }

        public static void AddRoundRectPath(GraphicsPath path, Rectangle rect, int radius)
        {
            // A corner is at most a circle that fits the smaller side. For example, radius 10 in a
            // 60×15 rectangle gives diameter min(20, 15) = 15.
            int diameter = System.Math.Min(2 * radius, System.Math.Min(rect.Width, rect.Height));
            // A zero or negative radius, or an empty rectangle, falls back to square corners.
            if (diameter <= 0)
            {
                path.AddRectangle(rect);
                return;
            }
            // The arcs run clockwise from the top-left corner (180° to 270°), and GraphicsPath
            // joins each arc to the next with a straight edge.
            path.AddArc(rect.Left, rect.Top, diameter, diameter, 180, 90);
            path.AddArc(rect.Right - diameter, rect.Top, diameter, diameter, 270, 90);
            path.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0, 90);
            path.AddArc(rect.Left, rect.Bottom - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The control draws its whole area, so the corners outside the shape are cleared to
            // the parent's colour to blend in.
            g.Clear(Parent != null ? Parent.BackColor : SystemColors.Control);
            // One pixel less than the size, so the right and bottom edges of the shape fall inside
            // the control.
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
            Color fill = Enabled ? BackColor : SystemColors.ControlDark;
            using (GraphicsPath path = new GraphicsPath())
            using (Brush brush = new SolidBrush(fill))
            using (Brush textBrush = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat())
            {
                if (IsInfoButton)
                    path.AddEllipse(rect);
                else
                    AddRoundRectPath(path, rect, Height / 3);
                g.FillPath(brush, path);
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(Text, Font, textBrush, rect, format);
            }
        }
    }
}
