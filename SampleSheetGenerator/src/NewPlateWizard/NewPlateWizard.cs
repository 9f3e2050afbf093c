using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Sample_Sheet_Generator.GeneralWizard;
using IEM.Model.Kits;
using IEM.Model.SamplePlate;
using IEM.Model.SampleSheet;

namespace Sample_Sheet_Generator.NewPlateWizard
{
  class PlateWizard
  {
    /// <summary>
    /// The key object - a plate containing samples to be written to a sample sheet
    /// </summary>
    Plate _plate;
    public Plate Plate { get => _plate; set => _plate = value; }

    /// <summary>
    /// Show the plate wizard panels within a general wizard window.  Panels are:
    ///   Sample Prep Kit Selector:  Used to select kit and index number for plate
    ///     - supressed if we're editing a current plate, or if we're making new plates for an existing sheet
    ///   Assay Info Form:  How many samples how arranged, index reads, etc.
    ///   New Plate Form: Define sample names, color code, and exceptions to the plate pattern
    /// </summary>
    public bool Show(Plate plate, SampleSheet sheet, Form owner)
    {
      // When no plate is passed in, a new one is created; that null case also tells the assay info
      // panel it is working on a new plate.
      _plate = plate != null ? plate : new Plate();

      GeneralWizardForm wForm = new GeneralWizardForm();
      wForm.Size = new System.Drawing.Size(900, 760);

      NewPlateIndexKitSelectForm ps = new NewPlateIndexKitSelectForm(_plate);
      IndexKitInfoForm ai = new IndexKitInfoForm(_plate, (plate== null));
      NewPlateForm np = new NewPlateForm(_plate);

      // An existing sheet fixes the kit and index read count, so the plate copies them and the kit
      // selector panel is left out.
      if (sheet != null)
      {
        _plate.IndexKit = sheet.IndexKit;
        _plate.IndexReads = sheet.IndexReads;
        ai.SetNumberOfIndexReads(sheet.IndexReads);
      }
      // An opened plate keeps its index read count too: its samples' fields were made for it.
      else if (plate != null)
        ai.SetNumberOfIndexReads(plate.IndexReads);

      // The kit selector appears only for a brand new plate with no sheet, since only then are kit
      // and index reads still unset.
      if (plate == null && sheet == null)
        wForm.WizardPanels.Add(ps);

      wForm.WizardPanels.Add(ai);
      wForm.WizardPanels.Add(np);

      // Without an owner the wizard runs modally and returns true only on OK. With an owner it is
      // shown modeless and this method always returns false.
      if (owner == null)
      {
        if (wForm.ShowDialog() == DialogResult.OK)
          return true;
      }
      else
      {
        wForm.Show();
        wForm.Owner = owner;
      }
      return false;
    }
  }

  /// <summary>
  /// Panel to show a table of kit options as radio buttons.  Used for new plates when there is no pre-existing sheet
  /// </summary>
  public class NewPlateAssaySelectForm : GeneralWizardPanel
  {
    private System.Windows.Forms.GroupBox groupBox1;

    private Plate _plate;
    private IndexKit SelectedKit { get; set; }
    #region Windows Form Designer generated code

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
    
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.groupBox1 = new GroupBox();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.BackColor = System.Drawing.Color.Transparent;
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Padding = new System.Windows.Forms.Padding(50, 30, 10, 30);
      this.groupBox1.Size = new System.Drawing.Size(384, 90);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Select Your Sample Prep Kit Type";
      // 
      // NewPlateAssaySelectForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.groupBox1);
      this.Name = "NewPlateAssaySelectForm";
      this.Size = new System.Drawing.Size(384, 90);
      this.ResumeLayout(false);

    }
    #endregion
    System.ComponentModel.IContainer components = null;

    internal NewPlateAssaySelectForm(Plate plate)
      : base()
    {
      InitializeComponent();
      _plate = plate;
      SubTitle = "Sample Plate Wizard - Sample Prep Kit Selection";
    }

    public override bool NextPressed()
    {
      _plate.IndexKit = SelectedKit;
      // These checks run in order, so a kit that supports several modes ends up with the highest:
      // dual (2) beats single (1) beats none (0).
      _plate.IndexReads = 0;
      if (SelectedKit.SupportsSingleIndex)
        _plate.IndexReads = 1;
      if (SelectedKit.SupportsDualIndex)
        _plate.IndexReads = 2;
      return true;
    }

    public override void Loaded()
    {
      List<String> items = new List<string>();
      foreach (String key in IndexKit.AllKits.Keys)
      {
        items.Add(key);
      }
      items.Sort();

      int padding = 15;
      int rh = 35;
      groupBox1.Padding = new System.Windows.Forms.Padding(30, padding, 0, padding);
      // Height fits every kit row: 20 plus top and bottom padding plus 35 per kit, so for 4 kits
      // that is 20 + 30 + 140 = 190.
      Size = new Size(Size.Width, 20 + 2 * padding + rh * items.Count);

      // Docking to Top stacks each newly added control above the earlier ones, so adding in
      // reverse sorted order makes the list read alphabetically from top to bottom.
      for (int i = items.Count - 1; i >= 0; i--)
      {
        String k = items[i];
        IndexKit kit = IndexKit.AllKits[k];
        RadioButton r = new RadioButton();
        r.Dock = DockStyle.Top;
        r.Text = k;
        groupBox1.Controls.Add(r);
        r.Size = new Size(0, rh);
        r.Tag = kit;
        r.CheckedChanged += rb_CheckedChanged;
      }
      // Every enabled button gets checked in turn, and radio buttons in one group keep only one
      // checked, so the last enabled control ends up selected and sets SelectedKit. This assumes
      // the group box holds only radio buttons.
      foreach (object o in groupBox1.Controls)
      {
        RadioButton r = (RadioButton)o;
        if (r.Enabled)
          r.Checked = true;
      }
    }

    private void rb_CheckedChanged(object sender, EventArgs e)
    {
      RadioButton rb = sender as RadioButton;
      // CheckedChanged fires for the button being unchecked too, so only the newly checked one
      // updates the selection.
      if (rb.Checked)
      {
        SelectedKit = rb.Tag as IndexKit;
      }
    }
  }
}
