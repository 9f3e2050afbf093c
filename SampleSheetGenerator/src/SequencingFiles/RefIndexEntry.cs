using System;

namespace SequencingFiles
{
    /// <summary>
    /// One reference of a FASTA file, as written to its .fai and .dict lines.
    /// </summary>
    public class RefIndexEntry
    {
        public string Name { get; set; }
        public long Length { get; set; }
        public long Offset { get; set; }
        public int NonWSLineLength { get; set; }
        public int LineLength { get; set; }
        public string Checksum { get; set; }
        public string FilePath { get; set; }
    }
}
