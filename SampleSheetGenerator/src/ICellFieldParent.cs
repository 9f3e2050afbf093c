using SourceGrid2;

namespace Sample_Sheet_Generator
{
    /// <summary>
    /// The form that owns a grid of CellField cells: the manifest editor or the plate samples page.
    /// Each cell forwards its edits to it.
    /// </summary>
    public interface ICellFieldParent
    {
        /// <summary>
        /// Called after a CellField's value changed, by an edit in the grid or by code.
        /// </summary>
        void OnValueChanged(PositionEventArgs e);
    }
}
