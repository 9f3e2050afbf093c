/*
 * Reads a text file made of bracketed sections into named sections, each keeping its raw lines, a
 * key/value map and, on request, a table view. Load scans for a line starting with [ and takes the
 * name up to the first ]. Section.Read then consumes lines until a blank line, the next header or
 * the end of file, and hands back the line that stopped it so Load resumes from there. Callers
 * fetch sections by name and choose whether a missing section throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SampleSheetCommon.Utilities
{
    public class ParamsFile
    {
        /// <summary>
        /// Must be set before Load, because each section copies the separator when it is created.
        /// </summary>
        public char SeparatorCharacter { get; set; }
        public Dictionary<string, Section> Sections { get; set; }
        public ParamsFile()
        {
            SeparatorCharacter = '\t'; // default
        }
        public void Load(string filepath)
        {
            Sections = new Dictionary<string, Section>();
            using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    string line = sr.ReadLine();
                    while (true)
                    {
                        // Anything before a header is skipped, including the blank line that ended
                        // the previous section.
                        while (line != null)
                        {
                            if (line.StartsWith("["))
                            {
                                break; // expected to find a section but might also allow comments like "#" lines or blank lines or "}" lines
                            }
                            else
                                line = sr.ReadLine();
                        }
                        if (line == null)
                            break;
                        string sectionName = getSectionName(line);
                        Section s = new Section(SeparatorCharacter);

                        // The section reader will exit
                        //  - when an EOF is found
                        //  - or when the start of a new section found
                        line = s.Read(sr);
                        // A repeated section name throws, since section names are dictionary keys.
                        Sections.Add(sectionName, s);
                    }
                }
            }
        }
        private string getSectionName(string line)
        {
            int closeBracket = line.IndexOf(']');
            // Throws when no ] follows. For example, [Header] gives closeBracket 7 and the name
            // Header, while [] yields an empty name.
            if (closeBracket < 1)
                throw new FormatException("Invalid format for params file. " + line + " not a valid section header.");
            return line.Substring(1, closeBracket - 1);
        }

        public string SectionString(string sectionName, bool required = true)
        {
            // Requires Load to have run, since Sections is only created there.
            if (Sections.ContainsKey(sectionName))
                return Sections[sectionName].ToString();
            else
            {
                if (required == true)
                    throw new FormatException("Error - invalid file.  The section \"" + sectionName + "\" is not present");
                else
                    return "";
            }
        }
        internal Section GetSection(string sectionName, bool required = true)
        {
            if (Sections.ContainsKey(sectionName))
                return Sections[sectionName];
            else
            {
                if (required == true)
                    throw new FormatException("Error - invalid file.  The section \"" + sectionName + "\" is not present");
                else
                    return null;
            }
        }
    }
    public class Section
    {
        private char _separator;
        public List<string> Lines { get; set; }
        public Dictionary<string, string> Params { get; set; }
        
        public Section(char separator)
        {
            _separator = separator;
        }
        internal string Read(StreamReader sr)
        {
            string line = null;
            try
            {
                Lines = new List<string>();
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.Length == 0 || line.StartsWith("["))
                        return line;
                    Lines.Add(line);
                }
                return line;

            }
            finally
            {
                // Runs even if reading fails, so Lines and Params exist afterwards; Params is
                // built from the raw lines before they are trimmed.
                computeParams();
                trimLines();
            }
        }
        void trimLines()
        {
            // Get rid of any trailing separators.
            for (int i = 0; i < Lines.Count; i++)
                Lines[i] = Lines[i].TrimEnd(_separator);
        }
        void computeParams()
        {
            Params = new Dictionary<string, string>();
            char[] split = { _separator };
            foreach (string s in Lines)
            {
                // Splits at the first separator only: "Key\tA\tB" gives key Key and value "A\tB".
                // Trim strips surrounding whitespace, so trailing tabs vanish but trailing commas
                // would not. A line without a separator maps to null, and only the first
                // occurrence of a key is kept.
                string[] parts = s.Split(split, 2);
                string value = null;
                if (parts.Length == 2)
                    value = parts[1].Trim();
                if (!Params.ContainsKey(parts[0]))
                    Params.Add(parts[0], value);
            }
        }
        public override string ToString()
        {
            if (Lines != null && Lines.Count > 0)
                return Lines[0];
            return "";
        }
        public List<Dictionary<string, string>> ConvertTable(out string[] keys)
        {
            List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();
            // The first line is the header row, so an empty section throws here.
            string firstline = Lines[0];
            keys =firstline.Split(_separator);
            for (int i = 1; i < Lines.Count; i++)
            {
                Dictionary<string, string> valuesbykey = new Dictionary<string, string>();
                string line = Lines[i];
                string[] values =line.Split(_separator);
                // Cells missing at the end of a row, including those removed by trimLines, become
                // empty strings. Columns with an empty header are skipped, extra values are
                // ignored, and a repeated header name throws.
                for (int c = 0; c < keys.Length; c++)
                    if ( keys[c].Length >0)
                    if (c >= values.Length)
                        valuesbykey.Add(keys[c], "");
                    else
                        valuesbykey.Add(keys[c], values[c]);
                result.Add(valuesbykey);
            }
            return result;
        }
    }
}
