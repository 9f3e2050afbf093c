// Stand-in for SourceGrid2's SourceLibrary validator (not served by any registry): only what the program uses.
using System.Collections;

namespace SourceLibrary.ComponentModel.Validator
{
    /// <summary>
    /// The value rules of a data model: the values a drop-down offers, and the text an empty cell shows.
    /// </summary>
    public interface IValidator
    {
        /// <summary>The values offered by a drop-down editor, kept as the very collection that was given.</summary>
        ICollection StandardValues { get; set; }

        /// <summary>Text painted (greyed) in a cell whose value is null or empty.</summary>
        string NullDisplayString { get; set; }
    }
}
