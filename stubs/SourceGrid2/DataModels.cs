// Stand-in for SourceGrid2 (not served by any registry): only what the program uses.
using System;
using System.Collections;
using SourceLibrary.ComponentModel.Validator;

namespace SourceGrid2.DataModels
{
    /// <summary>The editor of a cell: the value type it edits and the actions that open it.</summary>
    public interface IDataModel
    {
        EditableMode EditableMode { get; set; }
    }

    /// <summary>Edits a cell with a text box; the text is converted to the value type on commit.</summary>
    public class EditorTextBox : IDataModel, IValidator
    {
        private Type _valueType;
        private EditableMode _editableMode = EditableMode.DoubleClick | EditableMode.F2Key | EditableMode.AnyKey;
        private ICollection _standardValues;
        private string _nullDisplayString;

        public EditorTextBox(Type valueType)
        {
            _valueType = valueType;
        }

        public EditableMode EditableMode
        {
            get { return _editableMode; }
            set { _editableMode = value; }
        }

        public ICollection StandardValues
        {
            get { return _standardValues; }
            set { _standardValues = value; }
        }

        public string NullDisplayString
        {
            get { return _nullDisplayString; }
            set { _nullDisplayString = value; }
        }

        internal Type ValueType
        {
            get { return _valueType; }
        }
    }

    /// <summary>
    /// Edits a cell with a drop-down of its StandardValues. When the values are not exclusive the
    /// drop-down also takes typed text.
    /// </summary>
    public class EditorComboBox : EditorTextBox
    {
        public delegate int FilterHandler(int index);

        /// <summary>
        /// Raised with the index the user picked; the handler returns the index to keep (it may
        /// replace StandardValues first), or -1 to keep the cell's value as it was.
        /// </summary>
        public event FilterHandler PreFilterSelectionEvent;

        private bool _standardValuesExclusive;

        public EditorComboBox(Type valueType, ICollection standardValues, bool standardValuesExclusive)
            : base(valueType)
        {
            EditableMode |= EditableMode.SingleClick;
            StandardValues = standardValues;
            _standardValuesExclusive = standardValuesExclusive;
        }

        internal bool StandardValuesExclusive
        {
            get { return _standardValuesExclusive; }
        }

        internal int FilterSelection(int index)
        {
            FilterHandler handler = PreFilterSelectionEvent;
            return handler == null ? index : handler(index);
        }
    }
}
