/*
 * Provides a grid cell holding one text or whole-number value. All instances share a single
 * right-aligned visual model built once in the static constructor. Edits are reported to an
 * optional parent after the grid has handled them, and a fixed set of punctuation characters and
 * the space key are swallowed before they reach the editor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2;
using System.Linq;

namespace Sample_Sheet_Generator
{
    /// <summary>
    /// A cell designed to host a single text field. Used in the sample sheet.
    /// </summary>
    public class CellField : SourceGrid2.Cells.Real.Cell
    {
        private static SourceGrid2.VisualModels.Common model;
        static CellField()
        {
            model = new SourceGrid2.VisualModels.Common();
            model.TextAlignment = ContentAlignment.MiddleRight;
            // Every cell references this one instance, so it is frozen after setup; a cell needing
            // a different look must be given its own model.
            model.MakeReadOnly();
        }

        private ICellFieldParent _parent = null;

        public CellField(ICellFieldParent parent, string value) : base(value, typeof(string))
        {
            _parent = parent;
            VisualModel = model;
        }

        public CellField(ICellFieldParent parent, long value) : base(value, typeof(long))
        {
            _parent = parent;
            VisualModel = model;
        }

        public override void OnValueChanged(PositionEventArgs e)
        {
            base.OnValueChanged(e);
            if (_parent != null)
                _parent.OnValueChanged(e);
        }

        private string StringValue
        {
            get { return (string)Value; }
        }

        public override void OnKeyPress(PositionKeyPressEventArgs e)
        {
            char[] invalids = { '?', '(', ')', '[', ']', '/', '=', '+', '<', '>',
                    ':', ';', '\"', '\'', ',', '*', '^', '|', '&', '\\', ' ' };
            if (invalids.Contains(e.KeyPressEventArgs.KeyChar))
            {
                // Marking the key as handled stops the character from being typed, and the base
                // handler is skipped so the grid never sees it.
                e.KeyPressEventArgs.Handled = true;
            }
            else
                base.OnKeyPress(e);
        }
    }
}
