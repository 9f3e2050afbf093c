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
    public class HiSeqWorkflowSelectForm : GeneralWizardPanel
    {
        private IContainer components = null;

        protected IEM.Model.SampleSheet.SampleSheet _sheet;
        private List<ThreeStateButton> _buttons;

        private GroupBox gbWorkflow;

        /// <summary>
        /// Constructor, must pass an instance of the in-memory SampleSheet object
        /// </summary>
        /// <param name="sheet"></param>
        public HiSeqWorkflowSelectForm(IEM.Model.SampleSheet.SampleSheet sheet)
        {
            // Must run first, because gbWorkflow is created here and the loop below adds buttons
            // to it and reads its size.
            InitializeComponent();

            _sheet = sheet;
            this.SubTitle = "Sample Sheet Wizard - HiSeq Application Selection";

            ThreeStateButton.PrefixForResourceString = "Sample_Sheet_Generator.Resources.Icon_";

            int _buttonHeight = 129; int _buttonWidth = 96;


            //// create a ThreeStateButton for each application we support that belongs in the HiSeq category
            _buttons = new List<ThreeStateButton>();
            foreach (ApplicationDefinition app in ApplicationDefinition.AllApplications.Values)
            {
                if (app.Category == "HiSeq")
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
                // Centres the row and places buttons right to left, so _buttons[0] is rightmost.
                // With 3 buttons the span is 2*107+96=310, the left margin is (655-310)/2=172, x
                // runs 386, 279, 172, and y is (188-129)/2=29. Seven buttons span 738, wider than
                // 655, so x goes negative.
                _buttons[i].Location = new Point((gbWorkflow.Size.Width - (((_buttons.Count - 1) * offset) + _buttonWidth)) / 2 + (_buttons.Count - 1 - i) * offset,
                (gbWorkflow.Size.Height - _buttonHeight) / 2);
            }

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // With no HiSeq applications, nothing is preselected and the sheet is left untouched.
            if (_buttons.Any())
            {
                if (_buttons.All(b => !b.Selected))
                {
                    // This runs only when nothing is selected, so returning to the page keeps the
                    // earlier choice. PerformClick runs workflowButtonClicked, which writes the
                    // workflow into the sheet and enables Next.
                    _buttons[0].Selected = true;
                    _buttons[0].PerformClick();
                }
            }
        }

        /// <summary>
        /// If HiSeq 3000/4000 is selected, remove the WorkflowParemter "Activate Reverse Complement"
        /// </summary>
        /// <returns></returns>
        public override bool NextPressed()
        {
            if (_sheet.Instrument == InstrumentType.HiSeq3000_4000 &&
                _sheet != null && _sheet.Workflow != null)
            {
                // SingleOrDefault returns null when no label matches and throws
                // InvalidOperationException when more than one does.
                WorkflowSettingsParameter workflowParam = _sheet.Workflow.WorkflowParamters.SingleOrDefault(p => p.Label.Contains("Reverse Complement"));

                if (workflowParam != null)
                {
                    _sheet.Workflow.WorkflowParamters.Remove(workflowParam);
                }
            }
            // Always true, so this page never blocks navigation.
            return true;
        }

        // skip this page when the instrument is not a HiSeq
        public override bool ShouldSkip()
        {
            return !_sheet.Instrument.IsHiSeq();
        }

        private void workflowButtonClicked(object sender, EventArgs e)
        {
            ThreeStateButton button = sender as ThreeStateButton;
            // Tag holds the ApplicationDefinition and Text holds its Name, both set in the
            // constructor.
            _sheet.Workflow = button.Tag as ApplicationDefinition;
            _sheet.Application = button.Text;

            NextButton.Enabled = true; // Workflow's have defaults
        }

        #region Form loaded
        /// Loop through all of the workflow buttons, look to see which workflow is actually
        /// selected and update the internal sheet accordingly
        public override void Loaded()
        {
            // This walks the group box controls rather than _buttons. If several buttons are
            // selected, the last one in control order wins.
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
            // HiSeqWorkflowSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbWorkflow);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "HiSeqWorkflowSelectForm";
            this.Size = new System.Drawing.Size(663, 199);
            this.ResumeLayout(false);

        }

        #endregion
    }

}
