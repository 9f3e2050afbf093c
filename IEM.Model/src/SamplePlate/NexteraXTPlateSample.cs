/*
 * A plate sample used when the index kit needs a Nextera manifest. Its columns follow the amplicon
 * layout, with a Nextera manifest column in place of the plain manifest.
 */
using IEM.Model.Sample;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace IEM.Model.SamplePlate
{
	public class NexteraXTPlateSample : PlateSample
	{
		public NexteraXTPlateSample(Plate plate, PlateLocation well) : base(plate, well)
		{
		}

		protected override void ConstructFields()
		{
			_fields = new OrderedDictionary();

			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleID));
			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleName));
			if (Plate.IndexKit.IsPrePlated && Plate.IndexReads != 0)
				AddField(SampleFieldFactory.CreateField(SampleFieldType.IndexPlateWell));
			// Unlike the base and amplicon layouts, the index ID fields here keep the factory's
			// default editability even for pre-plated kits.
			if (Plate.IndexReads != 0)
				AddField(SampleFieldFactory.CreateField(SampleFieldType.Index1_I7_ID));
			if (Plate.IndexReads == 2)
				AddField(SampleFieldFactory.CreateField(SampleFieldType.Index2_I5_ID));

			AddField(SampleFieldFactory.CreateField(SampleFieldType.NexteraManifest));

			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleProject));
			AddField(SampleFieldFactory.CreateField(SampleFieldType.SampleDescription));
		}
	}
}
