/*
 * Edits the run-level fields of a sample sheet and builds one control for each workflow parameter.
 * Loaded fills the kit combo box. Selecting a kit runs cbAssay_SelectedIndexChanged, which picks
 * the index kit, the workflow settings and the index-read count, then calls newAssaySelected to
 * rebuild the parameter controls and copy the sheet's values into the fixed fields. Later edits go
 * through SomethingChanged, which sets the Next button from checkValidity and writes the control
 * values back into the sheet. The _sheet object, the workflowSpecificControls map and the _loading
 * flag are shared by all of these, and NextPressed copies the name fields and can reset the
 * samples.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IEM.Model;
using IEM.Model.Application;
using IEM.Model.Kits;
using IEM.Model.SampleSheet;
using Sample_Sheet_Generator.GeneralWizard;
namespace Sample_Sheet_Generator.SampleSheetWizard
{
    public class SampleSheetInfoForm : GeneralWizardPanel
    {
        /// <summary>
        /// When true, every compatible kit is offered, a kit change rebuilds the workflow settings
        /// and index reads, and Next replaces the samples. When false, only the sheet's current kit
        /// is listed and the index-read buttons are locked.
        /// </summary>
        public bool ClearSamplesOnNext = false;
        private SampleSheet _sheet;
        /// <summary>
        /// Maps each parameter to the control built for it in newAssaySelected. checkValidity and
        /// updateCustomFields cast the control by the parameter's Type, so the control class must
        /// match the branch that created it.
        /// </summary>
        private Dictionary<WorkflowSettingsParameter, Control> workflowSpecificControls = new Dictionary<WorkflowSettingsParameter, Control>();
        private GroupBox groupBox1;
        private DateTimePicker dtpDate;
        private TextBox tbDescription;
        private TextBox tbRunID;
        private Label labelDate;
        private Label labelDescription;
        private Label labelName;
        private Label label1;
        private NumericUpDown nudRead2;
        private NumericUpDown nudRead1;
        private RadioButton rbSingleRead;
        private RadioButton rbPairedEnd;
        private Label labelCyclesRead2;
        private Label labelCyclesRead1;
        private Label label7;
        private Label label6;
        private GroupBox groupBox2;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Characters that tbRunID_KeyPress rejects for ordinary text boxes.
        /// </summary>
        private char[] m_InvalidCharacters = new char[] { '?', '(', ')', '[', ']', '/', '=', '+', '<', '>', ':', ';', '"', '\'', '\\', ',', '*', '^', '|', '&' };
        /// <summary>
        /// Same set without '/', ':' and '\\', so boxes given a Tag can hold path separators and
        /// drive letters.
        /// </summary>
        private char[] m_InvalidCharacters_Path = new char[] { '?', '(', ')', '[', ']', '=', '+', '<', '>', ';', '"', '\'', ',', '*', '^', '|', '&' };
        /// <summary>
        /// True while Loaded runs. Text and selection events raised while controls are filled then
        /// neither validate nor write back to the sheet.
        /// </summary>
        private bool _loading = false;
        private Label label3;
        private TextBox tbInvestigatorName;
        private TextBox tbExperimentName;
        private TextBox tbProjectName;
        private Label labelInvestigatorName;
        private Label labelExperimentName;
        private Label labelProjectName;
        private Panel panel2;
        private RadioButton rbCyclesNA;
        private RadioButton rbCycles8;
        private RadioButton rbCycles6;
        private Panel panel1;
        private RadioButton rbReads0;
        private RadioButton rbReads1;
        private RadioButton rbReads2;
        private UIElements.RoundedButton rbHelp;
        private ToolTip toolTip1;
        private ComboBox cbAssay;
        private Label label5;
        private Label labelReadType;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Keeps the sheet that every handler reads and writes. No control gets a value until
        /// Loaded runs.
        /// </summary>
        public SampleSheetInfoForm(SampleSheet sheet)
        {
            InitializeComponent();
            _sheet = sheet;
            SubTitle = "Sample Sheet Wizard - Workflow Parameters";
        }

        /// <summary>
        /// Copies each parameter's current control value into ParamsDictionary and returns false at
        /// the first required parameter that is empty. It returns true at once while loading.
        /// </summary>
        private bool checkValidity()
        {
            if (_loading)
                return true;
            foreach (WorkflowSettingsParameter param in _sheet.WorkflowSettings.Parameters)
            {
                //Figure out if we do not have an entry in the dictionary, if so add one
                if (!_sheet.WorkflowSettings.ParamsDictionary.ContainsKey(param))
                    _sheet.WorkflowSettings.ParamsDictionary.Add(param, "");
                Control ctrl = workflowSpecificControls[param];

                if (param.Type == WorkflowSettingsParameterType.String || param.Type == WorkflowSettingsParameterType.Sequence)
                {
                    _sheet.WorkflowSettings.ParamsDictionary[param] = (ctrl as TextBox).Text;
                }
                else if (param.Type == WorkflowSettingsParameterType.Path)
                {
                    _sheet.WorkflowSettings.ParamsDictionary[param] = (ctrl as UIElements.PathBoxWithBrowse).Path;
                }
                else if (param.Type == WorkflowSettingsParameterType.Genome)
                {
                    object o = (ctrl as ComboBox).SelectedItem;
                    if (o == null)
                    {
                        // A Genome with nothing selected blocks Next only if required. An optional
                        // one keeps its existing dictionary entry, which is "" if it was added
                        // just above.
                        if (param.RequiredField)
                            return false;
                    }
                    else
                        _sheet.WorkflowSettings.ParamsDictionary[param] = (ctrl as ComboBox).SelectedItem.ToString();
                }
                else
                {
                    // Every type not handled above is treated as a CheckBox and stored as "1" or
                    // "0", the same encoding that newAssaySelected reads back.
                    _sheet.WorkflowSettings.ParamsDictionary[param] = (ctrl as CheckBox).Checked ? "1" : "0";
                }
                // This runs after the value is written. A required Bool is never "", so it always
                // passes.
                if (param.RequiredField && _sheet.WorkflowSettings.ParamsDictionary[param] == "")
                {
                    return false;
                }
            }
            return true;
        }

        public override bool NextPressed()
        {
            // Rebuilds the samples because the kit or index reads may have changed. HiSeq starts
            // with no samples. Other instruments with zero index reads start with a single
            // sample, since there is no index to tell samples apart.
            if (ClearSamplesOnNext)
            {
                _sheet.Samples = new List<SampleSheetSample>();
                if (!_sheet.Instrument.IsHiSeq())
                {
                    if (_sheet.IndexReads == 0)
                        _sheet.Samples.Add(new SampleSheetSample(null, _sheet));
                }
            }
            // Description, date and cycle counts are already written by their own change handlers,
            // so only these four text fields are copied here.
            _sheet.ID = tbRunID.Text;
            _sheet.ExperimentName = tbExperimentName.Text;
            _sheet.InvestigatorName = tbInvestigatorName.Text;
            _sheet.ProjectName = tbProjectName.Text;
            updateCustomFields();
            return true;
        }

        /// <summary>
        /// Lists kits for the combo box. Kit names missing from SamplePrepKit.AllKits are skipped.
        /// </summary>
        private void populateAssayComboBox()
        {
            cbAssay.Items.Clear();
            if (ClearSamplesOnNext)
            {
                foreach (string kitName in _sheet.Workflow.CompatibleSamplePrepKits)
                {
                    if (SamplePrepKit.AllKits.ContainsKey(kitName))
                        cbAssay.Items.Add(SamplePrepKit.AllKits[kitName]);
                }
            }
            else
            {
                cbAssay.Items.Add(_sheet.SamplePrepKit);
            }
            // Clear leaves SelectedIndex at -1, so this always selects when there are items.
            // Because cbAssay is Sorted, index 0 is the first kit in sort order, and selecting it
            // raises cbAssay_SelectedIndexChanged. With no items, no kit or parameter setup
            // happens.
            if (cbAssay.SelectedIndex == -1 && cbAssay.Items.Count > 0)
                cbAssay.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the parameter group and then refreshes the fixed fields from the sheet. The
        /// panel is 865 px wide when there are parameters and 500 px when there are none.
        /// </summary>
        private void newAssaySelected()
        {
            if ( ClearSamplesOnNext )
                _sheet.WorkflowSettings = WorkflowSettingsFactory.ConstructWorkflowSettings(_sheet.Workflow, _sheet.SamplePrepKit, _sheet.IndexKit);
            workflowSpecificControls = new Dictionary<WorkflowSettingsParameter, Control>();
            if (_sheet.WorkflowSettings.Parameters.Length > 0)
            {
                groupBox2.Visible = true;
                SetBounds(this.Bounds.X, this.Bounds.Y, 865, this.Bounds.Height);
                // Controls.Clear only detaches the old controls, so they are disposed first.
                foreach (Control removed in tableLayoutPanel1.Controls.Cast<Control>().ToList())
                    removed.Dispose();
                tableLayoutPanel1.Controls.Clear();
                int idx = 0;
                foreach (WorkflowSettingsParameter param in _sheet.WorkflowSettings.Parameters)
                {
                    // The starting value is the stored entry if there is one. Otherwise it is "1"
                    // for a Bool whose DefaultValueForCheckbox is set, and "" for the rest.
                    string val = "";
                    if (_sheet.WorkflowSettings.ParamsDictionary.ContainsKey(param))
                        val = _sheet.WorkflowSettings.ParamsDictionary[param];
                    else if ( param.Type == WorkflowSettingsParameterType.Bool && param.DefaultValueForCheckbox )
                        val = "1";
                    Panel panel = new Panel();
                    // Label at x 0 to 100, required asterisk at 97, input box from 110 and 170
                    // wide.
                    if (param.Type == WorkflowSettingsParameterType.String || param.Type == WorkflowSettingsParameterType.Sequence)
                    {
                        Label label = new Label();
                        Label required = new Label();
                        required.Text = "*";

                        TextBox textBox = null;
                        if (param.Type == WorkflowSettingsParameterType.String)
                        { 
                            textBox = new TextBox();
                            // Only String boxes filter typed characters. Sequence boxes use
                            // SequenceTextBox without this handler.
                            textBox.KeyPress += new KeyPressEventHandler(tbRunID_KeyPress);
                        }
                        else
                            textBox = new UIElements.SequenceTextBox();
                        textBox.TextChanged += new EventHandler(tbRunID_TextChanged);

                        panel.Controls.Add(label);
                        panel.Controls.Add(textBox);
                        panel.Controls.Add(required);
                        required.Visible = param.RequiredField;
                        label.SetBounds(0, 0, 100, 15);
                        required.SetBounds(97, 0, 10, 25);
                        label.AutoSize = false;
                        label.TextAlign = ContentAlignment.MiddleRight;
                        label.Text = param.Label;
                        // The box is registered before its Text is set, so the TextChanged raised
                        // by that assignment can find it in the map.
                        workflowSpecificControls.Add(param, textBox);
                        textBox.Text = val;
                        textBox.SetBounds(110, 0, 170, 25);
                        // A non-null Tag makes tbRunID_KeyPress use the path character set for
                        // this box.
                        if (param.Label.Contains("Folder") || param.Label.Contains("Contaminants") || param.Label.Contains("RNA"))
                            textBox.Tag = new object();
                    }
                    else if (param.Type == WorkflowSettingsParameterType.Path)
                    {
                        UIElements.PathBoxWithBrowse pb = new UIElements.PathBoxWithBrowse();
                        pb.Label = param.Label;
                        workflowSpecificControls.Add(param, pb);
                        panel.Controls.Add(pb);
                        pb.Path = val;
                        pb.Dock = DockStyle.Fill;
                        pb.ShowNewButton = true;
                        pb.OpenFileDialogTitle = "Please select a " + param.Label.ToLower() + "...";
                        pb.FileFilter = "Manifest Files|*.csv";
                        pb.PathChanged += new EventHandler(pb_PathChanged);
                        pb.InvalidPathSelected += new EventHandler(pb_InvalidPathSelected);
                        pb.NewButtonPressed += new EventHandler(pb_NewButtonPressed);
                        // The panel grows 5 px taller to fit the path box.
                        panel.Size = new Size(panel.Size.Width, panel.Size.Height + 5);
                    }
                    else if (param.Type == WorkflowSettingsParameterType.Genome)
                    {
                        Label label = new Label();
                        Label required = new Label();
                        required.Text = "*";

                        ComboBox cb = new ComboBox();
                        cb.DropDownStyle = ComboBoxStyle.DropDownList;
                        foreach (Genome genome in Genome.AllGenomes)
                            cb.Items.Add(genome.Name);

                        panel.Controls.Add(label);
                        panel.Controls.Add(cb);
                        panel.Controls.Add(required);
                        required.Visible = param.RequiredField;
                        label.SetBounds(0, 2, 60, 15);
                        required.SetBounds(97, 0, 10, 25);
                        label.AutoSize = false;
                        label.TextAlign = ContentAlignment.MiddleRight;
                        label.Text = "Genome";
                        // Width leaves room for the 60 px label, a 10 px gap and a 40 px margin.
                        // With the designer width of 372 this gives 262.
                        cb.SetBounds(70, 0, groupBox2.Size.Width - 60 - 10 - 40, 25);
                        cb.Sorted = true;
                        // A value that is not in the list, such as "", leaves no selection. The
                        // change handler is attached afterwards, so this assignment raises no
                        // validation.
                        cb.SelectedItem = val;
                        cb.SelectedIndexChanged += new EventHandler(tbRunID_TextChanged);
                        workflowSpecificControls.Add(param, cb);
                    }
                    else
                    {
                        CheckBox cb = new CheckBox();
                        cb.Text = param.Label;
                        cb.SetBounds(0, 0, 620, 25);
                        workflowSpecificControls.Add(param, cb);
                        panel.Controls.Add(cb);
                        if (val == "1")
                            cb.Checked = true;
                    }
                    // Each parameter takes its own row, in parameter order.
                    tableLayoutPanel1.Controls.Add(panel, 0, idx++);
                    panel.Dock = DockStyle.Fill;
                }
            }
            else
            {
                groupBox2.Visible = false;
                SetBounds(this.Bounds.X, this.Bounds.Y, 500, this.Bounds.Height);
                OnSizeChanged(new EventArgs());
            }

            dtpDate.Value = _sheet.Date;
            tbRunID.Text = _sheet.ID;
            tbExperimentName.Text = _sheet.ExperimentName;
            tbInvestigatorName.Text = _sheet.InvestigatorName;
            tbProjectName.Text = _sheet.ProjectName;
            tbDescription.Text = _sheet.Description;
            rbPairedEnd.Checked = _sheet.PairedEnd;
            // NumericUpDown rejects values outside its 1 to 1000 range with an
            // ArgumentOutOfRangeException, so stored cycle counts must lie in that range.
            nudRead1.Value = _sheet.NumCyclesRead1;
            nudRead2.Value = _sheet.NumCyclesRead2;



            groupBox2.Text = _sheet.Workflow + " Workflow-Specific Settings";
            if (_sheet.Application.Length > 0)
                groupBox1.Text = _sheet.Application + " Run Settings";
            else
                groupBox1.Text = "General Run Settings";
            // Read type, cycles, date and the name/description fields are shown only for MiSeq.
            // Read type can be changed only when the kit allows single reads.
            bool isMiSeq = _sheet.Instrument == InstrumentType.MiSeq;
            rbPairedEnd.Enabled = ( isMiSeq && !_sheet.SamplePrepKit.PairedEndOnly );
            rbSingleRead.Enabled = rbPairedEnd.Enabled;

            labelCyclesRead1.Visible = isMiSeq;
            labelCyclesRead2.Visible = isMiSeq;
            rbPairedEnd.Visible = isMiSeq;
            rbSingleRead.Visible = isMiSeq;
            nudRead1.Visible = isMiSeq;
            nudRead2.Visible = isMiSeq;
            labelDate.Visible = isMiSeq;
            dtpDate.Visible = isMiSeq;
            labelReadType.Visible = isMiSeq;
            // Chained assignment: every listed control gets the same visibility.
            labelInvestigatorName.Visible = labelExperimentName.Visible = labelProjectName.Visible = tbDescription.Visible = tbExperimentName.Visible = tbProjectName.Visible = tbInvestigatorName.Visible = labelDescription.Visible = tbDescription.Visible = isMiSeq;

            // A paired-end-only kit forces PairedEnd before the radio buttons are synced. Checking
            // a button raises rbPairedEnd_CheckedChanged, which writes the choice back to the
            // sheet.
            if (_sheet.SamplePrepKit.PairedEndOnly)
                _sheet.PairedEnd = true;
            if (_sheet.PairedEnd)
                rbPairedEnd.Checked = true;
            else
                rbSingleRead.Checked = true;
            rbHelp.Visible = false;
            if (WizardForm != null)
                WizardForm.PerformLayout();
        }

        /// <summary>
        /// Opens a modal dialog preset with the kit's manifest extension. Its result is not read
        /// here.
        /// </summary>
        void pb_NewButtonPressed(object sender, EventArgs e)
        {
            NewManifestForm newManifestForm = new NewManifestForm();
            newManifestForm.Extension = _sheet.SamplePrepKit.ManifestExtension;
            newManifestForm.ShowDialog();
            newManifestForm.Dispose();
        }

        void pb_InvalidPathSelected(object sender, EventArgs e)
        {
            // SomethingChanged may enable Next, so Next is disabled afterwards, and any invalid
            // path blocks it whatever the other fields hold.
            SomethingChanged();
            NextButton.Enabled = false;
        }

        void pb_PathChanged(object sender, EventArgs e)
        {
            SomethingChanged();
        }

        /// <summary>
        /// Order matters. _loading is set before the combo box is filled, so the kit setup it
        /// triggers writes nothing back. The name label depends on the instrument. The direct
        /// tbRunID_TextChanged call still runs under _loading and does nothing. Real validation
        /// happens only in the last SomethingChanged.
        /// </summary>
        public override void Loaded()
        {
            _loading = true;
            rbSingleRead.Enabled = true;
            // newAssaySelected replaces this with _sheet.ID whenever a kit gets selected.
            tbRunID.Text = _sheet.FileName;
            populateAssayComboBox();
            if (_sheet.Instrument.IsHiSeq())
                labelName.Text = "Sample Sheet Name*";
            else
                labelName.Text = "Reagent Cartridge Barcode*";

            if (!ClearSamplesOnNext)
            {
                // Index-read and cycle choices are fixed when samples are kept. The switch then
                // checks the button matching IndexReads, and a value outside 0 to 2 leaves none
                // checked.
                rbReads0.Enabled = rbReads1.Enabled = rbReads2.Enabled = rbCyclesNA.Enabled = rbCycles6.Enabled = rbCycles8.Enabled = false;

                //Figure out Index Reads
                switch (_sheet.IndexReads)
                {
                    case 0:
                        rbReads0.Checked = true;
                        break;
                    case 1:
                        rbReads1.Checked = true;
                        break;
                    case 2:
                        rbReads2.Checked = true;
                        break;
                }
            }
            
            tbRunID_TextChanged(null, null);
            _loading = false;
            rbPairedEnd_CheckedChanged(null, null);
            showToolTip();
            SomethingChanged();
        }

        /// <summary>
        /// Writes every built control's value into ParamsDictionary without validating. A Genome
        /// with no selection is stored as "".
        /// </summary>
        private void updateCustomFields()
        {
            foreach (WorkflowSettingsParameter param in workflowSpecificControls.Keys)
            {
                if (!_sheet.WorkflowSettings.ParamsDictionary.ContainsKey(param))
                    _sheet.WorkflowSettings.ParamsDictionary[param] = "";
                if (param.Type == WorkflowSettingsParameterType.Bool)
                    _sheet.WorkflowSettings.ParamsDictionary[param] = ((CheckBox)workflowSpecificControls[param]).Checked ? "1" : "0";
                else if (param.Type == WorkflowSettingsParameterType.Path)
                    _sheet.WorkflowSettings.ParamsDictionary[param] = ((UIElements.PathBoxWithBrowse)workflowSpecificControls[param]).Path;
                else if (param.Type == WorkflowSettingsParameterType.Genome)
                {
                    object o = ((ComboBox)workflowSpecificControls[param]).SelectedItem;
                    _sheet.WorkflowSettings.ParamsDictionary[param] = o == null ? "" : o.ToString();
                }
                else
                    _sheet.WorkflowSettings.ParamsDictionary[param] = ((TextBox)workflowSpecificControls[param]).Text;
            }
        }

        private void SomethingChanged()
        {
            if (!_loading)
            {
                // Next needs a non-empty name and valid parameters. checkValidity writes the
                // values too, so updateCustomFields rewrites the same entries.
                NextButton.Enabled = (tbRunID.Text.Length > 0) && checkValidity();
                _sheet.ID = tbRunID.Text;
                updateCustomFields();
            }
        }

        /// <summary>
        /// Shared by the name text boxes and the generated String, Sequence and Genome controls.
        /// </summary>
        private void tbRunID_TextChanged(object sender, EventArgs e)
        {
            SomethingChanged();
        }

        private void rbPairedEnd_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons use this handler. Reading rbPairedEnd.Checked each time gives the
            // same result whichever button raised the event.
            _sheet.PairedEnd = rbPairedEnd.Checked;
            // The read-2 controls are shown only for MiSeq paired-end runs.
            nudRead2.Visible = labelCyclesRead2.Visible = rbPairedEnd.Checked && _sheet.Instrument == InstrumentType.MiSeq;
        }

        private void nudRead1_ValueChanged(object sender, EventArgs e)
        {
            // The control's minimum of 1 keeps the stored count above zero.
            _sheet.NumCyclesRead1 = (int)nudRead1.Value;
        }

        private void nudRead2_ValueChanged(object sender, EventArgs e)
        {
            _sheet.NumCyclesRead2 = (int)nudRead2.Value;
        }

        private void dtpDate_ValueChanged(object sender, EventArgs e)
        {
            _sheet.Date = dtpDate.Value;
        }

        private void tbDescription_TextChanged(object sender, EventArgs e)
        {
            _sheet.Description = tbDescription.Text;
        }

        /// <summary>
        /// Shared KeyPress filter. Setting Handled drops the typed character. A control with a
        /// non-null Tag uses the path set.
        /// </summary>
        private void tbRunID_KeyPress(object sender, KeyPressEventArgs e)
        {
            char[] invalidChars = m_InvalidCharacters;
            if ((sender as Control).Tag != null)
                invalidChars = m_InvalidCharacters_Path;
            if (invalidChars.Contains(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Recomputes IndexReads from whichever button is checked, and falls back to 0 if none is.
        /// For example, rbReads2 checked gives 2. It runs for both the unchecked and the checked
        /// button of each change.
        /// </summary>
        private void rbReadsCheckChanged(object sender, EventArgs e)
        {
            _sheet.IndexReads = 0;
            if (rbReads1.Checked)
                _sheet.IndexReads = 1;
            if (rbReads2.Checked)
                _sheet.IndexReads = 2;
        }

        private void rbHelp_Click(object sender, EventArgs e)
        {
            showToolTip();
        }

        private void showToolTip()
        {
        }

        /// <summary>
        /// Stores the chosen kit. When samples are rebuilt, it also chooses the index kit, the
        /// settings and the default read count before refreshing the controls.
        /// </summary>
        private void cbAssay_SelectedIndexChanged(object sender, EventArgs e)
        {
            var kit = (sender as ComboBox).SelectedItem as SamplePrepKit;
            _sheet.SamplePrepKit = kit;
            if ( ClearSamplesOnNext )
                _sheet.IndexKit = kit.IncludedIndexKit ?? kit.CompatibleIndexKits.FirstOrDefault();
            if ( ClearSamplesOnNext )
                _sheet.WorkflowSettings = WorkflowSettingsFactory.ConstructWorkflowSettings(_sheet.Workflow, _sheet.SamplePrepKit, _sheet.IndexKit );

            if (ClearSamplesOnNext)
            {
                // The later checks override the earlier ones, so the highest supported mode wins.
                // For example, a kit with SupportsNoIndex and an index kit with single and dual
                // support gives 2. If nothing is supported, IndexReads is left unchanged.
                if (kit.SupportsNoIndex)
                    _sheet.IndexReads = 0;
                if (_sheet.IndexKit.SupportsSingleIndex)
                    _sheet.IndexReads = 1;
                if (_sheet.IndexKit.SupportsDualIndex)
                    _sheet.IndexReads = 2;
            }

            // Each index-read button is enabled only when the kit or index kit supports it.
            rbReads0.Enabled = _sheet.SamplePrepKit.SupportsNoIndex;
            rbReads1.Enabled = _sheet.IndexKit.SupportsSingleIndex;
            rbReads2.Enabled = _sheet.IndexKit.SupportsDualIndex;

            //Figure out Index Reads
            if (ClearSamplesOnNext)
            {
                // Checking a button raises rbReadsCheckChanged, which derives the same IndexReads
                // value from the buttons.
                if (_sheet.IndexReads == 0)
                    rbReads0.Checked = true;
                if (_sheet.IndexReads == 1)
                    rbReads1.Checked = true;
                if (_sheet.IndexReads == 2)
                    rbReads2.Checked = true;
            }
            // Rebuilds the parameter controls for the new kit and refreshes the fixed fields.
            newAssaySelected();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbHelp = new UIElements.RoundedButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbAssay = new System.Windows.Forms.ComboBox();
            this.labelProjectName = new System.Windows.Forms.Label();
            this.labelExperimentName = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbReads0 = new System.Windows.Forms.RadioButton();
            this.rbReads1 = new System.Windows.Forms.RadioButton();
            this.rbReads2 = new System.Windows.Forms.RadioButton();
            this.labelInvestigatorName = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.nudRead2 = new System.Windows.Forms.NumericUpDown();
            this.rbSingleRead = new System.Windows.Forms.RadioButton();
            this.nudRead1 = new System.Windows.Forms.NumericUpDown();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelCyclesRead2 = new System.Windows.Forms.Label();
            this.rbPairedEnd = new System.Windows.Forms.RadioButton();
            this.labelCyclesRead1 = new System.Windows.Forms.Label();
            this.tbProjectName = new System.Windows.Forms.TextBox();
            this.tbExperimentName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbInvestigatorName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbRunID = new System.Windows.Forms.TextBox();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.labelName = new System.Windows.Forms.Label();
            this.labelReadType = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbCyclesNA = new System.Windows.Forms.RadioButton();
            this.rbCycles8 = new System.Windows.Forms.RadioButton();
            this.rbCycles6 = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRead2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRead1)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbHelp);
            this.groupBox2.Controls.Add(this.tableLayoutPanel1);
            this.groupBox2.Location = new System.Drawing.Point(482, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(372, 460);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Workflow-specific Settings";
            // 
            // rbHelp
            // 
            this.rbHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.rbHelp.BackColor = System.Drawing.Color.LightGray;
            this.rbHelp.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHelp.ForeColor = System.Drawing.Color.Gray;
            this.rbHelp.IsInfoButton = true;
            this.rbHelp.Location = new System.Drawing.Point(335, 425);
            this.rbHelp.Name = "rbHelp";
            this.rbHelp.Size = new System.Drawing.Size(28, 26);
            this.rbHelp.TabIndex = 9;
            this.rbHelp.Text = "?";
            this.rbHelp.UseVisualStyleBackColor = false;
            this.rbHelp.Click += new System.EventHandler(this.rbHelp_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(19, 37);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 10;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(344, 367);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbAssay);
            this.groupBox1.Controls.Add(this.labelProjectName);
            this.groupBox1.Controls.Add(this.labelExperimentName);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.labelInvestigatorName);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.labelDescription);
            this.groupBox1.Controls.Add(this.nudRead2);
            this.groupBox1.Controls.Add(this.rbSingleRead);
            this.groupBox1.Controls.Add(this.nudRead1);
            this.groupBox1.Controls.Add(this.labelDate);
            this.groupBox1.Controls.Add(this.labelCyclesRead2);
            this.groupBox1.Controls.Add(this.rbPairedEnd);
            this.groupBox1.Controls.Add(this.labelCyclesRead1);
            this.groupBox1.Controls.Add(this.tbProjectName);
            this.groupBox1.Controls.Add(this.tbExperimentName);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbInvestigatorName);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbDescription);
            this.groupBox1.Controls.Add(this.tbRunID);
            this.groupBox1.Controls.Add(this.dtpDate);
            this.groupBox1.Controls.Add(this.labelName);
            this.groupBox1.Controls.Add(this.labelReadType);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(463, 457);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General Run Settings";
            // 
            // cbAssay
            // 
            this.cbAssay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAssay.FormattingEnabled = true;
            this.cbAssay.Location = new System.Drawing.Point(200, 81);
            this.cbAssay.Name = "cbAssay";
            this.cbAssay.Size = new System.Drawing.Size(216, 21);
            this.cbAssay.Sorted = true;
            this.cbAssay.TabIndex = 20;
            this.cbAssay.SelectedIndexChanged += new System.EventHandler(this.cbAssay_SelectedIndexChanged);
            // 
            // labelProjectName
            // 
            this.labelProjectName.AutoSize = true;
            this.labelProjectName.Location = new System.Drawing.Point(51, 174);
            this.labelProjectName.Name = "labelProjectName";
            this.labelProjectName.Size = new System.Drawing.Size(71, 13);
            this.labelProjectName.TabIndex = 0;
            this.labelProjectName.Text = "Project Name";
            // 
            // labelExperimentName
            // 
            this.labelExperimentName.AutoSize = true;
            this.labelExperimentName.Location = new System.Drawing.Point(51, 200);
            this.labelExperimentName.Name = "labelExperimentName";
            this.labelExperimentName.Size = new System.Drawing.Size(90, 13);
            this.labelExperimentName.TabIndex = 0;
            this.labelExperimentName.Text = "Experiment Name";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbReads0);
            this.panel1.Controls.Add(this.rbReads1);
            this.panel1.Controls.Add(this.rbReads2);
            this.panel1.Location = new System.Drawing.Point(194, 123);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(158, 26);
            this.panel1.TabIndex = 18;
            // 
            // rbReads0
            // 
            this.rbReads0.AutoSize = true;
            this.rbReads0.Location = new System.Drawing.Point(14, 3);
            this.rbReads0.Name = "rbReads0";
            this.rbReads0.Size = new System.Drawing.Size(31, 17);
            this.rbReads0.TabIndex = 15;
            this.rbReads0.TabStop = true;
            this.rbReads0.Text = "0";
            this.rbReads0.UseVisualStyleBackColor = true;
            this.rbReads0.CheckedChanged += new System.EventHandler(this.rbReadsCheckChanged);
            // 
            // rbReads1
            // 
            this.rbReads1.AutoSize = true;
            this.rbReads1.Location = new System.Drawing.Point(64, 3);
            this.rbReads1.Name = "rbReads1";
            this.rbReads1.Size = new System.Drawing.Size(31, 17);
            this.rbReads1.TabIndex = 15;
            this.rbReads1.TabStop = true;
            this.rbReads1.Text = "1";
            this.rbReads1.UseVisualStyleBackColor = true;
            this.rbReads1.CheckedChanged += new System.EventHandler(this.rbReadsCheckChanged);
            // 
            // rbReads2
            // 
            this.rbReads2.AutoSize = true;
            this.rbReads2.Location = new System.Drawing.Point(111, 3);
            this.rbReads2.Name = "rbReads2";
            this.rbReads2.Size = new System.Drawing.Size(31, 17);
            this.rbReads2.TabIndex = 15;
            this.rbReads2.TabStop = true;
            this.rbReads2.Text = "2";
            this.rbReads2.UseVisualStyleBackColor = true;
            this.rbReads2.CheckedChanged += new System.EventHandler(this.rbReadsCheckChanged);
            // 
            // labelInvestigatorName
            // 
            this.labelInvestigatorName.AutoSize = true;
            this.labelInvestigatorName.Location = new System.Drawing.Point(51, 226);
            this.labelInvestigatorName.Name = "labelInvestigatorName";
            this.labelInvestigatorName.Size = new System.Drawing.Size(93, 13);
            this.labelInvestigatorName.TabIndex = 0;
            this.labelInvestigatorName.Text = "Investigator Name";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(44, 419);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "* - required field";
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(51, 252);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(60, 13);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "Description";
            // 
            // nudRead2
            // 
            this.nudRead2.Location = new System.Drawing.Point(200, 381);
            this.nudRead2.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudRead2.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRead2.Name = "nudRead2";
            this.nudRead2.Size = new System.Drawing.Size(64, 20);
            this.nudRead2.TabIndex = 11;
            this.nudRead2.Value = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.nudRead2.ValueChanged += new System.EventHandler(this.nudRead2_ValueChanged);
            // 
            // rbSingleRead
            // 
            this.rbSingleRead.AutoSize = true;
            this.rbSingleRead.Location = new System.Drawing.Point(294, 319);
            this.rbSingleRead.Name = "rbSingleRead";
            this.rbSingleRead.Size = new System.Drawing.Size(83, 17);
            this.rbSingleRead.TabIndex = 7;
            this.rbSingleRead.Text = "Single Read";
            this.rbSingleRead.UseVisualStyleBackColor = true;
            this.rbSingleRead.CheckedChanged += new System.EventHandler(this.rbPairedEnd_CheckedChanged);
            // 
            // nudRead1
            // 
            this.nudRead1.Location = new System.Drawing.Point(200, 355);
            this.nudRead1.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudRead1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRead1.Name = "nudRead1";
            this.nudRead1.Size = new System.Drawing.Size(64, 20);
            this.nudRead1.TabIndex = 10;
            this.nudRead1.Value = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.nudRead1.ValueChanged += new System.EventHandler(this.nudRead1_ValueChanged);
            // 
            // labelDate
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.Location = new System.Drawing.Point(51, 285);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(30, 13);
            this.labelDate.TabIndex = 0;
            this.labelDate.Text = "Date";
            // 
            // labelCyclesRead2
            // 
            this.labelCyclesRead2.AutoSize = true;
            this.labelCyclesRead2.Location = new System.Drawing.Point(50, 385);
            this.labelCyclesRead2.Name = "labelCyclesRead2";
            this.labelCyclesRead2.Size = new System.Drawing.Size(76, 13);
            this.labelCyclesRead2.TabIndex = 10;
            this.labelCyclesRead2.Text = "Cycles Read 2";
            // 
            // rbPairedEnd
            // 
            this.rbPairedEnd.AutoSize = true;
            this.rbPairedEnd.Checked = true;
            this.rbPairedEnd.Location = new System.Drawing.Point(197, 319);
            this.rbPairedEnd.Name = "rbPairedEnd";
            this.rbPairedEnd.Size = new System.Drawing.Size(77, 17);
            this.rbPairedEnd.TabIndex = 6;
            this.rbPairedEnd.TabStop = true;
            this.rbPairedEnd.Text = "Paired End";
            this.rbPairedEnd.UseVisualStyleBackColor = true;
            this.rbPairedEnd.CheckedChanged += new System.EventHandler(this.rbPairedEnd_CheckedChanged);
            // 
            // labelCyclesRead1
            // 
            this.labelCyclesRead1.AutoSize = true;
            this.labelCyclesRead1.Location = new System.Drawing.Point(50, 359);
            this.labelCyclesRead1.Name = "labelCyclesRead1";
            this.labelCyclesRead1.Size = new System.Drawing.Size(76, 13);
            this.labelCyclesRead1.TabIndex = 10;
            this.labelCyclesRead1.Text = "Cycles Read 1";
            // 
            // tbProjectName
            // 
            this.tbProjectName.Location = new System.Drawing.Point(200, 170);
            this.tbProjectName.Name = "tbProjectName";
            this.tbProjectName.Size = new System.Drawing.Size(184, 20);
            this.tbProjectName.TabIndex = 1;
            this.tbProjectName.TextChanged += new System.EventHandler(this.tbRunID_TextChanged);
            this.tbProjectName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbRunID_KeyPress);
            // 
            // tbExperimentName
            // 
            this.tbExperimentName.Location = new System.Drawing.Point(200, 196);
            this.tbExperimentName.Name = "tbExperimentName";
            this.tbExperimentName.Size = new System.Drawing.Size(184, 20);
            this.tbExperimentName.TabIndex = 2;
            this.tbExperimentName.TextChanged += new System.EventHandler(this.tbRunID_TextChanged);
            this.tbExperimentName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbRunID_KeyPress);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(51, 85);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(82, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Sample Prep Kit";
            // 
            // tbInvestigatorName
            // 
            this.tbInvestigatorName.Location = new System.Drawing.Point(200, 222);
            this.tbInvestigatorName.Name = "tbInvestigatorName";
            this.tbInvestigatorName.Size = new System.Drawing.Size(184, 20);
            this.tbInvestigatorName.TabIndex = 3;
            this.tbInvestigatorName.TextChanged += new System.EventHandler(this.tbRunID_TextChanged);
            this.tbInvestigatorName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbRunID_KeyPress);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(51, 130);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Index Reads";
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(200, 248);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(184, 20);
            this.tbDescription.TabIndex = 4;
            this.tbDescription.TextChanged += new System.EventHandler(this.tbDescription_TextChanged);
            this.tbDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbRunID_KeyPress);
            // 
            // tbRunID
            // 
            this.tbRunID.Location = new System.Drawing.Point(200, 44);
            this.tbRunID.Name = "tbRunID";
            this.tbRunID.Size = new System.Drawing.Size(184, 20);
            this.tbRunID.TabIndex = 0;
            this.tbRunID.TextChanged += new System.EventHandler(this.tbRunID_TextChanged);
            this.tbRunID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbRunID_KeyPress);
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(200, 281);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(103, 20);
            this.dtpDate.TabIndex = 5;
            this.dtpDate.ValueChanged += new System.EventHandler(this.dtpDate_ValueChanged);
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(51, 48);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(108, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Sample Sheet Name*";
            // 
            // labelReadType
            // 
            this.labelReadType.AutoSize = true;
            this.labelReadType.Location = new System.Drawing.Point(51, 321);
            this.labelReadType.Name = "labelReadType";
            this.labelReadType.Size = new System.Drawing.Size(60, 13);
            this.labelReadType.TabIndex = 8;
            this.labelReadType.Text = "Read Type";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(51, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Plate Identifier";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbCyclesNA);
            this.panel2.Controls.Add(this.rbCycles8);
            this.panel2.Controls.Add(this.rbCycles6);
            this.panel2.Location = new System.Drawing.Point(506, 489);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(172, 26);
            this.panel2.TabIndex = 19;
            this.panel2.Visible = false;
            // 
            // rbCyclesNA
            // 
            this.rbCyclesNA.AutoSize = true;
            this.rbCyclesNA.Location = new System.Drawing.Point(14, 6);
            this.rbCyclesNA.Name = "rbCyclesNA";
            this.rbCyclesNA.Size = new System.Drawing.Size(45, 17);
            this.rbCyclesNA.TabIndex = 15;
            this.rbCyclesNA.TabStop = true;
            this.rbCyclesNA.Text = "N/A";
            this.rbCyclesNA.UseVisualStyleBackColor = true;
            // 
            // rbCycles8
            // 
            this.rbCycles8.AutoSize = true;
            this.rbCycles8.Location = new System.Drawing.Point(111, 6);
            this.rbCycles8.Name = "rbCycles8";
            this.rbCycles8.Size = new System.Drawing.Size(31, 17);
            this.rbCycles8.TabIndex = 15;
            this.rbCycles8.TabStop = true;
            this.rbCycles8.Text = "8";
            this.rbCycles8.UseVisualStyleBackColor = true;
            // 
            // rbCycles6
            // 
            this.rbCycles6.AutoSize = true;
            this.rbCycles6.Location = new System.Drawing.Point(64, 6);
            this.rbCycles6.Name = "rbCycles6";
            this.rbCycles6.Size = new System.Drawing.Size(31, 17);
            this.rbCycles6.TabIndex = 15;
            this.rbCycles6.TabStop = true;
            this.rbCycles6.Text = "6";
            this.rbCycles6.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(363, 496);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(67, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Index Cycles";
            this.label7.Visible = false;
            // 
            // SampleSheetInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label7);
            this.Name = "SampleSheetInfoForm";
            this.Size = new System.Drawing.Size(865, 509);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRead2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRead1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
