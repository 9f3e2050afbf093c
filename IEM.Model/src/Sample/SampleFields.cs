/*
 * Two parallel sets of string constants for the same sample columns: labels shown to the user, and
 * the names used when exporting. Most export names swap spaces for underscores, but several differ
 * more than that.
 */
namespace IEM.Model.Sample
{
	public class FieldUIConstants
	{
		public const string SAMPLE_ID_LABEL = "Sample ID";
		public const string SAMPLE_NAME_LABEL = "Sample Name";
		public const string SAMPLE_WELL_LABEL = "Well";
		public const string SAMPLE_PLATE_LABEL = "Plate";
		public const string SAMPLE_REF_LABEL = "SampleRef";
		public const string I7_LABEL = "Index1 (I7)";
		public const string I7_SEQUENCE_LABEL = "I7 Sequence";
		public const string I5_LABEL = "Index2 (I5)";
		public const string I5_SEQUENCE_LABEL = "I5 Sequence";
		public const string NEXTERA_MANIFEST_LABEL = "Nextera Manifest";
		public const string MANIFEST_LABEL = "Manifest";
		public const string SAMPLE_PROJECT_LABEL = "Sample Project";
		public const string DESCRIPTION_LABEL = "Description";
		public const string INDEX_PLATE_WELL_LABEL = "Index Well";
		public const string GENOME_LABEL = "Genome Folder";
		public const string INSERT_SIZE_LABEL = "Insert Size";
		public const string NORMALIZE_LABEL = "Normalize";
	}

	/// <summary>
	/// Export names can differ in more than case and underscores: the I7 sequence exports as index
	/// and the I5 sequence as index2.
	/// </summary>
	public class FieldExportConstants
	{
		public const string SAMPLE_ID_EXPORT = "Sample_ID";
		public const string SAMPLE_NAME_EXPORT = "Sample_Name";
		public const string SAMPLE_WELL_EXPORT = "Sample_Well";
		public const string SAMPLE_PLATE_EXPORT = "Sample_Plate";
		public const string SAMPLE_REF_EXPORT = "SampleRef";
		public const string INDEX_PLATE_WELL = "Index_Plate_Well";
		public const string I7_EXPORT = "I7_Index_ID";
		public const string I7_SEQUENCE_EXPORT = "index";
		public const string I5_EXPORT = "I5_Index_ID";
		public const string I5_SEQUENCE_EXPORT = "index2";
		/// <summary>
		/// Both manifest kinds share the export name Manifest.
		/// </summary>
		public const string NEXTERA_MANIFEST_EXPORT = "Manifest";
		public const string MANIFEST_EXPORT = "Manifest";
		public const string SAMPLE_PROJECT_EXPORT = "Sample_Project";
		public const string DESCRIPTION_EXPORT = "Description";
		public const string GENOME_EXPORT = "GenomeFolder";
		/// <summary>
		/// Unlike most export names, this one keeps a space.
		/// </summary>
		public const string INSERT_SIZE_EXPORT = "Insert Size";
		public const string NORMALIZE_EXPORT = "Normalize";
	}
}
