using System.Windows.Forms;

namespace Sample_Sheet_Generator.GeneralWizard
{
    /// <summary>
    /// One page of a GeneralWizardForm. The form attaches the page before it is shown, so the page
    /// may use NextButton and BackButton from OnLoad and Loaded on.
    /// </summary>
    public class GeneralWizardPanel : UserControl
    {
        public string SubTitle { get; set; } = "";

        public GeneralWizardForm WizardForm { get; internal set; }

        public Button NextButton { get { return WizardForm.NextButton; } }
        public Button BackButton { get { return WizardForm.BackButton; } }

        /// <summary>
        /// Called when Next (or Finish) is pressed on this page; false keeps the page open.
        /// </summary>
        public virtual bool NextPressed()
        {
            return true;
        }

        /// <summary>
        /// Called each time the page has been attached and shown.
        /// </summary>
        public virtual void Loaded()
        {
        }

        public virtual bool ShouldSkip()
        {
            return false;
        }

        /// <summary>
        /// Called just before the page is attached to the window.
        /// </summary>
        public virtual void WillShow()
        {
        }

        /// <summary>
        /// True when the page is stretched over the whole page area.
        /// </summary>
        public virtual bool FillWindow
        {
            get { return false; }
        }
    }
}
