/*
 * Edits a manifest in a form with a name box, a reference genome list and a grid whose row 0 holds
 * the column headers and each later row one region. Every data cell is a CellField that reports
 * edits through OnValueChanged, which keeps one empty row at the end for new input. Setting
 * ManifestToEditPath reads a file and rebuilds the grid through createGrid and addRow. OK runs
 * SaveManifest, which reads the rows back, checks them and writes the file to the manifest
 * repository; the form closes with OK only when no error is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using IEM.Model;
using SourceGrid2;
using ColumnHeader = SourceGrid2.Cells.Real.ColumnHeader;
using ManifestEntry = IEM.Model.Manifest.NexteraManifest.ManifestEntry;

namespace Sample_Sheet_Generator
{
    /// <summary>
    /// The manifest editor: a manifest's name, its reference genome and its table of regions. OK
    /// saves it as [name].[Extension] in the manifest repository. The last row of the table is
    /// always empty; editing it adds another.
    /// </summary>
    public class NewManifestForm : Form, ICellFieldParent
    {
        #region Members

        /// <summary>
        /// The region columns in file order; the number columns hold long values.
        /// </summary>
        private static readonly string[] COLUMN_LABELS = { "Name", "Chromosome", "Amplicon Start", "Amplicon End", "Upstream Probe Length", "Downstream Probe Length", "Group" };
        /// <summary>
        /// Widths in pixels, one for each entry of COLUMN_LABELS and in the same order; createGrid
        /// indexes both arrays by the same column, so they must stay the same length.
        /// </summary>
        private static readonly int[] COLUMN_WIDTHS = { 130, 90, 100, 100, 140, 150, 80 };
        /// <summary>
        /// Positions within COLUMN_LABELS, used by addRow and SaveManifest; reordering the labels
        /// means changing these as well.
        /// </summary>
        private const int COL_NAME = 0, COL_CHROMOSOME = 1, COL_START = 2, COL_END = 3, COL_UPSTREAM = 4, COL_DOWNSTREAM = 5, COL_GROUP = 6;

        private string _manifestToEditPath;

        private Label labelName;
        private TextBox tbName;
        private Label labelGenome;
        private ComboBox cbGenome;
        private Grid grid;
        private Button buttonOK;
        private Button buttonCancel;

        #endregion // Members

        #region Constructors

        public NewManifestForm()
        {
            InitializeComponent();
            // AllGenomes is filled by Program.Start. When it is null or empty the list has no
            // selection, and SaveManifest stores an empty genome unless selectGenome adds one.
            if (Genome.AllGenomes != null)
            {
                foreach (Genome genome in Genome.AllGenomes)
                    cbGenome.Items.Add(genome);
            }
            if (cbGenome.Items.Count > 0)
                cbGenome.SelectedIndex = 0;
            // Even a new manifest gets the header row and one empty row to type into.
            createGrid(new List<ManifestEntry>());
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// The manifest file extension, without the dot.
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// The name the manifest was saved under; null until OK saved it.
        /// </summary>
        public string ManifestName { get; private set; }

        /// <summary>
        /// Setting it loads that manifest into the form: its file name, genome and regions.
        /// </summary>
        public string ManifestToEditPath
        {
            get { return _manifestToEditPath; }
            set
            {
                // The file is read before any field changes, so if this constructor throws, the
                // form keeps its old content and the stored path is unchanged.
                IEM.Model.Manifest.NexteraManifest manifest = new IEM.Model.Manifest.NexteraManifest(value);
                _manifestToEditPath = value;
                // Saving writes the name plus Extension into the repository. Editing panel.txt
                // from another folder therefore saves a new panel.[Extension] there.
                tbName.Text = Path.GetFileNameWithoutExtension(value);
                selectGenome(manifest.ReferenceGenome);
                createGrid(manifest.Entries);
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Selects the genome of that name; a genome that is not installed is added by name so a
        /// save keeps it.
        /// </summary>
        private void selectGenome(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;
            // Items are matched by ToString, the same text SaveManifest stores, so genome objects
            // and plain name strings compare alike.
            foreach (object item in cbGenome.Items)
            {
                if (item.ToString() == name)
                {
                    cbGenome.SelectedItem = item;
                    return;
                }
            }
            // Items.Add returns the new item's index, which becomes the selection.
            cbGenome.SelectedIndex = cbGenome.Items.Add(name);
        }

        /// <summary>
        /// Rebuilds the table: the header row, one row per entry and an empty last row.
        /// </summary>
        private void createGrid(List<ManifestEntry> entries)
        {
            grid.Redraw = false;
            // Later calls, made from ManifestToEditPath, clear all rows and columns first so no
            // old cells remain.
            if (grid.RowsCount > 0)
            {
                grid.Rows.RemoveRange(0, grid.RowsCount);
                grid.Columns.RemoveRange(0, grid.ColumnsCount);
            }
            grid.ColumnsCount = COLUMN_LABELS.Length;
            // Row 0 holds the headers, so data rows start at 1 and the row numbers in
            // SaveManifest's messages match the grid's row indexes.
            grid.Rows.Insert(0);
            grid.Rows[0].Height = 24;
            for (int col = 0; col < COLUMN_LABELS.Length; col++)
            {
                ColumnHeader header = new ColumnHeader(COLUMN_LABELS[col]);
                header.EnableSort = false;
                header.EnableEdit = false;
                grid[0, col] = header;
                grid.Columns[col].Width = COLUMN_WIDTHS[col];
            }
            foreach (ManifestEntry entry in entries)
                addRow(entry);
            addRow(null);
            grid.Redraw = true;
        }

        /// <summary>
        /// Appends a row of cells holding the entry's values, or empty cells for null.
        /// </summary>
        private void addRow(ManifestEntry entry)
        {
            int row = grid.RowsCount;
            grid.Rows.Insert(row);
            grid[row, COL_NAME] = new CellField(this, entry == null ? "" : entry.Name);
            grid[row, COL_CHROMOSOME] = new CellField(this, entry == null ? "" : entry.Chromosome);
            grid[row, COL_START] = numberCell(entry == null ? (long?)null : entry.Start);
            grid[row, COL_END] = numberCell(entry == null ? (long?)null : entry.End);
            grid[row, COL_UPSTREAM] = numberCell(entry == null ? (long?)null : entry.UpstreamProbeLength);
            grid[row, COL_DOWNSTREAM] = numberCell(entry == null ? (long?)null : entry.DownstreamProbeLength);
            grid[row, COL_GROUP] = new CellField(this, entry == null ? "" : entry.IPGroup ?? "");
        }

        /// <summary>
        /// A long cell; null makes it empty (set before the cell is in the grid, so no event).
        /// </summary>
        private CellField numberCell(long? value)
        {
            // value ?? 0 keeps the argument a long even for null, and the value is cleared right
            // after.
            CellField cell = new CellField(this, value ?? 0);
            if (value == null)
                cell.Value = null;
            return cell;
        }

        /// <summary>
        /// Only null or whitespace-only cells count as empty, so a number cell holding 0 makes the
        /// row non-empty.
        /// </summary>
        private bool isRowEmpty(int row)
        {
            for (int col = 0; col < grid.ColumnsCount; col++)
            {
                object value = grid[row, col].Value;
                if (value != null && value.ToString().Trim().Length > 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// From the cells: an edit that fills the last row adds a new empty row below it.
        /// </summary>
        public void OnValueChanged(PositionEventArgs e)
        {
            // Only an edit that leaves text in the last row adds a row. Emptying a middle row
            // never removes it; SaveManifest just skips it.
            if (e.Grid == grid && e.Position.Row == grid.RowsCount - 1 && !isRowEmpty(e.Position.Row))
                addRow(null);
        }

        /// <summary>
        /// Builds the manifest from the name, genome and non-empty rows and saves it in the
        /// manifest repository, then sets ManifestName. Returns null when saved, else the error.
        /// </summary>
        internal string SaveManifest()
        {
            string name = tbName.Text.Trim();
            if (name.Length == 0)
                return "Please enter a name for the manifest.";

            IEM.Model.Manifest.NexteraManifest manifest = new IEM.Model.Manifest.NexteraManifest();
            manifest.ReferenceGenome = cbGenome.SelectedItem == null ? "" : cbGenome.SelectedItem.ToString();
            // Starts at 1 to pass the header row; empty rows, including the trailing one, are
            // skipped rather than reported.
            for (int row = 1; row < grid.RowsCount; row++)
            {
                if (isRowEmpty(row))
                    continue;
                ManifestEntry entry = new ManifestEntry();
                entry.Name = textAt(row, COL_NAME);
                entry.Chromosome = textAt(row, COL_CHROMOSOME);
                entry.IPGroup = textAt(row, COL_GROUP);
                // The first incomplete row stops the save with its message, so nothing is written
                // and ManifestName stays unchanged.
                if (entry.Name.Length == 0 || entry.Chromosome.Length == 0)
                    return "Row " + row + ": please enter the Name and the Chromosome.";
                if (grid[row, COL_START].Value == null || grid[row, COL_END].Value == null)
                    return "Row " + row + ": please enter the Amplicon Start and the Amplicon End.";
                // The casts assume the start and end cells hold long values; empty probe lengths
                // are saved as 0.
                entry.Start = (long)grid[row, COL_START].Value;
                entry.End = (long)grid[row, COL_END].Value;
                entry.UpstreamProbeLength = (long)(grid[row, COL_UPSTREAM].Value ?? 0L);
                entry.DownstreamProbeLength = (long)(grid[row, COL_DOWNSTREAM].Value ?? 0L);
                manifest.Entries.Add(entry);
            }

            try
            {
                // Any exception from building the path or saving, such as one from a null
                // repository, is returned as its message.
                string path = Path.Combine(Ralnedex_Experiment_Manager_1._3.Program.Settings.ManifestRepository, name + "." + Extension);
                manifest.Save(path);
            }
            catch (Exception err)
            {
                return err.Message;
            }
            // Set only after a successful save, so a caller that gets DialogResult.OK can read the
            // saved name.
            ManifestName = name;
            return null;
        }

        private string textAt(int row, int col)
        {
            object value = grid[row, col].Value;
            return value == null ? "" : value.ToString().Trim();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // On an error the form stays open, so the rows can be corrected and OK pressed again.
            string error = SaveManifest();
            if (error != null)
            {
                MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion // Methods

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.labelGenome = new System.Windows.Forms.Label();
            this.cbGenome = new System.Windows.Forms.ComboBox();
            this.grid = new SourceGrid2.Grid();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(12, 15);
            this.labelName.Name = "labelName";
            this.labelName.Text = "Manifest Name";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(130, 12);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(250, 20);
            this.tbName.TabIndex = 0;
            // 
            // labelGenome
            // 
            this.labelGenome.AutoSize = true;
            this.labelGenome.Location = new System.Drawing.Point(12, 44);
            this.labelGenome.Name = "labelGenome";
            this.labelGenome.Text = "Reference Genome";
            // 
            // cbGenome
            // 
            this.cbGenome.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGenome.Location = new System.Drawing.Point(130, 41);
            this.cbGenome.Name = "cbGenome";
            this.cbGenome.Size = new System.Drawing.Size(250, 21);
            this.cbGenome.TabIndex = 1;
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoSizeMinHeight = 10;
            this.grid.AutoSizeMinWidth = 10;
            this.grid.BackColor = System.Drawing.Color.DimGray;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.grid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.ClearSelection | SourceGrid2.ContextMenuStyle.CopyPasteSelection;
            this.grid.HighlightFocusPosition = true;
            this.grid.Location = new System.Drawing.Point(12, 72);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(812, 330);
            this.grid.TabIndex = 2;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(668, 412);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 25);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(749, 412);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // NewManifestForm
            // 
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(836, 449);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.labelGenome);
            this.Controls.Add(this.cbGenome);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "NewManifestForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Amplicon Manifest";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
