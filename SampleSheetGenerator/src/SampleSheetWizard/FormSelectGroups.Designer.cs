namespace Sample_Sheet_Generator.SampleSheetWizard
{
    partial class FormSelectGroups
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectGroups));
            this.ButtonOK = new UIElements.RoundedButton();
            this.ButtonCancel = new UIElements.RoundedButton();
            this.ButtonSelectAll = new UIElements.RoundedButton();
            this.ButtonSelectNone = new UIElements.RoundedButton();
            this.label1 = new System.Windows.Forms.Label();
            this.DataGridGroups = new System.Windows.Forms.DataGridView();
            this.LabelLegalA = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridGroups)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonOK
            // 
            this.ButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOK.BackColor = System.Drawing.Color.FromArgb(69, 132, 193);
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonOK.ForeColor = System.Drawing.Color.White;
            this.ButtonOK.IsInfoButton = false;
            this.ButtonOK.Location = new System.Drawing.Point(400, 574);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(93, 30);
            this.ButtonOK.TabIndex = 10;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = false;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCancel.BackColor = System.Drawing.Color.FromArgb(69, 132, 193);
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonCancel.ForeColor = System.Drawing.Color.White;
            this.ButtonCancel.IsInfoButton = false;
            this.ButtonCancel.Location = new System.Drawing.Point(301, 574);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(93, 30);
            this.ButtonCancel.TabIndex = 11;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = false;
            this.ButtonCancel.Visible = false;
            // 
            // ButtonSelectAll
            // 
            this.ButtonSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonSelectAll.BackColor = System.Drawing.Color.FromArgb(69, 132, 193);
            this.ButtonSelectAll.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonSelectAll.ForeColor = System.Drawing.Color.White;
            this.ButtonSelectAll.IsInfoButton = false;
            this.ButtonSelectAll.Location = new System.Drawing.Point(400, 129);
            this.ButtonSelectAll.Name = "ButtonSelectAll";
            this.ButtonSelectAll.Size = new System.Drawing.Size(93, 30);
            this.ButtonSelectAll.TabIndex = 12;
            this.ButtonSelectAll.Text = "All";
            this.ButtonSelectAll.UseVisualStyleBackColor = false;
            this.ButtonSelectAll.Click += new System.EventHandler(this.ButtonSelectAll_Click);
            // 
            // ButtonSelectNone
            // 
            this.ButtonSelectNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonSelectNone.BackColor = System.Drawing.Color.FromArgb(69, 132, 193);
            this.ButtonSelectNone.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonSelectNone.ForeColor = System.Drawing.Color.White;
            this.ButtonSelectNone.IsInfoButton = false;
            this.ButtonSelectNone.Location = new System.Drawing.Point(301, 129);
            this.ButtonSelectNone.Name = "ButtonSelectNone";
            this.ButtonSelectNone.Size = new System.Drawing.Size(93, 30);
            this.ButtonSelectNone.TabIndex = 13;
            this.ButtonSelectNone.Text = "None";
            this.ButtonSelectNone.UseVisualStyleBackColor = false;
            this.ButtonSelectNone.Click += new System.EventHandler(this.ButtonSelectNone_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 14;
            // 
            // DataGridGroups
            // 
            this.DataGridGroups.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridGroups.Location = new System.Drawing.Point(12, 165);
            this.DataGridGroups.Name = "DataGridGroups";
            this.DataGridGroups.Size = new System.Drawing.Size(483, 351);
            this.DataGridGroups.TabIndex = 15;
            // 
            // LabelLegalA
            // 
            this.LabelLegalA.AutoSize = true;
            this.LabelLegalA.Location = new System.Drawing.Point(9, 9);
            this.LabelLegalA.Name = "LabelLegalA";
            this.LabelLegalA.Size = new System.Drawing.Size(457, 117);
            this.LabelLegalA.TabIndex = 16;
            this.LabelLegalA.Text = resources.GetString("LabelLegalA.Text");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 519);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(501, 52);
            this.label2.TabIndex = 17;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // FormSelectGroups
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(507, 607);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.LabelLegalA);
            this.Controls.Add(this.DataGridGroups);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ButtonSelectNone);
            this.Controls.Add(this.ButtonSelectAll);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormSelectGroups";
            this.Text = "Select Included Regions";
            this.Load += new System.EventHandler(this.FormSelectGroups_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridGroups)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private UIElements.RoundedButton ButtonOK;
        private UIElements.RoundedButton ButtonCancel;
        private UIElements.RoundedButton ButtonSelectAll;
        private UIElements.RoundedButton ButtonSelectNone;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView DataGridGroups;
        private System.Windows.Forms.Label LabelLegalA;
        private System.Windows.Forms.Label label2;
    }
}
