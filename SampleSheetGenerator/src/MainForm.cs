/*
 * Builds the main window: a title and four buttons that start the plate or sample sheet wizard,
 * either empty or on a file the user picks. Each action runs inside ShowErrors, so an exception
 * from loading a file or starting a wizard appears in a message box and the window stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IEM.Model.SamplePlate;
using IEM.Model.SampleSheet;
using Sample_Sheet_Generator.CustomControls;
using Sample_Sheet_Generator.NewPlateWizard;

namespace Ralnedex_Experiment_Manager_1._3
{
    /// <summary>
    /// The main window: create or edit a sample plate, create or edit a sample sheet.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "Ralnedex Experiment Manager";
            BackColor = Color.White;
            ClientSize = new Size(420, 330);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new GLabel { Text = "Ralnedex Experiment Manager", Dock = DockStyle.Top, Height = 50 });

            // Buttons are stacked 60 pixels apart from a top of 70, so each 45-pixel button leaves
            // a 15-pixel gap.
            AddButton("Create Sample Plate", 70, (s, e) => ShowErrors(() => new PlateWizard().Show(null, null, this)));
            AddButton("Edit Sample Plate", 130, (s, e) => Open("Sample plates (*.plt)|*.plt", Program.Settings.PlatesRepository, EditPlate));
            AddButton("Create Sample Sheet", 190, (s, e) => ShowErrors(() => new Sample_Sheet_Generator.SampleSheetWizard.SampleSheetWizard().Show(null, this)));
            AddButton("Edit Sample Sheet", 250, (s, e) => Open("Sample sheets (*.csv)|*.csv", Program.Settings.SampleSheetRepository, EditSampleSheet));
        }

        private void AddButton(string text, int top, EventHandler click)
        {
            var button = new UIElements.RoundedButton
            {
                Text = text,
                Location = new Point(60, top),
                Size = new Size(300, 45),
                BackColor = Color.FromArgb(69, 132, 193),
                ForeColor = Color.White,
                Font = new Font("Arial", 11.25F, FontStyle.Bold),
            };
            button.Click += click;
            Controls.Add(button);
        }

        private void Open(string filter, string directory, Action<string> edit)
        {
            // The start folder is read from Program.Settings when the button is clicked, so the
            // settings must already be loaded.
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = filter, InitialDirectory = directory })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ShowErrors(() => edit(dialog.FileName));
            }
        }

        private void ShowErrors(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // Only the exception's message is shown; the action is not run again.
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        internal void EditPlate(string path)
        {
            // The wizard is created before Deserialize runs, but if Deserialize throws, Show is
            // never called and the error reaches ShowErrors through Open.
            new PlateWizard().Show(Plate.Deserialize(path), null, this);
        }

        internal void EditSampleSheet(string path)
        {
            // If LoadSheetFromFile throws, Show is not called and the message box reports the
            // error.
            new Sample_Sheet_Generator.SampleSheetWizard.SampleSheetWizard().Show(SampleSheet.LoadSheetFromFile(path), this);
        }
    }
}
