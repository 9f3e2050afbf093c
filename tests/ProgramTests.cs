/*
 * Runs the program's own windows as a user would. The constructor calls Program.Start, points the
 * plate, sheet and manifest repositories at a fresh temp folder, and shows MainForm, so each
 * wizard opens as one of its owned forms. Wizard finds the newest wizard after letting it open,
 * Next fails unless the button is enabled, and PlateOf reads the plate a page holds through
 * reflection. CreatePlate and CreateSheet walk the plate and sample sheet wizards and save their
 * results, which the tests reload from disk and check. Dispose closes the owned forms and deletes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IEM.Model;
using IEM.Model.Application;
using IEM.Model.Kits;
using IEM.Model.Sample;
using IEM.Model.SamplePlate;
using IEM.Model.SampleSheet;
using Ralnedex_Experiment_Manager_1._3;
using Sample_Sheet_Generator;
using Sample_Sheet_Generator.GeneralWizard;
using Sample_Sheet_Generator.NewPlateWizard;
using Sample_Sheet_Generator.SampleSheetWizard;
using SourceGrid2;
using SourceGrid2.DataModels;
using SourceLibrary.ComponentModel.Validator;
using UIElements;
using Xunit;

// The model's kits and applications are static: tests that load them must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalnedexExperimentManager.Tests
{
    /// <summary>
    /// The jobs of the main window, run through the wizards' pages as a user drives them.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        const string SetA = "Ralnedex DualIndex Set A";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "rem-" + Guid.NewGuid().ToString("N"));
        readonly MainForm _main;

        public ProgramTests()
        {
            // Start loads the definitions from the test output folder, and the first test checks
            // the kits it loaded.
            Program.Start(AppDomain.CurrentDomain.BaseDirectory);
            Program.Settings.PlatesRepository = Directory.CreateDirectory(Path.Combine(_dir, "Plates")).FullName;
            Program.Settings.SampleSheetRepository = Directory.CreateDirectory(Path.Combine(_dir, "Sheets")).FullName;
            // The program's settings and the model's Statics are given the same manifest folder.
            Program.Settings.ManifestRepository = Statics.ManifestRepository = Directory.CreateDirectory(Path.Combine(_dir, "Manifests")).FullName;
            _main = new MainForm();
            _main.Show();
        }

        public void Dispose()
        {
            // Wizards left open are disposed before MainForm, their owner.
            foreach (Form form in _main.OwnedForms)
                form.Dispose();
            _main.Dispose();
            Directory.Delete(_dir, true);
        }

        static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        GeneralWizardForm Wizard()
        {
            // Lets a wizard that was just shown finish opening, so it appears among OwnedForms;
            // Last takes the newest one.
            Application.DoEvents();
            return _main.OwnedForms.OfType<GeneralWizardForm>().Last();
        }

        static void Next(GeneralWizardForm wizard)
        {
            // PerformClick does nothing on a disabled button, so a blocked page fails here rather
            // than later.
            Assert.True(wizard.NextButton.Enabled);
            wizard.NextButton.PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Sets a grid cell's value as the grid's editor commits it (the cell then calls its
        /// OnValueChanged).
        /// </summary>
        static void Type(Grid grid, int row, int column, string value)
        {
            grid[row, column].Value = value;
        }

        static Plate PlateOf(GeneralWizardForm wizard)
        {
            NewPlateForm page = (NewPlateForm)wizard.CurrentPanel;
            // _plate is private, so it is read through reflection from the current page.
            return (Plate)typeof(NewPlateForm).GetField("_plate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        }

        /// <summary>
        /// Creates a plate (of Set A unless another kit is named) with the kit's default layout and
        /// samples in A01, B02, C03 and D04 (table rows 1, 14, 27, 40), and saves it in the plates
        /// repository.
        /// </summary>
        string CreatePlate(string name, string kit = SetA)
        {
            new PlateWizard().Show(null, null, _main);
            GeneralWizardForm wizard = Wizard();
            // The kit page comes first, then the plate ID page, then the table page where the
            // plate is read.
            Find<ComboBox>(wizard, "cbIndexKit").SelectedItem = IndexKit.AllKits[kit];
            Next(wizard);
            Find<TextBox>(wizard, "tbPlateID").Text = name;
            Next(wizard);

            Plate plate = PlateOf(wizard);
            // No reads choice is made, yet the plate has two.
            Assert.Equal(2, plate.IndexReads);
            // Removes the Default layout saved for this plate extension in the user's Layouts
            // folder before Apply Layout runs.
            File.Delete(Path.Combine(new DirectoryInfo(Application.UserAppDataPath).Parent.FullName, "Layouts", "Default." + Settings.GetPlateExtension(plate)));
            Find<Button>(wizard, "buttonApplyLayout").PerformClick();
            Grid table = Find<Grid>(wizard, "tableGrid");
            // Column 1 is the sample ID. Row 14 is well B02, which is read back later as
            // Samples[1, 1].
            foreach (int row in new[] { 1, 14, 27, 40 })
                Type(table, row, 1, name + "-" + row);

            string path = Path.Combine(Program.Settings.PlatesRepository, name + "." + Settings.GetPlateExtension(plate));
            // Serialize writes the plate straight to the repository path that this method returns.
            plate.Serialize(path);
            wizard.Close();
            return path;
        }

        [Fact]
        public void StartLoadsTheDefinitionsAndOpensTheMainWindow()
        {
            Assert.Contains(SetA, IndexKit.AllKits.Keys);
            Assert.Contains("Ralnedex Amplicon Prep", IndexKit.AllKits.Keys);
            // One image for each loaded application.
            Assert.Equal(ApplicationDefinition.AllApplications.Count, FormHelper.AppImageLookup.Count);
            Assert.Equal(4, _main.Controls.OfType<RoundedButton>().Count());
        }

        [Fact]
        public void CreateAPlateThenEditIt()
        {
            string path = CreatePlate("PlateA");
            Plate saved = Plate.Deserialize(path);
            Assert.Equal(4, saved.Samples.Cast<PlateSample>().Count(s => s != null));
            // Row 14 typed PlateA-14 into B02, which got A7-02 and A5-B from the kit's layout.
            Assert.Equal("PlateA-14", saved.Samples[1, 1].GetValue(SampleFieldType.SampleID));
            Assert.Equal("A7-02", saved.Samples[1, 1].GetValue(SampleFieldType.Index1_I7_ID));
            Assert.Equal("A5-B", saved.Samples[1, 1].GetValue(SampleFieldType.Index2_I5_ID));

            _main.EditPlate(path);
            GeneralWizardForm wizard = Wizard();
            Assert.Equal("PlateA", Find<TextBox>(wizard, "tbPlateID").Text);
            // An opened plate keeps its index read count: its samples' fields were made for it.
            Assert.True(Find<RadioButton>(wizard, "rbReads2").Checked);
            // Both read choices are locked.
            Assert.False(Find<RadioButton>(wizard, "rbReads1").Enabled || Find<RadioButton>(wizard, "rbReads2").Enabled);
            Next(wizard);
            // Column 2 is the sample name.
            Type(Find<Grid>(wizard, "tableGrid"), 1, 2, "first");
            PlateOf(wizard).Serialize(path);
            Plate reopened = Plate.Deserialize(path);
            Assert.Equal(2, reopened.IndexReads);
            Assert.Equal("first", reopened.Samples[0, 0].GetValue(SampleFieldType.SampleName));
            Assert.Equal("A5-B", reopened.Samples[1, 1].GetValue(SampleFieldType.Index2_I5_ID));
        }

        [Fact]
        public void APlateTakenBackToOtherIndexReadsGetsWellsWithTheirColumns()
        {
            new PlateWizard().Show(null, null, _main);
            GeneralWizardForm wizard = Wizard();
            Find<ComboBox>(wizard, "cbIndexKit").SelectedItem = IndexKit.AllKits[SetA];
            Next(wizard);
            Find<TextBox>(wizard, "tbPlateID").Text = "PlateB";
            // The plate starts with one read; going back and choosing two must rebuild every
            // sample with an i5 ID field, as the check on each sample's FieldTypes shows.
            Find<RadioButton>(wizard, "rbReads1").Checked = true;
            Next(wizard);
            wizard.BackButton.PerformClick();
            Find<RadioButton>(wizard, "rbReads2").Checked = true;
            Next(wizard);
            Plate plate = PlateOf(wizard);
            Assert.Equal(2, plate.IndexReads);
            Assert.All(plate.Samples.Cast<PlateSample>(), s => Assert.Contains(SampleFieldType.Index2_I5_ID, s.FieldTypes));
            wizard.Close();
        }

        [Fact]
        public void APlatesManifestListOpensTheManifestEditorForNewAndAPickerForEdit()
        {
            new PlateWizard().Show(null, null, _main);
            GeneralWizardForm wizard = Wizard();
            Find<ComboBox>(wizard, "cbIndexKit").SelectedItem = IndexKit.AllKits["Ralnedex Enrichment Prep"];
            Next(wizard);
            Find<TextBox>(wizard, "tbPlateID").Text = "PlateX";
            Next(wizard);
            const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            var manifests = (EditorComboBox)typeof(NewPlateForm).GetField("_ManifestEditor", hidden).GetValue(wizard.CurrentPanel);
            // Both private fields are read through reflection; pick is the handler stored in
            // PreFilterSelectionEvent, called here with an item index.
            var pick = (EditorComboBox.FilterHandler)typeof(EditorComboBox).GetField("PreFilterSelectionEvent", hidden).GetValue(manifests);
            int count = ((IValidator)manifests).StandardValues.Count;
            // The list ends with a separator, New... and Edit..., so count - 2 is New... and count
            // - 1 is Edit....
            Assert.Equal(new[] { "-", "New...", "Edit..." }, ((IValidator)manifests).StandardValues.Cast<string>().Skip(count - 3));

            // New... opens the manifest editor and Edit... opens a DialogForm. Each pick returns
            // -1 once Dismissing has closed its dialog.
            Assert.Equal(new[] { "NewManifestForm" }, ControlTests.Dismissing(() => Assert.Equal(-1, pick(count - 2))));
            Assert.Equal(new[] { "DialogForm" }, ControlTests.Dismissing(() => Assert.Equal(-1, pick(count - 1))));
            wizard.Close();
        }

        /// <summary>
        /// Runs the new sheet wizard for one instrument and application, with the plates' samples,
        /// saves the sheet as Finish does once its save dialog gives a path, and returns it.
        /// </summary>
        SampleSheet CreateSheet(string instrumentButton, Action<GeneralWizardForm> chooseApplication, string name, params string[] plates)
        {
            new Sample_Sheet_Generator.SampleSheetWizard.SampleSheetWizard().Show(null, _main);
            GeneralWizardForm wizard = Wizard();
            ThreeStateButton instrument = Find<ThreeStateButton>(wizard, instrumentButton);
            instrument.Selected = true;
            instrument.PerformClick();
            Next(wizard);
            chooseApplication(wizard);
            // The assay box takes the prep kit.
            Find<ComboBox>(wizard, "cbAssay").SelectedItem = SamplePrepKit.AllKits["Ralnedex DNA Prep"];
            Find<TextBox>(wizard, "tbRunID").Text = name;
            Next(wizard);

            SampleSheetForm samples = (SampleSheetForm)wizard.CurrentPanel;
            foreach (string plate in plates)
                samples.AddSamplesFromPlate(plate);
            // The samples page is the last one, since its Next button reads Finish.
            Assert.Equal("Finish", wizard.NextButton.Text);
            string path = Path.Combine(Program.Settings.SampleSheetRepository, name + ".csv");
            Assert.True(samples.Save(path));
            return SampleSheet.LoadSheetFromFile(path);
        }

        [Fact]
        public void CreateAMiSeqSheetFromPlatesOfTwoKitsThenEditIt()
        {
            string plateA = CreatePlate("PlateM");
            string plateB = CreatePlate("PlateN", "Ralnedex DualIndex Set B");
            Genome.AllGenomes = new List<Genome> { new Genome(Path.Combine(_dir, "Mouse"), "Mouse") };
            // The genome box is the one ComboBox among the children of tableLayoutPanel1.
            Func<GeneralWizardForm, ComboBox> genome = wizard => Find<TableLayoutPanel>(wizard, "tableLayoutPanel1").Controls.Cast<Control>().SelectMany(p => p.Controls.OfType<ComboBox>()).Single();
            SampleSheet sheet = CreateSheet("buttonMiSeq", wizard =>
            {
                // A category shown again keeps the application picked in it before.
                foreach (string category in new[] { "buttonRNA", "buttonOther", "buttonRNA" })
                    Find<ThreeStateButton>(wizard, category).PerformClick();
                Next(wizard);
                genome(wizard).SelectedItem = "Mouse";
            }, "RunM", plateA, plateB);

            Assert.Equal(InstrumentType.MiSeq, sheet.Instrument);
            Assert.Equal("Ralnedex RNA Counts", sheet.Application);
            Assert.Equal("Ralnedex DualIndex Sets A+B", sheet.IndexKit.Name);
            // The four table rows of each plate, in plate order. Plates of both sets give the
            // sheet the virtual A+B kit.
            Assert.Equal(new[] { "PlateM-1", "PlateM-14", "PlateM-27", "PlateM-40", "PlateN-1", "PlateN-14", "PlateN-27", "PlateN-40" }, sheet.Samples.Select(s => s.SampleID));
            Assert.Equal("CGAGGTAG", sheet.Samples[1].GetValue(SampleFieldType.Index1_I7_Sequence));
            // Sample 5 is B02 of PlateN, whose Set B ID B7-02 gains the -B suffix.
            Assert.Equal("B7-02-B", sheet.Samples[5].GetValue(SampleFieldType.Index1_I7_ID));

            _main.EditSampleSheet(Path.Combine(Program.Settings.SampleSheetRepository, "RunM.csv"));
            GeneralWizardForm edit = Wizard();
            Assert.Equal("RunM", Find<TextBox>(edit, "tbRunID").Text);
            Assert.Equal("Mouse", genome(edit).SelectedItem);
            Next(edit);
            DataGridView grid = Find<DataGridView>(edit, "gridSamples");
            // Only row 0 stays selected, so one sample is removed and seven of the eight remain.
            grid.ClearSelection();
            grid.Rows[0].Selected = true;
            ((SampleSheetForm)edit.CurrentPanel).RemoveSelectedSamples();
            string edited = Path.Combine(_dir, "RunM-edited.csv");
            Assert.True(((SampleSheetForm)edit.CurrentPanel).Save(edited));
            Assert.Equal(7, SampleSheet.LoadSheetFromFile(edited).Samples.Count);
            Assert.Contains("ReferenceGenome,Mouse", File.ReadAllLines(edited));
        }

        [Fact]
        public void CreateAHiSeqSheetWithLanes()
        {
            string plate = CreatePlate("PlateH");
            SampleSheet sheet = CreateSheet("buttonHiSeq", wizard =>
            {
                // This radio button picks the instrument type asserted below; the two Next clicks
                // pass the pages after it without changes.
                Find<RadioButton>(wizard, "rb2k52k").Checked = true;
                Next(wizard);
                Next(wizard);
            }, "RunH", plate);

            Assert.Equal(InstrumentType.HiSeq1500_2500, sheet.Instrument);
            Assert.Equal("Ralnedex HiSeq FASTQ Only", sheet.Application);
            // All four samples are in lane 1, and the line after [Data] is a header starting with
            // Lane.
            Assert.Equal(4, sheet.Samples.Count(s => s.Lane == 1));
            Assert.StartsWith("Lane,", File.ReadAllLines(Path.Combine(Program.Settings.SampleSheetRepository, "RunH.csv")).SkipWhile(l => l != "[Data]").ElementAt(1));
        }

        [Fact]
        public void ASheetWithTheIndexKitOfItsPrepKitRefusesPlatesOfAnotherKit()
        {
            string plate = CreatePlate("PlateE");
            new Sample_Sheet_Generator.SampleSheetWizard.SampleSheetWizard().Show(null, _main);
            GeneralWizardForm wizard = Wizard();
            ThreeStateButton miSeq = Find<ThreeStateButton>(wizard, "buttonMiSeq");
            miSeq.Selected = true;
            miSeq.PerformClick();
            Next(wizard);
            // Enrichment is found by its text among the workflow buttons.
            ThreeStateButton enrichment = Find<GroupBox>(wizard, "gbWorkflow").Controls.OfType<ThreeStateButton>().Single(b => b.Text == "Ralnedex Enrichment");
            enrichment.Selected = true;
            enrichment.PerformClick();
            Next(wizard);
            Find<TextBox>(wizard, "tbRunID").Text = "RunE";
            Next(wizard);

            // With no assay chosen, the sheet keeps its prep kit's index kit, which refuses the
            // Set A plate as incompatible.
            Exception error = Assert.ThrowsAny<Exception>(() => ((SampleSheetForm)wizard.CurrentPanel).AddSamplesFromPlate(plate));
            Assert.Contains("incompatible", error.Message);
            // The samples grid shows the manifest column for this application.
            Assert.Contains(Find<DataGridView>(wizard, "gridSamples").Columns.Cast<DataGridViewColumn>(), c => c.HeaderText == "Nextera Manifest");
        }

        [Fact]
        public void APlateForAnExistingSheetKeepsItsIndexKitAndReads()
        {
            SampleSheet sheet = new SampleSheet { SamplePrepKit = SamplePrepKit.AllKits["Ralnedex DNA Prep"] };
            sheet.IndexKit = IndexKit.AllKits[SetA];
            sheet.IndexReads = 1;
            // The wizard takes its kit and its index reads from the sheet: one read is checked and
            // both choices are locked.
            new PlateWizard().Show(null, sheet, _main);
            GeneralWizardForm wizard = Wizard();
            RadioButton single = Find<RadioButton>(wizard, "rbReads1");
            Assert.True(single.Checked);
            Assert.False(single.Enabled || Find<RadioButton>(wizard, "rbReads2").Enabled);
            Find<TextBox>(wizard, "tbPlateID").Text = "PlateR";
            Next(wizard);
            Plate plate = PlateOf(wizard);
            // The plate gets the sheet's read count and the very kit instance the sheet holds.
            Assert.Equal(1, plate.IndexReads);
            Assert.Same(IndexKit.AllKits[SetA], plate.IndexKit);
        }
    }
}
