/*
 * One sample column: its field kind, grid label and width, export header name, whether it must be
 * filled and may be edited, and its text value, which starts empty rather than null.
 */
namespace IEM.Model.Sample
{
	public class SampleField
	{
		public SampleFieldType FieldType { get; private set; }
		public string ColumnLabel { get; private set; }
		public int ColumnWidth { get; private set; }
		public bool Required { get; private set; }
		public bool CanEdit { get; private set; }
		public string ExportName { get; set; }


		public string Value { get; set; } = "";

		public SampleField(SampleFieldType fieldType, string uiLabel, int width, string exportName = null, bool required = false, bool canEdit = true)
		{
			this.FieldType = fieldType;
			this.ColumnLabel = uiLabel;
			this.ColumnWidth = width;
			this.Required = required;
			this.CanEdit = canEdit;
			this.ExportName = exportName;
		}
	}
}
