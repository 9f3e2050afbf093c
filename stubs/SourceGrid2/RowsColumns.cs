// Stand-in for SourceGrid2 (not served by any registry): only what the program uses.
using System;
using System.Collections.Generic;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
    /// <summary>A grid row: its height and its cells, one per column (null where there is none).</summary>
    public class RowInfo
    {
        private Grid _grid;
        private int _height = 20;
        internal readonly List<Cell> Cells = new List<Cell>();
        /// <summary>The row's index in the order createSortLookup saw (see Grid.TrueIndexForDisplayIndex).</summary>
        internal int TrueIndex;

        internal RowInfo(Grid grid)
        {
            _grid = grid;
        }

        /// <summary>Height in pixels, at least the grid's AutoSizeMinHeight.</summary>
        public int Height
        {
            get { return _height; }
            set { _height = Math.Max(value, _grid.AutoSizeMinHeight); _grid.LayoutChanged(); }
        }

        internal void SetHeight(int height)
        {
            _height = height;
        }
    }

    /// <summary>A grid column: its width.</summary>
    public class ColumnInfo
    {
        private Grid _grid;
        private int _width = 50;

        internal ColumnInfo(Grid grid)
        {
            _grid = grid;
        }

        /// <summary>Width in pixels, at least the grid's AutoSizeMinWidth.</summary>
        public int Width
        {
            get { return _width; }
            set { _width = Math.Max(value, _grid.AutoSizeMinWidth); _grid.LayoutChanged(); }
        }

        internal void SetWidth(int width)
        {
            _width = width;
        }
    }

    public class RowInfoCollection
    {
        private Grid _grid;
        internal readonly List<RowInfo> List = new List<RowInfo>();

        internal RowInfoCollection(Grid grid)
        {
            _grid = grid;
        }

        public RowInfo this[int index]
        {
            get { return List[index]; }
        }

        /// <summary>Inserts an empty row at the index; the sort lookup starts again from the new order.</summary>
        public void Insert(int index)
        {
            RowInfo row = new RowInfo(_grid);
            for (int c = 0; c < _grid.ColumnsCount; c++)
                row.Cells.Add(null);
            List.Insert(index, row);
            _grid.StructureChanged(true);
        }

        /// <summary>Removes the rows and their cells; the sort lookup starts again from the new order.</summary>
        public void RemoveRange(int start, int count)
        {
            for (int r = start; r < start + count; r++)
                foreach (Cell cell in List[r].Cells)
                    if (cell != null)
                        cell._grid = null;
            List.RemoveRange(start, count);
            _grid.StructureChanged(true);
        }
    }

    public class ColumnInfoCollection
    {
        private Grid _grid;
        internal readonly List<ColumnInfo> List = new List<ColumnInfo>();

        internal ColumnInfoCollection(Grid grid)
        {
            _grid = grid;
        }

        public ColumnInfo this[int index]
        {
            get { return List[index]; }
        }

        /// <summary>Removes the columns and, from every row, their cells.</summary>
        public void RemoveRange(int start, int count)
        {
            foreach (RowInfo row in _grid.Rows.List)
            {
                for (int c = start; c < start + count; c++)
                    if (row.Cells[c] != null)
                        row.Cells[c]._grid = null;
                row.Cells.RemoveRange(start, count);
            }
            List.RemoveRange(start, count);
            _grid.StructureChanged(false);
        }

        /// <summary>Adds or removes columns at the right end.</summary>
        internal void SetCount(int count)
        {
            if (count < List.Count)
            {
                RemoveRange(count, List.Count - count);
                return;
            }
            while (List.Count < count)
                List.Add(new ColumnInfo(_grid));
            foreach (RowInfo row in _grid.Rows.List)
                while (row.Cells.Count < count)
                    row.Cells.Add(null);
            _grid.StructureChanged(false);
        }
    }
}
