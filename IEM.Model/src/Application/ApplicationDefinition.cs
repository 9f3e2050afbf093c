/*
 * Holds one application's settings: its name, workflow, category, compatible prep kit names,
 * workflow parameters, manifest options and the ordered sample sheet fields. The constructor sets
 * defaults, and FileLoader.ExtractApplicationFields then overwrites what a definition file
 * supplies. The static AllApplications map, keyed by name, is what GetApplication reads, so it
 * must be assigned before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IEM.Model.Sample;

namespace IEM.Model.Application
{
    public class ApplicationDefinition
    {
        public List<string> CompatibleSamplePrepKits { get; set; }
        public string Name { get; set; }      
        public bool UseManifestRegionGroups { get; set; }

        public List<WorkflowSettingsParameter> WorkflowParamters { get; set; }
        public string WorkflowName { get; set; }
        public bool CustomPrimers { get; set; }
        public bool IndexingOnly { get; set; }
        /// <summary>
        /// A field rather than a property, created with the instance; the loader appends to it, so
        /// loading into the same instance twice accumulates names.
        /// </summary>
        public List<string> ManifestNames = new List<string>();
        public bool AllowManifestEditing { get; set; }

        public string Category { get; set; }
        public int? MaxSamples { get; set; }
        public string Warning { get; set; }

        public List<Tuple<SampleFieldType, bool>> SampleSheetFields { get; set; }

        /// <summary>
        /// Only the field type is matched and the paired flag is ignored, so a field listed with
        /// false still counts as present.
        /// </summary>
        public bool HasField(SampleFieldType type)
        {
            return SampleSheetFields.Any((f) => f.Item1 == type);
        }

        #region Singleton Implementation

        /// <summary>
        /// Dictionary Mapping name to ApplicationDefinition 
        /// </summary>
        public static Dictionary<string, ApplicationDefinition> AllApplications { get; set; }

        /// <summary>
        /// Throws instead of returning null for an unknown name, so callers get an exception they
        /// must handle rather than a null to check.
        /// </summary>
        public static ApplicationDefinition GetApplication(string str)
        {
            if (AllApplications.ContainsKey(str))
                return AllApplications[str];
            throw new System.Exception("The Application Definition \"" + str  + "\" is not currently installed");
        }

        /// <summary>
        /// These defaults stand whenever the definition file omits the matching setting; in
        /// particular the eleven SampleSheetFields entries below remain the field order unless the
        /// file has its own SampleSheetFields section, which replaces the whole list.
        /// </summary>
        public ApplicationDefinition()
        {
            CompatibleSamplePrepKits = new List<string>();
            WorkflowParamters = new List<WorkflowSettingsParameter>();
            CustomPrimers = true;
            AllowManifestEditing = true;
            SampleSheetFields = new List<Tuple<SampleFieldType, bool>>()
            {
                new Tuple<SampleFieldType, bool>(SampleFieldType.SampleID, true),
                new Tuple<SampleFieldType, bool>(SampleFieldType.SampleName, false),
                new Tuple<SampleFieldType, bool>(SampleFieldType.Plate, false),
                new Tuple<SampleFieldType, bool>(SampleFieldType.Well, false),
                new Tuple<SampleFieldType, bool>(SampleFieldType.IndexPlateWell, true),
                new Tuple<SampleFieldType, bool>(SampleFieldType.Index1_I7_ID, true),
                new Tuple<SampleFieldType, bool>(SampleFieldType.Index1_I7_Sequence, false),
                new Tuple<SampleFieldType, bool>(SampleFieldType.Index2_I5_ID, true),
                new Tuple<SampleFieldType, bool>(SampleFieldType.Index2_I5_Sequence, false),
                new Tuple<SampleFieldType, bool>(SampleFieldType.SampleProject, false),
                new Tuple<SampleFieldType, bool>(SampleFieldType.SampleDescription, false),
            };
        }

        /// <summary>
        /// The HiSeq definition a sheet holds until an application is picked: every installed
        /// prep kit is compatible.
        /// </summary>
        public static ApplicationDefinition ConstructCASAVADefinition()
        {
            ApplicationDefinition application = new ApplicationDefinition();
            application.Name = "HiSeq";
            application.WorkflowName = "HiSeq";
            application.Category = "HiSeq";
            // Takes the prep kit names present at call time, so SamplePrepKit.AllKits must already
            // be populated; kits added afterwards are not included.
            application.CompatibleSamplePrepKits = Kits.SamplePrepKit.AllKits.Keys.ToList();
            return application;
        }

        /// <summary>
        /// Falls back to the type name only when no Name has been set, as for an instance never
        /// passed through the loader.
        /// </summary>
        public override string ToString()
        {
            if (Name != null)
                return Name;
            return base.ToString();
        }

        #endregion


    }
}
