// Stand-in for SourceGrid2 (not served by any registry): only what the program uses.
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.DataModels;
using SourceGrid2.VisualModels;
using SourceLibrary.ComponentModel.Validator;

namespace SourceGrid2.Cells.Real
{
    /// <summary>
    /// A cell holding its own value. Its DataModel is the editor (none: not editable), its
    /// VisualModel how it is drawn. Setting Value on a cell in a grid calls OnValueChanged.
    /// </summary>
    public class Cell
    {
        private object _value;
        private IDataModel _dataModel;
        private IVisualModel _visualModel = Common.Default;
        private int _columnSpan = 1;
        private bool _enableEdit = true;
        internal Grid _grid;
        internal int _row;
        internal int _column;

        /// <summary>A cell with the value and a text box editor for values of the type.</summary>
        public Cell(object value, Type type)
        {
            _value = value;
            _dataModel = Utility.CreateDataModel(type);
        }

        public object Value
        {
            get { return _value; }
            set
            {
                if (Equals(_value, value))
                    return;
                _value = value;
                if (_grid != null)
                    OnValueChanged(new PositionEventArgs(_grid, new Position(_row, _column), this));
            }
        }

        public IDataModel DataModel
        {
            get { return _dataModel; }
            set { _dataModel = value; Invalidate(); }
        }

        public IVisualModel VisualModel
        {
            get { return _visualModel; }
            set { _visualModel = value ?? Common.Default; Invalidate(); }
        }

        /// <summary>How many columns, from this one rightwards, the cell covers.</summary>
        public int ColumnSpan
        {
            get { return _columnSpan; }
            set { _columnSpan = Math.Max(1, value); Invalidate(); }
        }

        // The colour and alignment setters change this cell only: a shared read-only model is
        // first replaced by a writable copy.
        public Color BackColor
        {
            get { return _visualModel.BackColor; }
            set { OwnVisualModel().BackColor = value; Invalidate(); }
        }

        public Color ForeColor
        {
            get { return _visualModel.ForeColor; }
            set { OwnVisualModel().ForeColor = value; Invalidate(); }
        }

        public ContentAlignment TextAlignment
        {
            get { return _visualModel.TextAlignment; }
            set { OwnVisualModel().TextAlignment = value; Invalidate(); }
        }

        public bool EnableEdit
        {
            get { return _enableEdit; }
            set { _enableEdit = value; }
        }

        /// <summary>The value as text ("" for no value).</summary>
        public string GetDisplayText(Position position)
        {
            return _value == null ? "" : _value.ToString();
        }

        /// <summary>Called after Value changed, in a grid or through its editor; redraws the cell.</summary>
        public virtual void OnValueChanged(PositionEventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Sees each key typed into the cell before its editor does; setting Handled swallows it.
        /// Keys that cannot be part of a number are swallowed for numeric value types.
        /// </summary>
        public virtual void OnKeyPress(PositionKeyPressEventArgs e)
        {
            char c = e.KeyPressEventArgs.KeyChar;
            if (char.IsControl(c) || char.IsDigit(c))
                return;
            switch (Type.GetTypeCode(Utility.ValueTypeOf(_dataModel)))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                    e.KeyPressEventArgs.Handled = c != '-';
                    break;
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    e.KeyPressEventArgs.Handled = c != '-' && c != '.' && c != ',' && c != 'e' && c != 'E';
                    break;
            }
        }

        internal bool IsEditable
        {
            get { return _enableEdit && _dataModel != null; }
        }

        private IVisualModel OwnVisualModel()
        {
            Common common = _visualModel as Common;
            if (common != null && common.IsReadOnly)
                _visualModel = common.WritableCopy();
            return _visualModel;
        }

        private void Invalidate()
        {
            if (_grid != null)
                _grid.InvalidateCells();
        }

        /// <summary>Draws the cell: its visual model, the null display string when empty, a grid line.</summary>
        internal virtual void Paint(Graphics g, Rectangle r, Grid grid)
        {
            // While the editor is open over the cell, only the background is drawn beneath it.
            string text = grid.EditingCell == this ? "" : GetDisplayText(new Position(_row, _column));
            bool greyed = false;
            IValidator validator = _dataModel as IValidator;
            if (text.Length == 0 && grid.EditingCell != this && validator != null && !string.IsNullOrEmpty(validator.NullDisplayString))
            {
                text = validator.NullDisplayString;
                greyed = true;
            }
            Common common = _visualModel as Common ?? Common.Default;
            common.Draw(g, r, text, grid.Font, greyed);
            using (Pen line = new Pen(SystemColors.ControlDark))
            {
                g.DrawLine(line, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
                g.DrawLine(line, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            }
        }
    }

    /// <summary>A header above a column; a click on it sorts the rows below it when EnableSort is set.</summary>
    public class ColumnHeader : Cell
    {
        internal static readonly Common HeaderModel = CreateHeaderModel();

        private bool _enableSort = true;

        public ColumnHeader(string value) : base(value, typeof(string))
        {
            DataModel = null;
            VisualModel = HeaderModel;
        }

        public bool EnableSort
        {
            get { return _enableSort; }
            set { _enableSort = value; }
        }

        internal static Common CreateHeaderModel()
        {
            Common model = new Common();
            model.BackColor = SystemColors.Control;
            model.ForeColor = SystemColors.ControlText;
            model.TextAlignment = ContentAlignment.MiddleCenter;
            model.MakeReadOnly();
            return model;
        }

        internal override void Paint(Graphics g, Rectangle r, Grid grid)
        {
            ((Common)VisualModel).Draw(g, r, GetDisplayText(new Position(_row, _column)), grid.Font, false);
            ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
            bool ascending;
            if (!grid.IsSortedBy(_row, _column, out ascending))
                return;
            // A small triangle at the right: pointing up when ascending, down when descending.
            int x = r.Right - 10, y = r.Top + r.Height / 2;
            Point[] arrow = ascending
                ? new[] { new Point(x - 4, y + 2), new Point(x + 4, y + 2), new Point(x, y - 3) }
                : new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 3) };
            g.FillPolygon(SystemBrushes.ControlDarkDark, arrow);
        }
    }

    /// <summary>A header at the left of a row.</summary>
    public class RowHeader : Cell
    {
        public RowHeader(string value) : base(value, typeof(string))
        {
            DataModel = null;
            VisualModel = ColumnHeader.HeaderModel;
        }

        internal override void Paint(Graphics g, Rectangle r, Grid grid)
        {
            ((Common)VisualModel).Draw(g, r, GetDisplayText(new Position(_row, _column)), grid.Font, false);
            ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
        }
    }
}
