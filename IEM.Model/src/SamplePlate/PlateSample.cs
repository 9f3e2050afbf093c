/*
 * One plate well's sample, held as fields keyed by field type, where insertion order is the column
 * order. Fields are built in the constructor through a virtual hook, so subclasses supply their
 * own layout. Values can be set by column position or by type. Setting an index well or index ID
 * fills in the dependent index fields from the plate's index kit. Serialize writes the well and
 * the values tab-separated, and Parse reads such a line back by position.
 */
using IEM.Model.Sample;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace IEM.Model.SamplePlate
{
	public class PlateSample
	{
		public PlateLocation PlateLocation { get; private set; }
		public Plate Plate { get; private set; }
		protected OrderedDictionary _fields = new OrderedDictionary();

		public PlateSample(Plate plate, PlateLocation well)
		{
			Plate = plate;
			PlateLocation = well;
			// The virtual call runs any override before a subclass constructor body does, so Plate
			// must be assigned first.
			ConstructFields();
		}

		protected virtual void ConstructFields()
		{
			_fields = new OrderedDictionary();

			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleID));
			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleName));

			// Index well and index ID columns exist only with at least one index read. Pre-plated
			// kits make the index IDs read-only, since the well determines them.
			if (Plate.IndexReads != 0)
			{
				if (Plate.IndexKit.IsPrePlated)
					AddField(SampleFieldFactory.CreateField(SampleFieldType.IndexPlateWell));
				AddField(SampleFieldFactory.CreateField(SampleFieldType.Index1_I7_ID, editable: !Plate.IndexKit.IsPrePlated));
			}
			if (Plate.IndexReads == 2)
				AddField(SampleFieldFactory.CreateField(SampleFieldType.Index2_I5_ID, editable: !Plate.IndexKit.IsPrePlated));

			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleProject));
			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleDescription));
		}

		protected void AddField(SampleField field)
		{
			// OrderedDictionary.Add throws on a duplicate key, so each field type can appear only
			// once per sample.
			_fields.Add(field.FieldType, field);
		}

		public List<SampleField> Fields => _fields.Values.Cast<SampleField>().ToList();

		public List<SampleFieldType> FieldTypes => _fields.Values.Cast<SampleField>().Select(f => f.FieldType).ToList();

		public string GetValue(int col)
		{
			// An out-of-range position returns an empty string instead of throwing.
			if (col < _fields.Count && col >= 0)
				return ((SampleField)_fields[col]).Value;
			return "";
		}

		public string GetValue(SampleFieldType type)
		{
			if (_fields.Contains(type))
				return ((SampleField)_fields[type]).Value;
			return "";
		}

		public void SetValue(int col, string value)
		{
			// Positions at or past the field count are ignored, so extra columns in a parsed line
			// are dropped.
			if (col < _fields.Count)
			{
				SetValue((SampleField)_fields[col], value);
			}
		}
		public void SetValue(SampleFieldType type, string value)
		{
			if (_fields.Contains(type))
			{
				SetValue((SampleField)_fields[type], value);
			}
		}

		private void SetValue(SampleField field, string value)
		{
			field.Value = value;

			// Setting the well fills both index IDs from the kit, and each ID then fills its
			// sequence field if this sample has one. An empty value clears them all.
			if (field.FieldType == SampleFieldType.IndexPlateWell)
			{
				SetValue(SampleFieldType.Index1_I7_ID, string.IsNullOrEmpty(value) ? "" : Plate.IndexKit.GetIndexNameForWell(value, false));
				SetValue(SampleFieldType.Index2_I5_ID, string.IsNullOrEmpty(value) ? "" : Plate.IndexKit.GetIndexNameForWell(value, true));
			}
			else if (field.FieldType == SampleFieldType.Index1_I7_ID)
				SetValue(SampleFieldType.Index1_I7_Sequence, string.IsNullOrEmpty(value) ? "" : Plate.IndexKit.GetSequenceForIndex(value, false));
			else if (field.FieldType == SampleFieldType.Index2_I5_ID)
				SetValue(SampleFieldType.Index2_I5_Sequence, string.IsNullOrEmpty(value) ? "" : Plate.IndexKit.GetSequenceForIndex(value, true));
		}

		public bool HasField(SampleFieldType type) => _fields.Contains(type);

		/// <summary>
		/// Valid when every required field has a non-empty value; a sample with no required fields
		/// is always valid.
		/// </summary>
		public bool Valid => _fields.Values.Cast<SampleField>().All(f => !f.Required || !string.IsNullOrEmpty(f.Value));

		public virtual void Serialize(StreamWriter sw)
		{
			// The well prints as text such as A01, or as empty for row or column 0.
			sw.WriteLine(PlateLocation + "\t" + string.Join("\t", Fields.Select(f => f.Value)));
		}

		public static PlateSample Parse(string line, int version, Plate plate)
		{
			// The first part is the well, and part i (from 1) goes to field i - 1. The file must
			// therefore use the same column layout as the sample that is built here and stored in
			// the grid at that well.
			var parts = line.Split('\t');
			PlateLocation pl = parts.Length > 0 ? Model.SamplePlate.PlateLocation.Parse(parts[0]) : new PlateLocation(0, 0);
			var s = plate.ConstructSample(pl.Row, pl.Column);
			for (int i = 1; i < parts.Length; i++)
			{
				s.SetValue(i - 1, parts[i]);
			}
			return s;
		}

		/// <summary>
		/// True when every field is null or empty.
		/// </summary>
		public bool SampleEmpty => _fields.Values.Cast<SampleField>().All(f => string.IsNullOrEmpty(f.Value));
	}
}
