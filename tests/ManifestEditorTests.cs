/*
 * Drives the manifest editor form through a save, a reload and an edit. UseTempRepository runs
 * before each form is built: it points Program.Settings at a fresh folder, where a save writes the
 * name plus Extension, and installs two genomes for the genome box. Files written by the form are
 * read back with NexteraManifest to check every entry field. The second test checks that refused
 * saves write nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IEM.Model;
using IEM.Model.Manifest;
using Ralnedex_Experiment_Manager_1._3;
using Sample_Sheet_Generator;
using SourceGrid2;
using Xunit;

namespace RalnedexExperimentManager.Tests
{
    public class ManifestEditorTests
    {
        /// <summary>
        /// One entry in grid column order, matching the fields compared after saving: name,
        /// chromosome, start, end, upstream and downstream probe lengths, and group.
        /// </summary>
        private static readonly object[] Row = { "amp1", "chr1", 100L, 250L, 20L, 22L, "g1" };

        private static string UseTempRepository()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Program.Settings = new Settings { ManifestRepository = dir };
            // Index 1 of the genome box is the second genome, which is saved as mm10.
            Genome.AllGenomes = new List<Genome> {
                new Genome(Path.Combine(dir, "hg19"), @"hg19\Sequence\Chromosomes"),
                new Genome(Path.Combine(dir, "mm10"), @"mm10\Sequence\Chromosomes") };
            return dir;
        }

        private static NewManifestForm OpenEditor(string pathToEdit = null)
        {
            var form = new NewManifestForm();
            form.Extension = "AmpliconManifest";
            if (pathToEdit != null)
                form.ManifestToEditPath = pathToEdit;
            form.Show();
            return form;
        }

        private static Grid GridOf(Form form) => (Grid)form.Controls["grid"];

        [Fact]
        public void CreatesAManifestThenLoadsAndEditsIt()
        {
            string path = Path.Combine(UseTempRepository(), "panel.AmpliconManifest");
            using (var form = OpenEditor())
            {
                Grid grid = GridOf(form);
                form.Controls["tbName"].Text = "panel";
                ((ComboBox)form.Controls["cbGenome"]).SelectedIndex = 1;
                // An edit commits by setting the cell's Value, which reports to the form.
                for (int col = 0; col < Row.Length; col++)
                    grid[1, col].Value = Row[col];
                // Filling row 1 leaves three rows, so one more empty row stays below the entry.
                Assert.Equal(3, grid.RowsCount);
                // Null means the save succeeded; a refused save returns non-null.
                Assert.Null(form.SaveManifest());
                Assert.Equal("panel", form.ManifestName);
            }
            var saved = new NexteraManifest(path);
            Assert.Equal("mm10", saved.ReferenceGenome);
            var e = saved.Entries.Single();
            Assert.Equal(Row, new object[] { e.Name, e.Chromosome, e.Start, e.End, e.UpstreamProbeLength, e.DownstreamProbeLength, e.IPGroup });

            using (var form = OpenEditor(path))
            {
                Grid grid = GridOf(form);
                Assert.Equal("panel", form.Controls["tbName"].Text);
                Assert.Equal("mm10", form.Controls["cbGenome"].Text);
                Assert.Equal(3, grid.RowsCount);
                Assert.Equal(Row, Enumerable.Range(0, Row.Length).Select(col => grid[1, col].Value));
                // Row 2 gets no probe lengths, and its saved upstream length comes back as 0. Both
                // ends are checked in row order.
                grid[1, 3].Value = 300L;
                grid[2, 0].Value = "amp2";
                grid[2, 1].Value = "chr2";
                grid[2, 2].Value = 5L;
                grid[2, 3].Value = 9L;
                Assert.Null(form.SaveManifest());
            }
            var edited = new NexteraManifest(path);
            Assert.Equal(new[] { 300L, 9L }, edited.Entries.Select(x => x.End));
            Assert.Equal(0, edited.Entries[1].UpstreamProbeLength);
        }

        [Fact]
        public void RefusesToSaveWithoutNameOrAmpliconEnd()
        {
            string dir = UseTempRepository();
            using (var form = OpenEditor())
            {
                Grid grid = GridOf(form);
                for (int col = 0; col < Row.Length; col++)
                    grid[1, col].Value = Row[col];
                // The save is refused for the missing name, and again once End is cleared. No
                // ManifestName is set and no file reaches the repository.
                Assert.NotNull(form.SaveManifest());
                form.Controls["tbName"].Text = "panel";
                grid[1, 3].Value = null;
                Assert.NotNull(form.SaveManifest());
                Assert.Null(form.ManifestName);
                Assert.Empty(Directory.GetFiles(dir));
            }
        }
    }
}
