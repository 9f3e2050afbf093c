/*
 * Builds and shows a step-by-step wizard for creating or editing a sample sheet, handing the same
 * sheet object to every step form so their edits land in one place. A null sheet starts a fresh
 * one and adds instrument and workflow selection steps. An existing sheet goes straight to the
 * info and sample steps. Without an owner the wizard runs modally and reports whether it ended
 * with OK.
 */
using System.Windows.Forms;
using IEM.Model.SampleSheet;

namespace Sample_Sheet_Generator.SampleSheetWizard
{
    class SampleSheetWizard
    {
        SampleSheet _sheet;
        public SampleSheet SampleSheet { get { return _sheet; } set { _sheet = value; } }

        #region SHOW
        public bool Show(SampleSheet sheet, Form owner)
        {
            // Falling back to a new sheet means the step forms below never receive null, even when
            // the caller passes none.
            if (sheet != null) _sheet = sheet;
            else _sheet = new SampleSheet();

            GeneralWizard.GeneralWizardForm wizardForm = new GeneralWizard.GeneralWizardForm();

            wizardForm.Size = new System.Drawing.Size(1000, 800);

            //step 0: select instrument
            InstrumentSelectForm instrumentSelectForm = new InstrumentSelectForm(_sheet);

            //step 1: select kit
            InstrumentSelectHiSeqForm hiSeqSelect = new InstrumentSelectHiSeqForm(_sheet);
            MiSeqWorkflowSelectForm miSeqWorkflowSelect = new MiSeqWorkflowSelectForm(_sheet);
            HiSeqWorkflowSelectForm hiSeqWorkflowSelect = new HiSeqWorkflowSelectForm(_sheet);
            NextSeqWorkflowSelectForm nextSeqWorkflowSelect = new NextSeqWorkflowSelectForm(_sheet);
            NovaSeqWorkflowSelectForm novaSeqWorkflowSelect = new NovaSeqWorkflowSelectForm(_sheet);

            //step 2: show header, reads, settings fields
            SampleSheetInfoForm sampleSheetInfoForm = new SampleSheetInfoForm(_sheet);

            //step 3: sample settings and sample table
            SampleSheetForm sampleSheetForm = new SampleSheetForm(_sheet);


            // True only when starting a new sheet, so an existing sheet's samples are left as they
            // are.
            sampleSheetInfoForm.ClearSamplesOnNext = sheet == null;

            if (sheet == null)
            {
                wizardForm.WizardPanels.Add(instrumentSelectForm);
                wizardForm.WizardPanels.Add(hiSeqSelect);
                wizardForm.WizardPanels.Add(miSeqWorkflowSelect);
                wizardForm.WizardPanels.Add(hiSeqWorkflowSelect);
                wizardForm.WizardPanels.Add(nextSeqWorkflowSelect);
                wizardForm.WizardPanels.Add(novaSeqWorkflowSelect);
            }
            wizardForm.WizardPanels.Add(sampleSheetInfoForm);
            wizardForm.WizardPanels.Add(sampleSheetForm);

            if (owner == null)
                return wizardForm.ShowDialog() == DialogResult.OK;
            // Modeless path: Show returns at once, so this method returns false whatever the user
            // later does, and the edited sheet stays reachable through SampleSheet.
            wizardForm.Show();

            wizardForm.Owner = owner;


            return false;
        }
        #endregion
    }
}
