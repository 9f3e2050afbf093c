using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IEM.Model;
using IEM.Model.Application;
using Sample_Sheet_Generator.GeneralWizard;
using IEM.Model.SampleSheet;
using UIElements;
using System.Reflection;

namespace Sample_Sheet_Generator.SampleSheetWizard
{

    // The second step of selecting the instrument, this page offers different workflow options
    public class NovaSeqWorkflowSelectForm : GeneralWizardPanel
    {
        private IContainer components = null;

        protected IEM.Model.SampleSheet.SampleSheet _sheet;
        private List<ThreeStateButton> _buttons;

        private GroupBox gbWorkflow;

        /// <summary>
        /// Constructor, must pass an instance of the in-memory SampleSheet object
        /// </summary>
        /// <param name="sheet"></param>
        public NovaSeqWorkflowSelectForm(SampleSheet sheet)
        {
            // Must run first, because gbWorkflow is created here and is used by the button loop
            // and the layout math.
            InitializeComponent();

            _sheet = sheet;
            this.SubTitle = "Sample Sheet Wizard - NovaSeq Application Selection";

            ThreeStateButton.PrefixForResourceString = "Sample_Sheet_Generator.Resources.Icon_";

            int _buttonHeight = 129; int _buttonWidth = 96;

            //// create a ThreeStateButton for each application we support that belongs in the NovaSeq category
            _buttons = new List<ThreeStateButton>();
            foreach (ApplicationDefinition app in ApplicationDefinition.AllApplications.Values)
            {
                if (app.Category == "NovaSeq")
                {
                    ThreeStateButton button = new ThreeStateButton();
                    button.Text = app.Name;
                    // Throws KeyNotFoundException if FormHelper.LoadImages was not given this
                    // application.
                    button.Image = FormHelper.AppImageLookup[app].Item1;
                    button.ImagePressed = FormHelper.AppImageLookup[app].Item2;
                    button.Size = new Size(_buttonWidth, _buttonHeight);
                    button.Tag = app;
                    button.Click += new EventHandler(workflowButtonClicked);

                    gbWorkflow.Controls.Add(button);
                    _buttons.Add(button);
                }
            }

            int offset = 107;

            for (int i = 0; i < _buttons.Count; i++)
            {
                // Same layout as the HiSeq page: buttons are centred 107 apart and placed right to
                // left. For 2 buttons the span is 203, the left margin is 226, x is 333 and 226,
                // and y is 29.
                _buttons[i].Location = new Point((gbWorkflow.Size.Width - (((_buttons.Count - 1) * offset) + _buttonWidth)) / 2 + (_buttons.Count - 1 - i) * offset,
                (gbWorkflow.Size.Height - _buttonHeight) / 2);
            }

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (_buttons.Any())
            {
                if (_buttons.All(b => !b.Selected))
                {
                    // Applies only when nothing is selected yet. PerformClick runs
                    // workflowButtonClicked so the sheet receives the default workflow and Next is
                    // enabled.
                    _buttons[0].Selected = true;
                    _buttons[0].PerformClick();
                }
            }
        }

        /// <summary>
        /// Always true; this page changes no workflow parameters on leaving.
        /// </summary>
        public override bool NextPressed()
        {
             return true;
        }

        // skip this page when the instrument is not a NovaSeq
        public override bool ShouldSkip()
        {
            // Only the single NovaSeq instrument type shows this page.
            return !(_sheet.Instrument == InstrumentType.NovaSeq);
        }

        private void workflowButtonClicked(object sender, EventArgs e)
        {
            ThreeStateButton button = sender as ThreeStateButton;
            _sheet.Workflow = button.Tag as ApplicationDefinition;
            _sheet.Application = button.Text;

            NextButton.Enabled = true; // Workflow's have defaults
        }

        #region Form loaded
        /// Loop through all of the workflow buttons, look to see which workflow is actually
        /// selected and update the internal sheet accordingly
        public override void Loaded()
        {
            // If several buttons are selected, the last one in control order sets the sheet.
            foreach (object obj in gbWorkflow.Controls)
            {
                ThreeStateButton button = obj as ThreeStateButton;
                if (button != null && button.Selected)
                {
                    // a selected button was found
                    UpdateSheetBasedOnButton(button);
                }
            }
        }

        protected void UpdateSheetBasedOnButton(ThreeStateButton button)
        {
            _sheet.Workflow = button.Tag as ApplicationDefinition;
            _sheet.Application = button.Text;
        }
        #endregion

        #region Cruft Below
        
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

        // Component designer: Do not modify the result of this function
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
            // NovaSeqWorkflowSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbWorkflow);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "NovaSeqWorkflowSelectForm";
            this.Size = new System.Drawing.Size(663, 199);
            this.ResumeLayout(false);

        }

        #endregion
    }

}
