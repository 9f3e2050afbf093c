/*
 * Holds the 96 wells of a plate, an 8 by 12 grid addressed with one-based row and column, together
 * with the prep kit, index read count and assay settings. It saves and loads them as a
 * tab-separated text file. Serialize writes a version 2 header, the non-empty wells and an
 * [AssaySettings] section. Deserialize accepts versions 1 and 2, picks a sample parser from the
 * kit, places each sample by its own location, and passes the file version on to the sample
 * parsers.
 */
using System;
using System.IO;
using SampleSheetCommon.DataObjects;

namespace Sample_Sheet_Generator.DataObjects
{
    public class Plate
    {

        private string _ID;
        public string Filepath;
        private int _indexReads = 0;
        /// <summary>
        /// Indexed [row - 1, col - 1], so rows 1 to 8 and columns 1 to 12 are valid; anything else
        /// throws an index exception when the sample is stored.
        /// </summary>
        private PlateSample[,] _samples = new PlateSample[8, 12];
        protected AssaySettings _assaySettings;


        public PlateSample constructSample(int row, int col)
        {
            PlateSample ps = PlateSampleFactory.ConstructSample(this);
            ps.PlateLocation = new PlateLocation(row, col);
            ps.Plate = this;
            _samples[row - 1, col - 1] = ps; // knock down one so rows and cols are zero based.
            // The first call gives the plate an empty set of assay settings; later calls keep them.
            if (_assaySettings == null)
                _assaySettings = new AssaySettings();
            return ps;
        }

        /// <summary>
        /// An ID to associate with this plate.
        /// </summary>
        public string ID
                {
            get { return _ID; }
            set { _ID = value; }
            }
        public SamplePrepKit SamplePrepKit { get; set; }
        public int IndexReads { get { return _indexReads; } set { _indexReads = value; } }
        public PlateSample[,] Samples { get { return _samples; } set { _samples = value; } }
        public AssaySettings AssaySettings { get { return _assaySettings; } set { _assaySettings = value; } }

        public static Plate Deserialize(string filepath)
        {
            Plate result = new Plate();
            char[] sep = new char[] { '\t' };

            using (StreamReader sr = new StreamReader(filepath))
            {
                string line = sr.ReadLine();
                int fileVersion = 0;
                // The first line must be exactly Version, a tab and 1 or 2; any other first line,
                // including an empty file, throws.
                if (line == "Version\t1")
                    fileVersion = 1;
                if (line == "Version\t2")
                    fileVersion = 2;
                if (fileVersion != 1 && fileVersion != 2)
                    throw new Exception("Unsupported Plate File Version " + line);
                line = sr.ReadLine();
                // Header lines hold a label, a tab and a value, and the second tab-separated field
                // is taken, so a line without a tab throws.
                result.ID = line.Split(sep)[1];
                result.SamplePrepKit = SamplePrepKit.SamplePrepKitFromString(sr.ReadLine().Split(sep)[1]);
                result.AssaySettings = new AssaySettings();
                result.IndexReads = int.Parse(sr.ReadLine().Split(sep)[1]);
                // Skips the IndexCycles line that Serialize writes; the value is not read back.
                sr.ReadLine();
                while ((line = sr.ReadLine())!= null)
                {
                    if (line.Length == 0) // blank line terminates warnings
                        break;
                    // Reads every remaining line as a setting, so the settings section must come
                    // last. A matching label needs a value after a tab, and a repeated label
                    // throws on the duplicate key.
                    if (line.StartsWith("[AssaySettings]"))
                    {
                        // format is
                        // AssaySettingLabel <tab> Value
                        //
                        // that must exactly match the labels in the array.   No warnings or errors are shown for unrecognized settings. 
                        while ((line = sr.ReadLine()) != null)
                        {
                            string[] assayLabelValue = line.Split(sep);
                            foreach (AssaySettingsParamater asp in result.AssaySettings.Parameters)
                                if (asp.LabelInSampleSheet == assayLabelValue[0])
                                    result.AssaySettings.ParamsDictionary.Add(asp, assayLabelValue[1]);
                        }
                        break;
                    }
                    PlateSample sample;
                    // The kit decides the sample type: CAT kits take precedence over Nextera
                    // manifest kits, and all other kits use the base parser.
                    if (result.SamplePrepKit.HasCAT)
                        sample = AmpliconPlateSample.Parse(line, fileVersion);
                    else
                        if (result.SamplePrepKit.HasNexteraManifest)
                        sample = NexteraXTPlateSample.Parse(line, fileVersion);
                    else
                        sample = PlateSample.Parse(line, fileVersion);
                    sample.Plate = result;
                    result._samples[sample.PlateLocation.Row - 1, sample.PlateLocation.Col - 1] = sample;
                }
            }
            result.Filepath = filepath;
            return result;
        }
        public void Serialize(string filepath)
        {
            using (StreamWriter sw = new StreamWriter(filepath))
            {
                sw.WriteLine("Version\t2");
                sw.WriteLine("ID\t" + _ID);
                sw.WriteLine("Assay\t" + SamplePrepKit.Name);
                sw.WriteLine("IndexReads\t" + _indexReads);
                sw.WriteLine("IndexCycles\t" + SamplePrepKit.IndexCycles);

                // Foreach over a 2-D array visits the wells row by row, columns 1 to 12 within
                // each row, and empty wells are skipped.
                foreach (PlateSample sample in _samples)
                    if (sample != null)
                        sample.Serialize(sw);
                // No blank line comes before this header; Deserialize recognises the section by
                // its prefix instead.
                sw.WriteLine("[AssaySettings]");
                foreach (AssaySettingsParamater k in _assaySettings.ParamsDictionary.Keys)
                    sw.WriteLine(k.LabelInSampleSheet + "\t" + _assaySettings.ParamsDictionary[k]);

            }
            Filepath = filepath;

        }
    }
}
