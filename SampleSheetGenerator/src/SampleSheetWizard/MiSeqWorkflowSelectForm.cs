/*
 * Lets the user pick a MiSeq application in two steps, first a category and then an application
 * within it, and writes the choice to the shared SampleSheet as Workflow and Application. The
 * constructor builds a ThreeStateButton for each known application and files it in one of four
 * category lists. It lays out each list centred in the workflow group box and hangs each list on
 * its category button's Tag. A category click swaps that list's buttons into the group box and
 * ensures one is selected; a workflow click updates the sheet and enables Next. OnLoad opens on
 * Targeted Resequencing, and ShouldSkip hides the panel for other instruments.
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
    public class MiSeqWorkflowSelectForm : GeneralWizardPanel
    {
        protected SampleSheet _sheet;

        /// <summary>
        /// One list per category; each list is also stored in its category button's Tag, and its
        /// order sets the on-screen placement, first entry rightmost.
        /// </summary>
        private List<ThreeStateButton> Targeted    = new List<ThreeStateButton>();
        private List<ThreeStateButton> SmallGenome = new List<ThreeStateButton>();
        private List<ThreeStateButton> RNA         = new List<ThreeStateButton>();
        private List<ThreeStateButton> Other       = new List<ThreeStateButton>();

        #region ctor and UI configuration
        public MiSeqWorkflowSelectForm(SampleSheet sheet)
        {
            InitializeComponent();

            _sheet = sheet;
            SubTitle = "Sample Sheet Wizard - MiSeq Application Selection";
            // Static, so it applies to every ThreeStateButton, not just this panel's; it is set
            // before the SetImages calls below.
            ThreeStateButton.PrefixForResourceString = "Sample_Sheet_Generator.Resources.Icon_";
            
            // Load the dynamic button graphics
            Assembly assembly = Assembly.GetExecutingAssembly();
            buttonTargetedResequencing.SetImages(assembly, "TargetedResequencing");
            buttonTargetedResequencing.Tag = Targeted;
            buttonOther.SetImages(assembly, "Other");
            buttonOther.Tag = Other;
            buttonRNA.SetImages(assembly, "RNASequencing");
            buttonRNA.Tag = RNA;
            buttonSmallGenome.SetImages(assembly, "SmallGenome");
            buttonSmallGenome.Tag = SmallGenome;

            // Build/locate buttons from app list
            int buttonHeight = 129, buttonWidth = 96;
            foreach (ApplicationDefinition app in ApplicationDefinition.AllApplications.Values)
            {
                ThreeStateButton button = new ThreeStateButton();
                button.Text = app.Name;
                button.Image = FormHelper.AppImageLookup[app].Item1;
                button.ImagePressed = FormHelper.AppImageLookup[app].Item2;
                button.Size = new Size(buttonWidth, buttonHeight);
                // The Tag carries the ApplicationDefinition that UpdateSheetBasedOnButton writes
                // to the sheet.
                button.Tag = app;
                button.Click += new EventHandler(workflowButtonClicked);
                
                // Matching is exact on the category string; an application whose Category is none
                // of these four gets a button that is put in no list.
                switch (app.Category)
                {
                    case "Targeted Resequencing":
                        Targeted.Add(button);
                        break;
                    case "Small Genome Sequencing":
                        SmallGenome.Add(button);
                        break;
                    case "RNA Sequencing":
                        RNA.Add(button);
                        break;
                    case "Other":
                        Other.Add(button);
                        break;
                }

                // The tumor card is special, and should be displayed on two lines
                if (app.Name.Contains("TruSight Tumor"))
                    button.Text = button.Text.Replace("Tumor", Environment.NewLine + "Tumor");
            }

            // Place them 11 pixels apart
            int xInc = 107;

            List<List<ThreeStateButton>> categories = new List<List<ThreeStateButton>>();
            categories.Add(Targeted);
            categories.Add(SmallGenome);
            categories.Add(RNA);
            categories.Add(Other);

            foreach (var category in categories)
            {
                for (int i = 0; i < category.Count; i++)
                {
                    // Buttons step 107 px (96 wide plus the gap) and the row is centred with index
                    // 0 rightmost: three buttons in the 866-wide box span 2*107+96=310, so the
                    // left edge is (866-310)/2=278, button 2 sits at x=278 and button 0 at 492; y
                    // is (188-129)/2=29.
                    category[i].Location = new Point((gbWorkflow.Size.Width - ((category.Count - 1) * xInc + buttonWidth)) / 2 + (category.Count - 1 - i) * xInc, (gbWorkflow.Size.Height - buttonHeight) / 2);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Next starts disabled; clicking the Targeted Resequencing button fills the workflow
            // box, and categoryButtonClicked then selects and clicks a workflow, which re-enables
            // Next if that category has any.
            NextButton.Enabled = false;
            buttonTargetedResequencing.Selected = true;
            buttonTargetedResequencing.PerformClick();
        }
        #endregion ctor and UI configuration

        #region Events and Updates
        public override bool NextPressed()
        {
            return true;
        }

        /// <summary>
        /// Skip this form if the instrument is not MiSeq
        /// </summary>
        /// <returns></returns>
        public override bool ShouldSkip()
        {
            return _sheet.Instrument != InstrumentType.MiSeq;
        }

        private void categoryButtonClicked(object sender, EventArgs e)
        {
            // Clear only detaches the previous category's buttons; they live on in their lists
            // with their Selected state, so returning to a category brings back the earlier pick
            // and rewrites it to the sheet.
            gbWorkflow.Controls.Clear();
            
            List<ThreeStateButton> buttons = ((ThreeStateButton)sender).Tag as List<ThreeStateButton>;
            foreach (ThreeStateButton button in buttons)
                gbWorkflow.Controls.Add(button);

            // Always select the last item		
			if (buttons.Any())
			{
                // With nothing selected, the list's last button, which sits leftmost, is selected
                // and clicked so the sheet and Next update through workflowButtonClicked; if
                // several are selected, the first in list order is used.
                if (buttons.All(b => !b.Selected))
				{
					ThreeStateButton button = buttons.Last();
					button.Selected = true;
					button.PerformClick();
				}
				else
					UpdateSheetBasedOnButton(buttons.First(b => b.Selected));
			}

            // Disable next button if no workflows are available for this category
            NextButton.Enabled = buttons.Any();
        }

        private void workflowButtonClicked(object sender, EventArgs e)
        {
            ThreeStateButton clickedButton = sender as ThreeStateButton;
            
            UpdateSheetBasedOnButton(clickedButton);
            
            // Any workflow click makes Next available; NextPressed itself checks nothing further.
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
                // Only buttons of the category now shown in gbWorkflow are examined; if more than
                // one is selected, each call overwrites the sheet and the last one wins.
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
            _sheet.Workflow    = button.Tag as ApplicationDefinition;
            // Any text containing "Amplicon - DS" is reduced to exactly that string; otherwise the
            // line break added for TruSight Tumor is removed, so such a name goes back to the
            // application's own name.
            _sheet.Application = button.Text.Contains("Amplicon - DS") ? "Amplicon - DS" : button.Text.Replace(Environment.NewLine, string.Empty);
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.buttonTargetedResequencing = new UIElements.ThreeStateButton();
            this.buttonOther = new UIElements.ThreeStateButton();
            this.buttonRNA = new UIElements.ThreeStateButton();
            this.buttonSmallGenome = new UIElements.ThreeStateButton();
            this.groupBox3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbWorkflow
            // 
            this.gbWorkflow.Location = new System.Drawing.Point(3, 241);
            this.gbWorkflow.Name = "gbWorkflow";
            this.gbWorkflow.Size = new System.Drawing.Size(866, 188);
            this.gbWorkflow.TabIndex = 19;
            this.gbWorkflow.TabStop = false;
            this.gbWorkflow.Text = "Select Application";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel4);
            this.groupBox3.Location = new System.Drawing.Point(111, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(655, 188);
            this.groupBox3.TabIndex = 18;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Select Category";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.buttonTargetedResequencing);
            this.panel4.Controls.Add(this.buttonOther);
            this.panel4.Controls.Add(this.buttonRNA);
            this.panel4.Controls.Add(this.buttonSmallGenome);
            this.panel4.Location = new System.Drawing.Point(84, 17);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(479, 160);
            this.panel4.TabIndex = 14;
            // 
            // buttonTargetedResequencing
            // 
            this.buttonTargetedResequencing.Image = global::Sample_Sheet_Generator.Properties.Resources.Icon_TargetedResequencing_normal;
            this.buttonTargetedResequencing.ImagePressed = null;
            this.buttonTargetedResequencing.Location = new System.Drawing.Point(24, 13);
            this.buttonTargetedResequencing.Name = "buttonTargetedResequencing";
            this.buttonTargetedResequencing.Selected = false;
            this.buttonTargetedResequencing.Size = new System.Drawing.Size(96, 129);
            this.buttonTargetedResequencing.TabIndex = 12;
            this.buttonTargetedResequencing.Text = "Targeted Resequencing";
            this.buttonTargetedResequencing.UseVisualStyleBackColor = true;
            this.buttonTargetedResequencing.Click += new System.EventHandler(this.categoryButtonClicked);
            // 
            // buttonOther
            // 
            this.buttonOther.Image = global::Sample_Sheet_Generator.Properties.Resources.Icon_Other_normal;
            this.buttonOther.ImagePressed = null;
            this.buttonOther.Location = new System.Drawing.Point(345, 13);
            this.buttonOther.Name = "buttonOther";
            this.buttonOther.Selected = false;
            this.buttonOther.Size = new System.Drawing.Size(96, 129);
            this.buttonOther.TabIndex = 12;
            this.buttonOther.Text = "Other";
            this.buttonOther.UseVisualStyleBackColor = true;
            this.buttonOther.Click += new System.EventHandler(this.categoryButtonClicked);
            // 
            // buttonRNA
            // 
            this.buttonRNA.Image = global::Sample_Sheet_Generator.Properties.Resources.Icon_RNASequencing_normal;
            this.buttonRNA.ImagePressed = null;
            this.buttonRNA.Location = new System.Drawing.Point(238, 13);
            this.buttonRNA.Name = "buttonRNA";
            this.buttonRNA.Selected = false;
            this.buttonRNA.Size = new System.Drawing.Size(96, 129);
            this.buttonRNA.TabIndex = 12;
            this.buttonRNA.Text = "RNA Sequencing";
            this.buttonRNA.UseVisualStyleBackColor = true;
            this.buttonRNA.Click += new System.EventHandler(this.categoryButtonClicked);
            // 
            // buttonSmallGenome
            // 
            this.buttonSmallGenome.Image = global::Sample_Sheet_Generator.Properties.Resources.Icon_SmallGenome_normal;
            this.buttonSmallGenome.ImagePressed = null;
            this.buttonSmallGenome.Location = new System.Drawing.Point(131, 13);
            this.buttonSmallGenome.Name = "buttonSmallGenome";
            this.buttonSmallGenome.Selected = false;
            this.buttonSmallGenome.Size = new System.Drawing.Size(96, 129);
            this.buttonSmallGenome.TabIndex = 12;
            this.buttonSmallGenome.Text = "Small Genome Sequencing";
            this.buttonSmallGenome.UseVisualStyleBackColor = true;
            this.buttonSmallGenome.Click += new System.EventHandler(this.categoryButtonClicked);
            // 
            // MiSeqWorkflowSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbWorkflow);
            this.Controls.Add(this.groupBox3);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MiSeqWorkflowSelectForm";
            this.Size = new System.Drawing.Size(887, 441);
            this.groupBox3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Dispose and InitializeComponents

        private System.ComponentModel.IContainer components;
        private UIElements.ThreeStateButton buttonOther;
        private UIElements.ThreeStateButton buttonRNA;
        private UIElements.ThreeStateButton buttonSmallGenome;
        private UIElements.ThreeStateButton buttonTargetedResequencing;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox gbWorkflow;
    }
}
