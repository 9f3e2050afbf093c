/*
 * Shows the wizard's sheet as a table of samples and writes cell edits straight back into those
 * sample objects. Samples come in from plate files and go out through row selection, and each add
 * or remove rebuilds the whole grid from _sheet.Samples. Each row's Tag holds its sample, and
 * column indexes are shifted by one when the Lane column is present. The _filling flag stops the
 * grid's own writes from being treated as user edits. Next asks for a file name, then checks and
 * exports the sheet, and returns false on Cancel or on error.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IEM.Model.Kits;
using IEM.Model.Sample;
using IEM.Model.SamplePlate;
using IEM.Model.SampleSheet;
using Sample_Sheet_Generator.GeneralWizard;

namespace Sample_Sheet_Generator.SampleSheetWizard
{
    /// <summary>
    /// Last page of the sample sheet wizard: the table of samples, filled from plate files. Finish
    /// asks where to save the .csv, then checks the sheet and saves it.
    /// </summary>
    public class SampleSheetForm : GeneralWizardPanel
    {
        /// <summary>
        /// The sheet being edited. The grid is only a view of its Samples list, and edits change
        /// those SampleSheetSample objects in place.
        /// </summary>
        private SampleSheet _sheet;
        private DataGridView gridSamples;
        private Button buttonAddPlate;
        private Button buttonRemove;
        /// <summary>
        /// Field types in column order after the optional Lane column. Cell i + offset shows
        /// sample.GetValue(i), so this list and the columns must always be rebuilt together, as
        /// FillGrid does.
        /// </summary>
        private List<SampleFieldType> _fieldOrder = new List<SampleFieldType>();
        /// <summary>
        /// True while this code writes cells itself, so that gridSamples_CellValueChanged ignores
        /// those writes instead of pushing them back into the samples.
        /// </summary>
        private bool _filling = false;

        public SampleSheetForm(SampleSheet sheet)
        {
            _sheet = sheet;
            SubTitle = "Sample Sheet Wizard - Sample Selection";

            buttonAddPlate = new Button { Text = "Add Samples From Plate...", Location = new Point(0, 0), Size = new Size(190, 28) };
            buttonRemove = new Button { Text = "Remove Selected Samples", Location = new Point(200, 0), Size = new Size(190, 28) };
            gridSamples = new DataGridView
            {
                Name = "gridSamples",
                Location = new Point(0, 34),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = Color.White,
            };
            buttonAddPlate.Click += buttonAddPlate_Click;
            buttonRemove.Click += (s, e) => RemoveSelectedSamples();
            gridSamples.CellValueChanged += gridSamples_CellValueChanged;
            // Commits each edit as soon as the cell turns dirty, so a choice in the Lane drop-down
            // raises CellValueChanged at once rather than only when the cell loses focus.
            gridSamples.CurrentCellDirtyStateChanged += (s, e) => gridSamples.CommitEdit(DataGridViewDataErrorContexts.Commit);

            Controls.AddRange(new Control[] { buttonAddPlate, buttonRemove, gridSamples });
            Size = new Size(860, 500);
            // The grid fills the page below the 34-pixel button strip, and its anchors keep it
            // sized with the page afterwards.
            gridSamples.Size = new Size(Width, Height - 34);
        }

        public override bool FillWindow { get { return true; } }

        /// <summary>
        /// The grid is rebuilt each time the page is shown, so columns and lanes follow the sheet
        /// as it is now.
        /// </summary>
        public override void Loaded()
        {
            FillGrid();
        }

        /// <summary>
        /// Rebuilds the columns (Lane when lanes can be chosen, then the samples' fields) and one
        /// row per sample.
        /// </summary>
        private void FillGrid()
        {
            // Set before clearing, because clearing and refilling cells raises CellValueChanged,
            // and that must not write into the samples.
            _filling = true;
            gridSamples.Rows.Clear();
            gridSamples.Columns.Clear();

            // A sheet with no samples yet still shows the columns its samples will have.
            SampleSheetSample layout = _sheet.Samples.FirstOrDefault() ?? new SampleSheetSample(null, _sheet);
            _fieldOrder = layout.FieldOrder.ToList();

            // Lane takes column 0 only when lanes can be chosen. Every field column then moves
            // right by one, which is the offset used in ShowSample and
            // gridSamples_CellValueChanged.
            if (_sheet.SupportLaneSelection())
            {
                DataGridViewComboBoxColumn lane = new DataGridViewComboBoxColumn { HeaderText = "Lane", Name = "Lane", Width = 50 };
                // The items are lane numbers as text, 1 to NumberOfLanes; for example, 8 lanes
                // give "1" to "8". A cell value must match one of these strings, which is why
                // ShowSample writes Lane.ToString().
                for (int i = 1; i <= _sheet.NumberOfLanes(); i++)
                    lane.Items.Add(i.ToString());
                gridSamples.Columns.Add(lane);
            }
            foreach (SampleFieldType type in _fieldOrder)
            {
                // Headers, widths and read-only flags come from the layout sample alone, and they
                // are used for every row.
                SampleField field = layout.Data[type];
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn { HeaderText = field.ColumnLabel, Name = type.ToString(), Width = field.ColumnWidth };
                column.ReadOnly = !field.CanEdit;
                gridSamples.Columns.Add(column);
            }

            // The Tag is how later edits and removals find the sample behind a row.
            foreach (SampleSheetSample sample in _sheet.Samples)
                gridSamples.Rows[gridSamples.Rows.Add()].Tag = sample;
            foreach (DataGridViewRow row in gridSamples.Rows)
                ShowSample(row);
            _filling = false;
        }

        private void ShowSample(DataGridViewRow row)
        {
            SampleSheetSample sample = (SampleSheetSample)row.Tag;
            // With lane selection, field i goes to cell i + 1; for example, the third field (i =
            // 2) is shown in column 3.
            int offset = _sheet.SupportLaneSelection() ? 1 : 0;
            if (offset == 1)
                row.Cells[0].Value = sample.Lane.ToString();
            for (int i = 0; i < _fieldOrder.Count; i++)
                row.Cells[i + offset].Value = sample.GetValue(i);
        }

        private void gridSamples_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header row, which has no sample.
            if (_filling || e.RowIndex < 0)
                return;
            DataGridViewRow row = gridSamples.Rows[e.RowIndex];
            SampleSheetSample sample = (SampleSheetSample)row.Tag;
            // A cleared cell gives null, which is taken as the empty string, and so does a value
            // that is not a string.
            string value = row.Cells[e.ColumnIndex].Value as string ?? "";
            int offset = _sheet.SupportLaneSelection() ? 1 : 0;
            try
            {
                // When lanes can be chosen, column 0 sets the lane, so "3" gives lane 3. A value
                // that is not a number makes int.Parse throw, and the error is shown.
                if (e.ColumnIndex < offset)
                    sample.Lane = int.Parse(value);
                else
                    sample.SetValue(e.ColumnIndex - offset, value);
            }
            catch (Exception ex)
            {
                // The row is still redrawn below, so after a failed set the cells show whatever
                // the sample now holds.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Setting an index also sets its sequence, so the whole row is shown again.
            _filling = true;
            ShowSample(row);
            _filling = false;
        }

        private void buttonAddPlate_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // A virtual kit takes the plates of its child kits.
                string extension = _sheet.IndexKit.IsVirtualKit
                    ? String.Join(";*", _sheet.IndexKit.ChildIndexKits.Select(c => Settings.GetPlateExtension(IndexKit.GetIndexKit(c.Item1), _sheet.IndexReads)))
                    : Settings.GetPlateExtension(_sheet);
                // For a virtual kit the child extensions are joined by ";*". For example, .a and
                // .b give the pattern *.a;*.b, one filter entry that accepts both.
                dialog.Filter = String.Format("Sample plates (*{0})|*{0}", extension);
                dialog.InitialDirectory = Ralnedex_Experiment_Manager_1._3.Program.Settings.PlatesRepository;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    AddSamplesFromPlate(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Adds one sample for each sample of the plate, which must suit the sheet's index kit and
        /// index reads; the application's sample limit is kept.
        /// </summary>
        internal void AddSamplesFromPlate(string platePath)
        {
            Plate plate = Plate.Deserialize(platePath);
            _sheet.CheckIfPlateIsCompatible(plate);
            // Null entries are dropped, so they neither count against the limit nor become
            // samples.
            List<PlateSample> plateSamples = plate.Samples.Cast<PlateSample>().Where(s => s != null).ToList();
            // The limit is checked before anything is added. For example, with a limit of 96, 90
            // samples on the sheet and 8 on the plate give 98 > 96, which throws, and no sample is
            // added.
            if (_sheet.MaxNumberOfSamples.HasValue && _sheet.Samples.Count + plateSamples.Count > _sheet.MaxNumberOfSamples.Value)
                throw new Exception(String.Format("This application allows at most {0} samples; the sheet has {1} and the plate {2}.", _sheet.MaxNumberOfSamples, _sheet.Samples.Count, plateSamples.Count));
            foreach (PlateSample plateSample in plateSamples)
                _sheet.Samples.Add(new SampleSheetSample(plateSample, _sheet));
            // Rebuilding also takes the columns from the first sample, which matters when the
            // sheet had none before.
            FillGrid();
        }

        internal void RemoveSelectedSamples()
        {
            // Removal goes by the sample in each selected row's Tag. The grid is rebuilt only
            // after the loop, so SelectedRows stays unchanged while it is walked.
            foreach (DataGridViewRow row in gridSamples.SelectedRows)
                _sheet.Samples.Remove((SampleSheetSample)row.Tag);
            FillGrid();
        }

        /// <summary>
        /// Asks where to save the sheet, as the plate page does, then saves it; Cancel or any
        /// error keeps the page open.
        /// </summary>
        public override bool NextPressed()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Sample sheets (*.csv)|*.csv";
                dialog.DefaultExt = "csv";
                dialog.InitialDirectory = Ralnedex_Experiment_Manager_1._3.Program.Settings.SampleSheetRepository;
                // The sheet's ID is offered as the file name, and DefaultExt adds .csv when the
                // user types none.
                dialog.FileName = _sheet.ID;
                return dialog.ShowDialog(this) == DialogResult.OK && Save(dialog.FileName);
            }
        }

        /// <summary>
        /// Checks the sheet and writes it to path; any error is shown and gives false.
        /// </summary>
        internal bool Save(string path)
        {
            try
            {
                // Manifest keys are set first, so the validity check runs on them.
                _sheet.SetManifestKeys();
                _sheet.CheckValidity(true);
                // Only this application gets the extra check; a non-null result is the error
                // message.
                if (_sheet.Application == "Amplicon - DS")
                {
                    string error = _sheet.CheckAmpliconDSValidity();
                    if (error != null)
                        throw new Exception(error);
                }
                _sheet.ExportToFile(path);
                // Set only after a successful export, to the chosen name without folder or
                // extension; for example, sheets/Run1.csv gives Run1.
                _sheet.FileName = Path.GetFileNameWithoutExtension(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
    }
}
