/*
 * Starts the program. Main loads settings and definitions through Start and opens the main window
 * only if that did not throw; otherwise the error is shown and the program ends. Start must run
 * before any window is built, because the forms read Program.Settings and the static kit,
 * application and genome collections it fills.
 */
using System;
using System.IO;
using System.Windows.Forms;
using IEM.Model;
using IEM.Model.Application;
using IEM.Model.IO;
using IEM.Model.Kits;
using Sample_Sheet_Generator;

namespace Ralnedex_Experiment_Manager_1._3
{
    static class Program
    {
        public static Settings Settings { get; set; }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Start(AppDomain.CurrentDomain.BaseDirectory);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Loads the settings (created and saved beside the repositories the first time), then the
        /// definitions shipped in the program's Definitions folder, the genomes and the images.
        /// </summary>
        internal static void Start(string programDirectory)
        {
            // The last folder of UserAppDataPath is the version number, so keeping the file one
            // level up lets the same settings file serve any version number.
            string settingsPath = Path.Combine(new DirectoryInfo(Application.UserAppDataPath).Parent.FullName, "Settings.xml");
            if (File.Exists(settingsPath))
            {
                Settings = Settings.Load(settingsPath);
            }
            else
            {
                Settings = new Settings();
                Settings.Save(settingsPath);
                Statics.ManifestRepository = Settings.ManifestRepository;
            }

            string definitions = Path.Combine(programDirectory, "Definitions");
            IndexKit.AllKits = FileLoader.LoadIndexKits(Path.Combine(definitions, "IndexKits"));
            // PopulateVirtual runs only after all kit files are loaded and gets the whole
            // collection, so each call sees every kit whatever the file order.
            foreach (IndexKit kit in IndexKit.AllKits.Values)
                kit.PopulateVirtual(IndexKit.AllKits);
            // Prep kits are loaded after the index kits because their loader is given
            // IndexKit.AllKits.
            SamplePrepKit.AllKits = FileLoader.LoadSamplePrepKits(Path.Combine(definitions, "SamplePrepKits"), IndexKit.AllKits);
            // An index kit that comes inside a prep kit's file is offered for plates like the others.
            foreach (SamplePrepKit prepKit in SamplePrepKit.AllKits.Values)
                if (prepKit.IncludedIndexKit != null)
                    IndexKit.AllKits[prepKit.IncludedIndexKit.Name] = prepKit.IncludedIndexKit;
            ApplicationDefinition.AllApplications = FileLoader.LoadAllApplications(Path.Combine(definitions, "Applications"));
            // Genomes come from the folder in the settings, not from Definitions, so the settings
            // must be loaded first.
            Genome.AllGenomes = FileLoader.LoadGenomes(Settings.GenomeRepository);
            // Images are loaded last, once AllApplications holds the applications they are matched
            // to.
            FormHelper.LoadImages(Path.Combine(definitions, "Applications"), ApplicationDefinition.AllApplications.Values);
        }
    }
}
