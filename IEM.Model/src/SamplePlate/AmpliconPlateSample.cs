/*
 * A plate sample used when the plate's index kit requires a manifest. It lays out its columns like
 * the base sample, then adds a Manifest column between the index columns and the project and
 * description columns.
 */
using System.Collections.Specialized;
using IEM.Model.Sample;
using IEM.Model.Kits;

namespace IEM.Model.SamplePlate
{
	public class AmpliconPlateSample : PlateSample
	{
		public AmpliconPlateSample(Plate plate, PlateLocation well) : base(plate, well)
		{
		}

		protected override void ConstructFields()
		{
			_fields = new OrderedDictionary();

			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleID));
			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleName));
			// The index well column appears only for pre-plated kits with at least one index read.
			// Index IDs are then read-only, since the well sets them.
			if (Plate.IndexKit.IsPrePlated && Plate.IndexReads != 0)
				AddField(SampleFieldFactory.CreateField(SampleFieldType.IndexPlateWell));
			if (Plate.IndexReads != 0)
				AddField(SampleFieldFactory.CreateField(SampleFieldType.Index1_I7_ID, editable: !Plate.IndexKit.IsPrePlated));
			if (Plate.IndexReads == 2)
				AddField(SampleFieldFactory.CreateField(SampleFieldType.Index2_I5_ID, editable: !Plate.IndexKit.IsPrePlated));

			AddField(SampleFieldFactory.CreateField(SampleFieldType.Manifest));

			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleProject));
			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleDescription));
		}
	}
}
