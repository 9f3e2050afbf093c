/*
 * Represents one plate well for a kit flagged with a Nextera manifest, adding a manifest column to
 * the grid just before Sample Project. Column positions shift with Plate.IndexReads, because index
 * columns disappear when fewer index reads are used. ColumnLabels, ColumnWidths, SetValue and
 * TextForColumn must therefore all switch on the same value to stay aligned. Serialize always
 * writes the eight-field line with both indexes and the manifest, and Parse reads that layout back
 * when given version 2.
 */
using System;
using System.IO;

namespace Sample_Sheet_Generator.DataObjects
{
    public class NexteraXTPlateSample : PlateSample
    {
        public override string[] ColumnLabels
        {
            get
            {
                // With IndexReads 1 the manifest sits at column 3, and with IndexReads 2 it moves
                // to column 4. Any IndexReads other than 0, 1 or 2 yields null.
                switch (_plate.IndexReads)
                {
                    case 0:  return new string[] { "Sample ID", "Sample Name", NEXTERA_MANIFEST_LABEL,
                                                   "Sample Project", "Description" };
                    case 1:  return new string[] { "Sample ID", "Sample Name", I7_COLUMN_LABEL, NEXTERA_MANIFEST_LABEL,
                                                   "Sample Project", "Description" };
                    case 2:  return new string[] { "Sample ID", "Sample Name", I7_COLUMN_LABEL, I5_COLUMN_LABEL,
                                                   NEXTERA_MANIFEST_LABEL,
                                                   "Sample Project", "Description" };
                    default: return null;
                }
                 
            }
        }

        public override int[] ColumnWidths
        {
            get
            {
                // Each array has one width per label above for the same IndexReads value, with 130
                // for the manifest column.
                switch (_plate.IndexReads)
                {
                    case 0:  return new int[] { 80, 90, 130, 100, 300 };
                    case 1:  return new int[] { 80, 90, 90, 130, 100, 300 };
                    case 2:  return new int[] { 80, 90, 90, 90, 130, 100, 300 };
                    default: return null;
                }
            }
        }

        public override void SetValue(int col, string value)
        {
            // The three blocks are checked independently. For an IndexReads value outside 0 to 2,
            // or a column past the end of the layout, nothing is stored.
            if (_plate.IndexReads == 0)
            {
                switch (col)
                {
                    case 0:  _sampleID = value; break;
                    case 1:  _sampleName = value; break;
                    case 2:  Manifest = value; break;
                    case 3:  _sampleProject = value; break;
                    case 4:  _description = value; break;
                }
            }
            if (_plate.IndexReads == 1)
            {
                switch (col)
                {
                    case 0:  _sampleID = value; break;
                    case 1:  _sampleName = value; break;
                    case 2:  _indexI7 = value; break;
                    case 3:  Manifest = value; break;
                    case 4:  _sampleProject = value; break;
                    case 5:  _description = value; break;
                }
            }
            if (_plate.IndexReads == 2)
            {
                switch (col)
                {
                    case 0:  _sampleID = value; break;
                    case 1:  _sampleName = value; break;
                    case 2:  _indexI7 = value; break;
                    case 3:  _indexI5 = value; break;
                    case 4:  Manifest = value; break;
                    case 5:  _sampleProject = value; break;
                    case 6:  _description = value; break;
                }
            }

        }  

        public override string TextForColumn(int col)
        {
            if (_plate.IndexReads == 0)
            {
                switch (col)
                {
                    case 0: return _sampleID;
                    case 1: return _sampleName;
                    case 2: return Manifest;
                    case 3: return _sampleProject;
                    case 4: return _description;
                }
            }
            if (_plate.IndexReads == 1)
            {
                switch (col)
                {
                    case 0: return _sampleID;
                    case 1: return _sampleName;
                    case 2: return _indexI7;
                    case 3: return Manifest;
                    case 4: return _sampleProject;
                    case 5: return _description;
                }
            }
            if (_plate.IndexReads == 2)
            {
                switch (col)
                {
                    case 0:  return _sampleID;
                    case 1:  return _sampleName;
                    case 2:  return _indexI7;
                    case 3:  return _indexI5;
                    case 4:  return Manifest;
                    case 5:  return _sampleProject;
                    case 6:  return _description;
                }
            }
            // Reached for out-of-range columns or IndexReads values. Unlike the base class, which
            // returns an empty string here, this returns null.
            return null;
        }

        public override bool Valid
        {
            get
            {
                // A manifest is required on top of the base checks, which themselves depend on
                // IndexReads.
                return (base.Valid && (Manifest.Length > 0));
            }
        }

        public override void Serialize(StreamWriter sw)
        {
            // Both index fields are written with whatever values they hold, even when IndexReads
            // hides them in the grid.
            sw.WriteLine(_location.ToString() + "\t"
                       + _sampleID + "\t"
                       + _indexI7 + "\t"
                       + _indexI5 + "\t"
                       + Manifest + "\t"
                       + _sampleProject + "\t"
                       + _description + "\t"
                       + _sampleName);
        }

        public new static NexteraXTPlateSample Parse(string line, int version)
        {
            NexteraXTPlateSample sample = new NexteraXTPlateSample();
            string[] words = line.Split('\t');

            sample.PlateLocation = PlateLocation.Parse(words[0]);
            sample.SampleID = words[1];
            sample.IndexI7 = words[2];
            sample.IndexI5 = words[3];
            // start shifts the remaining fields by one when a manifest field is present.
            int start = 0;
            // Only version 2 lines carry a manifest at field 4, matching what Serialize writes.
            // For any other version the manifest is cleared and project, description and name come
            // from fields 4, 5 and 6.
            if (version == 2)
            {
                sample.Manifest = words[4];
                start = 1;
            }
            else
              sample.Manifest = "";

            sample.SampleProject = words[4+start];
            sample.Description = words[5+start];
            // The name field is read without a length check, so a line must hold at least seven
            // fields, or eight for version 2.
            sample.SampleName = words[6+start];

            return sample;
        }
    }
}
