using System;
using System.Windows.Forms;
using IEM.Model;
using IEM.Model.Application;
using IEM.Model.SampleSheet;
using Sample_Sheet_Generator.GeneralWizard;
using System.Reflection;
using UIElements;

namespace Sample_Sheet_Generator.SampleSheetWizard
{
  /// <summary>
  /// Panel to select MiSeq or HiSeq instrument
  /// </summary>
  public class InstrumentSelectForm : GeneralWizardPanel
  {
    private SampleSheet _sheet;
    private ThreeStateButton buttonMiSeq;
    private ThreeStateButton buttonHiSeq;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="sheet">Sample Sheet being edited</param>
    public InstrumentSelectForm(SampleSheet sheet)
    {
      _sheet = sheet;
      InitializeComponent();
      SubTitle = "Sample Sheet Wizard - Instrument Selection";

      // The prefix must be set before SetImages so that icons are looked up by name in this
      // assembly's embedded resources.
      ThreeStateButton.PrefixForResourceString = "Sample_Sheet_Generator.Resources.Icon_";
      Assembly assembly = Assembly.GetExecutingAssembly();
      buttonMiSeq.SetImages(assembly, "MiSeq");
      buttonHiSeq.SetImages(assembly, "HiSeq");
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Next stays disabled until one of the instrument buttons is clicked, so NextPressed always
      // runs after a choice has been made.
      NextButton.Enabled = false;
    }

    /// <summary>
    /// Enable the next button when MiSeq is selected
    /// </summary>
    private void buttonMiSeq_Click(object sender, EventArgs e)
    {
      NextButton.Enabled = true;
    }

    /// <summary>
    /// Enable the next button when HiSeq is selected
    /// </summary>
    private void buttonHiSeq_Click(object sender, EventArgs e)
    {
      NextButton.Enabled = true;
    }

    /// <summary>
    /// Store the instrument selection; a HiSeq sheet gets the CASAVA workflow
    /// </summary>
    public override bool NextPressed()
    {
      // Anything not marked as MiSeq is treated as HiSeq; the HiSeq page then picks the model.
      _sheet.Instrument = buttonMiSeq.Selected ? InstrumentType.MiSeq : InstrumentType.HiSeq3000_4000;

      // HiSeq sheets use the CASAVA workflow
      if (_sheet.Instrument.IsHiSeq())
      {
        // A HiSeq sheet gets the CASAVA workflow and its application is cleared; a MiSeq sheet
        // keeps whatever workflow and application it already had.
        _sheet.Workflow = ApplicationDefinition.ConstructCASAVADefinition();
        _sheet.Application = "";
      }
      return base.NextPressed();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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
      this.buttonHiSeq = new UIElements.ThreeStateButton();
      this.buttonMiSeq = new UIElements.ThreeStateButton();
      this.SuspendLayout();
      // 
      // buttonHiSeq
      // 
      this.buttonHiSeq.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                0);
      this.buttonHiSeq.Image = global::Sample_Sheet_Generator.Properties.Resources.Icon_HiSeq_normal;
      this.buttonHiSeq.Location = new System.Drawing.Point(399, 29);
      this.buttonHiSeq.Name = "buttonHiSeq";
      this.buttonHiSeq.Selected = false;
      this.buttonHiSeq.Size = new System.Drawing.Size(340, 402);
      this.buttonHiSeq.TabIndex = 0;
      this.buttonHiSeq.Text = "HiSeq 2000/1000\r\nHiScanSQ\r\nGA";
      this.buttonHiSeq.UseVisualStyleBackColor = true;
      this.buttonHiSeq.Click += new System.EventHandler(this.buttonHiSeq_Click);
      // 
      // buttonMiSeq
      // 
      this.buttonMiSeq.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                0);
      this.buttonMiSeq.Image = global::Sample_Sheet_Generator.Properties.Resources.Icon_MiSeq_normal;
      this.buttonMiSeq.Location = new System.Drawing.Point(25, 29);
      this.buttonMiSeq.Name = "buttonMiSeq";
      this.buttonMiSeq.Selected = false;
      this.buttonMiSeq.Size = new System.Drawing.Size(340, 402);
      this.buttonMiSeq.TabIndex = 0;
      this.buttonMiSeq.Text = "MiSeq";
      this.buttonMiSeq.UseVisualStyleBackColor = true;
      this.buttonMiSeq.Click += new System.EventHandler(this.buttonMiSeq_Click);
      // 
      // InstrumentSelectForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonHiSeq);
      this.Controls.Add(this.buttonMiSeq);
      this.Name = "InstrumentSelectForm";
      this.Size = new System.Drawing.Size(772, 461);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
