/*
 * Checks that the group picker returns, as excluded, each group whose tick box is cleared. It does
 * so after Select All, after Select None and after an edit of one cell, and it checks that two
 * labels have text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sample_Sheet_Generator.SampleSheetWizard;
using Xunit;

namespace RalnedexExperimentManager.Tests
{
    public class FormSelectGroupsTests
    {
        [Fact]
        public void ReportsUntickedGroupsAsExcluded()
        {
            using (var form = new FormSelectGroups(new List<string> { "G1", "G2", "G3" }))
            {
                form.Show();
                var grid = form.Controls.OfType<DataGridView>().Single();
                Button button(string name) => (Button)form.Controls[name];

                // Nothing is ticked when the form first opens.
                Assert.Equal(new[] { "G1", "G2", "G3" }, form.GetExcludedGroups());
                button("ButtonSelectAll").PerformClick();
                Assert.Empty(form.GetExcludedGroups());
                // Column 1 holds the tick box; clearing it in row 1 excludes G2 alone.
                grid.Rows[1].Cells[1].Value = false;
                Assert.Equal(new[] { "G2" }, form.GetExcludedGroups());
                button("ButtonSelectNone").PerformClick();
                Assert.Equal(3, form.GetExcludedGroups().Count);
                Assert.False(string.IsNullOrEmpty(form.Controls["LabelLegalA"].Text));
                Assert.False(string.IsNullOrEmpty(form.Controls["label2"].Text));
            }
        }
    }
}
