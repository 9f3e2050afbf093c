/*
 * Offers one button per application in the NextSeq category and writes the clicked one to the
 * shared SampleSheet as Workflow and Application. The constructor builds the buttons, adds them to
 * the group box and centres them in a row. OnLoad selects and clicks the first one if none is
 * selected yet, and Loaded reapplies any selected button to the sheet when the panel is shown.
 * ShouldSkip hides the panel unless the instrument is NextSeq_MiniSeq.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Sample_Sheet_Generator.GeneralWizard;

using IEM.Model;
using IEM.Model.Application;
using IEM.Model.SampleSheet;
using IEM.Model.Kits;
using UIElements;
using System.Reflection;
using Sample_Sheet_Generator.Properties;

namespace Sample_Sheet_Generator.SampleSheetWizard
{
    public class NextSeqWorkflowSelectForm : GeneralWizardPanel
    {
        protected SampleSheet _sheet    ;
        /// <summary>
        /// Holds only the NextSeq-category buttons, in the order the applications are listed; the
        /// layout loop and OnLoad index into it.
        /// </summary>
        List<ThreeStateButton> _buttons = null;

        #region ctor and UI configuration
        public NextSeqWorkflowSelectForm(SampleSheet sheet)
        {
            InitializeComponent();

            _sheet = sheet;
            SubTitle = "Sample Sheet Wizard - NextSeq Application Selection";
            ThreeStateButton.PrefixForResourceString = "Sample_Sheet_Generator.Resources.Icon_";
            
            // Build/locate buttons from app list
            // Must match the icon size so the centering arithmetic below lands the row in the
            // middle of the group box.
            int buttonHeight = 129, buttonWidth = 96;
            _buttons = new List<ThreeStateButton>();
            foreach (ApplicationDefinition app in ApplicationDefinition.AllApplications.Values)
            {
                // Only applications whose Category is exactly "NextSeq" get a button; the rest are
                // passed over.
                if (app.Category == "NextSeq")
                {
                    ThreeStateButton button = new ThreeStateButton();
                    button.Text = app.Name;
                    button.Image = FormHelper.AppImageLookup[app].Item1;
                    button.ImagePressed = FormHelper.AppImageLookup[app].Item2;
                    button.Size = new Size(buttonWidth, buttonHeight);
                    button.Tag = app;
                    button.Click += new EventHandler(workflowButtonClicked);

                    gbWorkflow.Controls.Add(button);
                    _buttons.Add(button);
                }
            }
            
            // Place them 11 pixels apart
            int xInc = 107;
            for (int i = 0; i < _buttons.Count; i++)
            {
                // With two buttons in the 655-wide box the row is 107+96=203 wide and its left
                // edge (655-203)/2=226, so button 1 sits at x=226 and button 0 at 333; y is
                // (188-129)/2=29, integer division dropping the half pixel.
                _buttons[i].Location = new Point((gbWorkflow.Size.Width - ((_buttons.Count - 1) * xInc + buttonWidth)) / 2 + (_buttons.Count - 1 - i) * xInc, (gbWorkflow.Size.Height - buttonHeight) / 2);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // If the Workflow isn't already selected on start, select the first one
            if (_buttons.Any())
            {
                // A selection made on an earlier visit is kept; only when none is selected is the
                // first button, placed rightmost, selected and clicked so the sheet is filled and
                // Next enabled.
                if (_buttons.All(b => !b.Selected))
                {
                    _buttons[0].Selected = true;                    
                    _buttons[0].PerformClick();
                }
            }
        }
        #endregion ctor and UI configuration

        #region Events and Updates
        public override bool NextPressed()
        {
            return true;
        }

        /// <summary>
        /// Skip this form if the instrument is not NextSeq
        /// </summary>
        /// <returns></returns>
        public override bool ShouldSkip()
        {
            return _sheet.Instrument != InstrumentType.NextSeq_MiniSeq;
        }

        private void workflowButtonClicked(object sender, EventArgs e)
        {
            ThreeStateButton clickedButton = sender as ThreeStateButton;

            // Same writes as UpdateSheetBasedOnButton, plus enabling Next; the button text is
            // stored as is, with no line-break handling.
            _sheet.Workflow = clickedButton.Tag as ApplicationDefinition;
            _sheet.Application = clickedButton.Text;
            
            NextButton.Enabled = true;
        }

        /// <summary>
        /// Form was loaded and displayed, update UI State
        /// </summary>
        public override void Loaded()
        {            
            // Find out if any buttons are set
            foreach (Control c in gbWorkflow.Controls)
            {
                // If several buttons are selected, each call overwrites the sheet and only the
                // last one's values remain.
                ThreeStateButton button = c as ThreeStateButton;
                if (button != null)
                    if (button.Selected)
                        UpdateSheetBasedOnButton(button);
            }
        }
        #endregion Events and Updates

        #region Helpers
        protected void UpdateSheetBasedOnButton(ThreeStateButton button)
        {
            _sheet.Workflow = button.Tag as ApplicationDefinition;
            _sheet.Application = button.Text;
        }
        #endregion Helpers

        #region Dispose and InitializeComponents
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

        private void InitializeComponent()
        {
            this.gbWorkflow = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // gbWorkflow
            // 
            this.gbWorkflow.Location = new System.Drawing.Point(3, 4);
            this.gbWorkflow.Name = "gbWorkflow";
            this.gbWorkflow.Size = new System.Drawing.Size(655, 188);
            this.gbWorkflow.TabIndex = 19;
            this.gbWorkflow.TabStop = false;
            this.gbWorkflow.Text = "Select Application";
            // 
            // NextSeqWorkflowSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbWorkflow);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "NextSeqWorkflowSelectForm";
            this.Size = new System.Drawing.Size(663, 199);
            this.ResumeLayout(false);

        }
        #endregion Dispose and InitializeComponents

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbWorkflow;
    }
}
