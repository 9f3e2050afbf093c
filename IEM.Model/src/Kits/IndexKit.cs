/*
 * Holds one index kit's named I7 and I5 index sequences, its optional single- and dual-index
 * default layouts, an optional well-to-index plate layout and its kit settings, and offers lookups
 * between index names, sequences and plate wells. The capability flags (single, dual, pre-plated,
 * virtual) come only from which of these members are non-null. A virtual kit lists child kits by
 * name and suffix. PopulateVirtual copies the children's sequences under suffixed names, and
 * GetVirtualIndexID builds the same "{id}-{suffix}" names, so the two must keep one format. The
 * static AllKits registry must be assigned before GetIndexKit is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IEM.Model.Kits
{
    public class IndexKit
    {
        /// <summary>
        /// Maps an index name to its I7 sequence. In a virtual kit, the names carry the child kit
        /// suffix once PopulateVirtual has run.
        /// </summary>
        public Dictionary<string, string> I7Indices;
        public Dictionary<string, string> I5Indices;

        public Dictionary<string, string> DefaultLayout_SingleIndex;
        public Dictionary<string, string> DefaultLayout_DualIndex;

        /// <summary>
        /// Maps a well name to a pair of index names, Item1 for I7 and Item2 for I5, as read by
        /// GetIndexNameForWell. A non-null value marks the kit as pre-plated.
        /// </summary>
        public Dictionary<string, Tuple<string, string>> IndexPlateLayout;

        public string Name { get; set; }

        /// <summary>
        /// Reads the length of whichever I7 sequence enumerates first, so I7Indices must be
        /// non-null and non-empty, and every sequence is expected to have that length.
        /// </summary>
        public int IndexCycles { get { return this.I7Indices.Values.FirstOrDefault().Length; } }

        public bool SupportsSingleIndex
        {
            get
            {
                return this.DefaultLayout_SingleIndex != null;
            }
        }

        public bool SupportsDualIndex
        {
            get
            {
                return this.DefaultLayout_DualIndex != null;
            }
        }

        public bool IsPrePlated
        {
            get
            {
                return this.IndexPlateLayout != null;
            }
        }

        public string Adapter { get; set; }

        public string AdapterRead2 { get; set; }

        public string PlateExtension { get; set; }
        public string ManifestExtension { get; set; }

        public bool RequireManifest { get; set; }
        public bool RequireNexteraManifest { get; set; }

        /// <summary>
        /// Starts empty rather than null, so lookups on it need no null check.
        /// </summary>
        public Dictionary<string, string> Settings = new Dictionary<string, string>();

        /// <summary>
        /// Pairs of child kit name and name suffix. A non-null list makes this a virtual kit.
        /// </summary>
        public List<Tuple<string, string>> ChildIndexKits { get; set; }

        public bool IsVirtualKit { get { return this.ChildIndexKits != null; } }

        public static Dictionary<string, IndexKit> AllKits { get; set; }
        /// <summary>
        /// Throws a plain Exception naming the kit when the key is absent. A null AllKits throws
        /// before that check.
        /// </summary>
        public static IndexKit GetIndexKit(string str)
        {
            if (AllKits.ContainsKey (str))
            {
                return AllKits[str];
            }

            throw new Exception("The IndexKit \"" + str + "\" is not currently installed");
        }

        /// <summary>
        /// A null or empty name yields "" without touching either dictionary. An unknown name
        /// throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public string GetSequenceForIndex(string indexName, bool isI5)
        {
            if (string.IsNullOrEmpty(indexName))
                return "";

            if (isI5)
                return this.I5Indices[indexName];
            return this.I7Indices[indexName];
        }

        /// <summary>
        /// Reverse lookup by linear scan, using ordinal string equality. It returns the first
        /// matching name in enumeration order, or "" when no sequence matches.
        /// </summary>
        public string GetIndexForSequence(string sequence, bool isI5)
        {
            if (isI5)
            {
                foreach (var key in this.I5Indices.Keys)
                {
                    if (this.I5Indices[key] == sequence)
                        return key;
                }
            }
            else
            {
                foreach (var key in this.I7Indices.Keys)
                {
                    if (this.I7Indices[key] == sequence)
                        return key;
                }
            }

            return "";
        }

        /// <summary>
        /// Throws NotSupportedException for kits without a plate layout and KeyNotFoundException
        /// for an unknown well. Otherwise it returns the I5 name only when targetI5 is true.
        /// </summary>
        public string GetIndexNameForWell(string well, bool targetI5)
        {
            if (!this.IsPrePlated)
                throw new NotSupportedException();

            var p = this.IndexPlateLayout[well];
            if (!targetI5)
                return p.Item1;

            return p.Item2;
        }

        /// <summary>
        /// Merges each child kit's sequences into this kit's dictionaries, creating them on first
        /// need. Children absent from indexKits are skipped silently. Dictionary.Add throws on a
        /// duplicate key, so a second call on the same kit, or two children producing the same
        /// suffixed name, throws ArgumentException.
        /// </summary>
        public void PopulateVirtual(Dictionary<string, IndexKit> indexKits)
        {
            if (!this.IsVirtualKit)
                return;

            foreach (var childKit in this.ChildIndexKits)
            {
                string childKitName = childKit.Item1;
                string suffix = childKit.Item2;

                if (indexKits.ContainsKey(childKitName))
                {
                    IndexKit c = indexKits[childKitName];

                    // Only flat kits can be merged: a pre-plated or virtual child throws, so
                    // virtual kits cannot nest.
                    if (c.IsPrePlated || c.IsVirtualKit)
                        throw new NotSupportedException();

                    if (c.I5Indices != null && this.I5Indices == null)
                        this.I5Indices = new Dictionary<string, string>();
                    if (c.I7Indices != null && this.I7Indices == null)
                        this.I7Indices = new Dictionary<string, string>();

                    if (c.I7Indices != null)
                        foreach (var kvp in c.I7Indices)
                        {
                            // For example, child index "A01" with suffix "SetA" is stored as
                            // "A01-SetA" with the child's sequence unchanged.
                            this.I7Indices.Add(String.Format("{0}-{1}", kvp.Key, suffix), kvp.Value);
                        }

                    if (c.I5Indices != null)
                        foreach (var kvp in c.I5Indices)
                        {
                            this.I5Indices.Add(String.Format("{0}-{1}", kvp.Key, suffix), kvp.Value);
                        }
                }
            }
        }

        /// <summary>
        /// Builds the same suffixed name PopulateVirtual stored, so the result can be used as a key
        /// in this kit's dictionaries. A null or empty indexID is returned unchanged.
        /// </summary>
        public string GetVirtualIndexID(string indexID, IndexKit childIndexKit)
        {
            if (!this.IsVirtualKit)
                throw new NotSupportedException();

            if (String.IsNullOrEmpty(indexID))
                return indexID;

            var childKit = this.ChildIndexKits.Where(c => c.Item1 == childIndexKit.Name).FirstOrDefault();
            // A child kit whose Name is not listed in ChildIndexKits yields "" rather than an
            // exception.
            if (childKit == null)
                return "";

            return String.Format("{0}-{1}", indexID, childKit.Item2);
        }

        public override string ToString()
        {
            // Falls back to the type's full name when Name is unset.
            if (this.Name != null)
                return this.Name;
            return base.ToString();
        }
    }
}
