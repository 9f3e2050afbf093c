/*
 * Keeps four folder paths (plates, sample sheets, manifests, genomes), stores them as XML and
 * builds plate file extensions. Each path starts as a sibling of the per-user application data
 * folder, and constructing an instance creates any folder that is missing. Load and Save record
 * the file they used in one static path shared by every instance, and the parameterless Save
 * reuses it. Load also passes the manifest folder to IEM.Model.Statics.
 */
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace Sample_Sheet_Generator
{
    public class Settings
    {
        #region Constructors

        /// <summary>
        /// XmlSerializer calls this constructor during Load too, so the default folders are created
        /// before the stored values replace the properties.
        /// </summary>
        public Settings()
        {
            // Field initializers run first; these lines replace their values with the full path of
            // the parent folder, so the stored paths contain no "..".
            DirectoryInfo dir = new DirectoryInfo(Application.UserAppDataPath);
            _platesRepository = Path.Combine(dir.Parent.FullName, "Plates");
            _sampleSheetRepository = Path.Combine(dir.Parent.FullName, "Sample Sheets");
            _manifestRepository = Path.Combine(dir.Parent.FullName, "Manifests");
            _genomeRepository = Path.Combine(dir.Parent.FullName, "Genomes");

            // Only the default folders are created here; a path set later through a property is
            // not checked or created.
            if (false == Directory.Exists(_platesRepository))
                Directory.CreateDirectory(_platesRepository);
            if (false == Directory.Exists(_sampleSheetRepository))
                Directory.CreateDirectory(_sampleSheetRepository);
            if (false == Directory.Exists(_manifestRepository))
                Directory.CreateDirectory(_manifestRepository);
            if (false == Directory.Exists(_genomeRepository))
                Directory.CreateDirectory(_genomeRepository);
        }
        #endregion // Constructors

        #region Properties

        private string _platesRepository = Path.Combine(Application.UserAppDataPath, @"..\Plates");
        private string _sampleSheetRepository = Path.Combine(Application.UserAppDataPath, @"..\Sample Sheets");
        private string _manifestRepository = Path.Combine(Application.UserAppDataPath, @"..\Manifests");
        private string _genomeRepository = Path.Combine(Application.UserAppDataPath, @"..\Genomes");

        /// <summary>
        /// XmlSerializer writes and reads these public read/write properties, which makes the four
        /// paths the saved content.
        /// </summary>
        public string PlatesRepository { get { return _platesRepository; } set { _platesRepository = value; } }
        public string SampleSheetRepository { get { return _sampleSheetRepository; } set { _sampleSheetRepository = value; } }
        public string ManifestRepository { get { return _manifestRepository; } set { _manifestRepository = value; } }
        public string GenomeRepository { get { return _genomeRepository; } set { _genomeRepository = value; } }

        #endregion // Properties

        #region Static Methods

        /// <summary>
        /// Static, so Save() on any instance writes to the file most recently loaded or saved by
        /// any instance.
        /// </summary>
        private static string _lastPath = "";

        /// <summary>
        /// Joins the kit's extension, the read count and, when reads are nonzero, the kit's index
        /// cycles. For example, extension "ab" with 2 reads and 8 cycles gives "ab28.plt", and 0
        /// reads gives "ab0.plt".
        /// </summary>
        public static string GetPlateExtension(IEM.Model.Kits.IndexKit indexKit, int numIndexReads)
        {
            string ext = indexKit.PlateExtension;

            if (0 == numIndexReads)
                return ext + numIndexReads + ".plt";
            else
                return ext + numIndexReads + indexKit.IndexCycles + ".plt";
        }
        public static string GetPlateExtension(IEM.Model.SamplePlate.Plate plate)
        {
            return GetPlateExtension(plate.IndexKit, plate.IndexReads);
        }
        public static string GetPlateExtension(IEM.Model.SampleSheet.SampleSheet sheet)
        {
            return GetPlateExtension(sheet.IndexKit, sheet.IndexReads);
        }
        public static Settings Load(string filepath)
        {
            FileInfo file = new FileInfo(filepath);
            // The path is recorded before the file is opened.
            _lastPath = file.FullName;

            using (FileStream stream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer xml = new XmlSerializer(typeof(Settings));
                Settings settings = xml.Deserialize(stream) as Settings;
                // Loading also makes the stored manifest folder the one IEM.Model uses.
                IEM.Model.Statics.ManifestRepository = settings.ManifestRepository;

                return settings;
            }
        }
        #endregion // Static Methods

        #region Instance Methods

        /// <summary>
        /// StreamWriter replaces any existing file; _lastPath is static and so is not written to
        /// the XML.
        /// </summary>
        public void Save(string filepath)
        {
            FileInfo file = new FileInfo(filepath);
            _lastPath = file.FullName;

            using (StreamWriter writer = new StreamWriter(filepath))
            {
                XmlSerializer xml = new XmlSerializer(typeof(Settings));
                xml.Serialize(writer, this);
            }
        }
        public void Save()
        {
            Save(_lastPath);
        }
        #endregion // Instance Methods
    }
}
