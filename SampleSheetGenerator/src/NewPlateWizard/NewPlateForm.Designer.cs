namespace Sample_Sheet_Generator.NewPlateWizard
{
    public partial class NewPlateForm : Sample_Sheet_Generator.GeneralWizard.GeneralWizardPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.rbHelp = new UIElements.RoundedButton();
            this.buttonRestoreLayout = new UIElements.RoundedButton();
            this.buttonSaveLayout = new UIElements.RoundedButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tableGrid = new SourceGrid2.Grid();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.plateGrid = new SourceGrid2.Grid();
            this.cbCurrentlyDisplayed = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.plateGraphic1 = new Sample_Sheet_Generator.CustomControls.PlateGraphic();
            this.buttonPrint = new UIElements.RoundedButton();
            this.buttonCopy = new UIElements.RoundedButton();
            this.buttonApplyLayout = new UIElements.RoundedButton();
            this.rbEditOnClick = new System.Windows.Forms.RadioButton();
            this.rbSelectOnClick = new System.Windows.Forms.RadioButton();
            this.legendPanel = new System.Windows.Forms.Panel();
            this.labelValidCriteria = new System.Windows.Forms.Label();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox.Controls.Add(this.rbHelp);
            this.groupBox.Controls.Add(this.buttonRestoreLayout);
            this.groupBox.Controls.Add(this.buttonSaveLayout);
            this.groupBox.Controls.Add(this.tabControl1);
            this.groupBox.Controls.Add(this.buttonApplyLayout);
            this.groupBox.Location = new System.Drawing.Point(-7, 5);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(806, 500);
            this.groupBox.TabIndex = 2;
            this.groupBox.TabStop = false;
            // 
            // rbHelp
            // 
            this.rbHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.rbHelp.BackColor = System.Drawing.Color.LightGray;
            this.rbHelp.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHelp.ForeColor = System.Drawing.Color.Gray;
            this.rbHelp.IsInfoButton = true;
            this.rbHelp.Location = new System.Drawing.Point(772, 462);
            this.rbHelp.Name = "rbHelp";
            this.rbHelp.Size = new System.Drawing.Size(28, 26);
            this.rbHelp.TabIndex = 9;
            this.rbHelp.Text = "?";
            this.rbHelp.UseVisualStyleBackColor = false;
            this.rbHelp.Click += new System.EventHandler(this.rbHelp_Click);
            // 
            // buttonRestoreLayout
            // 
            this.buttonRestoreLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRestoreLayout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(132)))), ((int)(((byte)(193)))));
            this.buttonRestoreLayout.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonRestoreLayout.ForeColor = System.Drawing.Color.White;
            this.buttonRestoreLayout.IsInfoButton = false;
            this.buttonRestoreLayout.Location = new System.Drawing.Point(541, 457);
            this.buttonRestoreLayout.Name = "buttonRestoreLayout";
            this.buttonRestoreLayout.Size = new System.Drawing.Size(259, 30);
            this.buttonRestoreLayout.TabIndex = 8;
            this.buttonRestoreLayout.Text = "Restore Ralnedex Default Index Layout";
            this.buttonRestoreLayout.UseVisualStyleBackColor = false;
            this.buttonRestoreLayout.Click += new System.EventHandler(this.buttonRestoreLayout_Click);
            // 
            // buttonSaveLayout
            // 
            this.buttonSaveLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSaveLayout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(132)))), ((int)(((byte)(193)))));
            this.buttonSaveLayout.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSaveLayout.ForeColor = System.Drawing.Color.White;
            this.buttonSaveLayout.IsInfoButton = false;
            this.buttonSaveLayout.Location = new System.Drawing.Point(279, 457);
            this.buttonSaveLayout.Name = "buttonSaveLayout";
            this.buttonSaveLayout.Size = new System.Drawing.Size(259, 30);
            this.buttonSaveLayout.TabIndex = 8;
            this.buttonSaveLayout.Text = "Save As Default Index Layout";
            this.buttonSaveLayout.UseVisualStyleBackColor = false;
            this.buttonSaveLayout.Click += new System.EventHandler(this.buttonSaveLayout_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(13, 29);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(793, 422);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.tableGrid);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(785, 396);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Table";
            // 
            // tableGrid
            // 
            this.tableGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableGrid.AutoSizeMinHeight = 10;
            this.tableGrid.AutoSizeMinWidth = 10;
            this.tableGrid.AutoStretchColumnsToFitWidth = false;
            this.tableGrid.AutoStretchRowsToFitHeight = false;
            this.tableGrid.BackColor = System.Drawing.Color.DimGray;
            this.tableGrid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.ClearSelection | SourceGrid2.ContextMenuStyle.PropertySelection;
            this.tableGrid.CustomSort = false;
            this.tableGrid.FocusStyle = SourceGrid2.FocusStyle.None;
            this.tableGrid.GridToolTipActive = true;
            this.tableGrid.HighlightFocusPosition = true;
            this.tableGrid.Location = new System.Drawing.Point(6, 20);
            this.tableGrid.Name = "tableGrid";
            this.tableGrid.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
            this.tableGrid.Size = new System.Drawing.Size(776, 376);
            this.tableGrid.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.plateGrid);
            this.tabPage1.Controls.Add(this.cbCurrentlyDisplayed);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(785, 396);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Plate";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // plateGrid
            // 
            this.plateGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.plateGrid.AutoSizeMinHeight = 10;
            this.plateGrid.AutoSizeMinWidth = 10;
            this.plateGrid.AutoStretchColumnsToFitWidth = false;
            this.plateGrid.AutoStretchRowsToFitHeight = false;
            this.plateGrid.BackColor = System.Drawing.Color.DimGray;
            this.plateGrid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.ClearSelection | SourceGrid2.ContextMenuStyle.CopyPasteSelection;
            this.plateGrid.CustomSort = false;
            this.plateGrid.FocusStyle = SourceGrid2.FocusStyle.None;
            this.plateGrid.GridToolTipActive = true;
            this.plateGrid.HighlightFocusPosition = true;
            this.plateGrid.Location = new System.Drawing.Point(7, 34);
            this.plateGrid.Name = "plateGrid";
            this.plateGrid.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
            this.plateGrid.Size = new System.Drawing.Size(772, 331);
            this.plateGrid.TabIndex = 2;
            // 
            // cbCurrentlyDisplayed
            // 
            this.cbCurrentlyDisplayed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCurrentlyDisplayed.FormattingEnabled = true;
            this.cbCurrentlyDisplayed.Location = new System.Drawing.Point(113, 7);
            this.cbCurrentlyDisplayed.Name = "cbCurrentlyDisplayed";
            this.cbCurrentlyDisplayed.Size = new System.Drawing.Size(105, 21);
            this.cbCurrentlyDisplayed.TabIndex = 1;
            this.cbCurrentlyDisplayed.SelectedIndexChanged += new System.EventHandler(this.cbCurrentlyDisplayed_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Currently Displaying";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.plateGraphic1);
            this.tabPage3.Controls.Add(this.buttonPrint);
            this.tabPage3.Controls.Add(this.buttonCopy);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(785, 396);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Plate Graphic";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // plateGraphic1
            // 
            this.plateGraphic1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.plateGraphic1.Location = new System.Drawing.Point(0, 0);
            this.plateGraphic1.Name = "plateGraphic1";
            this.plateGraphic1.Size = new System.Drawing.Size(779, 351);
            this.plateGraphic1.TabIndex = 0;
            // 
            // buttonPrint
            // 
            this.buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(132)))), ((int)(((byte)(193)))));
            this.buttonPrint.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonPrint.ForeColor = System.Drawing.Color.White;
            this.buttonPrint.IsInfoButton = false;
            this.buttonPrint.Location = new System.Drawing.Point(400, 357);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(204, 36);
            this.buttonPrint.TabIndex = 8;
            this.buttonPrint.Text = "Print...";
            this.buttonPrint.UseVisualStyleBackColor = false;
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonCopy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(132)))), ((int)(((byte)(193)))));
            this.buttonCopy.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCopy.ForeColor = System.Drawing.Color.White;
            this.buttonCopy.IsInfoButton = false;
            this.buttonCopy.Location = new System.Drawing.Point(169, 357);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(204, 36);
            this.buttonCopy.TabIndex = 8;
            this.buttonCopy.Text = "Copy to Clipboard";
            this.buttonCopy.UseVisualStyleBackColor = false;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // buttonApplyLayout
            // 
            this.buttonApplyLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonApplyLayout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(132)))), ((int)(((byte)(193)))));
            this.buttonApplyLayout.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonApplyLayout.ForeColor = System.Drawing.Color.White;
            this.buttonApplyLayout.IsInfoButton = false;
            this.buttonApplyLayout.Location = new System.Drawing.Point(17, 457);
            this.buttonApplyLayout.Name = "buttonApplyLayout";
            this.buttonApplyLayout.Size = new System.Drawing.Size(259, 30);
            this.buttonApplyLayout.TabIndex = 8;
            this.buttonApplyLayout.Text = "Apply Default Index Layout";
            this.buttonApplyLayout.UseVisualStyleBackColor = false;
            this.buttonApplyLayout.Click += new System.EventHandler(this.buttonApplyLayout_Click);
            // 
            // rbEditOnClick
            // 
            this.rbEditOnClick.AutoSize = true;
            this.rbEditOnClick.Location = new System.Drawing.Point(265, 511);
            this.rbEditOnClick.Name = "rbEditOnClick";
            this.rbEditOnClick.Size = new System.Drawing.Size(83, 17);
            this.rbEditOnClick.TabIndex = 1;
            this.rbEditOnClick.Text = "Edit on click";
            this.rbEditOnClick.UseVisualStyleBackColor = true;
            this.rbEditOnClick.Visible = false;
            this.rbEditOnClick.CheckedChanged += new System.EventHandler(this.rbEditOnClick_CheckedChanged);
            // 
            // rbSelectOnClick
            // 
            this.rbSelectOnClick.AutoSize = true;
            this.rbSelectOnClick.Checked = true;
            this.rbSelectOnClick.Location = new System.Drawing.Point(264, 527);
            this.rbSelectOnClick.Name = "rbSelectOnClick";
            this.rbSelectOnClick.Size = new System.Drawing.Size(95, 17);
            this.rbSelectOnClick.TabIndex = 1;
            this.rbSelectOnClick.TabStop = true;
            this.rbSelectOnClick.Text = "Select on click";
            this.rbSelectOnClick.UseVisualStyleBackColor = true;
            this.rbSelectOnClick.Visible = false;
            this.rbSelectOnClick.CheckedChanged += new System.EventHandler(this.rbSelectOnClick_CheckedChanged);
            // 
            // legendPanel
            // 
            this.legendPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.legendPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.legendPanel.Location = new System.Drawing.Point(325, 33);
            this.legendPanel.Name = "legendPanel";
            this.legendPanel.Size = new System.Drawing.Size(39, 19);
            this.legendPanel.TabIndex = 5;
            // 
            // labelValidCriteria
            // 
            this.labelValidCriteria.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelValidCriteria.AutoSize = true;
            this.labelValidCriteria.BackColor = System.Drawing.Color.Transparent;
            this.labelValidCriteria.Location = new System.Drawing.Point(367, 36);
            this.labelValidCriteria.Name = "labelValidCriteria";
            this.labelValidCriteria.Size = new System.Drawing.Size(123, 13);
            this.labelValidCriteria.TabIndex = 6;
            this.labelValidCriteria.Text = "indicates invalid samples";
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // NewPlateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.rbEditOnClick);
            this.Controls.Add(this.rbSelectOnClick);
            this.Controls.Add(this.labelValidCriteria);
            this.Controls.Add(this.legendPanel);
            this.Controls.Add(this.groupBox);
            this.Name = "NewPlateForm";
            this.Size = new System.Drawing.Size(799, 505);
            this.groupBox.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.RadioButton rbEditOnClick;
        private System.Windows.Forms.RadioButton rbSelectOnClick;
        private System.Windows.Forms.Panel legendPanel;
        private System.Windows.Forms.Label labelValidCriteria;
        private System.Windows.Forms.TabPage tabPage3;
        private Sample_Sheet_Generator.CustomControls.PlateGraphic plateGraphic1;
        private System.Drawing.Printing.PrintDocument docToPrint;
        private UIElements.RoundedButton buttonPrint;
        private UIElements.RoundedButton buttonCopy;
        private System.Windows.Forms.PrintDialog printDialog1;
        private UIElements.RoundedButton buttonSaveLayout;
        private UIElements.RoundedButton buttonApplyLayout;
        private UIElements.RoundedButton buttonRestoreLayout;
        private SourceGrid2.Grid plateGrid;
        private System.Windows.Forms.ComboBox cbCurrentlyDisplayed;
        private System.Windows.Forms.Label label1;
        private SourceGrid2.Grid tableGrid;
        private UIElements.RoundedButton rbHelp;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
