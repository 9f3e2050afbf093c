/*
 * Reads and writes a tab-separated manifest made of a [Header] section (version and reference
 * genome) and a [Regions] section of amplicon rows. The static GetReferenceGenome scans a file for
 * just the ReferenceGenome line and turns any failure into the string "Error". The file
 * constructor walks the file line by line, switching state on the section markers. It maps the
 * first Regions row's column names to fixed slots, then parses each later row into a
 * ManifestEntry. Save writes the same layout with a fixed column order that the constructor's
 * column matching accepts.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IEM.Model.Manifest
{
    public class NexteraManifest
    {
        /// <summary>
        /// Returns the second tab field of the first line whose first field is exactly
        /// "ReferenceGenome", searching the whole file rather than only the header. A missing file,
        /// a read error, a matching line with no tab, or no matching line all return "Error", so
        /// callers must compare against that string.
        /// </summary>
        public static string GetReferenceGenome(string manifestPath)
        {
            if (!File.Exists(manifestPath))
                return "Error";

            try
            {
                using (FileStream s = new FileStream(manifestPath, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(s))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            string[] tokens = line.Split('\t');
                            if (tokens[0].Equals("ReferenceGenome"))
                            {
                                return tokens[1];
                            }
                        }
                    }
                }
            }
            catch
            {
                // do nothing
            }

            return "Error";
        }

        public string ReferenceGenome { get; set; }
        public List<ManifestEntry> Entries { get; set; }

        public NexteraManifest()
        {
            this.Entries = new List<ManifestEntry>();
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. Save writes version 1, the only version the
        /// reading constructor accepts, then a column row whose every name the constructor's switch
        /// recognizes, so a saved file reads back.
        /// </summary>
        public void Save(string filepath)
        {
            using (FileStream fs = new FileStream(filepath, FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    char sep = '\t';
                    sw.WriteLine("[Header]");
                    sw.WriteLine("XT Manifest Version" + sep + "1");
                    sw.WriteLine("ReferenceGenome" + sep + this.ReferenceGenome);
                    sw.WriteLine();

                    sw.WriteLine("[Regions]");
                    sw.WriteLine("Name" + sep + "Chromosome" + sep + "Amplicon Start" + sep + "Amplicon End" + sep + "Upstream Probe Length" + sep + "Downstream Probe Length" + sep + "Group");
                    foreach (var entry in this.Entries)
                    {
                        entry.Write(sw);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing here is caught. A missing file, a version other than "1", or a malformed row
        /// throws out of the constructor.
        /// </summary>
        public NexteraManifest(string filepath)
        {
            this.Entries = new List<ManifestEntry>();

            char[] sep = { '\t' };

            string manifestVersion = null;

            // Tokens in the regions section
            string[] regionTokens = new string[] { "Name", "Chromosome", "Amplicon Start", "Amplicon End", "Upstream Probe Length", "Downstream Probe Length", "Group" };

            // Indexes for tokens in the regions section.
            int[] regionTokenIndexes = new int[7];
            // -1 marks a column not found in the Regions column row. Optional columns that keep -1
            // are skipped when rows are read.
            for (int i = 0; i < regionTokens.Length; i++)
            {
                regionTokenIndexes[i] = -1;
            }

            using (FileStream s = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(s))
                {
                    bool inRegions = false;
                    string line;
                    int inRegionLineNum = 0;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Blank lines are skipped before the row counter advances, so the first
                        // non-blank line after [Regions] is always taken as the column row.
                        if (line.Length == 0)
                            continue;

                        string[] tokens = line.Split(sep);

                        // Header section
                        if (tokens[0] == "[Header]")
                        {
                            inRegions = false;
                            inRegionLineNum = 0;
                            continue;
                        }

                        // Regions section
                        if (tokens[0] == "[Regions]")
                        {
                            inRegions = true;
                            inRegionLineNum = 0;
                            continue;
                        }

                        if (!inRegions)
                        {
                            // Manifest version
                            if (tokens[0] == "XT Manifest Version")
                            {
                                manifestVersion = tokens[1];
                                // Only version "1" is accepted. Any other value throws
                                // FormatException. A file with no version line is still read.
                                if (manifestVersion != "1")
                                {
                                    throw new FormatException("Unrecognized manifest version: " + manifestVersion);
                                }
                            }
                            // A ReferenceGenome line without a tab throws IndexOutOfRangeException
                            // here, whereas GetReferenceGenome swallows the same case.
                            if (tokens[0] == "ReferenceGenome")
                            {
                                ReferenceGenome = tokens[1];
                            }
                        }
                        else if (inRegions)
                        {
                            // Header in region section
                            inRegionLineNum++;
                            // The first Regions row is the column row. Names are matched
                            // case-insensitively, with the aliases "start", "end" and "ip group".
                            // For example, "Name\tChromosome\tStart\tEnd" gives the slots
                            // [0,1,2,3,-1,-1,-1]. Unknown names are ignored, and a repeated name
                            // keeps its last position.
                            if (inRegionLineNum == 1)
                            {
                                for (int i = 0; i < tokens.Length; i++)
                                {
                                    int regionIndex = -1;
                                    switch (tokens[i].ToLowerInvariant())
                                    {
                                        case "name":
                                            regionIndex = 0;
                                            break;
                                        case "chromosome":
                                            regionIndex = 1;
                                            break;
                                        case "amplicon start":
                                        case "start":
                                            regionIndex = 2;
                                            break;
                                        case "amplicon end":
                                        case "end":
                                            regionIndex = 3;
                                            break;
                                        case "upstream probe length":
                                            regionIndex = 4;
                                            break;
                                        case "downstream probe length":
                                            regionIndex = 5;
                                            break;
                                        case "ip group":
                                        case "group":
                                            regionIndex = 6;
                                            break;
                                    }
                                    if (regionIndex >= 0)
                                        regionTokenIndexes[regionIndex] = i;
                                }
                            }
                            else
                            {
                                // Manifest entry
                                ManifestEntry entry = new ManifestEntry();
                                // Name, Chromosome, Start and End are required. A missing column
                                // leaves index -1, and tokens[-1] throws IndexOutOfRangeException,
                                // as does a row shorter than the column row. A non-integer Start
                                // or End makes long.Parse throw FormatException.
                                entry.Name = tokens[regionTokenIndexes[0]];
                                entry.Chromosome = tokens[regionTokenIndexes[1]];
                                entry.Start = long.Parse(tokens[regionTokenIndexes[2]]);
                                entry.End = long.Parse(tokens[regionTokenIndexes[3]]);
                                // Unmapped optional columns keep their defaults: 0 for the probe
                                // lengths and null for IPGroup.
                                if (regionTokenIndexes[4] >= 0)
                                    entry.UpstreamProbeLength = long.Parse(tokens[regionTokenIndexes[4]]);
                                if (regionTokenIndexes[5] >= 0)
                                    entry.DownstreamProbeLength = long.Parse(tokens[regionTokenIndexes[5]]);
                                if (regionTokenIndexes[6] >= 0)
                                    entry.IPGroup = tokens[regionTokenIndexes[6]];

                                this.Entries.Add(entry);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One amplicon row. Write emits its fields in the same order as the column row Save
        /// writes.
        /// </summary>
        public class ManifestEntry
        {
            public string Name { get; set; }
            public string Chromosome { get; set; }

            public long Start { get; set; }
            public long End { get; set; }

            public long UpstreamProbeLength { get; set; }
            public long DownstreamProbeLength { get; set; }

            public string IPGroup { get; set; }

            public void Write(StreamWriter sw)
            {
                char sep = '\t';
                // A null Name, Chromosome or IPGroup is written as empty text, leaving an empty
                // field in that position.
                sw.WriteLine(this.Name + sep + this.Chromosome + sep + this.Start + sep + this.End + sep + this.UpstreamProbeLength + sep + this.DownstreamProbeLength + sep + this.IPGroup);
            }
        }
    }
}
