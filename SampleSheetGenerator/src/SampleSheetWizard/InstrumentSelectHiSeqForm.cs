/*
 * Wizard page where the user picks one of three HiSeq instrument pairs with radio buttons, and the
 * choice is written straight into the shared sample sheet's Instrument. Loaded sets a non-HiSeq
 * instrument to HiSeq3000_4000, the choice whose radio button starts checked, and enables Next.
 * ShouldSkip hides the page whenever the sheet's instrument is not a HiSeq type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IEM.Model;
using IEM.Model.SampleSheet;
using Sample_Sheet_Generator.GeneralWizard;
using UIElements;
using System.Reflection;


namespace Sample_Sheet_Generator.SampleSheetWizard
{
    // The HiSeq sub types:
    // HiSeq 1000 & 2000, 1500 & 2500, 3000 & 4000
    // we update the InternalSampleSheet's Instrument
    // property respecitvely
    public class InstrumentSelectHiSeqForm : GeneralWizardPanel
    {
        private IContainer components = null;

        /// <summary>
        /// The sheet comes from the caller and is changed in place, so later wizard pages see the
        /// chosen instrument.
        /// </summary>
        private SampleSheet _sheet;
        private RadioButton rb4k3k;
        private RadioButton rb2k52k;
        private RadioButton rb1k51k;
        private GroupBox gbInstruments;
        public InstrumentSelectHiSeqForm(SampleSheet sheet)
        {
            _sheet = sheet;
            InitializeComponent();
            this.SubTitle = "Sample Sheet Wizard - Instrument Selection";

            // This sets a static value, so it applies to every ThreeStateButton, not just those on
            // this page.
            ThreeStateButton.PrefixForResourceString = "Sample_Sheet_Generator.Resources.Icon_";
        }

        // Default the sheet to HiSeq 3000/4000 if it does not hold a HiSeq instrument type
        public override void Loaded()
        {
            if (!_sheet.Instrument.IsHiSeq())
            {
                _sheet.Instrument = IEM.Model.InstrumentType.HiSeq3000_4000;
            }
            NextButton.Enabled = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Next can be enabled at once because one radio button starts checked, so there is no
            // empty choice to guard against.
            NextButton.Enabled = true;
        }

        // Skip this page if we don't have a HiSeq in the sample sheet
        public override bool ShouldSkip()
        {
            return !_sheet.Instrument.IsHiSeq();
        }

        /// <summary>
        /// Reads the state of all three buttons rather than the sender, so it gives the same result
        /// whether it fires for the button being checked or the one being cleared.
        /// </summary>
        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            if (rb4k3k.Checked)
            {
                _sheet.Instrument = IEM.Model.InstrumentType.HiSeq3000_4000;
            }

            if (rb2k52k.Checked)
            {
                _sheet.Instrument = IEM.Model.InstrumentType.HiSeq1500_2500;
            }

            if (rb1k51k.Checked)
            {
                _sheet.Instrument = IEM.Model.InstrumentType.HiSeq1000_2000;
            }
        }

        #region Clean up below
        /// <summary>
        /// Method overridden to clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rb4k3k = new System.Windows.Forms.RadioButton();
            this.rb2k52k = new System.Windows.Forms.RadioButton();
            this.rb1k51k = new System.Windows.Forms.RadioButton();
            this.gbInstruments = new System.Windows.Forms.GroupBox();
            this.gbInstruments.SuspendLayout();
            this.SuspendLayout();
            // 
            // rb4k3k
            // 
            this.rb4k3k.AutoSize = true;
            this.rb4k3k.Checked = true;
            this.rb4k3k.Location = new System.Drawing.Point(120, 47);
            this.rb4k3k.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.rb4k3k.Name = "rb4k3k";
            this.rb4k3k.Size = new System.Drawing.Size(111, 17);
            this.rb4k3k.TabIndex = 0;
            this.rb4k3k.TabStop = true;
            this.rb4k3k.Text = "HiSeq 3000, 4000";
            this.rb4k3k.UseVisualStyleBackColor = true;
            this.rb4k3k.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rb2k52k
            // 
            this.rb2k52k.AutoSize = true;
            this.rb2k52k.Location = new System.Drawing.Point(120, 77);
            this.rb2k52k.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.rb2k52k.Name = "rb2k52k";
            this.rb2k52k.Size = new System.Drawing.Size(111, 17);
            this.rb2k52k.TabIndex = 1;
            this.rb2k52k.Text = "HiSeq 1500, 2500";
            this.rb2k52k.UseVisualStyleBackColor = true;
            this.rb2k52k.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rb1k51k
            // 
            this.rb1k51k.AutoSize = true;
            this.rb1k51k.Location = new System.Drawing.Point(120, 105);
            this.rb1k51k.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.rb1k51k.Name = "rb1k51k";
            this.rb1k51k.Size = new System.Drawing.Size(111, 17);
            this.rb1k51k.TabIndex = 4;
            this.rb1k51k.Text = "HiSeq 1000, 2000";
            this.rb1k51k.UseVisualStyleBackColor = true;
            // 
            // gbInstruments
            // 
            this.gbInstruments.Controls.Add(this.rb1k51k);
            this.gbInstruments.Controls.Add(this.rb4k3k);
            this.gbInstruments.Controls.Add(this.rb2k52k);
            this.gbInstruments.Location = new System.Drawing.Point(39, 28);
            this.gbInstruments.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.gbInstruments.Name = "gbInstruments";
            this.gbInstruments.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.gbInstruments.Size = new System.Drawing.Size(385, 169);
            this.gbInstruments.TabIndex = 1;
            this.gbInstruments.TabStop = false;
            // 
            // InstrumentSelectHiSeqForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbInstruments);
            this.Name = "InstrumentSelectHiSeqForm";
            this.Size = new System.Drawing.Size(465, 461);
            this.gbInstruments.ResumeLayout(false);
            this.gbInstruments.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
