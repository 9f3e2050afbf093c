// Stand-in for SourceGrid2 (not served by any registry): only what the program uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;
using ColumnHeader = SourceGrid2.Cells.Real.ColumnHeader;

namespace SourceGrid2
{
    /// <summary>The entries of the grid's right-click menu, for the focused cell.</summary>
    [Flags]
    public enum ContextMenuStyle
    {
        /// <summary>"Clear": empties the cell's value.</summary>
        ClearSelection = 1,
        /// <summary>"Properties...": shows the cell in a property grid.</summary>
        PropertySelection = 2,
        /// <summary>"Copy" and "Paste" of the cell's text.</summary>
        CopyPasteSelection = 4
    }

    public enum FocusStyle
    {
        /// <summary>The focused cell stays as it is when the grid loses focus.</summary>
        None = 0
    }

    [Flags]
    public enum GridSpecialKeys
    {
        /// <summary>The arrow keys move the focused cell.</summary>
        Default = 1
    }

    /// <summary>
    /// A custom-drawn grid of cells: cells[row, column], each drawn with its visual model and edited
    /// in place by its data model (a text box, or a drop-down for an EditorComboBox).
    /// </summary>
    public partial class Grid : Panel
    {
        private readonly RowInfoCollection _rows;
        private readonly ColumnInfoCollection _columns;
        private bool _redraw = true;
        private int[] _displayForTrue = new int[0];
        private int _sortHeaderRow = -1;
        private int _sortColumn = -1;
        private bool _sortAscending;
        private Position _focus = new Position(-1, -1);
        private Control _editor;
        private Cell _editCell;
        private int _editOriginalIndex;
        private bool _filtering;
        private ToolTip _toolTip;
        private Cell _toolTipCell;

        private int _autoSizeMinHeight;
        private int _autoSizeMinWidth;
        private bool _autoStretchColumnsToFitWidth;
        private bool _autoStretchRowsToFitHeight;
        private ContextMenuStyle _contextMenuStyle;
        private bool _customSort;
        private FocusStyle _focusStyle;
        private bool _gridToolTipActive;
        private bool _highlightFocusPosition;
        private GridSpecialKeys _specialKeys = GridSpecialKeys.Default;

        public Grid()
        {
            _rows = new RowInfoCollection(this);
            _columns = new ColumnInfoCollection(this);
            SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            TabStop = true;
            AutoScroll = true;
        }

        public RowInfoCollection Rows
        {
            get { return _rows; }
        }

        public ColumnInfoCollection Columns
        {
            get { return _columns; }
        }

        public int RowsCount
        {
            get { return _rows.List.Count; }
        }

        /// <summary>Setting it adds or removes columns at the right end.</summary>
        public int ColumnsCount
        {
            get { return _columns.List.Count; }
            set { _columns.SetCount(value); }
        }

        /// <summary>The cell at [row, column]; null where there is none.</summary>
        public Cell this[int row, int column]
        {
            get { return _rows.List[row].Cells[column]; }
            set
            {
                List<Cell> cells = _rows.List[row].Cells;
                if (cells[column] != null)
                    cells[column]._grid = null;
                cells[column] = value;
                if (value != null)
                {
                    value._grid = this;
                    value._row = row;
                    value._column = column;
                }
                InvalidateCells();
            }
        }

        /// <summary>False stops drawing while the grid is being filled; true draws it again.</summary>
        public bool Redraw
        {
            get { return _redraw; }
            set { _redraw = value; if (value) LayoutChanged(); }
        }

        /// <summary>The smallest row height (also for Rows[i].Height).</summary>
        public int AutoSizeMinHeight
        {
            get { return _autoSizeMinHeight; }
            set { _autoSizeMinHeight = value; }
        }

        /// <summary>The smallest column width (also for Columns[i].Width).</summary>
        public int AutoSizeMinWidth
        {
            get { return _autoSizeMinWidth; }
            set { _autoSizeMinWidth = value; }
        }

        /// <summary>Widens the columns evenly when they are narrower than the grid.</summary>
        public bool AutoStretchColumnsToFitWidth
        {
            get { return _autoStretchColumnsToFitWidth; }
            set { _autoStretchColumnsToFitWidth = value; LayoutChanged(); }
        }

        /// <summary>Heightens the rows evenly when they are lower than the grid.</summary>
        public bool AutoStretchRowsToFitHeight
        {
            get { return _autoStretchRowsToFitHeight; }
            set { _autoStretchRowsToFitHeight = value; LayoutChanged(); }
        }

        public ContextMenuStyle ContextMenuStyle
        {
            get { return _contextMenuStyle; }
            set { _contextMenuStyle = value; }
        }

        /// <summary>When set, a click on a column header does not sort the rows.</summary>
        public bool CustomSort
        {
            get { return _customSort; }
            set { _customSort = value; }
        }

        public FocusStyle FocusStyle
        {
            get { return _focusStyle; }
            set { _focusStyle = value; }
        }

        /// <summary>Shows the text of the cell under the mouse as a tool tip.</summary>
        public bool GridToolTipActive
        {
            get { return _gridToolTipActive; }
            set { _gridToolTipActive = value; }
        }

        /// <summary>Draws a frame around the focused cell.</summary>
        public bool HighlightFocusPosition
        {
            get { return _highlightFocusPosition; }
            set { _highlightFocusPosition = value; InvalidateCells(); }
        }

        public GridSpecialKeys SpecialKeys
        {
            get { return _specialKeys; }
            set { _specialKeys = value; }
        }

        /// <summary>
        /// Starts the sort lookup from the rows' present order: each row's true index becomes its
        /// display index, and TrueIndexForDisplayIndex / DisplayIndexForTrueIndex follow later sorts.
        /// </summary>
        public void createSortLookup()
        {
            for (int r = 0; r < _rows.List.Count; r++)
                _rows.List[r].TrueIndex = r;
            _sortHeaderRow = _sortColumn = -1;
            Renumber();
            InvalidateCells();
        }

        public int TrueIndexForDisplayIndex(int displayIndex)
        {
            return _rows.List[displayIndex].TrueIndex;
        }

        public int DisplayIndexForTrueIndex(int trueIndex)
        {
            return _displayForTrue[trueIndex];
        }

        // ---- layout ----

        internal void StructureChanged(bool rowsChanged)
        {
            CloseEditor();
            if (rowsChanged)
            {
                for (int r = 0; r < _rows.List.Count; r++)
                    _rows.List[r].TrueIndex = r;
                _sortHeaderRow = _sortColumn = -1;
            }
            _focus = new Position(-1, -1);
            _toolTipCell = null;
            Renumber();
            LayoutChanged();
        }

        private void Renumber()
        {
            _displayForTrue = new int[_rows.List.Count];
            for (int r = 0; r < _rows.List.Count; r++)
            {
                RowInfo row = _rows.List[r];
                _displayForTrue[row.TrueIndex] = r;
                for (int c = 0; c < row.Cells.Count; c++)
                    if (row.Cells[c] != null)
                    {
                        row.Cells[c]._row = r;
                        row.Cells[c]._column = c;
                    }
            }
        }

        internal void LayoutChanged()
        {
            if (!_redraw)
                return;
            int width = _columns.List.Sum(c => c.Width);
            int height = _rows.List.Sum(r => r.Height);
            if (_autoStretchColumnsToFitWidth && _columns.List.Count > 0 && width < ClientSize.Width)
            {
                int extra = (ClientSize.Width - width) / _columns.List.Count;
                foreach (ColumnInfo column in _columns.List)
                    column.SetWidth(column.Width + extra);
                width = _columns.List.Sum(c => c.Width);
            }
            if (_autoStretchRowsToFitHeight && _rows.List.Count > 0 && height < ClientSize.Height)
            {
                int extra = (ClientSize.Height - height) / _rows.List.Count;
                foreach (RowInfo row in _rows.List)
                    row.SetHeight(row.Height + extra);
                height = _rows.List.Sum(r => r.Height);
            }
            AutoScrollMinSize = new Size(width, height);
            Invalidate();
        }

        internal void InvalidateCells()
        {
            if (_redraw)
                Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_autoStretchColumnsToFitWidth || _autoStretchRowsToFitHeight)
                LayoutChanged();
        }

        /// <summary>The cell's rectangle in grid coordinates (before scrolling), across its span.</summary>
        private Rectangle CellRectangle(int row, int column)
        {
            int x = 0, y = 0;
            for (int c = 0; c < column; c++)
                x += _columns.List[c].Width;
            for (int r = 0; r < row; r++)
                y += _rows.List[r].Height;
            Cell cell = this[row, column];
            int span = cell == null ? 1 : Math.Min(cell.ColumnSpan, _columns.List.Count - column);
            int width = 0;
            for (int c = column; c < column + span; c++)
                width += _columns.List[c].Width;
            return new Rectangle(x, y, width, _rows.List[row].Height);
        }

        /// <summary>The position at a client point, moved to the cell whose span covers it; (-1, -1) outside.</summary>
        private Position HitTest(Point point)
        {
            int x = point.X - AutoScrollPosition.X, y = point.Y - AutoScrollPosition.Y;
            int row = -1, column = -1;
            for (int r = 0, top = 0; r < _rows.List.Count; top += _rows.List[r].Height, r++)
                if (y >= top && y < top + _rows.List[r].Height)
                    row = r;
            for (int c = 0, left = 0; c < _columns.List.Count; left += _columns.List[c].Width, c++)
                if (x >= left && x < left + _columns.List[c].Width)
                    column = c;
            if (row < 0 || column < 0)
                return new Position(-1, -1);
            return SpanOwner(row, column);
        }

        private Position SpanOwner(int row, int column)
        {
            for (int c = column; c >= 0; c--)
            {
                Cell cell = this[row, c];
                if (cell != null)
                    return c + cell.ColumnSpan > column ? new Position(row, c) : new Position(row, column);
            }
            return new Position(row, column);
        }

        private Cell CellAt(Position position)
        {
            if (position.Row < 0 || position.Column < 0 || position.Row >= RowsCount || position.Column >= ColumnsCount)
                return null;
            return this[position.Row, position.Column];
        }

        // ---- drawing ----

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (SolidBrush back = new SolidBrush(BackColor))
                g.FillRectangle(back, ClientRectangle);
            if (!_redraw)
                return;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            Rectangle visible = e.ClipRectangle;
            visible.Offset(-AutoScrollPosition.X, -AutoScrollPosition.Y);
            int top = 0;
            for (int r = 0; r < _rows.List.Count; top += _rows.List[r].Height, r++)
            {
                RowInfo row = _rows.List[r];
                if (top > visible.Bottom || top + row.Height < visible.Top)
                    continue;
                int left = 0;
                for (int c = 0; c < _columns.List.Count; )
                {
                    Cell cell = row.Cells[c];
                    int span = cell == null ? 1 : Math.Min(cell.ColumnSpan, _columns.List.Count - c);
                    int width = 0;
                    for (int s = c; s < c + span; s++)
                        width += _columns.List[s].Width;
                    if (cell != null)
                        cell.Paint(g, new Rectangle(left, top, width, row.Height), this);
                    left += width;
                    c += span;
                }
            }
            if (_highlightFocusPosition && CellAt(_focus) != null)
            {
                Rectangle r = CellRectangle(_focus.Row, _focus.Column);
                using (Pen pen = new Pen(SystemColors.Highlight, 2))
                    g.DrawRectangle(pen, r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
            }
        }

        internal bool IsSortedBy(int row, int column, out bool ascending)
        {
            ascending = _sortAscending;
            return row == _sortHeaderRow && column == _sortColumn;
        }

        // ---- mouse and keys ----

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            EndEdit(_editor, true);
            Focus();
            Position position = HitTest(e.Location);
            Cell cell = CellAt(position);
            if (cell == null)
                return;
            ColumnHeader header = cell as ColumnHeader;
            if (header != null && e.Button == MouseButtons.Left && header.EnableSort && !_customSort)
            {
                Sort(position.Row, position.Column);
                return;
            }
            SetFocusCell(position);
            if (e.Button == MouseButtons.Right)
                ShowContextMenu(cell, e.Location);
            else if (e.Button == MouseButtons.Left && HasMode(cell, EditableMode.SingleClick))
                BeginEdit(null);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            Cell cell = CellAt(_focus);
            if (cell != null && HasMode(cell, EditableMode.DoubleClick))
                BeginEdit(null);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_gridToolTipActive)
                return;
            Position position = HitTest(e.Location);
            Cell cell = CellAt(position);
            if (cell == _toolTipCell)
                return;
            _toolTipCell = cell;
            if (_toolTip == null)
                _toolTip = new ToolTip();
            _toolTip.SetToolTip(this, cell == null ? "" : cell.GetDisplayText(position));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            Cell cell = CellAt(_focus);
            if (e.KeyCode == Keys.F2 && cell != null && HasMode(cell, EditableMode.F2Key))
            {
                BeginEdit(null);
                e.Handled = true;
                return;
            }
            if ((_specialKeys & GridSpecialKeys.Default) == 0 || RowsCount == 0 || ColumnsCount == 0)
                return;
            int row = Math.Max(_focus.Row, 0), column = Math.Max(_focus.Column, 0);
            switch (e.KeyCode)
            {
                case Keys.Up: row--; break;
                case Keys.Down: row++; break;
                case Keys.Left: column--; break;
                case Keys.Right: column += cell == null ? 1 : cell.ColumnSpan; break;
                default: return;
            }
            e.Handled = true;
            if (_focus.Row < 0)
                row = column = 0;
            if (row < 0 || column < 0 || row >= RowsCount || column >= ColumnsCount)
                return;
            Position position = SpanOwner(row, column);
            SetFocusCell(position);
            Rectangle r = CellRectangle(position.Row, position.Column);
            r.Offset(AutoScrollPosition);
            if (!ClientRectangle.Contains(r))
                AutoScrollPosition = new Point(Math.Max(0, r.X - AutoScrollPosition.X - ClientSize.Width / 2),
                    Math.Max(0, r.Y - AutoScrollPosition.Y - ClientSize.Height / 2));
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            Cell cell = CellAt(_focus);
            if (char.IsControl(e.KeyChar) || cell == null || !HasMode(cell, EditableMode.AnyKey))
                return;
            e.Handled = true;
            KeyPressEventArgs key = new KeyPressEventArgs(e.KeyChar);
            cell.OnKeyPress(new PositionKeyPressEventArgs(this, _focus, cell, key));
            if (!key.Handled)
                BeginEdit(e.KeyChar.ToString());
        }

        private static bool HasMode(Cell cell, EditableMode mode)
        {
            return cell.IsEditable && (cell.DataModel.EditableMode & mode) != 0;
        }

        private void SetFocusCell(Position position)
        {
            if (position.Row == _focus.Row && position.Column == _focus.Column)
                return;
            _focus = position;
            InvalidateCells();
            Cell cell = CellAt(position);
            if (cell != null && HasMode(cell, EditableMode.Focus))
                BeginEdit(null);
        }
    }
}
