/*
 * One sample row of a sample sheet, built from the sheet's workflow field list and optionally
 * filled from a plate sample. The constructor picks which workflow fields exist based on the index
 * reads and kit, and records their column order in FieldOrder. It then copies plate values through
 * SetValue, so index sequences are derived along the way, with the I5 sequence
 * reverse-complemented for some instruments. The header writer and the row writer must emit
 * matching comma-separated columns, including extra GenomeFolder columns. Parse fills values back
 * by export name.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using IEM.Model.Sample;
using IEM.Model.SamplePlate;

namespace IEM.Model.SampleSheet
{
	public class SampleSheetSample
	{

		/// <summary>
		/// Holds every created field, including a Genome field that is kept out of FieldOrder. Only
		/// FieldOrder sets the exported columns and their order.
		/// </summary>
		public Dictionary<SampleFieldType, SampleField> Data { get; protected set; } = new Dictionary<SampleFieldType, SampleField>();

		protected SampleSheet _sheet;

		public List<SampleFieldType> FieldOrder { get; protected set; } = new List<SampleFieldType>();

		#region Properties

		public string Plate { get { return GetValue(SampleFieldType.Plate); } }
		public string Well { get { return GetValue(SampleFieldType.Well); } }

		public string SampleID { get { return GetValue(SampleFieldType.SampleID); } }

		public string SampleName { get { return GetValue(SampleFieldType.SampleName); } }

		public string SampleProject { get { return GetValue(SampleFieldType.SampleProject); } }

		public string Description { get { return GetValue(SampleFieldType.SampleDescription); } }

		public string IndexI7
		{
			get { return GetValue(SampleFieldType.Index1_I7_ID); }
			set { SetValue(SampleFieldType.Index1_I7_ID, value); }
		}

		public string IndexI5 { get { return GetValue(SampleFieldType.Index2_I5_ID); } }

		public string Manifest
		{
			get { return GetValue(SampleFieldType.Manifest); }
			set { SetValue(SampleFieldType.Manifest, value); }
		}
		public string NexteraManifest
		{
			get { return GetValue(SampleFieldType.NexteraManifest); }
			set { SetValue(SampleFieldType.NexteraManifest, value); }
		}
		/// <summary>
		/// Written in place of the manifest name in each manifest column of the exported row.
		/// </summary>
		public char ManifestKey { get; set; }

		public string Genome { get { return GetValue(SampleFieldType.Genome); } }

		public string InsertSize { get { return GetValue(SampleFieldType.InsertSize); } }

		public int Lane { get; set; }

		#endregion

		public SampleSheetSample(IEM.Model.SamplePlate.PlateSample plateSample, SampleSheet sheet)
		{
			// A sheet is required because the field list, kit, read count and instrument all come
			// from it.
			if (sheet == null)
				throw new ArgumentException();

			_sheet = sheet;
			this.Lane = 1;

			foreach (var sheetField in _sheet.Workflow.SampleSheetFields)
			{
				var required = sheetField.Item2;
				var type = sheetField.Item1;

				// With no index reads, every index column and the index well are skipped; with one
				// read, only the I5 columns are skipped.
				if (_sheet.IndexReads == 0 && (type == SampleFieldType.Index1_I7_ID || type == SampleFieldType.Index1_I7_Sequence ||
					  type == SampleFieldType.Index2_I5_ID || type == SampleFieldType.Index2_I5_Sequence || type == SampleFieldType.IndexPlateWell))
					continue;

				if (_sheet.IndexReads == 1 && (type == SampleFieldType.Index2_I5_ID || type == SampleFieldType.Index2_I5_Sequence))
					continue;

				// The index well exists only for pre-plated kits.
				if (type == SampleFieldType.IndexPlateWell && !_sheet.IndexKit.IsPrePlated)
					continue;

				// Null leaves editability to the factory; only index IDs on pre-plated kits are
				// forced read-only.
				bool? isEditable = null;
				if (type == SampleFieldType.Index1_I7_ID || type == SampleFieldType.Index2_I5_ID)
				{
					if (_sheet.IndexKit.IsPrePlated)
						isEditable = false;
				}

				Data.Add(type, SampleFieldFactory.CreateField(type, required, isEditable));

				// When the workflow has a Nextera manifest, Genome stays in Data but gets no
				// column, because a GenomeFolder value is written after the manifest column
				// instead.
				if (type == SampleFieldType.Genome)
				{
					if (_sheet.Workflow.SampleSheetFields.Any(s => s.Item1 == SampleFieldType.NexteraManifest))
						continue;
				}
				FieldOrder.Add(type);
			}

			if (plateSample != null)
			{
				string i7 = plateSample.GetValue(SampleFieldType.Index1_I7_ID);
				string i5 = plateSample.GetValue(SampleFieldType.Index2_I5_ID);

				// A virtual kit translates the plate kit's index IDs into its own IDs before they
				// are stored.
				if (_sheet.IndexKit.IsVirtualKit)
				{
					i7 = _sheet.IndexKit.GetVirtualIndexID(i7, plateSample.Plate.IndexKit);
					i5 = _sheet.IndexKit.GetVirtualIndexID(i5, plateSample.Plate.IndexKit);
				}

				// IndexPlateWell is set before the index IDs, so the IDs copied from the plate
				// overwrite any IDs derived from the well. Fields this row lacks are skipped by
				// SetValue.
				SetValue(SampleFieldType.Well, new PlateLocation(plateSample.PlateLocation.Row, plateSample.PlateLocation.Column).ToString());
				SetValue(SampleFieldType.Plate, plateSample.Plate.ID);
				SetValue(SampleFieldType.SampleProject, plateSample.GetValue(SampleFieldType.SampleProject));
				SetValue(SampleFieldType.SampleDescription, plateSample.GetValue(SampleFieldType.SampleDescription));
				SetValue(SampleFieldType.SampleName, plateSample.GetValue(SampleFieldType.SampleName));
				SetValue(SampleFieldType.SampleID, plateSample.GetValue(SampleFieldType.SampleID));
				SetValue(SampleFieldType.IndexPlateWell, plateSample.GetValue(SampleFieldType.IndexPlateWell));
				SetValue(SampleFieldType.Index1_I7_ID, i7);
				SetValue(SampleFieldType.Index2_I5_ID, i5);
				SetValue(SampleFieldType.Manifest, plateSample.GetValue(SampleFieldType.Manifest));
				SetValue(SampleFieldType.NexteraManifest, plateSample.GetValue(SampleFieldType.NexteraManifest));
			}
		}
		public string GetValue(int colIndex)
		{
			// Throws for a colIndex outside FieldOrder, whereas the setter ignores columns past
			// the end.
			return GetValue(this.FieldOrder[colIndex]);
		}

		public string GetValue(SampleFieldType type)
		{
			SampleField sf = null;
			if (this.Data.TryGetValue(type, out sf))
				return sf.Value;
			// Returns null rather than an empty string for a field this row lacks.
			return null;
		}

		public void SetValue(int col, string value)
		{
			if (col < this.FieldOrder.Count)
				this.SetValue(this.FieldOrder[col], value);
		}

		public void SetValue(SampleFieldType type, string value)
		{
			// Types not in this row are ignored, so a cascade to an absent sequence field does
			// nothing.
			if (!Data.ContainsKey(type)) return;
			this.Data[type].Value = value;

			if (type == SampleFieldType.IndexPlateWell)
			{
				SetValue(SampleFieldType.Index1_I7_ID, string.IsNullOrEmpty(value) ? "" : _sheet.IndexKit.GetIndexNameForWell(value, false));
				SetValue(SampleFieldType.Index2_I5_ID, string.IsNullOrEmpty(value) ? "" : _sheet.IndexKit.GetIndexNameForWell(value, true));
			}
			else if (type == SampleFieldType.Index1_I7_ID)
			{
				SetValue(SampleFieldType.Index1_I7_Sequence, string.IsNullOrEmpty(value) ? "" : _sheet.IndexKit.GetSequenceForIndex(value, false));
			}
			else if (type == SampleFieldType.Index2_I5_ID)
			{
				var sequence = string.IsNullOrEmpty(value) ? "" : _sheet.IndexKit.GetSequenceForIndex(value, true);

				// The reverse complement always applies on NextSeq/MiniSeq. On HiSeq 3000/4000 it
				// applies unless the run is dual-index single-end: two index reads with paired-end
				// are reversed, while two index reads with single-end keep the kit sequence.
				bool dualIndexSingleEnd = _sheet.IndexReads == 2 && !_sheet.PairedEnd;
				if (!string.IsNullOrEmpty(sequence) && (_sheet.Instrument == InstrumentType.NextSeq_MiniSeq || _sheet.Instrument == InstrumentType.HiSeq3000_4000 && !dualIndexSingleEnd))
					sequence = SampleSheet.GetReverseComplement(sequence);

				SetValue(SampleFieldType.Index2_I5_Sequence, sequence);
			}
		}

		public virtual bool Valid
		{
			get
			{
				// Only fields in FieldOrder are checked, so a hidden Genome field never makes a
				// row invalid.
				foreach (var fieldType in FieldOrder)
				{
					SampleField sf = Data[fieldType];
					if (sf.Required && (string.IsNullOrEmpty(sf.Value)))
						return false;
				}

				return true;
			}
		}

		public virtual void WriteColumnHeadersToSampleSheet(StreamWriter sw)
		{
			if (this.FieldOrder.Count > 0)
			{
				// The first header has no leading comma. Each Nextera manifest header is followed
				// by GenomeFolder, matching the value that WriteToSampleSheet writes after it.
				sw.Write(Data[FieldOrder[0]].ExportName);

				for (int i = 1; i < FieldOrder.Count; i++)
				{
					sw.Write("," + Data[FieldOrder[i]].ExportName);
					if (FieldOrder[i] == SampleFieldType.NexteraManifest)
						sw.Write(",GenomeFolder");
				}

				// These two applications, compared case-insensitively, get a trailing GenomeFolder
				// column that WriteToSampleSheet fills.
				if (_sheet.Application.ToLower() == "human genome resequencing" || _sheet.Application.ToLower() == "truseq bovine")
					sw.Write(",GenomeFolder");
			}
		}

		public virtual void WriteToSampleSheet(StreamWriter sw)
		{
			if (this.FieldOrder.Count > 0)
			{
				// The first column is written as its stored value; the ManifestKey substitution
				// below applies from the second column on.
				sw.Write(this.Data[this.FieldOrder[0]].Value);

				for (int i = 1; i < this.FieldOrder.Count; i++)
				{
					var fieldType = FieldOrder[i];
					var data = Data[fieldType];

					if (data.FieldType == SampleFieldType.Manifest || data.FieldType == SampleFieldType.NexteraManifest)
						sw.Write("," + ManifestKey);
					else
						sw.Write("," + data.Value);

					if (data.FieldType == SampleFieldType.NexteraManifest)
					{
						// The genome comes from the manifest file named by the stored value, found
						// in the manifest repository with the prep kit's extension; for example,
						// value X with extension E reads X.E.
						var nManifest = Data[FieldOrder[i]].Value;
						var manifestFile = Path.Combine(Statics.ManifestRepository, nManifest + "." + _sheet.SamplePrepKit.ManifestExtension);
						sw.Write("," + IEM.Model.Manifest.NexteraManifest.GetReferenceGenome(manifestFile));
					}
				}

				// Appends the first matching genome; if none matches the column is left empty, so
				// the row still matches the header.
				if (_sheet.Application.ToLower() == "human genome resequencing")
				{
					sw.Write(",");
					foreach (var g in IEM.Model.Genome.AllGenomes)
					{
						if (g.Name.Contains("Homo_sapiens"))
						{
							sw.Write(g.Name);
							break;
						}
					}
				}
				else if (_sheet.Application.ToLower() == "truseq bovine")
				{
					sw.Write(",");
					foreach (var g in IEM.Model.Genome.AllGenomes)
					{
						// The genome name must contain both the species and the assembly name.
						if (g.Name.Contains("Bos_taurus") && g.Name.Contains("UMD3.1"))
						{
							sw.Write(g.Name);
							break;
						}
					}
				}
			}
		}

		internal void Parse(Dictionary<string, string> sampleDict)
		{
			// Fields are matched by export name, and dictionary keys with no matching field are
			// ignored. Matched values go through SetValue, so dependent index fields are
			// recomputed.
			foreach (var type in Data.Keys)
			{
				if (sampleDict.ContainsKey(Data[type].ExportName))
					SetValue(type, sampleDict[Data[type].ExportName]);
			}
		}
	}
}
