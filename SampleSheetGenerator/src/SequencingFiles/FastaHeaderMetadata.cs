using System;

namespace SequencingFiles
{
    /// <summary>
    /// What a FASTA header tells of its reference, and the MD5 checksum of its sequence.
    /// </summary>
    public class FastaHeaderMetadata
    {
        public string Build { get; set; }
        public string Species { get; set; }
        public int Ploidy { get; set; }
        public bool IsCircular { get; set; }
        public string Checksum { get; set; }
    }
}
