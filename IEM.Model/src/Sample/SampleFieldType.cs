/*
 * Per-sample field kinds, covering identity, plate position, both index reads, project and
 * reference settings.
 */
namespace IEM.Model.Sample
{
    public enum SampleFieldType
    {
        SampleID, SampleName, Plate, Well, SampleRef, IndexPlateWell,
        Index1_I7_ID, Index1_I7_Sequence, Index2_I5_ID, Index2_I5_Sequence,
        SampleProject, SampleDescription, Manifest, NexteraManifest, Genome,
        InsertSize, Normalize
    }
}
