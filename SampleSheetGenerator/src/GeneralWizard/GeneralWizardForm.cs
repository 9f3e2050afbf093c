/*
 * Shows GeneralWizardPanel pages one at a time in a scrolling page area below a title and
 * subtitle, with Back, Next and Cancel buttons along the bottom. Callers fill WizardPanels before
 * the form loads, and OnLoad shows the first page that is not skipped. Next asks the current
 * page's NextPressed, then uses FindPanel to search forward for a page whose ShouldSkip is false,
 * closing with OK when none is left. Back searches backward the same way. ShowPanel swaps the page
 * in, links it to the form and resets the buttons, calling WillShow before the page is added and
 * Loaded after.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Sample_Sheet_Generator.CustomControls;

namespace Sample_Sheet_Generator.GeneralWizard
{
    /// <summary>
    /// A window that shows its WizardPanels one at a time with Back, Next (Finish on the last page)
    /// and Cancel; pages whose ShouldSkip() is true are passed over. Finishing closes it with OK.
    /// </summary>
    public class GeneralWizardForm : Form
    {
        public List<GeneralWizardPanel> WizardPanels { get; } = new List<GeneralWizardPanel>();

        public Button NextButton { get; private set; }
        public Button BackButton { get; private set; }

        private GLabel _title;
        private InfoLabel _subTitle;
        private Panel _pageArea;
        private Button _cancelButton;
        /// <summary>
        /// Index of the page on show, or -1 before any page has been shown. It stays -1 when the
        /// list is empty or every page is skipped, and CurrentPanel is then null.
        /// </summary>
        private int _current = -1;

        public GeneralWizardPanel CurrentPanel { get { return _current >= 0 ? WizardPanels[_current] : null; } }

        public GeneralWizardForm()
        {
            Text = "Ralnedex Experiment Manager";
            BackColor = Color.White;
            StartPosition = FormStartPosition.CenterScreen;

            _title = new GLabel { Text = "Ralnedex Experiment Manager", Dock = DockStyle.Top, Height = 40 };
            _subTitle = new InfoLabel { Dock = DockStyle.Top, Height = 40 };
            _pageArea = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(10) };

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 50 };
            _cancelButton = new Button { Text = "Cancel", Size = new Size(90, 30), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            NextButton = new Button { Text = "Next", Size = new Size(90, 30), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            BackButton = new Button { Text = "Back", Size = new Size(90, 30), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            buttons.Controls.AddRange(new Control[] { BackButton, NextButton, _cancelButton });
            // Buttons are placed from the bar's right edge on each layout, 100 pixels apart, so
            // they stay right-aligned on resize. A 600-pixel bar puts Cancel at x 500, Next at 400
            // and Back at 300.
            buttons.Layout += (s, e) =>
            {
                _cancelButton.Location = new Point(buttons.Width - 100, 10);
                NextButton.Location = new Point(buttons.Width - 200, 10);
                BackButton.Location = new Point(buttons.Width - 300, 10);
            };

            // Docking is laid out from the last added control to the first, so the title takes the
            // top, the subtitle goes below it, the bar takes the bottom and the page area fills
            // the rest.
            Controls.Add(_pageArea);
            Controls.Add(buttons);
            Controls.Add(_subTitle);
            Controls.Add(_title);

            NextButton.Click += (s, e) => Next();
            BackButton.Click += (s, e) => Back();
            _cancelButton.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // If every page is skipped nothing is shown, and Next would then find no page from
            // index 0 and close with OK.
            int first = FindPanel(0, 1);
            if (first >= 0)
                ShowPanel(first);
        }

        /// <summary>
        /// Runs the page's NextPressed, then moves on to the next page that is not skipped; after
        /// the last page the window closes with OK.
        /// </summary>
        public void Next()
        {
            // A page that returns false stays open, and the search for the next page runs only
            // after the current page agrees.
            if (CurrentPanel != null && !CurrentPanel.NextPressed())
                return;
            int next = FindPanel(_current + 1, 1);
            if (next < 0)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            ShowPanel(next);
        }

        public void Back()
        {
            int previous = FindPanel(_current - 1, -1);
            if (previous >= 0)
                ShowPanel(previous);
        }

        private int FindPanel(int start, int step)
        {
            // Steps by +1 or -1 while the index stays inside the list. With three pages where page
            // 1 is skipped, FindPanel(1, 1) gives 2 and FindPanel(1, -1) gives 0.
            for (int i = start; i >= 0 && i < WizardPanels.Count; i += step)
            {
                if (!WizardPanels[i].ShouldSkip())
                    return i;
            }
            return -1;
        }

        private void ShowPanel(int index)
        {
            // The old page is removed but not disposed, so it keeps its state if Back shows it
            // again.
            if (CurrentPanel != null)
                _pageArea.Controls.Remove(CurrentPanel);
            _current = index;
            GeneralWizardPanel panel = WizardPanels[index];

            // Set before WillShow and before the page is added, so the page's NextButton and
            // BackButton work from then on.
            panel.WizardForm = this;
            // Re-enabled on every page, so a page that disabled Next does not leave it disabled
            // for the following page.
            NextButton.Enabled = true;
            // ShouldSkip is asked now; the Finish/Next label is only worked out again on the next
            // ShowPanel.
            NextButton.Text = FindPanel(index + 1, 1) < 0 ? "Finish" : "Next";
            BackButton.Visible = true;
            BackButton.Enabled = FindPanel(index - 1, -1) >= 0;
            _subTitle.Text = panel.SubTitle;

            panel.WillShow();
            panel.Dock = panel.FillWindow ? DockStyle.Fill : DockStyle.None;
            panel.AutoSize = !panel.FillWindow;
            panel.AutoSizeMode = AutoSizeMode.GrowOnly;
            panel.Location = new Point(10, 10);
            _pageArea.Controls.Add(panel);
            panel.Loaded();
        }
    }
}
