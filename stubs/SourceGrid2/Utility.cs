// Stand-in for SourceGrid2 (not served by any registry): only what the program uses.
using System;
using System.ComponentModel;
using SourceGrid2.DataModels;

namespace SourceGrid2
{
    /// <summary>The user actions that open a cell's editor.</summary>
    [Flags]
    public enum EditableMode
    {
        /// <summary>The cell becomes the focused cell (a click or an arrow key).</summary>
        Focus = 1,
        SingleClick = 2,
        DoubleClick = 4,
        F2Key = 8,
        /// <summary>A printable key typed on the focused cell; the key starts the new text.</summary>
        AnyKey = 16
    }

    public static class Utility
    {
        /// <summary>A text box editor for values of the given type.</summary>
        public static IDataModel CreateDataModel(Type type)
        {
            return new EditorTextBox(type);
        }

        internal static Type ValueTypeOf(IDataModel model)
        {
            EditorTextBox text = model as EditorTextBox;
            return text != null ? text.ValueType : typeof(string);
        }

        /// <summary>
        /// Converts edited text to the type: empty text gives "" for strings and null otherwise.
        /// Returns false when the text is not a value of that type.
        /// </summary>
        internal static bool TryConvert(Type type, string text, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                value = text;
                return true;
            }
            if (text.Trim().Length == 0)
                return true;
            try
            {
                value = TypeDescriptor.GetConverter(type).ConvertFromString(text.Trim());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
