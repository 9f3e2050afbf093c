/*
 * Holds the editable fields of one sample at a plate location and maps them to grid columns whose
 * layout depends on the owning Plate's IndexReads value (0, 1 or 2). ColumnLabels, ColumnWidths,
 * TextForColumn and SetValue share that mapping and are virtual so kit-specific subclasses can
 * insert extra columns such as a manifest. Plate must be assigned before those members or Valid
 * are used, since they read _plate.IndexReads. Parse builds a sample without a plate. Serialize
 * and the static Parse share one tab-separated line format.
 */
using System;
using System.IO;

namespace Sample_Sheet_Generator.DataObjects
{
    public class PlateSample
    {
        protected PlateLocation _location;
        protected Plate _plate;
        /// <summary>
        /// Text fields start as empty strings so the Length checks in Valid and SampleEmpty work on
        /// a fresh sample.
        /// </summary>
        protected string _indexI5 = "";
        protected string _indexI7 = "";
        protected string _sampleID = "";
        protected string _sampleName = "";
        protected string _description = "";
        protected string _sampleProject = "";

        /// <summary>
        /// This field is private, so subclasses reach it only through the Manifest property. The
        /// base class never shows it in the grid or saves it.
        /// </summary>
        private string _manifest = "";
    
        /// <summary>
        /// Shared label texts let the base and subclass column lists use identical header strings.
        /// </summary>
        public static string I7_COLUMN_LABEL = "Index1 (I7)";
        public static string I5_COLUMN_LABEL = "Index2 (I5)";
        public static string NEXTERA_MANIFEST_LABEL = "Nextera Manifest";

        public PlateLocation PlateLocation
        {
            get { return _location; }
            set { _location = value; }
        }

        public string IndexI5
        {
            get { return _indexI5; }
            set { _indexI5 = value; }
        }

        public string IndexI7
        {
            get { return _indexI7; }
            set { _indexI7 = value; }
        }

        public string SampleID
        {
            get { return _sampleID; }
            set { _sampleID = value; }
        }

        public string SampleName
        {
            get { return _sampleName; }
            set { _sampleName = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string SampleProject
        {
            get { return _sampleProject; }
            set { _sampleProject = value; }
        }

        public Plate Plate
        {
            get { return _plate; }
            set { _plate = value; }
        }

        public string Manifest
        {
            get { return _manifest; }
            set { _manifest = value; }
        }

        public virtual string[]ColumnLabels
        {
            get
            {
                // With IndexReads 0 no index column appears, 1 adds I7 at column 2, and 2 adds I7
                // and I5 at columns 2 and 3, pushing Sample Project and Description to the right.
                switch (_plate.IndexReads)
                {
                    case 0:  return new string[] { "Sample ID", "Sample Name", "Sample Project", 
                                                   "Description" };
                    case 1:  return new string[] { "Sample ID", "Sample Name", I7_COLUMN_LABEL,
                                                   "Sample Project", "Description"};
                    case 2:  return new string[] { "Sample ID", "Sample Name", I7_COLUMN_LABEL, I5_COLUMN_LABEL,
                                                   "Sample Project", "Description" };
                    default: return null; 
                }
            }
        }

        public virtual int[] ColumnWidths
        {
            get
            {
                // Widths line up one-to-one with the labels for the same IndexReads value.
                switch (_plate.IndexReads)
                {
                    case 0:  return new int[] { 80, 90, 100, 300 };
                    case 1:  return new int[] { 80, 90, 90, 100, 300};
                    case 2:  return new int[] { 80, 90, 90, 90, 100, 300 };
                    default: return null; 
                }
            }
        }

        /// <summary>
        /// For example, with IndexReads 1 column 3 returns the project, while with IndexReads 2 the
        /// same column returns the I5 index.
        /// </summary>
        public virtual string TextForColumn(int col)
        {
            if (_plate.IndexReads == 0)
            {
                switch (col)
                {
                    case 0:  return _sampleID;
                    case 1:  return _sampleName;
                    case 2:  return _sampleProject;
                    case 3:  return _description;
                }
            }
            if (_plate.IndexReads == 1)
            {
                switch (col)
                {
                    case 0:  return _sampleID;
                    case 1:  return _sampleName;
                    case 2:  return _indexI7;
                    case 3:  return _sampleProject;
                    case 4:  return _description;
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
                    case 4:  return _sampleProject;
                    case 5:  return _description;
                }
            }

            // Returns an empty string for a column beyond the layout or an IndexReads value
            // outside 0 to 2.
            return "";
        }

        /// <summary>
        /// Uses the same column mapping as TextForColumn. A column or IndexReads value with no
        /// match leaves every field unchanged.
        /// </summary>
        public virtual void SetValue(int col, string value)
        {
            if (_plate.IndexReads == 0)
            {
                switch (col)
                {
                    case 0:  _sampleID = value; break;
                    case 1:  _sampleName = value; break;
                    case 2:  _sampleProject = value; break;
                    case 3:  _description = value; break;
                }
            }
            if (_plate.IndexReads == 1)
            {
                switch (col)
                {
                    case 0:  _sampleID = value; break;
                    case 1:  _sampleName = value; break;
                    case 2:  _indexI7 = value; break;
                    case 3:  _sampleProject = value; break;
                    case 4:  _description = value; break;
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
                    case 4:  _sampleProject = value; break;
                    case 5:  _description = value; break;
                }
            }
        }

        public virtual bool Valid
        {
          get
          {
            // Only the indexes actually read are required. With IndexReads 0, or any value other
            // than 1 or 2, only a non-empty sample ID is needed.
            if (_plate.IndexReads == 2) { return (_sampleID.Length > 0 && _indexI5.Length > 0 && _indexI7.Length > 0); }
            if (_plate.IndexReads == 1) { return (_sampleID.Length > 0 && _indexI7.Length > 0); }
            return                              (_sampleID.Length > 0);
          }
        }


        public virtual void Serialize(StreamWriter sw)
        {
            // Layout is location, ID, I7, I5, project, description, name, and both indexes are
            // always written whatever IndexReads is.
            sw.WriteLine(_location.ToString() + "\t"
                       + _sampleID + "\t"
                       + _indexI7 + "\t"
                       + _indexI5 + "\t"
                       + _sampleProject + "\t"
                       + _description + "\t"
                       + _sampleName);
        }

        /// <summary>
        /// The version argument is not used by this layout.
        /// </summary>
        public static PlateSample Parse(string line, int version)
        {
            PlateSample sample = new PlateSample();
            string[] words = line.Split('\t');

            sample.PlateLocation = PlateLocation.Parse(words[0]);
            sample.SampleID = words[1];
            sample.IndexI7 = words[2];
            sample.IndexI5 = words[3];
            sample.SampleProject = words[4];
            sample.Description = words[5];

            // Lines with only six fields keep the default empty sample name.
            if (words.Length > 6) sample.SampleName = words[6];

            return sample;
        }



        /// <summary>
        /// True when every text field is empty. Manifest and the plate location are not checked.
        /// </summary>
        public bool SampleEmpty
        {
          get
          {
            if (_sampleID.Length   > 0) return false;
            if (_sampleName.Length > 0) return false;
            if (_indexI7.Length    > 0) return false;
            if (_indexI5.Length    > 0) return false;
            if (_sampleProject.Length > 0) return false;
            if (_description.Length   > 0) return false;
            return true;
          }
        }

    }
}
