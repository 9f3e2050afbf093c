/*
 * Runs ReferencePacker.CreatePackedReference on small FASTA texts written to temporary files. It
 * checks the sidecar files written next to the input and the header metadata added to the list
 * passed by ref. One test traces every output. The others cover CRLF line widths, header tags, and
 * inputs that must throw ApplicationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using SequencingFiles;
using Xunit;

namespace RalnedexExperimentManager.Tests
{
    public class ReferencePackerTests
    {
        /// <summary>
        /// Each call gets its own random temp directory, so genome.dict, which replaces the
        /// extension rather than extending the name, never collides between tests.
        /// </summary>
        private static string WriteFasta(string text)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "genome.fa");
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes(text));
            return path;
        }

        /// <summary>
        /// Lowercase hex MD5 of the ASCII bases, matching the M5 field expected in the dict.
        /// </summary>
        private static string Md5(string bases)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.ASCII.GetBytes(bases)).Select(x => x.ToString("x2")));
        }

        [Fact]
        public void PacksFastaIntoIndexDictAndTwoBitFiles()
        {
            // chrM is soft-masked (lowercase); its M5 is that of the uppercase sequence.
            string fasta = WriteFasta(">chr1 BUILD(b1)\nACGTAC\nGTNN\n>chrM CIRCULAR\nacgt\n");
            var metadata = new List<FastaHeaderMetadata>();
            ReferencePacker.CreatePackedReference(fasta, ref metadata);

            // Offsets count bytes: chr1's bases start after its 16-byte header line, and chrM's
            // start at 16 + 7 + 5 + 15 = 43.
            Assert.Equal(new[] { "chr1\t10\t16\t6\t7", "chrM\t4\t43\t4\t5" }, File.ReadAllLines(fasta + ".fai"));
            Assert.Equal(new[] {
                "@HD\tVN:1.0\tSO:unsorted",
                "@SQ\tSN:chr1\tLN:10\tUR:file:" + fasta + "\tM5:" + Md5("ACGTACGTNN"),
                "@SQ\tSN:chrM\tLN:4\tUR:file:" + fasta + "\tM5:" + Md5("ACGT") },
                File.ReadAllLines(Path.Combine(Path.GetDirectoryName(fasta), "genome.dict")));
            // These offsets count bases in one packed stream, so chrM starts at 10. Its 14 bases
            // fill one uint, padded with zero bits.
            Assert.Equal("0\t>chr1\n10\t>chrM\n", File.ReadAllText(fasta + ".idx"));
            // A=0 C=1 G=2 T=3 (N packs as 0), sixteen bases to a little-endian uint, first base in the top bits.
            Assert.Equal(new byte[] { 0xB0, 0x01, 0x1B, 0x1B }, File.ReadAllBytes(fasta + ".2bpb"));
            using (var vld = new BinaryReader(File.OpenRead(fasta + ".vld")))
            {
                Assert.Equal("chr1 BUILD(b1)\n", Encoding.ASCII.GetString(vld.ReadBytes(15)));
                Assert.Equal(new uint[] { 0, 7 }, new[] { vld.ReadUInt32(), vld.ReadUInt32() });
            }
            // Build comes from the BUILD(...) tag and stays null without it, while CIRCULAR sets
            // IsCircular.
            Assert.Equal(new[] { "b1", null }, metadata.Select(m => m.Build));
            Assert.Equal(new[] { false, true }, metadata.Select(m => m.IsCircular));
        }

        [Fact]
        public void CrlfLinesCountBothEolBytesInLineWidth()
        {
            string fasta = WriteFasta(">a\r\nACG\r\nT\r\n>b\r\nGG\r\n");
            var metadata = new List<FastaHeaderMetadata>();
            ReferencePacker.CreatePackedReference(fasta, ref metadata);
            // With CRLF each line takes its base count plus 2 bytes, so b starts at 4 + 5 + 3 + 4
            // = 16.
            Assert.Equal(new[] { "a\t4\t4\t3\t5", "b\t2\t16\t2\t4" }, File.ReadAllLines(fasta + ".fai"));
        }

        [Fact]
        public void HeaderMetadataIsRead()
        {
            string fasta = WriteFasta(">x SPECIES(Yeast) PLOIDY(2)\nAC\n");
            var metadata = new List<FastaHeaderMetadata>();
            ReferencePacker.CreatePackedReference(fasta, ref metadata);
            Assert.Equal("Yeast", metadata[0].Species);
            Assert.Equal(2, metadata[0].Ploidy);
        }

        [Fact]
        public void BadInputThrows()
        {
            var metadata = new List<FastaHeaderMetadata>();
            // Sequence lines of 3, 2 and 1 bases must be rejected, and the same metadata list is
            // reused across all three calls.
            Assert.Throws<ApplicationException>(() => ReferencePacker.CreatePackedReference(WriteFasta(">x\nACG\nAC\nA\n"), ref metadata));
            // A header line with no name must throw.
            Assert.Throws<ApplicationException>(() => ReferencePacker.CreatePackedReference(WriteFasta(">\nACG\n"), ref metadata));
            // The assertion requires exactly ApplicationException for a missing path.
            Assert.Throws<ApplicationException>(() => ReferencePacker.CreatePackedReference("/no/such/file.fa", ref metadata));
        }
    }
}
