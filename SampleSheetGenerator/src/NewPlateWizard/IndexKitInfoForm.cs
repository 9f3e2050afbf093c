/*
 * Two panels of the new-plate wizard share one Plate, passed to their constructors.
 * NewPlateIndexKitSelectForm fills a drop-down with the non-virtual index kits. On Next it stores
 * the chosen kit on the plate with a default index read count. IndexKitInfoForm then shows the
 * plate ID and a single/dual radio choice, enabling only the modes that kit supports. On Next it
 * writes the ID and read count back to the plate, and SetNumberOfIndexReads can lock the read
 * count beforehand so both radio buttons stay disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Sample_Sheet_Generator.GeneralWizard;

using IEM.Model.SamplePlate;
using IEM.Model.SampleSheet;
using SourceGrid2;
using UIElements;
using IEM.Model.Kits;

namespace Sample_Sheet_Generator.NewPlateWizard
{
    public class IndexKitInfoForm : GeneralWizardPanel
    {
        /// <summary>
        /// Shared with the other plate wizard panel; NextPressed writes the plate ID and index read
        /// count straight into it.
        /// </summary>
        private Plate _plate;
        /// <summary>
        /// Set only by SetNumberOfIndexReads and never cleared here; Loaded reads it when enabling
        /// the radio buttons, so the lock only disables them if that call comes before Loaded.
        /// </summary>
        private bool _indexReadsFixed = false;
        private bool _showBackButton;

        #region ctor and UI components

        public IndexKitInfoForm(Plate plate, bool showBackButton)
        {
            _plate = plate;
            _showBackButton = showBackButton;

            SubTitle = "Sample Plate Wizard - Plate Parameters";

            InitializeComponent();
        }
        #endregion ctor and UI components

        #region Events and Updates

        public override bool NextPressed()
        {
            // Reads are reset to 0 first, so with neither radio button checked the plate ends with
            // IndexReads 0 rather than an earlier value.
            _plate.ID = tbPlateID.Text;
            _plate.IndexReads = 0;
            if (rbReads1.Checked) _plate.IndexReads = 1;
            if (rbReads2.Checked) _plate.IndexReads = 2;
            
            return true;
        }

        public override void Loaded()
        {
            // A button is enabled only when the kit supports that mode and the count is not
            // locked; with a dual-only kit, rbReads1 stays disabled.
            rbReads1.Enabled = _plate.IndexKit.SupportsSingleIndex && !_indexReadsFixed;
            rbReads2.Enabled = _plate.IndexKit.SupportsDualIndex && !_indexReadsFixed;
            
            // Restores the count set earlier, for example the default chosen by the kit selection
            // panel; a value other than 1 or 2 leaves the buttons as they are.
            if (_plate.IndexReads == 1) rbReads1.Checked = true;
            if (_plate.IndexReads == 2) rbReads2.Checked = true;

            tbPlateID.Text = _plate.ID;
            tbPlateID.Focus();

            groupBox1.Text = _plate.IndexKit.Name + " General Plate Parameters";

            // Enable it by default
            tbPlateID_TextChanged(null, null);

            BackButton.Visible = _showBackButton;
        }

        /// <summary>
        /// A plate made for an existing sheet keeps the sheet's index read count: that radio
        /// button is checked and both are locked.
        /// </summary>
        public void SetNumberOfIndexReads(int indexReads)
        {
            _indexReadsFixed = true;
            // Both assignments run, so a count other than 1 or 2 leaves both buttons unchecked,
            // and NextPressed would then store 0.
            rbReads1.Checked = indexReads == 1;
            rbReads2.Checked = indexReads == 2;
        }

        private void tbPlateID_TextChanged(object sender, EventArgs e)
        {
            // Next stays disabled while the plate ID is empty; any non-empty text, even spaces,
            // enables it. Loaded calls this with null arguments to set the initial state.
            NextButton.Enabled = tbPlateID.Text.Length > 0;
        }
        #endregion Events and Updates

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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbReads1 = new System.Windows.Forms.RadioButton();
            this.rbReads2 = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.tbPlateID = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbPlateID);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(9, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(465, 215);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Nextera";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbReads1);
            this.panel1.Controls.Add(this.rbReads2);
            this.panel1.Location = new System.Drawing.Point(191, 70);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(170, 26);
            this.panel1.TabIndex = 16;
            // 
            // rbReads1
            // 
            this.rbReads1.AutoSize = true;
            this.rbReads1.Location = new System.Drawing.Point(8, 3);
            this.rbReads1.Name = "rbReads1";
            this.rbReads1.Size = new System.Drawing.Size(69, 17);
            this.rbReads1.TabIndex = 15;
            this.rbReads1.TabStop = true;
            this.rbReads1.Text = "1 (Single)";
            this.rbReads1.UseVisualStyleBackColor = true;
            // 
            // rbReads2
            // 
            this.rbReads2.AutoSize = true;
            this.rbReads2.Location = new System.Drawing.Point(92, 3);
            this.rbReads2.Name = "rbReads2";
            this.rbReads2.Size = new System.Drawing.Size(62, 17);
            this.rbReads2.TabIndex = 15;
            this.rbReads2.TabStop = true;
            this.rbReads2.Text = "2 (Dual)";
            this.rbReads2.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(70, 179);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "* - required field";
            // 
            // tbPlateID
            // 
            this.tbPlateID.Location = new System.Drawing.Point(191, 40);
            this.tbPlateID.Name = "tbPlateID";
            this.tbPlateID.Size = new System.Drawing.Size(181, 20);
            this.tbPlateID.TabIndex = 0;
            this.tbPlateID.TextChanged += new System.EventHandler(this.tbPlateID_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(70, 78);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Index Reads";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(70, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Unique Plate Name *";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(95, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Plate Identifier";
            // 
            // IndexKitInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox1);
            this.Name = "IndexKitInfoForm";
            this.Size = new System.Drawing.Size(483, 241);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbPlateID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton rbReads2;
        private System.Windows.Forms.RadioButton rbReads1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
    }

    public class NewPlateIndexKitSelectForm : GeneralWizardPanel
    {
        private Plate _plate;

        #region ctor and UI components
        public override bool FillWindow { get { return true; } }
        internal NewPlateIndexKitSelectForm(Plate plate)
        {
            InitializeComponent();
            
            _plate = plate;
            SubTitle = "Sample Plate Wizard - Index Adapters Selection";
            
        }
        #endregion ctor and UI components

        #region Events and updates
        public override bool NextPressed()
        {
            // The dual check runs second, so a kit supporting both modes defaults to 2 reads, a
            // single-only kit to 1, and a kit supporting neither leaves IndexReads unchanged.
            _plate.IndexKit = SelectedKit;

            if (SelectedKit.SupportsSingleIndex)
                _plate.IndexReads = 1;
            if (SelectedKit.SupportsDualIndex)
                _plate.IndexReads = 2;
            
            return true;
        }

        public override void Loaded()
        {
            // The list is rebuilt each time the panel is shown: virtual kits are left out and the
            // rest sorted by name, so entry 0 is the alphabetically first kit.
            cbIndexKit.Items.Clear();
            cbIndexKit.Items.AddRange(
                IndexKit.AllKits.Values.Where(p => !p.IsVirtualKit)
                .OrderBy(k => k.Name)
                .ToArray());

            // Changing the selection raises SelectedIndexChanged, the only place SelectedKit is
            // assigned; with no kits nothing is selected.
            if (cbIndexKit.Items.Count > 0)
                cbIndexKit.SelectedIndex = 0;
        }

        private IndexKit SelectedKit { get; set; }
        #endregion Events and updates

        private void NewPlateIndexKitSelectForm_Load(object sender, EventArgs e)
        {
        }

        private void cbIndexKit_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedKit = (IndexKit)cbIndexKit.SelectedItem;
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
            this.cbIndexKit = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cbIndexKit
            // 
            this.cbIndexKit.DropDownHeight = 500;
            this.cbIndexKit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIndexKit.FormattingEnabled = true;
            this.cbIndexKit.IntegralHeight = false;
            this.cbIndexKit.Location = new System.Drawing.Point(262, 18);
            this.cbIndexKit.Name = "cbIndexKit";
            this.cbIndexKit.Size = new System.Drawing.Size(309, 21);
            this.cbIndexKit.TabIndex = 25;
            this.cbIndexKit.SelectedIndexChanged += new System.EventHandler(this.cbIndexKit_SelectedIndexChanged);
            // 
            // NewPlateIndexKitSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.cbIndexKit);
            this.Name = "NewPlateIndexKitSelectForm";
            this.Size = new System.Drawing.Size(900, 42);
            this.Load += new System.EventHandler(this.NewPlateIndexKitSelectForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbIndexKit;
    }
}
