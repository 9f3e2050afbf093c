/*
 * Represents one plate well for a sample prep kit that carries a manifest. It always shows and
 * stores both index columns plus a manifest, whatever the plate's IndexReads is. The grid members
 * ColumnLabels, ColumnWidths, TextForColumn and SetValue share the same seven column positions.
 * Valid adds a non-empty manifest to the base checks, and Serialize and Parse share one
 * tab-separated line layout.
 */
using System;
using System.IO;

namespace Sample_Sheet_Generator.DataObjects
{
    public class AmpliconPlateSample : PlateSample
    {
        /// <summary>
        /// The seven labels are fixed and do not depend on Plate.IndexReads, unlike the base class.
        /// Their order matches the column numbers used by SetValue and TextForColumn.
        /// </summary>
        public override string[] ColumnLabels
        {
            get
            {
                return new string[] { "Sample ID", "Sample Name", I7_COLUMN_LABEL, I5_COLUMN_LABEL, 
                                                  "Manifest", "Sample Project", "Description" };
            }
        }

        public override int[] ColumnWidths
        {
            get
            {
                return new int[] { 80, 90, 90, 90, 90, 100, 300 };
            }
        }

        public override void SetValue(int col, string value)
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

        public override string TextForColumn(int col)
        {
            switch (col)
            {
                case 0: return _sampleID;
                case 1: return _sampleName;
                case 2: return _indexI7;
                case 3: return _indexI5;
                case 4: return Manifest;
                case 5: return _sampleProject;
                case 6: return _description;
            }
            return null;
        }

        public override bool Valid
        {
            get
            {
                return (base.Valid && (Manifest.Length > 0));
            }
        }

        /// <summary>
        /// Field order is location, ID, I7, I5, Manifest, project, description, name, and Parse
        /// reads fields back in this same order.
        /// </summary>
        public override void Serialize(StreamWriter sw)
        {
            sw.WriteLine(_location.ToString() + "\t"
                       + _sampleID + "\t"
                       + _indexI7 + "\t"
                       + _indexI5 + "\t"
                       + Manifest + "\t"
                       + _sampleProject + "\t"
                       + _description + "\t"
                       + _sampleName);
        }

        /// <summary>
        /// The version argument is not used by this layout.
        /// </summary>
        public new static AmpliconPlateSample Parse(string line, int version)
        {
            AmpliconPlateSample sample = new AmpliconPlateSample();
            string[] words = line.Split('\t');

            sample.PlateLocation = PlateLocation.Parse(words[0]);
            sample.SampleID = words[1];
            sample.IndexI7 = words[2];
            sample.IndexI5 = words[3];
            sample.Manifest = words[4];
            sample.SampleProject = words[5];
            sample.Description = words[6];

            // A line with only seven fields leaves SampleName at its initial empty string.
            if (words.Length > 7) sample.SampleName = words[7];

            return sample;
        }
    }
}
