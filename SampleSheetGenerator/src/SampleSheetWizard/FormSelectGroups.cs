/*
 * Lets the user tick which group names to include in results, showing one grid row per name with a
 * read-only name column and a checkbox column. The grid is built in the Load handler from the list
 * given to the constructor, with every box unticked at first. The All and None buttons set every
 * box at once. After the dialog closes, the caller reads GetExcludedGroups, which returns the
 * names left unticked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sample_Sheet_Generator.SampleSheetWizard
{
    public partial class FormSelectGroups : Form
    {
        private List<string> GroupNames;

        public FormSelectGroups(List<String> groupNames)
        {
            this.GroupNames = groupNames;
            InitializeComponent();
        }

        private void FormSelectGroups_Load(object sender, EventArgs e)
        {
            DataGridGroups.ColumnCount = 1;
            DataGridGroups.Columns[0].Name = "Genomic Target";
            DataGridGroups.Columns[0].ReadOnly = true;

            DataGridViewCheckBoxColumn includeColumn = new DataGridViewCheckBoxColumn();
            DataGridGroups.Columns.Add(includeColumn);
            includeColumn.HeaderText = "Include in Results";
            includeColumn.Name = "Include";

            foreach (string groupName in GroupNames)
            {
                // Each row starts unticked, so if the user changes nothing, every name comes back
                // as excluded.
                DataGridGroups.Rows.Add(new Object[] { groupName, false });
            }

            // Without this the grid shows a blank new row whose checkbox value is null.
            DataGridGroups.AllowUserToAddRows = false;
        }


        public List<String> GetExcludedGroups()
        {
            List<String> excludedGroups = new List<string>();

            foreach (DataGridViewRow row in DataGridGroups.Rows)
            {
                // Column 1 is the checkbox column added in the Load handler, and column 0 holds
                // the name.
                if (!((bool)row.Cells[1].Value))
                {
                    excludedGroups.Add(row.Cells[0].Value as string);
                }
            }
            return excludedGroups;
        }

        private void ButtonSelectAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in DataGridGroups.Rows)
            {
                row.Cells[1].Value = true;
            }
        }

        private void ButtonSelectNone_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in DataGridGroups.Rows)
            {
                row.Cells[1].Value = false;
            }

        }
    }
}
