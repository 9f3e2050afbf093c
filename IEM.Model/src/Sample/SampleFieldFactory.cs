/*
 * Builds the SampleField for each supported SampleFieldType from a fixed table of constructor
 * arguments, with per-type defaults for the required and editable flags. A caller can override
 * either flag, and passing null keeps the type's default.
 */
using System;

namespace IEM.Model.Sample
{
    public static class SampleFieldFactory
    {
        /// <summary>
        /// In each case, a non-null required or editable argument replaces the default through ??.
        /// For example, CreateField(SampleFieldType.Well, required: true) yields required true and
        /// editable true, while CreateField(SampleFieldType.Well) yields required false.
        /// </summary>
        public static SampleField CreateField(SampleFieldType type, bool? required = null, bool? editable = null)
        {
            switch (type)
            {
                // SampleID, IndexPlateWell, the four index fields, Manifest, NexteraManifest,
                // Genome, InsertSize and Normalize default to required. SampleName, Plate, Well,
                // SampleRef, SampleProject and SampleDescription default to optional.
                case SampleFieldType.SampleID:
                    return new SampleField(SampleFieldType.SampleID, "Sample ID", 9 * 9, "Sample_ID", required ?? true, editable ?? true);
                case SampleFieldType.SampleName:
                    return new SampleField(SampleFieldType.SampleName, "Sample Name", 9 * 11, "Sample_Name", required ?? false, editable ?? true);
                case SampleFieldType.Plate:
                    return new SampleField(SampleFieldType.Plate, "Plate", 80, "Sample_Plate", required ?? false, editable ?? true);
                case SampleFieldType.Well:
                    return new SampleField(SampleFieldType.Well, "Well", 80, "Sample_Well", required ?? false, editable ?? true);
                case SampleFieldType.SampleRef:
                    return new SampleField(SampleFieldType.SampleRef, "SampleRef", 90, "SampleRef", required ?? false, editable ?? true);
                case SampleFieldType.IndexPlateWell:
                    return new SampleField(SampleFieldType.IndexPlateWell, "Index Well", 80, "Index_Plate_Well", required ?? true, editable ?? true);
                case SampleFieldType.Index1_I7_ID:
                    return new SampleField(SampleFieldType.Index1_I7_ID, "Index1 (I7)", 90, "I7_Index_ID", required ?? true, editable ?? true);
                case SampleFieldType.Index1_I7_Sequence:
                    // The I7 and I5 sequence types are the only ones here that default to not
                    // editable.
                    return new SampleField(SampleFieldType.Index1_I7_Sequence, "I7 Sequence", 90, "index", required ?? true, editable ?? false);
                case SampleFieldType.Index2_I5_ID:
                    return new SampleField(SampleFieldType.Index2_I5_ID, "Index2 (I5)", 90, "I5_Index_ID", required ?? true, editable ?? true);
                case SampleFieldType.Index2_I5_Sequence:
                    return new SampleField(SampleFieldType.Index2_I5_Sequence, "I5 Sequence", 90, "index2", required ?? true, editable ?? false);
                case SampleFieldType.SampleProject:
                    return new SampleField(SampleFieldType.SampleProject, "Sample Project", 100, "Sample_Project", required ?? false, editable ?? true);
                case SampleFieldType.SampleDescription:
                    return new SampleField(SampleFieldType.SampleDescription, "Description", 300, "Description", required ?? false, editable ?? true);
                case SampleFieldType.Manifest:
                    return new SampleField(SampleFieldType.Manifest, "Manifest", 140, "Manifest", required ?? true, editable ?? true);
                case SampleFieldType.NexteraManifest:
                    // Passes the same fourth argument, "Manifest", as the Manifest case, so the
                    // two types differ only in their type value and second string.
                    return new SampleField(SampleFieldType.NexteraManifest, "Nextera Manifest", 140, "Manifest", required ?? true, editable ?? true);
                case SampleFieldType.Genome:
                    return new SampleField(SampleFieldType.Genome, "Genome Folder", 280, "GenomeFolder", required ?? true, editable ?? true);
                case SampleFieldType.InsertSize:
                    return new SampleField(SampleFieldType.InsertSize, "Insert Size", 90, "Insert Size", required ?? true, editable ?? true);
                case SampleFieldType.Normalize:
                    return new SampleField(SampleFieldType.Normalize, "Normalize", 90, "Normalize", required ?? true, editable ?? true);
                default:
                    // Any SampleFieldType value not listed, including an integer cast outside the
                    // enum, throws NotSupportedException.
                    throw new NotSupportedException();
            }
        }
    }
}
