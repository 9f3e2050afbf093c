/*
 * Drives the plate-samples step of the wizard: one 96-well plate is shown as a plate grid (one
 * chosen field per well, plus I5 drop-downs per row and I7 drop-downs per column), as a table grid
 * (one row per well, every field a column) and as a plate graphic, and each edit is written
 * straight into the Plate's samples. Loaded builds the editors and both grids, and every user edit
 * returns through OnValueChanged, which updates the sample and then mirrors it into the other grid
 * via setTableGridforSample or setPlateGridForSample. The shared _selfChanging flag is raised
 * around programmatic cell writes so that OnValueChanged ignores the events those writes raise.
 * The layout buttons copy I5/I7 indices between the plate and either a per-user default file or
 * the index kit's built-in layout, and NextPressed saves the plate to a file the user chooses.
 */
using System;
using System.Windows.Forms;
using IEM.Model.SamplePlate;

using System.IO;
using System.Linq;
using SourceGrid2;
using SourceGrid2.DataModels;
using SourceGrid2.Cells.Real;
using SourceLibrary.ComponentModel.Validator;
using System.Collections.Generic;
using System.Drawing;
using IEM.Model.Sample;
using SourceGrid2.VisualModels;
using Sample_Sheet_Generator.CustomControls;
using Sample_Sheet_Generator.GeneralWizard;
using System.Drawing.Printing;
using ColumnHeader = SourceGrid2.Cells.Real.ColumnHeader;



namespace Sample_Sheet_Generator.NewPlateWizard
{
    public partial class NewPlateForm : GeneralWizardPanel, ICellFieldParent
    {
        /// <summary>
        /// Plate being edited; its Samples array is 8 by 12, indexed [row-1, column-1] with 1-based
        /// plate rows and columns.
        /// </summary>
        private Plate _plate;
        /// <summary>
        /// Drop-down editor over the kit's I7 index names, built in Loaded and shared by every I7
        /// cell in both grids.
        /// </summary>
        private IDataModel _I7indexEditor;
        /// <summary>
        /// Drop-down editor over the kit's I5 index names; its list stays empty unless the plate
        /// has two index reads.
        /// </summary>
        private IDataModel _I5indexEditor;
        /// <summary>
        /// The two free-text editors differ only in which gestures start editing; CurrentEditModel
        /// picks between them.
        /// </summary>
        private IDataModel _valueEditorSingleClick;
        private IDataModel _valueEditorDoubleClick;
        /// <summary>
        /// Visual models are swapped per cell according to PlateSample.Valid, and the same two
        /// objects are shared by every cell.
        /// </summary>
        private IVisualModel _visualModelValidCell;
        private IVisualModel _visualModelInvalidCell;
        /// <summary>
        /// True while this class writes cell values itself, so OnValueChanged drops the change
        /// events those writes cause.
        /// </summary>
        private bool _selfChanging = false;
        /// <summary>
        /// Drop-down editor over manifest names, with the "New..." and "Edit..." entries handled by
        /// ManifestEditor_PreFilterSelectionEvent.
        /// </summary>
        private IDataModel _ManifestEditor;

        /// <summary>
        /// Only the editors and visual models are made here; the grids need the kit's index lists,
        /// so they are built later in Loaded.
        /// </summary>
        public NewPlateForm(Plate plate):base()
        {
            _plate = plate;
            SubTitle = "Sample Plate Wizard - Plate Samples";
            InitializeComponent();
            

            plateGraphic1.setPlate(_plate);

            // Editing starts on focus, a single click, a double click or any key.
            _valueEditorSingleClick = Utility.CreateDataModel(typeof(string));
            _valueEditorSingleClick.EditableMode = EditableMode.Focus | EditableMode.SingleClick | EditableMode.AnyKey | EditableMode.DoubleClick;

            // Editing starts only on F2, a double click or any key, so a single click just selects
            // the cell.
            _valueEditorDoubleClick = Utility.CreateDataModel(typeof(string));
            _valueEditorDoubleClick.EditableMode = EditableMode.F2Key | EditableMode.DoubleClick | EditableMode.AnyKey;

            _visualModelValidCell = SourceGrid2.VisualModels.Common.Default;

            // The invalid-cell style: a grey-beige background and italic text, with MakeReadOnly
            // called last, after every property is set.
            _visualModelInvalidCell = new SourceGrid2.VisualModels.Common(false);
            _visualModelInvalidCell.BackColor = Color.FromArgb(230, 230, 220);
            _visualModelInvalidCell.Font = new Font(this.Font, FontStyle.Italic);
            _visualModelInvalidCell.MakeReadOnly();
        }

        

        public override void WillShow()
        {
            base.WillShow();
        }

        /// <summary>
        /// Lists manifest files in the repository folder that carry the kit's manifest extension,
        /// as names without extension; GetFiles throws if the folder is missing.
        /// </summary>
        private List<string> getManifests()
        {
            List<string> manifests = new List<string>();

            DirectoryInfo dci = new DirectoryInfo(Ralnedex_Experiment_Manager_1._3.Program.Settings.ManifestRepository);
            foreach (FileInfo fi in dci.GetFiles("*." + _plate.IndexKit.ManifestExtension))
                manifests.Add(Path.GetFileNameWithoutExtension(fi.Name));
            manifests.Sort();
            // The three trailing entries must stay last and in this order;
            // ManifestEditor_PreFilterSelectionEvent finds them by their distance from the end.
            manifests.Add("-");
            manifests.Add("New...");
            manifests.Add("Edit...");
            return manifests;
        }

        /// <summary>
        /// Runs when a manifest entry is picked and returns the index to use instead: for "New..."
        /// or "Edit..." it opens NewManifestForm and, on OK with a name, reloads the list and
        /// returns that name's position, or -1 when the dialog is cancelled, returns no name,
        /// fails, or the name is absent from the reloaded list.
        /// </summary>
        private int ManifestEditor_PreFilterSelectionEvent(int index)
        {
            // The manifest list always ends with "-", "New..." and "Edit...", as getManifests
            // builds it, so Count-2 is "New..." and Count-1 is "Edit...".
            if( index == ((IValidator)_ManifestEditor).StandardValues.Count-2) // new
            {
                // Only this branch catches errors; a failure is shown and falls through to the -1
                // return.
                try
                {
                    NewManifestForm dlg = new NewManifestForm();
                    dlg.Extension = _plate.IndexKit.ManifestExtension;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        string name = dlg.ManifestName;
                        if (name != null)
                        {
                            ((IValidator)_ManifestEditor).StandardValues = getManifests();
                            return ((List<string>)((IValidator)_ManifestEditor).StandardValues.Cast<string>()).IndexOf(name);
                        }
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return -1;
            }
            else if (index == ((IValidator)_ManifestEditor).StandardValues.Count - 1) // edit
            {
                // The helper lets the user pick an existing manifest file; null means nothing was
                // picked, giving -1.
                String path = Sample_Sheet_Generator.NexteraManifest.NexteraManifestHelper.SelectManifestToEdit(Ralnedex_Experiment_Manager_1._3.Program.Settings.ManifestRepository, _plate.IndexKit.ManifestExtension);
                if (path != null)
                {
                    NewManifestForm dlg = new NewManifestForm();
                    dlg.Extension = _plate.IndexKit.ManifestExtension;
                    dlg.ManifestToEditPath = path;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        string name = dlg.ManifestName;
                        if (name != null)
                        {
                            ((IValidator)_ManifestEditor).StandardValues = getManifests();
                            return ((List<string>)((IValidator)_ManifestEditor).StandardValues.Cast<string>()).IndexOf(name);
                        }
                    }
                    
                }
                
                return -1;
            }
            
               // Any other index, including the "-" separator at Count-3, is passed through
               // unchanged.
               return index;
        }
        /// <summary>
        /// When the 'finish' button is pressed, we have to do something.  By design each model 
        /// object has a back-reference to its parent, and changes are applied immediately so we 
        /// only need to have code in the panel to handle forms-related changes, and anything that 
        /// transferrs directly to the model, like running an algorithm.   
        /// </summary>
        public override Boolean NextPressed()
        {
            // Returns true only after the plate has been written; a cancelled dialog or any thrown
            // error returns false so the wizard does not advance.
            try
            {
                
                SaveFileDialog filedialog = new SaveFileDialog();
                string ext = Sample_Sheet_Generator.Settings.GetPlateExtension(_plate);
                filedialog.Filter = "Plate Files (*." + ext + ")|*." + ext;
                // An already-saved plate reopens at its own folder and name; a new one starts in
                // the plates repository named after its ID.
                if (_plate.Filepath != null)
                {
                    FileInfo fi = new FileInfo(_plate.Filepath);
                    
                    filedialog.InitialDirectory = fi.Directory.FullName;
                    filedialog.FileName = fi.Name;
                }
                else
                {
                    filedialog.InitialDirectory = Ralnedex_Experiment_Manager_1._3.Program.Settings.PlatesRepository;
                    filedialog.FileName = _plate.ID;
                }
                if (filedialog.ShowDialog() == DialogResult.OK)
                {
                    string filename = filedialog.FileName;
                    // strip all of our known extensions
                    if (filename.EndsWith(ext + "." + ext))
                        filename = filename.Substring(0, filename.Length - ext.Length - 1);
                    // A name not ending in ext loses up to three trailing extensions and gets
                    // ".ext" added, e.g. "p1.txt" becomes "p1.abc".
                    if (!filename.EndsWith(ext))
                    {
                        filename = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(filename)))) + "." + ext;
                    }
                    // A failure here is shown in a message box and returns false, as a cancelled
                    // dialog does, so the wizard stays open.
                    _plate.Serialize(filename);

                }
                else
                    return false;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        public override bool FillWindow
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Builds everything that depends on the plate's kit and index reads, so it also clears and
        /// rebuilds any grid content that already exists.
        /// </summary>
        public override void Loaded()
        {
            List<string> i5Indices = new List<string>();
            List<string> i7Indices = new List<string>();
            

            // With zero index reads both lists stay empty; I7 names are loaded for one or two
            // reads, I5 names only for two.
            if (_plate.IndexReads != 0)
            {
                foreach (string barcodestring in _plate.IndexKit.I7Indices.Keys)
                    i7Indices.Add(barcodestring);

                if (_plate.IndexReads == 2)
                {
                    foreach (string barcodestring in _plate.IndexKit.I5Indices.Keys)
                        i5Indices.Add(barcodestring);
                }
            }

            // The layout buttons only move I5/I7 values, so they are disabled when the plate has
            // no index reads.
            buttonSaveLayout.Enabled = buttonRestoreLayout.Enabled = buttonApplyLayout.Enabled = _plate.IndexReads != 0;
            
            _I7indexEditor = new EditorComboBox(typeof(System.String), i7Indices, false);
            _I5indexEditor = new EditorComboBox(typeof(System.String), i5Indices, false);

            _ManifestEditor = new EditorComboBox(typeof(System.String), getManifests(), false);
            ((EditorComboBox)_ManifestEditor).PreFilterSelectionEvent += new EditorComboBox.FilterHandler(ManifestEditor_PreFilterSelectionEvent);

            groupBox.Text = _plate.IndexKit.Name + " Assay Plate";

            // The legend swatch uses the invalid-cell colour, so it matches the "indicates invalid
            // samples" label beside it.
            legendPanel.BackColor = _visualModelInvalidCell.BackColor;

            // The plate grid must be built first because it constructs missing or outdated
            // samples, which createTableGrid, updateIndexComboBoxes and populateComboBox then
            // read.
            createPlateGrid();
            createTableGrid();
            updateIndexComboBoxes();
            populateComboBox();
            // Items.Clear in populateComboBox left the selection at -1, so this assignment always
            // raises SelectedIndexChanged and fills the plate grid with field 0.
            cbCurrentlyDisplayed.SelectedIndex = 0;
            showToolTip();
        }

        /// <summary>
        /// rbSelectOnClick starts checked, so the double-click editor is the one in use until
        /// rbEditOnClick is checked.
        /// </summary>
        private IDataModel CurrentEditModel
        {
            get
            {
                return rbEditOnClick.Checked ? _valueEditorSingleClick : _valueEditorDoubleClick;
            }
        }

        /// <summary>
        /// Builds one header row plus 96 well rows, with a row-header column followed by one column
        /// per sample field, in the same order as the sample's Fields.
        /// </summary>
        private void createTableGrid()
        {
            if (tableGrid.RowsCount > 0)
            {
                tableGrid.Rows.RemoveRange(0, tableGrid.RowsCount);
                tableGrid.Columns.RemoveRange(0, tableGrid.ColumnsCount);
            }


            tableGrid.BorderStyle = BorderStyle.FixedSingle;




            // A freshly constructed sample supplies the field labels and column widths, which
            // assumes every well has the same fields.
            PlateSample ps = _plate.ConstructSample();
            String[] columnLabels = ps.Fields.Select(f => f.ColumnLabel).ToArray();
            
            // One extra column for the well-name row headers, so field k sits in grid column k+1.
            int numColumns = columnLabels.Length + 1;
            tableGrid.ColumnsCount = numColumns;

            tableGrid.Redraw = false;
            tableGrid.Rows.Insert(0);
            tableGrid.Rows[0].Height = 24;
            int nextCol = 0;

            ColumnHeader cell;
            Cell field;

            tableGrid[0, nextCol++] = (cell = new ColumnHeader(""));
            cell.EnableEdit = false;
            foreach (string s in columnLabels)
            {
                String asterisk = "";
                // These columns get an asterisk to mark them as required, matching the help text.
                if (s == FieldUIConstants.I5_LABEL || s == FieldUIConstants.I7_LABEL || s == FieldUIConstants.SAMPLE_ID_LABEL || s == FieldUIConstants.MANIFEST_LABEL)
                    asterisk = "*";
                tableGrid[0, nextCol++] = (cell = new ColumnHeader(s + asterisk));
                cell.EnableEdit = false;
            }

            tableGrid.Columns[0].Width = 65;
            for (int col = 1; col < tableGrid.ColumnsCount; col++)
                tableGrid.Columns[col].Width = ps.Fields[col-1].ColumnWidth;

            // Wells are added row by row: rowIndex = (row-1)*12 + col, so B3 gives (2-1)*12 + 3 =
            // 15; OnValueChanged and setTableGridforSample rely on this numbering.
            for (int row = 1; row <= 8; row++)
                for (int col = 1; col <= 12; col++)
                {
                    PlateSample sample = _plate.Samples[row-1, col-1];
                    int rowIndex = (row - 1) * 12 + col;
                    tableGrid.Rows.Insert(rowIndex);
                    tableGrid[rowIndex, 0] = new RowHeader(sample.PlateLocation.ToString());
                    for (int sampleColumn = 0; sampleColumn < columnLabels.Length; sampleColumn++)
                    {
                        // Each cell is given this form as its parent so that edits come back
                        // through OnValueChanged.
                        tableGrid[rowIndex, sampleColumn + 1] = (field = new CellField(this, sample.GetValue(sampleColumn)));
                        field.DataModel = CurrentEditModel;
                        if (columnLabels[sampleColumn] == FieldUIConstants.I5_LABEL)
                        {
                            field.DataModel = _I5indexEditor;
                            
                        }
                        else if (columnLabels[sampleColumn] == FieldUIConstants.I7_LABEL)
                        {
                            field.DataModel = _I7indexEditor;
                            
                        }
                        else if (columnLabels[sampleColumn] == FieldUIConstants.NEXTERA_MANIFEST_LABEL)
                        {
                            field.DataModel = _ManifestEditor;
                            
                        }
                        // NullDisplayString is set on the editor object itself, which is shared,
                        // so it applies to every cell using that editor.
                        if (columnLabels[sampleColumn].Contains("Sample ID") || columnLabels[sampleColumn].Contains("Sample Name"))
                            ((IValidator)field.DataModel).NullDisplayString = "alphanum";
                        
                        field.VisualModel = sample.Valid ? _visualModelValidCell : _visualModelInvalidCell;

                    }
                }

            // trigger an autosort to create a sort lookup array so that faster sorting is possible.
            tableGrid.createSortLookup();

            tableGrid.Redraw = true;
        }

        

        /// <summary>
        /// Grid layout: row 0 holds the I7 drop-downs, row 1 the column numbers, rows 2 to 9 plate
        /// rows A to H; column 0 holds the I5 drop-downs, column 1 the row letters, columns 2 to 13
        /// plate columns 1 to 12.
        /// </summary>
        private void createPlateGrid()
        {
            if (plateGrid.RowsCount > 0)
            {
                plateGrid.Rows.RemoveRange(0, plateGrid.RowsCount);
                plateGrid.Columns.RemoveRange(0, plateGrid.ColumnsCount);

            }

            plateGrid.BorderStyle = BorderStyle.FixedSingle;
            // The field types of a freshly constructed sample are what each existing well is
            // compared against below.
            List<SampleFieldType> plateColumns = _plate.ConstructSample().FieldTypes;

            // 14 columns: two label columns followed by 12 plate columns.
            plateGrid.ColumnsCount = 14;

            plateGrid.Redraw = false;
            plateGrid.Rows.Insert(0);
            Cell cell;
            Color noGreen = Color.White;


            plateGrid.Rows[0].Height = 16;
            // The I7 label spans columns 0 and 1, so the drop-downs begin at column 2 and line up
            // with the plate columns.
            plateGrid[0, 0] = (cell = new Cell(FieldUIConstants.I7_LABEL, typeof(string)));
            cell.ColumnSpan = 2;
            
            cell.BackColor = SystemColors.Control;
            cell.TextAlignment = ContentAlignment.MiddleRight;
            for (int i=1; i<=12; i++)
            {
                plateGrid[0, i+1] = (cell = new CellField(this, ""));
                cell.DataModel = _I7indexEditor;
                cell.TextAlignment = ContentAlignment.MiddleCenter;
                cell.BackColor = noGreen;
                cell.ForeColor = Color.DarkBlue;
            }


            // Row 1 is the header row of plate column numbers; sorting is turned off because it
            // would break the fixed well positions.
            plateGrid.Rows.Insert(1);
            plateGrid[1, 0] = (cell = new Cell(FieldUIConstants.I5_LABEL, typeof(string)));
            cell.ColumnSpan = 2;
            cell.BackColor = SystemColors.Control;
            
            for (int i = 1; i <= 12; i++)
            {
                plateGrid[1, i + 1] = (cell = new ColumnHeader(i.ToString()));
                ((ColumnHeader)cell).EnableSort = false;
                cell.EnableEdit = false;
            }

            for (int i = 1; i <= 8; i++)
            {
                int row = i + 1;
                plateGrid.Rows.Insert(row);
                plateGrid.Rows[row].Height = 16;
                plateGrid[row, 0] = (cell = new CellField(this, ""));
                cell.DataModel = _I5indexEditor;
                cell.BackColor = noGreen;
                cell.TextAlignment = ContentAlignment.MiddleCenter;
                cell.ForeColor = Color.DarkBlue;

                // Grid row 2 gives character 65 + 0, 'A', and grid row 9 gives 'H'.
                plateGrid[row, 1] = new RowHeader("" + (char)(65 + row - 2));

                for (int j = 1; j <= 12; j++)
                {
                    plateGrid[row, j + 1] = (cell = new CellField(this, ""));
                    cell.DataModel = CurrentEditModel;
                    // force a computation of the data fields; a well made before the index reads or
                    // kit were changed (Back, then Next) is made again with the plate's columns
                    if (_plate.Samples[i - 1, j - 1] == null || !_plate.Samples[i - 1, j - 1].FieldTypes.SequenceEqual(plateColumns))
                        _plate.ConstructSample(i, j);
                    // The well cell is styled from its sample's validity; its value is filled
                    // later by populatePlateTableWithData.
                    cell.VisualModel = _plate.Samples[i - 1, j - 1].Valid ? _visualModelValidCell : _visualModelInvalidCell;

                }
            }

            // Every column is 69 wide except the narrow row-letter column.
            for (int i = 0; i < plateGrid.ColumnsCount; i++)
                plateGrid.Columns[i].Width = 69;
            plateGrid.Columns[1].Width = 30;
            
            plateGrid.Redraw = true;
        }

        /// <summary>
        /// The combo's item order matches the field order of sample A1, so SelectedIndex can be
        /// passed directly to GetValue and SetValue as the field index.
        /// </summary>
        private void populateComboBox()
        {
            cbCurrentlyDisplayed.Items.Clear();

            foreach (string columnLabel in _plate.Samples[0, 0].Fields.Select(f => f.ColumnLabel))
            {
                cbCurrentlyDisplayed.Items.Add(columnLabel);
                
            }
        }

        /// <summary>
        /// This sets all of the indices and samples into the plate grid
        /// </summary>
        private void populatePlateTableWithData(Grid grid, Plate plate, int field)
        {

            // Offsets of 1 turn 1-based plate positions into grid cells, e.g. A1 (row 1, column 1)
            // lands at grid (2, 2).
            int plateOffSetX = 1;
            int plateOffSetY = 1;

            // Every Value assignment below would otherwise come back through OnValueChanged and be
            // written into the plate again.
            _selfChanging = true;
            for (int row = 1; row <= 8; row++)
                for (int column = 1; column <= 12; column++)
                    grid[row + plateOffSetY, column + plateOffSetX].Value = "";
                    

            foreach (PlateSample sample in plate.Samples)
            {

                int gridRow = sample.PlateLocation.Row + plateOffSetY;
                int gridColumn = sample.PlateLocation.Column + plateOffSetX;

                // Each cell's editor changes with the displayed field so index and manifest fields
                // show drop-downs and the others show the text editor.
                String val = sample.GetValue(field);
                if (sample.Fields[field].ColumnLabel == FieldUIConstants.I5_LABEL)
                {
                    grid[gridRow, gridColumn].DataModel = _I5indexEditor;
                }
                else if (sample.Fields[field].ColumnLabel == FieldUIConstants.I7_LABEL)
                {
                    grid[gridRow, gridColumn].DataModel = _I7indexEditor;
                }
                else if (sample.Fields[field].ColumnLabel == FieldUIConstants.NEXTERA_MANIFEST_LABEL)
                {
                    grid[gridRow, gridColumn].DataModel = _ManifestEditor;
                }
                else
                {
                    grid[gridRow, gridColumn].DataModel = CurrentEditModel;
                }
                grid[gridRow, gridColumn].Value = val;

                if (sample.Fields[field].ColumnLabel.Contains("Sample ID") || sample.Fields[field].ColumnLabel.Contains("Sample Name"))
                    ((IValidator)grid[gridRow, gridColumn].DataModel).NullDisplayString = "alphanum";
            }
            _selfChanging = false;
        }

        /// <summary>
        /// plateRow is 1-based; sets the I5 index on all 12 wells of that row and refreshes their
        /// table rows.
        /// </summary>
        private void setI5IndexForRow(Plate plate, int plateRow, String value)
        {
            for (int i = 1; i <= 12; i++)
            {
                PlateSample sample = plate.Samples[plateRow-1, i-1];
                sample.SetValue(SampleFieldType.Index2_I5_ID, value);
                setTableGridforSample(sample);
                
            }
            // Set after the loop because setTableGridforSample clears the flag itself when it
            // returns.
            _selfChanging=true;
            // The well cells are only rewritten when the plate grid is currently showing the I5
            // field.
            if (plate.Samples[0, 0].Fields[cbCurrentlyDisplayed.SelectedIndex].ColumnLabel == FieldUIConstants.I5_LABEL)
            {
                for (int i = 1; i <= 12; i++)
                    plateGrid[plateRow + 1, i + 1].Value = value;
            }
            _selfChanging=false;

        }

        /// <summary>
        /// plateCol is 1-based; sets the I7 index on all 8 wells of that column and refreshes their
        /// table rows.
        /// </summary>
        private void setI7IndexForCol(Plate plate, int plateCol, String value)
        {
            for (int i = 1; i <= 8; i++)
            {
                PlateSample sample = plate.Samples[i-1, plateCol-1];
                sample.SetValue(SampleFieldType.Index1_I7_ID, value);
                setTableGridforSample(sample);
            }
            _selfChanging = true;
            if (plate.Samples[0, 0].Fields[cbCurrentlyDisplayed.SelectedIndex].ColumnLabel == FieldUIConstants.I7_LABEL)
            {
                for (int i = 1; i <= 8; i++)
                    plateGrid[i + 1, plateCol + 1].Value = value;
            }
            _selfChanging = false;

        }




        /// <summary>
        /// Redraws every well with the field chosen in the combo.
        /// </summary>
        private void cbCurrentlyDisplayed_SelectedIndexChanged(object sender, EventArgs e)
        {
                populatePlateTableWithData(plateGrid, _plate, cbCurrentlyDisplayed.SelectedIndex);
        }

        /// <summary>
        /// Callback from CellField when a cell's value changes; plate-grid edits are written to the
        /// sample and mirrored into the table grid, and table-grid edits the other way round.
        /// </summary>
        public void OnValueChanged(PositionEventArgs e)
        {
            if (_selfChanging)
                return;

            if (e.Grid == plateGrid)
            {

                // Column 0 holds the I5 drop-downs: grid row 3 gives plate row 2 (B).
                if (e.Position.Column == 0)
                {
                    setI5IndexForRow(_plate, e.Position.Row - 1, e.Cell.GetDisplayText(e.Position));
                }
                else if (e.Position.Row == 0)
                {
                    setI7IndexForCol(_plate, e.Position.Column - 1, e.Cell.GetDisplayText(e.Position));
                }
                else
                {
                    // Well cells start at grid (2, 2), e.g. grid (4, 5) is Samples[2, 3], well C4.
                    PlateSample selectedSample = _plate.Samples[e.Position.Row - 2, e.Position.Column - 2];
                    selectedSample.SetValue(cbCurrentlyDisplayed.SelectedIndex, e.Cell.GetDisplayText(e.Position));
                    setTableGridforSample(selectedSample);

                    if (!selectedSample.Valid)
                        e.Cell.VisualModel = _visualModelInvalidCell;
                    else
                        e.Cell.VisualModel = _visualModelValidCell;

                }

                
            }
            else
            {
                // first convert the visual index to the canonical index
                int canonicalIndex = tableGrid.TrueIndexForDisplayIndex(e.Position.Row);
                // Reverses the row numbering of createTableGrid: canonical 15 gives row 14/12 + 1
                // = 2 and column 14%12 + 1 = 3, well B3.
                int plateLocationRow = (canonicalIndex - 1) / 12 + 1;
                int plateLocationCol = (canonicalIndex - 1) % 12 + 1;
                PlateSample sample = _plate.Samples[plateLocationRow-1, plateLocationCol-1];
                sample.SetValue(e.Position.Column-1, e.Cell.GetDisplayText(e.Position));
                setPlateGridForSample(sample);
                IVisualModel model = _visualModelInvalidCell;
                if (sample.Valid)
                    model = _visualModelValidCell;
                // Validity covers the whole sample, so every field cell in the row is restyled,
                // not just the edited one.
                for (int i = 1; i < tableGrid.ColumnsCount; i++)
                    tableGrid[e.Position.Row, i].VisualModel = model;
            }
            // Any edit can change a row's or column's indices, so the header drop-downs are
            // recomputed after each one.
            updateIndexComboBoxes();
        }

        /// <summary>
        /// Rewrites every field of one sample into its table row, located through the sort lookup
        /// so it works while the table is sorted.
        /// </summary>
        private void setTableGridforSample(PlateSample sample)
        {


            int canonicalIndex = (sample.PlateLocation.Row - 1) * 12 + sample.PlateLocation.Column;
            int displayIndex = tableGrid.DisplayIndexForTrueIndex(canonicalIndex);
            // The flag is cleared on return, so a caller that raised it before this call no longer
            // has it set afterwards.
            _selfChanging = true;
            for (int i=0; i<sample.Fields.Count; i++)
                tableGrid[displayIndex, i + 1].Value = sample.GetValue(i);

            IVisualModel model = _visualModelInvalidCell;
            if (sample.Valid)
                model = _visualModelValidCell;

            for (int i = 1; i < tableGrid.ColumnsCount; i++)
                tableGrid[displayIndex, i].VisualModel = model;
            
            _selfChanging= false;

        }

        /// <summary>
        /// Shows the sample's currently displayed field in its well cell; grid cell is plate
        /// position + 1, e.g. A1 is grid (2, 2).
        /// </summary>
        private void setPlateGridForSample(PlateSample sample)
        {
            

            int row = sample.PlateLocation.Row + 1;
            int col = sample.PlateLocation.Column + 1;

            _selfChanging = true;
            plateGrid[row, col].Value = sample.GetValue(cbCurrentlyDisplayed.SelectedIndex);

            if( ! sample.Valid)
                plateGrid[row, col].VisualModel = _visualModelInvalidCell;
            else
                plateGrid[row, col].VisualModel = _visualModelValidCell;
            _selfChanging = false;
        }


        /// <summary>
        /// A header drop-down shows a value only when all wells it covers agree, e.g. row A shows
        /// an I5 index only if all 12 wells share it; otherwise it is blank.
        /// </summary>
        private void updateIndexComboBoxes()
        {
            _selfChanging = true;
            for (int i = 1; i <= 8; i++)
            {
                // value.Equals needs the first well's index to be a non-null string.
                String value = _plate.Samples[i - 1, 0].GetValue(SampleFieldType.Index2_I5_ID);
                Boolean consistent = true;
                for (int j = 2; j <= 12; j++)
                    consistent &= value.Equals(_plate.Samples[i - 1, j-1].GetValue(SampleFieldType.Index2_I5_ID));

                if (consistent)
                    plateGrid[i + 1, 0].Value = value;
                else
                    plateGrid[i + 1, 0].Value = "";

            }

            // The same check by plate column over its 8 wells for I7.
            for (int i = 1; i <= 12; i++)
            {
                String value = _plate.Samples[0, i-1].GetValue(SampleFieldType.Index1_I7_ID);
                Boolean consistent = true;
                for (int j = 2; j <= 8; j++)
                    consistent &= value.Equals(_plate.Samples[j-1, i-1].GetValue(SampleFieldType.Index1_I7_ID));

                if (consistent)
                    plateGrid[0, i + 1].Value = value;
                else
                    plateGrid[0, i + 1].Value = "";

            }
            _selfChanging = false;
        }

        private void rbEditOnClick_CheckedChanged(object sender, EventArgs e)
        {
            // While an index or manifest field is shown, the cells keep their drop-downs instead of
            // being switched to the text editor.
            if (_plate.Samples[0, 0].Fields[cbCurrentlyDisplayed.SelectedIndex].ColumnLabel == FieldUIConstants.I5_LABEL || _plate.Samples[0,0].Fields[cbCurrentlyDisplayed.SelectedIndex].ColumnLabel == FieldUIConstants.I7_LABEL
                || _plate.Samples[0, 0].Fields[cbCurrentlyDisplayed.SelectedIndex].ColumnLabel == FieldUIConstants.NEXTERA_MANIFEST_LABEL) 
                return;


            // Switches the text editor on all 96 well cells to the one CurrentEditModel now gives.
            for (int i = 1; i <= 8; i++)
            {
                for (int j = 1; j <= 12; j++)
                    plateGrid[i+1, j+1].DataModel = CurrentEditModel;
            }

    

        }

        /// <summary>
        /// Switching radio buttons raises CheckedChanged on both, so both handlers route to the
        /// same refresh.
        /// </summary>
        private void rbSelectOnClick_CheckedChanged(object sender, EventArgs e)
        {

            rbEditOnClick_CheckedChanged(sender, e);

            

        }

        /// <summary>
        /// Draws the plate graphic onto the page; HasMorePages is left false, so one page is
        /// printed.
        /// </summary>
        private void docToPrint_PrintPage(object sender, PrintPageEventArgs e)
        {
            plateGraphic1.drawBackground(e.Graphics);
                
        }

        /// <summary>
        /// A new PrintDocument is made on each click and wired to the page handler before the
        /// dialog shows it.
        /// </summary>
        private void buttonPrint_Click(object sender, EventArgs e)
        {
            try
            {
                docToPrint = new PrintDocument();
                docToPrint.PrintPage += new PrintPageEventHandler(docToPrint_PrintPage);
                printDialog1.AllowSomePages = true;
                printDialog1.ShowHelp = true;
                printDialog1.Document = docToPrint;
                if (printDialog1.ShowDialog() == DialogResult.OK)
                {
                    docToPrint.Print();
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Clipboard errors are shown in a message box rather than thrown.
        /// </summary>
        private void buttonCopy_Click(object sender, EventArgs e)
        {
            try
            {
                plateGraphic1.CopyToClipboard();
            }
            catch( Exception err)
            {
                MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the default-layout file path, creating the Layouts folder if needed; as a side
        /// effect it may create a directory.
        /// </summary>
        private string GetUserLayoutPathForCurrentPlate()
        {
            // UserAppDataPath ends in a version folder, so its parent keeps layouts shared between
            // versions of the program.
            string layoutPath = System.IO.Path.Combine(new System.IO.DirectoryInfo(Application.UserAppDataPath).Parent.FullName, "Layouts");
            if (!Directory.Exists(layoutPath))
                Directory.CreateDirectory(layoutPath);
            // One default file per plate extension, named "Default." plus that extension.
            return Path.Combine(layoutPath, "Default." + Sample_Sheet_Generator.Settings.GetPlateExtension(_plate));
        }
        private void buttonApplyLayout_Click(object sender, EventArgs e)
        {
            try
            {
                string userplate = GetUserLayoutPathForCurrentPlate();
                // Without a saved user layout, the kit's built-in layout is used; wells missing
                // from it keep their current indices.
                if (!File.Exists(userplate))
                {
                    for (int row = 0; row < 8; row++)
                    {
                        for (int col = 0; col < 12; col++)
                        {
                            PlateLocation pl = new PlateLocation(row + 1, col + 1);
                            // Single-index layouts map a well name to one I7 index; with zero
                            // index reads nothing is set.
                            if (_plate.IndexReads == 1)
                            {
                                if (_plate.IndexKit.DefaultLayout_SingleIndex.ContainsKey(pl.ToString()))
                                {
                                    _plate.Samples[row, col].SetValue(SampleFieldType.Index1_I7_ID, _plate.IndexKit.DefaultLayout_SingleIndex[pl.ToString()]);
                                }
                            }
                            else if (_plate.IndexReads == 2)
                            {
                                if (_plate.IndexKit.DefaultLayout_DualIndex.ContainsKey(pl.ToString()))
                                {
                                    // Dual-index entries hold "I7<tab>I5", so part 0 goes to I7
                                    // and part 1 to I5.
                                    string[] indices = _plate.IndexKit.DefaultLayout_DualIndex[pl.ToString()].Split(new char[] { '\t' });

                                    _plate.Samples[row, col].SetValue(SampleFieldType.Index1_I7_ID, indices[0]);
                                    _plate.Samples[row, col].SetValue(SampleFieldType.Index2_I5_ID, indices[1]);
                                }
                            }
                            // Both grids are refreshed for every well, even those the layout did
                            // not change.
                            setTableGridforSample(_plate.Samples[row, col]);
                            setPlateGridForSample(_plate.Samples[row, col]);
                        }
                    }
                    plateGraphic1.Invalidate();
                }
                else
                {
                    // A saved layout copies both I5 and I7 into all 96 wells, whatever the plate's
                    // index reads.
                    Plate layoutPlate = Plate.Deserialize(userplate);
                    for (int row = 0; row < 8; row++)
                    {
                        for (int col = 0; col < 12; col++)
                        {

                            _plate.Samples[row, col].SetValue(SampleFieldType.Index2_I5_ID, layoutPlate.Samples[row, col].GetValue(SampleFieldType.Index2_I5_ID));
                            _plate.Samples[row, col].SetValue(SampleFieldType.Index1_I7_ID, layoutPlate.Samples[row, col].GetValue(SampleFieldType.Index1_I7_ID));

                            setTableGridforSample(_plate.Samples[row, col]);
                            setPlateGridForSample(_plate.Samples[row, col]);
                        }
                    }
                    plateGraphic1.Invalidate();
                }
                // The header drop-downs are recomputed once all wells are set.
                updateIndexComboBoxes();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Saves only the index assignment: a new plate with the same kit and index reads, whose
        /// samples carry nothing but I5 and I7.
        /// </summary>
        private void buttonSaveLayout_Click(object sender, EventArgs e)
        {
            try
            {
                string path = GetUserLayoutPathForCurrentPlate();
                Plate p = new Plate();
                p.IndexKit = _plate.IndexKit;
                p.IndexReads = _plate.IndexReads;
                for (int row = 0; row < 8; row++)
                {
                    for (int col = 0; col < 12; col++)
                    {
                        
                        // Each well's sample must be constructed before SetValue can be called on
                        // it.
                        p.ConstructSample(row + 1, col + 1);
                        p.Samples[row, col].SetValue(SampleFieldType.Index2_I5_ID, _plate.Samples[row, col].GetValue(SampleFieldType.Index2_I5_ID));
                        p.Samples[row, col].SetValue(SampleFieldType.Index1_I7_ID, _plate.Samples[row, col].GetValue(SampleFieldType.Index1_I7_ID));


                    }
                }
                p.Serialize(path, true);
                MessageBox.Show("The current index layout for this assay type and index combination has been saved as the default");
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Deletes the user layout, then applies again, which now takes the kit's built-in layout;
        /// File.Delete does not throw when the file is absent.
        /// </summary>
        private void buttonRestoreLayout_Click(object sender, EventArgs e)
        {
            try
            {
                string userplate = GetUserLayoutPathForCurrentPlate();
                File.Delete(userplate);
                MessageBox.Show("The default layout for this assay type and index combination has been restored to the Ralnedex default");
                // Null arguments are fine because the apply handler ignores sender and e.
                buttonApplyLayout_Click(null, null);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void rbHelp_Click(object sender, EventArgs e)
        {
            showToolTip();
        }

        /// <summary>
        /// Called from Loaded and from the help button; it sets the help text as the tooltip shown
        /// on rbHelp.
        /// </summary>
        private void showToolTip()
        {
            toolTip1.ToolTipTitle = "Plate Samples";
            // AutomaticDelay also resets InitialDelay, so the 0 is set after it.
            toolTip1.AutomaticDelay = 10000;
            toolTip1.InitialDelay = 0;
            toolTip1.ToolTipIcon = ToolTipIcon.Info;
            toolTip1.SetToolTip(rbHelp, "Please enter at least the required information (marked with an *) for the samples in\r\n  in your plate.  You can save a plate without this information, but you will need \r\n  to fill it out once you add these samples to a sample sheet\r\n" +
                    "\r\nTips\r\nIf you enter text with multiple cells selected, all cells will be set with that text.\r\n" +
                    "If you have multiple cells selected, you can right-click to fill down or fill right, and\r\n" +
                    "   if the initial cell ends with an -{number} then the filled cells will be sequential, and\r\n" +
                    "   if the first two cells are sequential (even without an -) then the filled cells will \r\n" +
                    "     continue the sequence.\r\n");

        }

    }
}
