/*
 * Parses a line-based format into named sections. A line starting with '[' opens a section named
 * by the text up to ']', lines starting with '//' are skipped, and a blank line or the next header
 * ends a section. ParamsFile.Load drives the outer scan and hands the reader to Section.Read,
 * which returns the line that stopped it so Load can treat that line as the next header without
 * reading again. Each Section keeps its raw lines, a key/value view built by splitting each line
 * once on the separator (tab by default), and, through ConvertTable, a table view that treats the
 * first line as column headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace IEM.Model.IO
{
    public class ParamsFile
    {
        const char _defaultSeparator = '\t';
        public char SeparatorCharacter { get; private set; }
        /// <summary>
        /// Null until Load runs; each Load replaces it with a fresh dictionary.
        /// </summary>
        public Dictionary<string, Section> Sections {get; set;}

        public ParamsFile(char separator = _defaultSeparator)
        {
            SeparatorCharacter = separator;
        }

        public void Load(string filepath)
        {
            Sections = new Dictionary<string, Section>();
            string line;
            using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            using (System.IO.StreamReader reader = new StreamReader(fs))
            {
                line = reader.ReadLine();
                while (line != null)
                {
                    // Lines outside any section that are not headers, such as text after a blank
                    // line, are read past and ignored.
                    if (!line.StartsWith("//"))
                    {
                        if (line.StartsWith("["))
                        {
                            var sectionName = GetSectionName(line);
                            var section = new Section(SeparatorCharacter);
                            // The continue skips the ReadLine below, so a header that ended the
                            // previous section opens the next one. A returned blank line falls
                            // through to ReadLine, and null ends the loop.
                            line = section.Read(reader, false);
                            // A section name that appears twice makes Dictionary.Add throw
                            // ArgumentException.
                            Sections.Add(sectionName, section);
                            continue;
                        }
                    }
                    line = reader.ReadLine();
                }
            }
        }

        string GetSectionName(string line)
        {
            var endIndex = line.IndexOf(']');
            // At least one character is needed between the brackets: "[Name]" gives index 5 and
            // the name "Name", while "[]" gives 1 and a missing ']' gives -1, and both throw. Text
            // after ']' is ignored.
            if (endIndex < 2)
            {
                throw new FormatException("Invalid format for params file. " + line + " not a valid section header.");
            }
            return line.Substring(1, endIndex-1);
        }

        /// <summary>
        /// return a section as a string, throwing an exception if it doesn't exist
        /// </summary>
        /// <param name="sectionName">section to return</param>
        /// <param name="required">If set to true and section is not found throw exception</param>
        public string SectionString(string sectionName, bool required = true)
        {
            // Only the section's first line is returned, and an empty section gives "".
            if(Sections.ContainsKey(sectionName))
            {
                return Sections[sectionName].ToString();
            }
            else
            {
                if (required) throw new FormatException("Error - invalid file.  The section \"" + sectionName + "\" is not present");
                else return "";
            }
        }

        public Section GetSection(string sectionName, bool required = true)
        {
            if (Sections.ContainsKey(sectionName))
            {
                return Sections[sectionName];
            }
            else
            {
                // With required false, an absent section returns null, which callers must check.
                if (required) throw new FormatException("Error - invalid file.  The section \"" + sectionName + "\" is not present");
            }
            return null;
        }

    }


    public class Section
    {
        public List<string> Lines { get; set; }
        /// <summary>
        /// takes the format [name]\tvalue and attempts to convert each value to a dictionary
        /// </summary>
        public Dictionary<string, string> Params { get; set; }

        char _separator;
        public Section(char separator)
        {
            _separator = separator;
        }

        /// <summary>
        /// Reads the section starting at the current reader stream position.  Returns after reading the EOF or the starting char.
        /// </summary>
        /// <param name="allowDuplicates">If set to true, repeated names are stored with a numbered suffix</param>
        internal string Read(System.IO.StreamReader reader, bool allowDuplicates)
        {
            // The finally block builds Params and trims lines even when reading throws, so both
            // views always reflect whatever lines were collected.
            string s = null;
            try
            {
                Lines = new List<string>();
                while ((s = reader.ReadLine()) != null)
                {
                    // Comment lines are tested first, so they are skipped inside a section without
                    // ending it.
                    if (s.StartsWith("//")) continue;
                    // Only a truly empty line ends the section; a line of spaces is kept as data.
                    if (s.Length == 0 || s.StartsWith("[")) break;   
                    Lines.Add(s);
                }
                return s;
            }
            finally
            {
                // Params are computed before trailing separators are trimmed, so "Key\t" gives Key
                // mapped to "" while a bare "Key" gives Key mapped to null.
                ComputeParams(allowDuplicates);
                TrimLines();
            }
        }

        void TrimLines()
        {
            for (var i = 0; i < Lines.Count; i++)
            {
                Lines[i] = Lines[i].TrimEnd(_separator);
            }
        }

        /// <summary>
        /// Each line is split at the first separator only; the value is trimmed and the key is not.
        /// Without allowDuplicates the first occurrence of a key wins; with it, keys get a suffix
        /// counted from existing keys that begin with the same text, so "Kit" twice becomes Kit.1
        /// and Kit.2. Load always passes false.
        /// </summary>
        private void ComputeParams(bool allowDuplicates)
        {
            Params = new Dictionary<string, string>();
            char[] delim = {_separator};
            foreach (var line in Lines)
            {
                var pair = line.Split(delim, 2);
                string val = null;
                if(pair.Length == 2)
                {
                    val = pair[1].Trim();
                }
                if (allowDuplicates)
                {
                    Params.Add(String.Format("{0}.{1}", pair[0], Params.Count((p) => p.Key.StartsWith(pair[0])) + 1), val);
                }
                else if (!Params.ContainsKey(pair[0]))
                {
                    Params.Add(pair[0], val);
                }
            }
        }

        public override string ToString()
        {
            if (Lines != null && Lines.Count > 0)
                return Lines[0];
            return "";
        }

        /// <summary>
        /// Header columns with empty names are skipped, rows shorter than the header are padded
        /// with "", and extra row values are ignored. For example, headers "Name\tDefault" with the
        /// row "Flag" give {Name: "Flag", Default: ""}. A repeated header name makes Add throw.
        /// </summary>
        public List<Dictionary<string, string>> ConvertTable(out string[] keys)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
            keys = Lines[0].Split(_separator);
            for(int i = 1; i < Lines.Count; i++)
            {
                var values = Lines[i].Split(_separator);
                var d = new Dictionary<string, string>();
                for (int j = 0; j < keys.Length; j++)
                {
                    if (keys[j].Length > 0) 
                    {
                        if (j >= values.Length)
                        {
                            d.Add(keys[j], "");
                            continue;
                        }
                        d.Add(keys[j], values[j]);
                    }
                }
                list.Add(d);
            }

            return list;
        }
    }
}
