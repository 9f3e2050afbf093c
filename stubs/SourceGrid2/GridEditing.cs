// Stand-in for SourceGrid2 (not served by any registry): only what the program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SourceGrid2.Cells.Real;
using SourceGrid2.DataModels;

namespace SourceGrid2
{
    public partial class Grid
    {
        /// <summary>Enter and Escape reach the editor (and not the form's accept or cancel button).</summary>
        private class EditTextBox : TextBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                Keys key = keyData & Keys.KeyCode;
                return key == Keys.Enter || key == Keys.Escape || base.IsInputKey(keyData);
            }
        }

        private class EditComboBox : ComboBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                Keys key = keyData & Keys.KeyCode;
                return key == Keys.Enter || key == Keys.Escape || base.IsInputKey(keyData);
            }
        }

        /// <summary>Places the focused cell's editor over it; initialText (a typed key) replaces the text.</summary>
        private void BeginEdit(string initialText)
        {
            Cell cell = CellAt(_focus);
            if (cell == null || !cell.IsEditable || _editor != null)
                return;
            Rectangle bounds = CellRectangle(_focus.Row, _focus.Column);
            bounds.Offset(AutoScrollPosition);
            string text = cell.GetDisplayText(_focus);
            EditorComboBox model = cell.DataModel as EditorComboBox;
            _editCell = cell;
            if (model != null)
            {
                EditComboBox box = new EditComboBox();
                box.DropDownStyle = model.StandardValuesExclusive ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                foreach (object value in model.StandardValues ?? new object[0])
                    box.Items.Add(value);
                _editOriginalIndex = box.Items.IndexOf(cell.Value);
                box.SelectedIndex = _editOriginalIndex;
                if (initialText != null)
                {
                    int match = box.FindString(initialText);
                    if (model.StandardValuesExclusive || match >= 0)
                        box.SelectedIndex = match;
                    else
                        box.Text = initialText;
                }
                else if (box.DropDownStyle == ComboBoxStyle.DropDown && _editOriginalIndex < 0)
                    box.Text = text;
                box.DropDownClosed += delegate { BeginInvoke((MethodInvoker)delegate { ListClosed(box); }); };
                _editor = box;
            }
            else
            {
                TextBox box = new EditTextBox();
                box.BorderStyle = BorderStyle.None;
                box.Text = initialText ?? text;
                _editor = box;
            }
            _editor.Font = cell.VisualModel.Font ?? Font;
            _editor.KeyDown += EditorKeyDown;
            _editor.KeyPress += EditorKeyPress;
            _editor.LostFocus += EditorLostFocus;
            _editor.Bounds = bounds;
            Controls.Add(_editor);
            if (_editor is TextBox)
                _editor.SetBounds(bounds.X + 2, bounds.Y + Math.Max(0, (bounds.Height - _editor.Height) / 2), bounds.Width - 4, 0, BoundsSpecified.Location | BoundsSpecified.Width);
            InvalidateCells();
            _editor.Focus();
            TextBox textBox = _editor as TextBox;
            if (textBox != null)
            {
                if (initialText != null)
                    textBox.SelectionStart = textBox.Text.Length;
                else
                    textBox.SelectAll();
            }
            else
            {
                ComboBox box = (ComboBox)_editor;
                box.DroppedDown = true;
                if (box.DropDownStyle == ComboBoxStyle.DropDown)
                    box.SelectionStart = box.Text.Length;
            }
        }

        internal Cell EditingCell
        {
            get { return _editCell; }
        }

        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Escape)
                return;
            bool commit = e.KeyCode == Keys.Enter;
            Control editor = (Control)sender;
            e.Handled = true;
            e.SuppressKeyPress = true;
            BeginInvoke((MethodInvoker)delegate { EndEdit(editor, commit); });
        }

        /// <summary>Each typed key goes first to the cell's OnKeyPress, which may swallow it.</summary>
        private void EditorKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' || e.KeyChar == (char)27)
            {
                e.Handled = true;
                return;
            }
            if (_editCell != null && sender == _editor)
                _editCell.OnKeyPress(new PositionKeyPressEventArgs(this, new Position(_editCell._row, _editCell._column), _editCell, e));
        }

        private void EditorLostFocus(object sender, EventArgs e)
        {
            Control editor = (Control)sender;
            if (_filtering || (editor is ComboBox && ((ComboBox)editor).DroppedDown))
                return;
            BeginInvoke((MethodInvoker)delegate { EndEdit(editor, true); });
        }

        /// <summary>The drop-down closed: a new pick commits; without one a list-only editor closes.</summary>
        private void ListClosed(ComboBox box)
        {
            if (box != _editor)
                return;
            if (box.SelectedIndex >= 0 && box.SelectedIndex != _editOriginalIndex)
                EndEdit(box, true);
            else if (box.DropDownStyle == ComboBoxStyle.DropDownList)
                EndEdit(box, false);
        }

        /// <summary>
        /// Closes the editor if it is still the open one; committing converts its text (or filters
        /// its picked index through PreFilterSelectionEvent) and sets the cell's Value, which calls
        /// the cell's OnValueChanged.
        /// </summary>
        private void EndEdit(Control editor, bool commit)
        {
            if (editor == null || editor != _editor || _filtering)
                return;
            Cell cell = _editCell;
            bool accepted = false;
            object value = null;
            if (commit)
            {
                EditorComboBox model = cell.DataModel as EditorComboBox;
                ComboBox box = editor as ComboBox;
                if (model != null && box != null && box.SelectedIndex >= 0 && box.SelectedIndex != _editOriginalIndex)
                {
                    _filtering = true;
                    int index;
                    try
                    {
                        index = model.FilterSelection(box.SelectedIndex);
                    }
                    finally
                    {
                        _filtering = false;
                    }
                    // The handler may have replaced the list, so the index is read from the current one.
                    ICollection values = model.StandardValues;
                    if (editor == _editor && values != null && index >= 0 && index < values.Count)
                    {
                        value = values.Cast<object>().ElementAt(index);
                        accepted = true;
                    }
                }
                else if (box == null || box.DropDownStyle == ComboBoxStyle.DropDown)
                    accepted = Utility.TryConvert(Utility.ValueTypeOf(cell.DataModel), editor.Text, out value);
            }
            if (editor != _editor)
                return;
            CloseEditor();
            if (accepted && cell._grid == this)
                cell.Value = value;
        }

        private void CloseEditor()
        {
            Control editor = _editor;
            if (editor == null)
                return;
            _editor = null;
            _editCell = null;
            InvalidateCells();
            bool hadFocus = editor.ContainsFocus;
            Controls.Remove(editor);
            editor.Dispose();
            if (hadFocus)
                Focus();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            EndEdit(_editor, true);
            base.OnScroll(se);
        }

        /// <summary>
        /// Sorts the rows below the header row by the column: by value when both values have the same
        /// comparable type, otherwise by display text; a second click reverses the order.
        /// </summary>
        private void Sort(int headerRow, int column)
        {
            EndEdit(_editor, true);
            bool ascending = !(headerRow == _sortHeaderRow && column == _sortColumn && _sortAscending);
            List<RowInfo> rows = _rows.List.GetRange(headerRow + 1, _rows.List.Count - headerRow - 1);
            Cell focused = CellAt(_focus);
            Comparer<RowInfo> comparer = Comparer<RowInfo>.Create((a, b) => CompareCells(a.Cells[column], b.Cells[column]));
            rows = ascending ? rows.OrderBy(r => r, comparer).ToList() : rows.OrderByDescending(r => r, comparer).ToList();
            _rows.List.RemoveRange(headerRow + 1, rows.Count);
            _rows.List.AddRange(rows);
            _sortHeaderRow = headerRow;
            _sortColumn = column;
            _sortAscending = ascending;
            Renumber();
            // The focus frame stays on the same cell, wherever the sort moved it.
            if (focused != null)
                _focus = new Position(focused._row, focused._column);
            InvalidateCells();
        }

        private static int CompareCells(Cell a, Cell b)
        {
            object va = a == null ? null : a.Value, vb = b == null ? null : b.Value;
            if (va != null && vb != null && !(va is string) && va.GetType() == vb.GetType() && va is IComparable)
                return ((IComparable)va).CompareTo(vb);
            string ta = va == null ? "" : va.ToString(), tb = vb == null ? "" : vb.ToString();
            return string.Compare(ta, tb, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>The right-click menu for the focused cell, with the entries ContextMenuStyle names.</summary>
        private void ShowContextMenu(Cell cell, Point location)
        {
            ContextMenu menu = new ContextMenu();
            Type type = Utility.ValueTypeOf(cell.DataModel);
            if ((_contextMenuStyle & ContextMenuStyle.ClearSelection) != 0 && cell.IsEditable)
                menu.MenuItems.Add("Clear", delegate
                {
                    object empty;
                    Utility.TryConvert(type, "", out empty);
                    cell.Value = empty;
                });
            if ((_contextMenuStyle & ContextMenuStyle.CopyPasteSelection) != 0)
            {
                string text = cell.GetDisplayText(_focus);
                menu.MenuItems.Add("Copy", delegate { Clipboard.SetText(text); }).Enabled = text.Length > 0;
                menu.MenuItems.Add("Paste", delegate
                {
                    object value;
                    if (Clipboard.ContainsText() && Utility.TryConvert(type, Clipboard.GetText(), out value))
                        cell.Value = value;
                }).Enabled = cell.IsEditable;
            }
            if ((_contextMenuStyle & ContextMenuStyle.PropertySelection) != 0)
                menu.MenuItems.Add("Properties...", delegate
                {
                    using (Form form = new Form())
                    {
                        PropertyGrid properties = new PropertyGrid();
                        properties.Dock = DockStyle.Fill;
                        properties.SelectedObject = cell;
                        form.Text = "Cell Properties";
                        form.Controls.Add(properties);
                        form.ShowDialog(FindForm());
                    }
                });
            if (menu.MenuItems.Count > 0)
                menu.Show(this, location);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _toolTip != null)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
