/*
 * Turns tab-separated definition files from installation folders into index kits, sample prep kits
 * and application definitions, and scans a genome repository folder tree for genomes. Each Load
 * method reads every *.txt file in its folder with ParamsFile.Load, copies the sections into a new
 * object through the matching Extract method, and keys the result by the name section, throwing on
 * a repeated name. Index kits must be loaded first, because LoadSamplePrepKits resolves each prep
 * kit's listed index kits against that dictionary. Required sections are checked through
 * AssertContainsField, and any exception aborts the whole load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using IEM.Model.Application;
using IEM.Model.Kits;
using IEM.Model.Sample;

namespace IEM.Model.IO
{
    public static class FileLoader
    {
        #region Strings
        //Index kits parameters
        const string INDEXKIT_NAME = "Name";
        const string INDEXKIT_PLATE_EXT = "PlateExtension";
        const string INDEXKIT_I7 = "I7";
        const string INDEXKIT_I5 = "I5";
        const string INDEXKIT_LAYOUT_SINGLE = "DefaultLayout_SingleIndex";
        const string INDEXKIT_LAYOUT_DOUBLE = "DefaultLayout_DualIndex";
        const string INDEXKIT_LAYOUT_PLATE = "IndexPlateLayout";
        const string INDEXKIT_CHILD_KITS = "ChildIndexKits";
        const string INDEXKIT_SETTINGS = "Settings";
        const string INDEXKIT_ADAPTER = "Adapter";
        const string INDEXKIT_ADAPTER_READ2 = "AdapterRead2";

        //prep kit parameters:
        const string PREPKIT_NAME = "Name";
        const string PREPKIT_SETTINGS = "Settings";
        const string PREPKIT_READS = "Reads";
        const string PREPKIT_INDEX_KITS = "Compatible Index Kits";

        //Application parameters
        const string APPLICATION_DISPLAY_NAME = "Display Name";
        const string APPLICATION_WORKFLOW_NAME = "Workflow Name";
        const string APPLICATION_PREP_KITS = "Compatible Sample Prep Kits";
        const string APPLICATION_CATEGORY = "Category";
        const string APPLICATION_SETTINGS = "Settings";
        const string APPLICATION_NOCUSTOMPRIMERS = "NoCustomPrimers";
        const string APPLICATION_WORKFLOW_SPECIFIC_PARAMS = "Workflow-Specific Parameters";
        const string APPLICATION_SETTINGS_USE_MANIFEST_REGION_GROUPS = "UseManifestRegionGroups";
        const string APPLICATION_SETTINGS_INDEX_ONLY = "IndexOnly";
        const string APPLICATION_SETTINGS_MAX_SAMPLES = "MaxSamples";
        const string APPLICATION_SETTINGS_SAMPLE_SHEET_FIELDS = "SampleSheetFields";
        const string APPLICATION_SETTINGS_WARNING = "Warning";
        const string APPLICATION_SETTINGS_MANIFEST_NAMES = "ManifestNames";
        const string APPLICATION_SETTINGS_MANIFEST_EDITING = "AllowManifestEditing";
        #endregion

        #region Index Kits

        /// <summary>
        /// Only the top folder is searched, and a missing folder makes GetFiles throw
        /// DirectoryNotFoundException, unlike LoadAllApplications which returns an empty result.
        /// </summary>
        public static Dictionary<string, IndexKit> LoadIndexKits(string directory)
        {
            Dictionary<string, IndexKit> ret = new Dictionary<string, IndexKit>();
            //find all files in the installed reference directory:
            DirectoryInfo rootDir = new DirectoryInfo(directory);
            //Get files ending with .txt
            var files = rootDir.GetFiles("*.txt");
            foreach (var file in files)
            {
                //load all of the parameters from file
                ParamsFile pf = new ParamsFile();
                pf.Load(file.FullName);

                //create the IndexKit:
                IndexKit indexKit = new IndexKit();
                ExtractIndexKitFields(pf, indexKit);

                // A second file with the same name aborts the load instead of replacing the first
                // kit.
                if (ret.ContainsKey(indexKit.Name))
                {
                    throw new Exception(String.Format("Error: Duplicate index adapters '{0}'.  Please verify that each definition file in {1} has a unique [{2}] specified",
                        indexKit.Name, directory, INDEXKIT_NAME));
                }
                //add it:
                ret.Add(indexKit.Name, indexKit);
            }
            return ret;
        }

        /// <summary>
        /// With tryOnly set, a file without a PlateExtension section yields a kit with only Name
        /// filled in, which is how a prep kit file signals that it embeds no index kit. Otherwise
        /// the PlateExtension section and either ChildIndexKits or I7 are required.
        /// </summary>
        static void ExtractIndexKitFields(ParamsFile pf, IndexKit indexKit, bool tryOnly = false)
        {
            AssertContainsField(pf, INDEXKIT_NAME, "current", "index adapters");
            // The first raw line of the Name section is taken, so that section needs at least one
            // line. Prep kit files use the same "Name" key, so an embedded kit takes its prep
            // kit's name.
            indexKit.Name = pf.Sections[INDEXKIT_NAME].Lines[0];

            // In tryOnly mode this is the early exit that leaves PlateExtension null for the
            // caller to test.
            if (!pf.Sections.ContainsKey(INDEXKIT_PLATE_EXT) & tryOnly) return;

            AssertContainsField(pf, INDEXKIT_PLATE_EXT, indexKit.Name, "index adapters");            
            // The section's ToString gives its first line, or "" for an empty section.
            indexKit.PlateExtension = pf.Sections[INDEXKIT_PLATE_EXT].ToString();

            // A kit made of child kits lists key/value pairs instead of its own I7 indices, so I7
            // is only required when ChildIndexKits is absent and I7Indices is left unset
            // otherwise.
            if (pf.Sections.ContainsKey(INDEXKIT_CHILD_KITS))
            {
                indexKit.ChildIndexKits = new List<Tuple<string, string>>();
                foreach (var ik in pf.Sections[INDEXKIT_CHILD_KITS].Params)
                {
                    indexKit.ChildIndexKits.Add(new Tuple<string, string>(ik.Key, ik.Value));
                }
            }
            else
            {
                AssertContainsField(pf, INDEXKIT_I7, indexKit.Name, "index adapters");
                indexKit.I7Indices = pf.Sections[INDEXKIT_I7].Params;
            }

            // I5 is optional, so a single-index kit simply omits the section and I5Indices stays
            // unset.
            if (pf.Sections.ContainsKey(INDEXKIT_I5))
            {
                indexKit.I5Indices = pf.Sections[INDEXKIT_I5].Params;
            }

            if (pf.Sections.ContainsKey(INDEXKIT_LAYOUT_SINGLE))
            {
                indexKit.DefaultLayout_SingleIndex = pf.Sections[INDEXKIT_LAYOUT_SINGLE].Params;
            }

            if (pf.Sections.ContainsKey(INDEXKIT_LAYOUT_DOUBLE))
            {
                indexKit.DefaultLayout_DualIndex = pf.Sections[INDEXKIT_LAYOUT_DOUBLE].Params;
            }

            // Each layout line is key, tab, then one or two values; Params keeps everything after
            // the first tab, and it is split again here. For example "A01\tN701\tS502" gives key
            // A01 mapped to (N701, S502), while "A01\tN701" gives (N701, null).
            if (pf.Sections.ContainsKey(INDEXKIT_LAYOUT_PLATE))
            {
                var dict = pf.Sections[INDEXKIT_LAYOUT_PLATE].Params;
                indexKit.IndexPlateLayout = new Dictionary<string, Tuple<string, string>>();
                foreach (var pair in dict)
                {
                    var splits = pair.Value.Split('\t');
                    indexKit.IndexPlateLayout.Add(pair.Key, new Tuple<string, string>(splits[0], splits.Length > 1 ? splits[1] : null));
                }
            }

            // Adapter and AdapterRead2 are each optional; a missing one leaves the kit's property
            // as it was.
            if (pf.Sections.ContainsKey(INDEXKIT_SETTINGS))
            {
                var paramsDict = pf.Sections[INDEXKIT_SETTINGS].Params;
                if(paramsDict.ContainsKey(INDEXKIT_ADAPTER))
                {
                    indexKit.Adapter = paramsDict[INDEXKIT_ADAPTER];
                }
                if (paramsDict.ContainsKey(INDEXKIT_ADAPTER_READ2))
                {
                    indexKit.AdapterRead2 = paramsDict[INDEXKIT_ADAPTER_READ2];
                }                
            }
        }

        /// <summary>
        /// kitName is passed as "current" when the name itself is the missing field and so is not
        /// yet known.
        /// </summary>
        static void AssertContainsField(ParamsFile pf, string field, string kitName, string kitType)
        {
            if(!pf.Sections.ContainsKey(field))
            {
                throw new Exception(String.Format("Error: The definition file for {0} {1} does not contain the field '{2}' This field is required, please verify this definition file is valid and up to date.",
                            kitType, kitName, field));
            }
        }

        #endregion

        #region Sample Prep

        /// <summary>
        /// Works like LoadIndexKits, but every prep kit's compatible index kit names are resolved
        /// against indexKits, so that dictionary must be complete.
        /// </summary>
        public static Dictionary<string, SamplePrepKit> LoadSamplePrepKits(string directory, Dictionary<string, IndexKit> indexKits)
        {
            Dictionary<string, SamplePrepKit> ret = new Dictionary<string, SamplePrepKit>();
            //find all files in the installed reference directory:
            DirectoryInfo rootDir = new DirectoryInfo(directory);
            //Get files ending with .txt
            var files = rootDir.GetFiles("*.txt");
            foreach (var file in files)
            {
                //load all of the parameters from file
                ParamsFile pf = new ParamsFile();
                pf.Load(file.FullName);

                //create the SamplePrepKit:
                SamplePrepKit samplePrepKit = new SamplePrepKit();
                ExtractSamplePrepKitFields(pf, samplePrepKit, indexKits);

                if (ret.ContainsKey(samplePrepKit.Name))
                {
                    throw new Exception(String.Format("Error: Duplicate sample prep kit name '{0}'.  Please verify that each definition file in {1} has a unique [{2}] specified",
                        samplePrepKit.Name, directory, PREPKIT_NAME));
                }
                //add it:
                ret.Add(samplePrepKit.Name, samplePrepKit);
            }
            return ret;
        }

        static void ExtractSamplePrepKitFields(ParamsFile pf, SamplePrepKit samplePrepKit, Dictionary<string, IndexKit> indexKits)
        {
            AssertContainsField(pf, PREPKIT_NAME, "current", "sample prep kit");
            samplePrepKit.Name = pf.Sections[PREPKIT_NAME].Lines[0];

            //read the other params:
            if (pf.Sections.ContainsKey(PREPKIT_SETTINGS))
            {
                samplePrepKit.Settings = pf.Sections[PREPKIT_SETTINGS].Params;
            }

            // Each Reads line is default length, then optional minimum, maximum and fixed flag,
            // all tab-separated; empty or missing columns become null or false. For example
            // "151\t50\t251\ttrue" gives default 151, limits (50, 251) and fixed true, while
            // "151\t\t251" gives limits (null, 251) and fixed false. Non-numeric lengths or a flag
            // other than true/false make Parse throw.
            if (pf.Sections.ContainsKey(PREPKIT_READS))
            {
                var splits = pf.Sections[PREPKIT_READS].Lines[0].Split('\t');
                samplePrepKit.DefaultReadLength1 = int.Parse(splits[0]);
                samplePrepKit.Read1LengthLimits = new Tuple<int?,int?>(((splits.Length >= 2) && !string.IsNullOrEmpty(splits[1])) ? (int?)int.Parse(splits[1]) : null, ((splits.Length >= 3) && !string.IsNullOrEmpty(splits[2])) ? (int?)int.Parse(splits[2]) : null);
                samplePrepKit.Read1LengthFixed = splits.Length >= 4 && !string.IsNullOrEmpty(splits[3]) && bool.Parse(splits[3]);

                // Zero for read 2 is the result when the section has only one line;
                // Read2LengthLimits is then left unset.
                samplePrepKit.DefaultReadLength2 = 0;
                if (pf.Sections[PREPKIT_READS].Lines.Count > 1)
                {
                    splits = pf.Sections[PREPKIT_READS].Lines[1].Split('\t');
                    samplePrepKit.DefaultReadLength2 = int.Parse(splits[0]);
                    samplePrepKit.Read2LengthLimits = new Tuple<int?, int?>(((splits.Length >= 2) && !string.IsNullOrEmpty(splits[1])) ? (int?)int.Parse(splits[1]) : null, ((splits.Length >= 3) && !string.IsNullOrEmpty(splits[2])) ? (int?)int.Parse(splits[2]) : null);
                    samplePrepKit.Read2LengthFixed = splits.Length >= 4 && !string.IsNullOrEmpty(splits[3]) && bool.Parse(splits[3]);
                }
            }
            else
            {
                // Without a Reads section both reads default to 151 and no length limits or fixed
                // flags are set.
                samplePrepKit.DefaultReadLength1 = 151;
                samplePrepKit.DefaultReadLength2 = 151;
            }

            if (pf.Sections.ContainsKey(PREPKIT_INDEX_KITS))
            {
                // Names are trimmed and must match an already loaded index kit exactly, or the
                // prep kit load fails with a message naming both.
                foreach (var indexKitName in pf.Sections[PREPKIT_INDEX_KITS].Lines)
                {
                    var trimmed = indexKitName.Trim();
                    if (!indexKits.ContainsKey(trimmed))
                        throw new Exception(
                            String.Format("Prep workflow '{0}' references index adapters '{1}' which is not installed", 
                                samplePrepKit.Name, trimmed));
                    samplePrepKit.CompatibleIndexKits.Add(indexKits[trimmed]);
                }
            }

            //attempt to load the included index kit in the sample prep file-- if it doesn't exist ignore;
            //an included kit that is there but invalid fails the load
            try
            {
                // The prep kit file is parsed a second time as an index kit in tryOnly mode, so an
                // embedded kit is recognised by the presence of a PlateExtension section.
                IndexKit indexKit = new IndexKit();
                ExtractIndexKitFields(pf, indexKit, true);
                // Returning here is the normal path for prep kits that embed no index kit;
                // IncludedIndexKit stays unset.
                if (indexKit.PlateExtension == null) return;
                indexKit.ManifestExtension = samplePrepKit.ManifestExtension;
                indexKit.RequireManifest = samplePrepKit.HasManifest;
                indexKit.RequireNexteraManifest = samplePrepKit.HasNexteraManifest;
                samplePrepKit.IncludedIndexKit = indexKit;
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("Prep workflow '{0}' has invalid index adapters: {1}", samplePrepKit.Name, e.Message), e);
            }
        }

        #endregion

        #region Genome
        /// <summary>
        /// Two layouts are recognised: a top-level folder holding *.fa files is itself a genome,
        /// and otherwise the code looks three levels down for Sequence/WholeGenomeFasta, falling
        /// back to Sequence/Chromosomes. The display name is the full path with the repository path
        /// removed and one leading character dropped. For repository C:\G,
        /// C:\G\Species\Build\Version\Sequence\WholeGenomeFasta becomes
        /// Species\Build\Version\Sequence\WholeGenomeFasta, so genomeRepository must be given
        /// without a trailing separator.
        /// </summary>
        public static List<Genome> LoadGenomes(string genomeRepository)
        {
            List<Genome> genomes = new List<Genome>();
            DirectoryInfo repo = new DirectoryInfo(genomeRepository);
            foreach (var subdir in repo.GetDirectories())
            {
                // Any top-level folder whose name contains this text, matched case-sensitively, is
                // skipped with everything beneath it.
                if (subdir.Name.Contains("HumanRNA")) continue;
                if (subdir.GetFiles("*.fa").Length != 0)
                {
                    Genome g = new Genome(subdir.FullName, subdir.FullName.Replace(genomeRepository, "").Substring(1));
                    genomes.Add(g);
                }
                else
                {
                    foreach (var dir3 in subdir.GetDirectories())
                    {
                        foreach (var dir4 in dir3.GetDirectories())
                        {
                            string dir5 = Path.Combine(dir4.FullName, "Sequence", "WholeGenomeFasta");
                            if (System.IO.Directory.Exists(dir5))
                            {
                                // A Genome that fails to construct from WholeGenomeFasta is
                                // silently skipped, and the Chromosomes fallback is not tried for
                                // it; failures in the other two cases propagate.
                                try
                                {
                                    Genome g = new Genome(dir5, dir5.Replace(genomeRepository, "").Substring(1));
                                    genomes.Add(g);
                                }
                                catch { }
                            }
                            else
                            {
                                dir5 = Path.Combine(dir4.FullName, "Sequence", "Chromosomes");
                                if (System.IO.Directory.Exists(dir5))
                                {
                                    Genome g = new Genome(dir5, dir5.Replace(genomeRepository, "").Substring(1));
                                    genomes.Add(g);
                                }                                
                            }
                        }
                    }
                }
            }
            return genomes;
        }
        #endregion

        #region Application Definition

        /// <summary>
        /// Display Name, Workflow Name, Compatible Sample Prep Kits and Category must all be
        /// present, though Category may be empty. Prep kit names are trimmed and blank ones
        /// dropped, but they are not checked against installed kits here.
        /// </summary>
        public static void ExtractApplicationFields(ParamsFile pf, ApplicationDefinition application)
        {
            AssertContainsField(pf, APPLICATION_DISPLAY_NAME, "current", "application");
            application.Name = pf.SectionString(APPLICATION_DISPLAY_NAME, true);

            AssertContainsField(pf, APPLICATION_WORKFLOW_NAME, application.Name, "application");
            application.WorkflowName = pf.SectionString(APPLICATION_WORKFLOW_NAME, true);

            AssertContainsField(pf, APPLICATION_PREP_KITS, application.Name, "application");
            application.CompatibleSamplePrepKits = pf.Sections[APPLICATION_PREP_KITS].Lines.Select((l) => l.Trim()).Where((l) => !string.IsNullOrEmpty(l)).ToList();

            AssertContainsField(pf, APPLICATION_CATEGORY, application.Name, "application");
            application.Category = pf.SectionString(APPLICATION_CATEGORY, false);

            // Reset to true so that a file without a Settings section keeps custom primers on.
            application.CustomPrimers = true;

            //load the application settings:
            if(pf.Sections.ContainsKey(APPLICATION_SETTINGS))
            {
                var paramsDict = pf.Sections[APPLICATION_SETTINGS].Params;
                // These are presence flags: any value, even "false", counts. Listing
                // NoCustomPrimers turns custom primers off; listing UseManifestRegionGroups turns
                // region groups on.
                application.CustomPrimers = !paramsDict.ContainsKey(APPLICATION_NOCUSTOMPRIMERS);
                application.UseManifestRegionGroups = paramsDict.ContainsKey(APPLICATION_SETTINGS_USE_MANIFEST_REGION_GROUPS);
                application.IndexingOnly = paramsDict.ContainsKey(APPLICATION_SETTINGS_INDEX_ONLY);
                application.Warning = paramsDict.ContainsKey(APPLICATION_SETTINGS_WARNING) ? paramsDict[APPLICATION_SETTINGS_WARNING] : string.Empty;
                if (!string.IsNullOrEmpty(application.Warning))
                {
                    // The file stores line breaks as the two-character escapes \r and \n, which
                    // are turned into real control characters here. For example the text
                    // Line1\nLine2 becomes two lines.
                    application.Warning = application.Warning.Replace("\\r", "\r");
                    application.Warning = application.Warning.Replace("\\n", "\n");
                }
                // A MaxSamples value that is not an integer makes int.Parse throw, failing the
                // whole application load.
                application.MaxSamples = paramsDict.ContainsKey(APPLICATION_SETTINGS_MAX_SAMPLES) ? (int?)int.Parse(paramsDict[APPLICATION_SETTINGS_MAX_SAMPLES]) : null;
                if (paramsDict.ContainsKey(APPLICATION_SETTINGS_MANIFEST_NAMES))
                    application.ManifestNames.AddRange(paramsDict[APPLICATION_SETTINGS_MANIFEST_NAMES].Split(','));
                if (paramsDict.ContainsKey(APPLICATION_SETTINGS_MANIFEST_EDITING))
                    application.AllowManifestEditing = bool.Parse(paramsDict[APPLICATION_SETTINGS_MANIFEST_EDITING]);
            }

            //load the params for the workflow:
            string[] keys;
            var section = pf.GetSection(APPLICATION_WORKFLOW_SPECIFIC_PARAMS, false);
            // The section is read as a table: its first line names the columns, and each later
            // line becomes one dictionary and one WorkflowSettingsParameter. An absent section
            // gives an empty parameter list.
            List<Dictionary<string, string>> dictionaryList = section != null
                ? pf.GetSection(APPLICATION_WORKFLOW_SPECIFIC_PARAMS, false).ConvertTable(out keys)
                : new List<Dictionary<string, string>>();

            application.WorkflowParamters = new List<WorkflowSettingsParameter>();
            foreach (var dict in dictionaryList)
            {
                application.WorkflowParamters.Add(new WorkflowSettingsParameter(dict));
            }

            //load the order of fields for the sample sheet:
            if (pf.Sections.ContainsKey(APPLICATION_SETTINGS_SAMPLE_SHEET_FIELDS))
            {
                // A SampleSheetFields section replaces the default list entirely. Each line is a
                // field name and a true/false value, for example "Index1ID\ttrue" gives
                // (Index1_I7_ID, true). An unknown name throws KeyNotFoundException, and a
                // repeated name is kept only once because Params drops duplicates.
                application.SampleSheetFields = new List<Tuple<SampleFieldType, bool>>();
                foreach (var field in pf.Sections[APPLICATION_SETTINGS_SAMPLE_SHEET_FIELDS].Params)
                {
                    application.SampleSheetFields.Add(new Tuple<SampleFieldType, bool>(SampleFieldLookup[field.Key], bool.Parse(field.Value)));
                }
            }
        }

        /// <summary>
        /// A missing folder yields an empty dictionary rather than an exception; every file present
        /// must still parse and have a unique Display Name.
        /// </summary>
        public static Dictionary<string, ApplicationDefinition> LoadAllApplications(string directory)
        {
            var dict = new Dictionary<string, ApplicationDefinition>();
            //find all files in the installed reference directory:
            if(Directory.Exists(directory))
            {
                DirectoryInfo rootDir = new DirectoryInfo(directory);
                //Get files ending with .txt
                var files = rootDir.GetFiles("*.txt");
                foreach (var file in files)
                {
                    //load all of the parameters from file
                    ParamsFile pf = new ParamsFile();
                    pf.Load(file.FullName);

                    //create the ApplicationDefinition:
                    ApplicationDefinition application = new ApplicationDefinition();
                    ExtractApplicationFields(pf, application);

                    if (dict.ContainsKey(application.Name))
                    {
                        throw new Exception(String.Format("Error: Duplicate application name '{0}'.  Please verify that each definition file in {1} has a unique [{2}] specified",
                            application.Name, directory, APPLICATION_DISPLAY_NAME));
                    }
                    //add it:
                    dict.Add(application.Name, application);
                }
            }            
            return dict;
        }
        #endregion

        /// <summary>
        /// Maps the field names used in definition files to the enum values, matched
        /// case-sensitively. Some names differ from the enum, such as "Project" for SampleProject,
        /// and "Index1" and "Index2" for the sequence fields as opposed to "Index1ID" and
        /// "Index2ID" for the IDs.
        /// </summary>
        static Dictionary<string, SampleFieldType> SampleFieldLookup = new Dictionary<string, SampleFieldType>()
        {
            {"SampleId", SampleFieldType.SampleID},
            {"SampleName", SampleFieldType.SampleName},
            {"Plate", SampleFieldType.Plate},
            {"Well", SampleFieldType.Well},
            {"SampleRef", SampleFieldType.SampleRef},
            {"Project", SampleFieldType.SampleProject},
            {"Description", SampleFieldType.SampleDescription},
            {"IndexPlateWell", SampleFieldType.IndexPlateWell},
            {"Index1", SampleFieldType.Index1_I7_Sequence},
            {"Index1ID", SampleFieldType.Index1_I7_ID},
            {"Index2", SampleFieldType.Index2_I5_Sequence},
            {"Index2ID", SampleFieldType.Index2_I5_ID},
            {"Manifest", SampleFieldType.Manifest},
            {"NexteraManifest", SampleFieldType.NexteraManifest},
            {"Genome", SampleFieldType.Genome},
            {"InsertSize", SampleFieldType.InsertSize},
            {"Normalize", SampleFieldType.Normalize},
        };
    }
}
