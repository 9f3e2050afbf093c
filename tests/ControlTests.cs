/*
 * Tests three controls by driving them directly: a sequence text box that filters typed keys, a
 * three-state button that deselects its siblings, and a path box that keeps a history under the
 * current user's registry. Small subclasses expose protected members, so the tests need no real
 * input. Dismissing closes modal forms from an Application.Idle handler, and ProgramTests reuses
 * it for the wizards' dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using UIElements;
using Xunit;

namespace RalnedexExperimentManager.Tests
{
    public class ControlTests
    {
        class KeyBox : SequenceTextBox
        {
            /// <summary>
            /// Returns whether the box set Handled, which the theory below reads as the key being
            /// swallowed.
            /// </summary>
            public bool Press(char c)
            {
                var e = new KeyPressEventArgs(c);
                OnKeyPress(e);
                return e.Handled;
            }
        }

        class ReleasableButton : ThreeStateButton
        {
            public void Release() { buttonUp(); }
        }

        /// <summary>
        /// Runs the action, closing each modal dialog that it opens; gives the dialogs' type names.
        /// </summary>
        internal static List<string> Dismissing(Action action)
        {
            var dialogs = new List<string>();
            // A modal dialog's own message loop raises Idle, so this handler runs while action is
            // still blocked in ShowDialog. Closing a form removes it from OpenForms, hence the
            // ToList copy before the loop.
            EventHandler close = (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    dialogs.Add(dialog.GetType().Name);
                    dialog.Close();
                }
            };
            Application.Idle += close;
            // The handler is removed in finally, so a throwing action cannot leave later tests
            // with their dialogs closed.
            try { action(); }
            finally { Application.Idle -= close; }
            return dialogs;
        }

        /// <summary>
        /// Every key of the first row must pass through (Handled false): A, C, G and T in both
        /// cases, and backspace. Every key of the second row must be swallowed.
        /// </summary>
        [Theory]
        [InlineData("ACGTacgt\b", false)]
        [InlineData("NnUx1 -", true)]
        public void SequenceTextBoxTakesOnlyBases(string keys, bool swallowed)
        {
            var box = new KeyBox();
            Assert.All(keys, c => Assert.Equal(swallowed, box.Press(c)));
        }

        [Fact]
        public void ThreeStateButtonSelectsOneOfItsGroup()
        {
            var group = new Panel();
            var buttons = Enumerable.Range(0, 3).Select(i => new ReleasableButton()).ToArray();
            group.Controls.AddRange(buttons);
            // This button is selected but sits in another panel. Releasing buttons[2] therefore
            // deselects buttons[0] and nothing else, so the expected list ends true, true for
            // buttons[2] and other.
            var other = new ReleasableButton { Selected = true };
            new Panel().Controls.Add(other);
            buttons[0].Selected = true;

            buttons[2].Release();

            Assert.Equal(new[] { false, false, true, true }, buttons.Concat(new[] { other }).Select(b => b.Selected));

            // A click without the mouse (Space, Enter, PerformClick) selects too.
            using (var form = new Form())
            {
                form.Controls.Add(group);
                // PerformClick raises Click only on a button that can be selected, which needs the
                // form shown.
                form.Show();
                buttons[0].PerformClick();
                Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.Selected));
            }
        }

        [Fact]
        public void PathBoxKeepsHistoryMostRecentFirst()
        {
            string key = "Tests" + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Path.GetTempPath(), key);
            Directory.CreateDirectory(dir);
            string first = Path.Combine(dir, "first.csv"), second = Path.Combine(dir, "second.csv");
            File.WriteAllText(first, "");
            File.WriteAllText(second, "");
            Func<PathBoxWithBrowse> newBox = () => new PathBoxWithBrowse { RegistryKeyName = key };
            Func<PathBoxWithBrowse, string[]> history = b =>
                b.Controls.Find("comboBoxPath", true).Cast<ComboBox>().Single().Items.Cast<string>().ToArray();
            try
            {
                int changed = 0, invalid = 0;
                var box = newBox();
                box.PathChanged += (s, e) => changed++;
                box.InvalidPathSelected += (s, e) => invalid++;
                box.Path = first;
                box.Path = "";
                // The valid path counts as one change; the empty one raises InvalidPathSelected
                // instead.
                Assert.True(changed == 1 && invalid > 0);

                // Boxes on one key share a history. A box opened later lists second before first
                // and takes the newest entry as its Path.
                newBox().Path = second;
                var reopened = newBox();
                Assert.Equal(new[] { second, first }, history(reopened));
                Assert.Equal(second, reopened.Path);

                reopened.Path = first;
                Assert.Equal(new[] { first, second }, history(newBox()));

                var empty = newBox();
                empty.Path = "";
                Button browse = empty.Controls.Find("buttonBrowse", true).Cast<Button>().Single();
                Assert.Equal(new[] { "DialogForm" }, Dismissing(browse.PerformClick));
            }
            finally
            {
                // Passing false skips the exception when the key was never written.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + Application.CompanyName + @"\" + Application.ProductName + @"\" + key, false);
                Directory.Delete(dir, true);
            }
        }
    }
}
