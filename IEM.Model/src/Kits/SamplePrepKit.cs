/*
 * Describes a sample preparation kit: its name, read-length defaults and limits, the index kits it
 * works with, and a string Settings map whose keys switch kit behavior. Most flags here only test
 * whether a settings key is present, so the value stored under such a key is ignored.
 * ManifestExtension and DefaultNumIndexReads are the only members that read the stored value. The
 * static AllKits registry must be assigned before GetSamplePrepKit is used.
 */
using System;
using System.Collections.Generic;

namespace IEM.Model.Kits
{
    public class SamplePrepKit
    {
        public string Name { get; set; }

        public Dictionary<string, string> Settings = new Dictionary<string, string>();

        /// <summary>
        /// The key's presence alone sets each flag, so both can be true at once if both keys exist.
        /// </summary>
        public bool PairedEndOnly { get { return this.Settings.ContainsKey("PairedEndOnly"); } }
        public bool SingleEndOnly { get { return this.Settings.ContainsKey("SingleEndOnly"); } }

        /// <summary>
        /// Starts as a pair of nulls, so callers get a non-null tuple even when no limits are set.
        /// </summary>
        public Tuple<int?, int?> Read1LengthLimits { get; set; } = new Tuple<int?, int?>(null, null);
        public Tuple<int?, int?> Read2LengthLimits { get; set; } = new Tuple<int?, int?>(null, null);

        public List<IndexKit> CompatibleIndexKits { get; set; } = new List<IndexKit>();
        public IndexKit IncludedIndexKit { get; set; }

        public static Dictionary<string, SamplePrepKit> AllKits { get; set; }

        /// <summary>
        /// Throws a plain Exception naming the kit when the key is absent. A null AllKits throws
        /// before that check.
        /// </summary>
        public static SamplePrepKit GetSamplePrepKit(string str)
        {
            if (AllKits.ContainsKey(str))
            {
                return AllKits[str];
            }

            throw new Exception("The SamplePrepKit \"" + str + "\" is not currently installed");
        }
        
        private const string SETTING_MANIFEST_NEXTERA = "NexteraManifest";
        /// <summary>
        /// True when the Manifest key is present; its value is not read.
        /// </summary>
        public bool HasManifest
        {
            get
            {
                return this.Settings.ContainsKey(SETTING_MANIFEST);
            }
        }

        public bool HasNexteraManifest
        {
            get
            {
                return this.Settings.ContainsKey(SETTING_MANIFEST_NEXTERA);
            }
        }

        public override string ToString()
        {
            if (this.Name != null)
                return this.Name;
            return base.ToString();
        }

        private const string SETTING_MANIFEST = "Manifest";
        private const string SETTING_MANIFEST_EXTENSION = "ManifestExtension";
        private const string SETTING_CHECK_DIVERSITY = "SkipDiversityCheck";
        private const string SETTING_CLEAR_APPLICATION_SETTINGS = "ClearApplicationSettings";
        private const string SETTING_DEFAULT_INDEX_READS = "DefaultNumIndexReads";
        
        public string ManifestExtension
        {
            get
            {
                // Falls back to "txt" when the kit sets no extension.
                if (!this.Settings.ContainsKey(SETTING_MANIFEST_EXTENSION))
                    return "txt";

                return this.Settings[SETTING_MANIFEST_EXTENSION];
            }
        }

        public bool CheckDiversity
        {
            // Inverted: diversity checking is on by default and is turned off by the mere presence
            // of SkipDiversityCheck.
            get { return !this.Settings.ContainsKey(SETTING_CHECK_DIVERSITY); }
        }

        public bool ClearAllApplicationSettings
        {
            get { return this.Settings.ContainsKey(SETTING_CLEAR_APPLICATION_SETTINGS); }
        }

        /// <summary>
        /// Returns false whenever the IndexOnly key is present, whatever its value.
        /// </summary>
        public bool SupportsNoIndex { get { return !this.Settings.ContainsKey("IndexOnly"); } }

        public int? DefaultNumIndexReads
        {
            get
            {
                if (!this.Settings.ContainsKey(SETTING_DEFAULT_INDEX_READS))
                    return null;

                // An absent key yields null, but a present non-integer value such as "two" makes
                // int.Parse throw FormatException.
                return int.Parse(this.Settings[SETTING_DEFAULT_INDEX_READS]);
            }
        }

        public int DefaultReadLength1 { get; set; }
        public int DefaultReadLength2 { get; set; }

        public bool Read1LengthFixed { get; set; }
        public bool Read2LengthFixed { get; set; }
    }
}
