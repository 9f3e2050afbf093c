/*
 * Tests the model against the definition files shipped beside the test assembly. It covers the
 * loaders and their error messages, round trips of plates and sample sheets through files,
 * validity rules, amplicon DS pairing and plates of a virtual kit. Definitions is an xUnit
 * collection fixture, built once for the Model statics collection and injected into ModelTests. It
 * fills the static kit, application and genome tables and points Statics.ManifestRepository at a
 * temp folder that it deletes afterwards. NewPlate and NewSheet build the plates and sheets that
 * the tests fill, save and check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IEM.Model;
using IEM.Model.Application;
using IEM.Model.IO;
using IEM.Model.Kits;
using IEM.Model.Manifest;
using IEM.Model.Sample;
using IEM.Model.SamplePlate;
using IEM.Model.SampleSheet;
using Xunit;

namespace RalnedexExperimentManager.Tests
{
    /// <summary>
    /// Loads the shipped definition files into the model's statics the way the program does at start.
    /// </summary>
    public class Definitions : IDisposable
    {
        /// <summary>
        /// Unique for each fixture. Tests put their manifests, plates, sheets and bad definition
        /// folders here, and Dispose deletes them all at once.
        /// </summary>
        public readonly string Temp = Path.Combine(Path.GetTempPath(), "iem-tests-" + Guid.NewGuid().ToString("N"));

        public Definitions()
        {
            // CodeBase is a file URI, and LocalPath turns it into a path, so the Definitions
            // folder is found next to the test assembly.
            string dir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Definitions).Assembly.CodeBase).LocalPath), "Definitions");
            IndexKit.AllKits = FileLoader.LoadIndexKits(Path.Combine(dir, "IndexKits"));
            // This runs only after every index kit is loaded, and each call gets the whole table,
            // since a virtual kit such as the A+B set used below takes the indices of other kits.
            foreach (var kit in IndexKit.AllKits.Values)
                kit.PopulateVirtual(IndexKit.AllKits);
            // Prep kits are loaded after the index kits because their loader is given that table
            // and rejects names missing from it, as LoadersRejectBadDefinitions checks.
            SamplePrepKit.AllKits = FileLoader.LoadSamplePrepKits(Path.Combine(dir, "SamplePrepKits"), IndexKit.AllKits);
            ApplicationDefinition.AllApplications = FileLoader.LoadAllApplications(Path.Combine(dir, "Applications"));
            Genome.AllGenomes = new List<Genome>();
            Directory.CreateDirectory(Temp);
            Statics.ManifestRepository = Temp;
        }

        public void Dispose()
        {
            Directory.Delete(Temp, true);
        }
    }

    /// <summary>
    /// Binds the collection name to the fixture, so every class marked with this collection shares
    /// one Definitions, passed to its constructor.
    /// </summary>
    [CollectionDefinition("Model statics")]
    public class ModelStatics : ICollectionFixture<Definitions> { }

    [Collection("Model statics")]
    public class ModelTests
    {
        const string SetA = "Ralnedex DualIndex Set A";
        readonly Definitions _defs;

        public ModelTests(Definitions defs)
        {
            _defs = defs;
        }

        /// <summary>
        /// A dual-index plate with the kit's default layout (or its index plate wells) in the given wells.
        /// </summary>
        static Plate NewPlate(string kitName, string id, params string[] wells)
        {
            // With two index reads, each sample carries both an i7 and an i5 ID.
            var plate = new Plate { ID = id, IndexKit = IndexKit.GetIndexKit(kitName), IndexReads = 2 };
            foreach (var well in wells)
            {
                // Parse gives a 1-based row and column, and ConstructSample takes them as they
                // are, while Samples is indexed from 0. A01 lands in Samples[0, 0], H12 in [7, 11]
                // and C05 in [2, 4].
                var location = PlateLocation.Parse(well);
                var sample = plate.ConstructSample(location.Row, location.Column);
                sample.SetValue(SampleFieldType.SampleID, id + "-" + well);
                sample.SetValue(SampleFieldType.SampleName, "Name " + well);
                sample.SetValue(SampleFieldType.SampleProject, "Project1");
                // A sample of a pre-plated kit only names its index plate well; no IDs are looked
                // up in the layout.
                if (plate.IndexKit.IsPrePlated)
                {
                    sample.SetValue(SampleFieldType.IndexPlateWell, well);
                    continue;
                }
                // Each default layout value holds the well's i7 and i5 IDs, separated by a tab.
                var indices = plate.IndexKit.DefaultLayout_DualIndex[well].Split('\t');
                sample.SetValue(SampleFieldType.Index1_I7_ID, indices[0]);
                sample.SetValue(SampleFieldType.Index2_I5_ID, indices[1]);
            }
            return plate;
        }

        static SampleSheet NewSheet(string application, InstrumentType instrument, string indexKit = null)
        {
            var sheet = new SampleSheet();
            sheet.Workflow = ApplicationDefinition.GetApplication(application);
            sheet.Application = application;
            // Takes the workflow's first compatible prep kit, and that kit's first compatible
            // index kit unless indexKit names another.
            sheet.SamplePrepKit = SamplePrepKit.GetSamplePrepKit(sheet.Workflow.CompatibleSamplePrepKits[0]);
            sheet.IndexKit = indexKit == null ? sheet.SamplePrepKit.CompatibleIndexKits[0] : IndexKit.GetIndexKit(indexKit);
            sheet.Instrument = instrument;
            sheet.PairedEnd = true;
            // Built last because it is made from the workflow, prep kit and index kit set above.
            sheet.WorkflowSettings = WorkflowSettingsFactory.ConstructWorkflowSettings(sheet.Workflow, sheet.SamplePrepKit, sheet.IndexKit);
            sheet.Samples = new List<SampleSheetSample>();
            return sheet;
        }

        /// <summary>
        /// The shipped files refer only to what is installed: the default layouts to their kit's
        /// indices (Apply Default Index Layout), the applications to prep kits (the run settings page).
        /// </summary>
        [Fact]
        public void ShippedDefinitionsReferOnlyToWhatIsInstalled()
        {
            // Virtual kits are skipped. The i7 and i5 IDs of each dual-index layout entry must be
            // keys of the kit's index tables, and a kit may have no single-index layout.
            foreach (var kit in IndexKit.AllKits.Values.Where(k => !k.IsVirtualKit))
            {
                Assert.All(kit.DefaultLayout_DualIndex.Values.Select(v => v.Split('\t')), ids =>
                    Assert.True(kit.I7Indices.ContainsKey(ids[0]) && kit.I5Indices.ContainsKey(ids[1])));
                Assert.All((kit.DefaultLayout_SingleIndex ?? new Dictionary<string, string>()).Values, id => Assert.Contains(id, kit.I7Indices.Keys));
            }
            Assert.All(ApplicationDefinition.AllApplications.Values.SelectMany(a => a.CompatibleSamplePrepKits), name => Assert.True(SamplePrepKit.AllKits.ContainsKey(name)));
        }

        /// <summary>
        /// Minimal valid definitions in the loaders' format: a bracketed field name followed by its
        /// value lines. Each one appears twice in a row to trigger the duplicate errors.
        /// </summary>
        const string KitX = "[Name]\nKit X\n\n[PlateExtension]\nX\n\n[I7]\nX1\tACGTACGT\n";
        const string AppX = "[Display Name]\nApp X\n\n[Workflow Name]\nW\n\n[Compatible Sample Prep Kits]\nPrep X\n\n[Category]\nOther\n";

        /// <summary>
        /// Each row gives the loader kind, one or two files and a fragment of the expected error: a
        /// missing required field, a duplicate name, or a prep kit naming an index kit that is not
        /// installed.
        /// </summary>
        [Theory]
        [InlineData("IndexKits", "[Name]\nKit Y\n\n[I7]\nX1\tACGTACGT\n", null, "Kit Y does not contain the field 'PlateExtension'")]
        [InlineData("IndexKits", KitX, KitX, "Duplicate index adapters 'Kit X'")]
        [InlineData("SamplePrepKits", "[Name]\nPrep X\n\n[Compatible Index Kits]\nKit X\nKit Y\n", null, "references index adapters 'Kit Y' which is not installed")]
        [InlineData("SamplePrepKits", "[Name]\nPrep X\n", "[Name]\nPrep X\n", "Duplicate sample prep kit name 'Prep X'")]
        [InlineData("SamplePrepKits", "[Name]\nPrep Z\n\n[PlateExtension]\nPZ\n", null, "Prep Z does not contain the field 'I7'")]
        [InlineData("Applications", "[Display Name]\nApp Y\n\n[Workflow Name]\nW\n\n[Compatible Sample Prep Kits]\nPrep X\n", null, "App Y does not contain the field 'Category'")]
        [InlineData("Applications", AppX, AppX, "Duplicate application name 'App X'")]
        public void LoadersRejectBadDefinitions(string kind, string file1, string file2, string message)
        {
            string dir = Path.Combine(_defs.Temp, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "1.txt"), file1);
            if (file2 != null)
                File.WriteAllText(Path.Combine(dir, "2.txt"), file2);
            // The prep kit loader sees only Kit X, so the row naming Kit X and Kit Y fails on Kit
            // Y.
            var kits = new Dictionary<string, IndexKit> { { "Kit X", new IndexKit { Name = "Kit X" } } };

            var e = Assert.ThrowsAny<Exception>(() =>
            {
                if (kind == "IndexKits") FileLoader.LoadIndexKits(dir);
                else if (kind == "SamplePrepKits") FileLoader.LoadSamplePrepKits(dir, kits);
                else FileLoader.LoadAllApplications(dir);
            });
            Assert.Contains(message, e.Message);
        }

        [Fact]
        public void PrePlatedPlateSavedAndLoaded()
        {
            var plate = NewPlate("Ralnedex Index Plate", "Plate1", "A01", "H12", "C05");
            plate.Samples[2, 4].SetValue(SampleFieldType.SampleID, "");
            string path = Path.Combine(_defs.Temp, Guid.NewGuid().ToString("N") + ".plt");

            plate.Serialize(path);
            var loaded = Plate.Deserialize(path);

            // The loaded plate refers to the very kit instance held in IndexKit.AllKits.
            Assert.Same(plate.IndexKit, loaded.IndexKit);
            Assert.Equal(new object[] { "Plate1", 2 }, new object[] { loaded.ID, loaded.IndexReads });
            foreach (var location in new[] { new[] { 0, 0 }, new[] { 7, 11 } })
            {
                var expected = plate.Samples[location[0], location[1]];
                var actual = loaded.Samples[location[0], location[1]];
                Assert.Equal(expected.Fields.Select(f => f.Value), actual.Fields.Select(f => f.Value));
            }
            // The sample without an ID is not valid, so it is left out unless invalid samples are kept.
            Assert.Null(loaded.Samples[2, 4]);
            plate.Serialize(path, true);
            Assert.Equal("", Plate.Deserialize(path).Samples[2, 4].GetValue(SampleFieldType.SampleID));
        }

        [Theory]
        [InlineData("Ralnedex Amplicon", InstrumentType.MiSeq)]
        [InlineData("Ralnedex Enrichment", InstrumentType.MiSeq)]
        [InlineData("Ralnedex Resequencing", InstrumentType.HiSeq3000_4000)]
        [InlineData("Ralnedex RNA Counts", InstrumentType.NextSeq_MiniSeq)]
        [InlineData("NovaSeq FASTQ Only", InstrumentType.NovaSeq)]
        public void SampleSheetExportedAndLoaded(string application, InstrumentType instrument)
        {
            // The sheet's samples use manifest Panel1 from the repository, so its reference genome
            // GenomeR1 reaches the exported file. SetManifestKeys gives that first manifest the
            // key A, and the pair is checked at the end.
            new NexteraManifest { ReferenceGenome = "GenomeR1" }.Save(Path.Combine(_defs.Temp, "Panel1.txt"));
            var sheet = NewSheet(application, instrument);
            sheet.ExperimentName = "Run 7";
            sheet.ProjectName = "Project 3";
            // Every setting gets a distinct value, 1 for booleans and the label plus Value
            // otherwise, so the round trip can tell the settings apart.
            foreach (var p in sheet.WorkflowSettings.Parameters)
                sheet.WorkflowSettings.ParamsDictionary[p] = p.Type == WorkflowSettingsParameterType.Bool ? "1" : p.LabelInSampleSheet + "Value";
            var plate = NewPlate(SetA, "Plate1", "A01", "B02");
            foreach (var plateSample in plate.Samples.Cast<PlateSample>().Where(s => s != null))
            {
                var sample = new SampleSheetSample(plateSample, sheet);
                sample.Manifest = "Panel1";
                sample.NexteraManifest = "Panel1";
                sample.SetValue(SampleFieldType.Genome, "GenomeG1");
                sample.Lane = sheet.SupportLaneSelection() ? 2 : 1;
                sheet.Samples.Add(sample);
            }
            sheet.SetManifestKeys();
            // CheckValidity throws on an invalid sheet, so reaching the export means the sheet
            // passed.
            sheet.CheckValidity(true);
            string path = Path.Combine(_defs.Temp, application + ".csv");

            sheet.ExportToFile(path);
            var loaded = SampleSheet.LoadSheetFromFile(path);

            // IndexReads is expected back as 2, though the sheet never sets it.
            Assert.Equal(new object[] { sheet.Workflow, sheet.SamplePrepKit, sheet.IndexKit, instrument, true, 2, "Run 7", "Project 3" },
                new object[] { loaded.Workflow, loaded.SamplePrepKit, loaded.IndexKit, loaded.Instrument, loaded.PairedEnd, loaded.IndexReads, loaded.ExperimentName, loaded.ProjectName });
            // A sample's row text is its lane followed by each field value in its FieldOrder,
            // joined by bars.
            Func<SampleSheetSample, string> row = s => s.Lane + ":" + string.Join("|", s.FieldOrder.Select(t => s.GetValue(t)));
            Assert.Equal(sheet.Samples.Select(row), loaded.Samples.Select(row));
            Func<SampleSheet, IEnumerable<string>> settings = s => s.WorkflowSettings.ParamsDictionary.Select(kv => kv.Key.Label + "=" + kv.Value).OrderBy(v => v);
            Assert.Equal(settings(sheet), settings(loaded));
            // Saved again by Excel, every row is padded with commas to the widest one.
            string[] lines = File.ReadAllLines(path);
            // Width is the largest field count. If the rows split into 3 and 5 parts, the 3-part
            // rows gain two commas, and the settings must still load the same.
            int width = lines.Max(l => l.Split(',').Length);
            File.WriteAllLines(path, lines.Select(l => l + new string(',', width - l.Split(',').Length)));
            Assert.Equal(settings(sheet), settings(SampleSheet.LoadSheetFromFile(path)));

            // Sample 0 is well A01, whose default-layout i5 ID in Set A is A5-A.
            string i5 = plate.IndexKit.I5Indices["A5-A"];
            // For these two instrument types the loaded i5 sequence is the reverse complement of
            // the kit's; other types keep it as it is.
            bool reversed = instrument == InstrumentType.NextSeq_MiniSeq || instrument == InstrumentType.HiSeq3000_4000;
            Assert.Equal(reversed ? SampleSheet.GetReverseComplement(i5) : i5, loaded.Samples[0].GetValue(SampleFieldType.Index2_I5_Sequence));
            // Only applications whose field order has the manifest column write the genome next to
            // key A.
            if (sheet.Samples[0].FieldOrder.Contains(SampleFieldType.NexteraManifest))
                Assert.Contains(",A,GenomeR1,", File.ReadAllText(path));
        }

        /// <summary>
        /// The same well twice shares an index pair, and a blank second ID misses a required field.
        /// A01 with B03 passes on the first instrument type but fails the color-channel rule on the
        /// second, where A01 with B02 passes.
        /// </summary>
        [Theory]
        [InlineData(InstrumentType.MiSeq, "A01 A01", false, "share the same index pair")]
        [InlineData(InstrumentType.MiSeq, "A01 B02", true, "required fields")]
        [InlineData(InstrumentType.MiSeq, "A01 B03", false, null)]
        [InlineData(InstrumentType.HiSeq1500_2500, "A01 B03", false, "green channel (G,T) and one in the red channel")]
        [InlineData(InstrumentType.HiSeq1500_2500, "A01 B02", false, null)]
        public void SampleSheetValidity(InstrumentType instrument, string wells, bool blankSecondId, string message)
        {
            var sheet = NewSheet("Ralnedex FASTQ Only", instrument);
            // Distinct builds a repeated well once, and the loop below still adds it to the sheet
            // twice.
            var plate = NewPlate(SetA, "Plate1", wells.Split(' ').Distinct().ToArray());
            foreach (var well in wells.Split(' ').Select(PlateLocation.Parse))
                sheet.Samples.Add(new SampleSheetSample(plate.Samples[well.Row - 1, well.Column - 1], sheet));
            if (blankSecondId)
                sheet.Samples[1].SetValue(SampleFieldType.SampleID, "");

            // Null when CheckValidity returns without throwing.
            var e = Record.Exception(() => sheet.CheckValidity(true));

            if (message == null)
                Assert.Null(e);
            else
                Assert.Contains(message, e.Message);
        }

        /// <summary>
        /// Each sample is name:manifest:genome. The sheet is valid when each name appears with two
        /// manifests. Errors come from a name listed once, one name twice on the same manifest, a
        /// third manifest, or two genomes.
        /// </summary>
        [Theory]
        [InlineData("S1:P1:G S1:P2:G S2:P2:G S2:P1:G", null)]
        [InlineData("S1:P1:G S1:P2:G S2:P1:G", "Sample name 'S2' is listed just once")]
        [InlineData("S1:P1:G S1:P1:G", "Two records for sample name 'S1' found using manifest A")]
        [InlineData("S1:P1:G S1:P2:G S2:P3:G", "contains three (or more) different manifests")]
        [InlineData("S1:P1:G S1:P2:H", "Not all samples use the same reference genome")]
        public void AmpliconDSPairs(string samples, string message)
        {
            var sheet = NewSheet("Amplicon - DS", InstrumentType.MiSeq);
            foreach (var parts in samples.Split(' ').Select(s => s.Split(':')))
            {
                var sample = new SampleSheetSample(null, sheet);
                sample.SetValue(SampleFieldType.SampleName, parts[0]);
                sample.Manifest = parts[1];
                sample.SetValue(SampleFieldType.Genome, parts[2]);
                sheet.Samples.Add(sample);
            }

            sheet.SetManifestKeys();

            // Returns the error text, or null, instead of throwing.
            string error = sheet.CheckAmpliconDSValidity();

            if (message == null)
                Assert.Null(error);
            else
                Assert.Contains(message, error);
        }

        [Fact]
        public void VirtualKitSheetTakesPlatesOfItsChildKits()
        {
            // The sheet uses the virtual A+B kit. Plates of either child set pass, while a plate
            // of a pre-plated kit is refused, and so is a plate with one index read.
            var sheet = NewSheet("Ralnedex FASTQ Only", InstrumentType.MiSeq, "Ralnedex DualIndex Sets A+B");
            var plateA = NewPlate(SetA, "PlateA", "A01");
            var plateB = NewPlate("Ralnedex DualIndex Set B", "PlateB", "A01");
            sheet.CheckIfPlateIsCompatible(plateA);
            sheet.CheckIfPlateIsCompatible(plateB);
            Assert.Contains("incompatible", Assert.ThrowsAny<Exception>(() => sheet.CheckIfPlateIsCompatible(NewPlate("Ralnedex Index Plate", "PlateP", "A01"))).Message);
            plateA.IndexReads = 1;
            Assert.Contains("number of index reads", Assert.ThrowsAny<Exception>(() => sheet.CheckIfPlateIsCompatible(plateA)).Message);
            plateA.IndexReads = 2;

            sheet.Samples.Add(new SampleSheetSample(plateA.Samples[0, 0], sheet));
            sheet.Samples.Add(new SampleSheetSample(plateB.Samples[0, 0], sheet));

            // Under the virtual kit each index ID gains the letter of its child set, so A7-01
            // becomes A7-01-A. The sequence still comes from the child kit's entry under the plain
            // ID.
            Assert.Equal(new[] { "A7-01-A", "B7-01-B" }, sheet.Samples.Select(s => s.IndexI7));
            Assert.Equal(new[] { "A5-A-A", "B5-A-B" }, sheet.Samples.Select(s => s.IndexI5));
            Assert.Equal(plateB.IndexKit.I7Indices["B7-01"], sheet.Samples[1].GetValue(SampleFieldType.Index1_I7_Sequence));
            sheet.CheckValidity(true);
        }

        [Fact]
        public void ReferenceGenomeOfAMissingManifestIsError()
        {
            // A missing manifest file yields the string Error rather than an exception.
            Assert.Equal("Error", NexteraManifest.GetReferenceGenome(Path.Combine(_defs.Temp, "Missing.txt")));
        }
    }
}
