// Stand-in for SourceGrid2 (not served by any registry): only what the program uses.
using System;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;

namespace SourceGrid2
{
    /// <summary>A cell's place in the grid: its display row and its column.</summary>
    public struct Position
    {
        private int _row;
        private int _column;

        public Position(int row, int column)
        {
            _row = row;
            _column = column;
        }

        public int Row
        {
            get { return _row; }
        }

        public int Column
        {
            get { return _column; }
        }
    }

    /// <summary>Raised for a cell: the grid it sits in, its position and the cell itself.</summary>
    public class PositionEventArgs : EventArgs
    {
        private Grid _grid;
        private Position _position;
        private Cell _cell;

        public PositionEventArgs(Grid grid, Position position, Cell cell)
        {
            _grid = grid;
            _position = position;
            _cell = cell;
        }

        public Grid Grid
        {
            get { return _grid; }
        }

        public Position Position
        {
            get { return _position; }
        }

        public Cell Cell
        {
            get { return _cell; }
        }
    }

    /// <summary>A key typed into a cell; setting KeyPressEventArgs.Handled swallows it.</summary>
    public class PositionKeyPressEventArgs : PositionEventArgs
    {
        private KeyPressEventArgs _keyPressEventArgs;

        public PositionKeyPressEventArgs(Grid grid, Position position, Cell cell, KeyPressEventArgs keyPressEventArgs)
            : base(grid, position, cell)
        {
            _keyPressEventArgs = keyPressEventArgs;
        }

        public KeyPressEventArgs KeyPressEventArgs
        {
            get { return _keyPressEventArgs; }
        }
    }
}
