using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace SequencingFiles
{
    /// <summary>
    /// Handles the creation of a .2bpb file from a FASTA file.
    /// </summary>
    /// <remarks>
    /// FASTA files are plain 8-bit text files, where each base/nucleotide/protein code is 8 bits, requiring 1 byte per letter. This means that FASTA files are often in the gigabytes.
    /// This class handles the creation/conversion of FASTA files into a .2bpb file - it packs the letters into 2 bits each, which after converting to bytes means the new file
    /// is 4x smaller than the FASTA file.
    /// </remarks>
    public class ReferencePacker 
    {

        /// <summary>
        /// Updates the reference details with the checksum.
        /// </summary>
        /// <param name="basesList">The bases.</param>
        /// <param name="metadataList">The metadata list.</param>
        /// <remarks>Commonly used to publish the checksum of data to ensure correct transfers and copies.</remarks>
        private static void AddMD5Checksum(ref List<byte> basesList, ref List<FastaHeaderMetadata> metadataList) { 
            // MD5 MUST BE CALCULATED IGNORING ALL EOLS (even Unix-style EOLs would change the checksum)
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
            // The hash covers only the sequence bytes gathered since the previous header, so EOL
            // bytes and header text never reach it.
            byte[] basesArray = basesList.ToArray(); 
            // clear array to prepare for next if it exists
            basesList.Clear();
            // Letter case is kept exactly as read, so "acgt" and "ACGT" give different checksums.
            basesArray = md5CSP.ComputeHash(basesArray);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < basesArray.Length; i++)
                sb.Append(basesArray[i].ToString("x2").ToLower());
            // The checksum always goes to the newest metadata entry, so the entry for the current
            // header must be added before the sequence that follows it is hashed.
            metadataList[metadataList.Count - 1].Checksum = sb.ToString();
        }


        /// <summary>
        /// Reads a line from the FastaStream as a string.
        /// </summary>
        /// <param name="fs">The filestream.</param>
        /// <returns>The string that we read.</returns>
        private static string ReadLine(FileStream fs){
            // Bytes are cast straight to char, so each byte becomes one char with no multi-byte
            // decoding.
            StringBuilder sb = new StringBuilder();
            while (true) {
                int b = fs.ReadByte();
                if (b == -1) {
                    // A header must end with an EOL; a header on the last line of the file with no
                    // line break fails here.
                    throw new ApplicationException(string.Format("EOF encountered before the end of the FASTA header in {0}", fs.Name));
                }
                // Reading stops at the first CR or LF only, so a CRLF header leaves the LF to be
                // read by the main loop as a blank line.
                if (IsEOL(b)) {
                    break;
                }
                sb.Append((char)b);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Updates the validRegions binary file.
        /// </summary>
        /// <param name="vldWriter">The writer for valid regions.</param>
        /// <param name="inValidRegion">Signifies if we're in a valid region.</param>
        /// <param name="numValidBases">VALID numbers of bases found thus far.</param>
        /// <param name="currentPosition">The position of the current valid base.</param>
        /// <param name="regionBegin">The position of where the beginning of this valid region is.</param>
        /// <remarks>Two 4-byte values are added per new valid region - the beginning base and the ending base.
        /// Each valid numbering is stored for this as well in order to be able to report percentages.
        /// </remarks>
        private static void UpdateValidRegions(BinaryWriter vldWriter, ref bool inValidRegion, ref long numValidBases, long currentPosition, uint regionBegin)
        {
            // Closing an open region ends it one base before currentPosition, because
            // currentPosition is the first base of the next reference.
            if (inValidRegion)
            {
                // With regionBegin 100 and currentPosition 150 this writes the pair (100, 149) and
                // adds 50 valid bases.
                uint end = (uint)(currentPosition - 1);
                vldWriter.Write(regionBegin);
                vldWriter.Write(end);
                numValidBases += (end - regionBegin + 1);
                inValidRegion = false;
            }
            else
            {

                // With no open region, a pair whose end is one less than its begin is written, for
                // example (150, 149), so every reference still adds a record that spans no bases.
                vldWriter.Write((uint)currentPosition);
                vldWriter.Write((uint)(currentPosition - 1));
            }
        }

        /// <summary>
        /// Adds a refIndexEntry into an index list.
        /// </summary>
        /// <param name="indices">The index list.</param>
        /// <param name="name">The altered name of the reference.</param>
        /// <param name="length">The length in bases of the reference.</param>
        /// <param name="offset">The starting offset in bytes.</param>
        /// <param name="lineLength">The line length of the reference.</param>
        /// <remarks>
        /// This function is mainly used to consolidate some code that would otherwise have to be repeated in several spots.
        /// It also helps in quickly adding new indices into the index List.
        /// </remarks>
        private static void AddReferenceIndexEntry(ref List<RefIndexEntry> indices, string name, long length, long offset, int lineLength) {
            // Add index
            var rie = new RefIndexEntry();
            rie.Length = length;
            // LineLength counts one EOL byte per line, so lines ending in CRLF would be counted
            // one byte short here.
            rie.LineLength = lineLength +1; // add 1 for eol
            rie.Name = name;
            rie.NonWSLineLength = lineLength; // eol not included in line length
            rie.Offset = offset;
            indices.Add(rie);
        }

        /// <summary>
        /// Creates a packed reference file out of the supplied FastaPath. The reference metadata is set into the supplied metadataList.
        /// </summary>
        /// <param name="fastaPath">The fasta path.</param>
        /// <param name="metadataList">The metadata list.</param>
        /// <remarks>
        /// This function mainly handles four things: 1) Packing the bases into the .2bpb file, 2) place all valid regions into the .vld file, 
        /// 3) create an index out of the references located in the FASTA into a .fai file, and 4) create a .dict file, overall, which includes
        /// a dictionary of names and lengths and offsets of all of the reference within the FASTA.</remarks>
        public static void CreatePackedReference(string fastaPath, ref List<FastaHeaderMetadata> metadataList) {
            fastaPath = Path.GetFullPath(fastaPath);
            if (!File.Exists(fastaPath))
                throw new ApplicationException(string.Format("Cannot open the FASTA file ({0}) for reading.", fastaPath));
            // The reference name is the run of non-whitespace characters at the start of the
            // header, after the '>'.
            Regex refNameExtract = new Regex("^(\\S+)", RegexOptions.Compiled);
            Regex buildRx = new Regex("BUILD\\(([^\\)]+)\\)", RegexOptions.Compiled);
            Regex speciesRx = new Regex("SPECIES\\(([^\\)]+)\\)", RegexOptions.Compiled);
            Regex ploidyRx = new Regex("PLOIDY\\(([^\\)]+)\\)", RegexOptions.Compiled);

            // needed to create .dict and .fai files
            List<RefIndexEntry> indices = new List<RefIndexEntry>();
            // Holds the raw lengths of the lines in the current reference; a shorter last line
            // makes a second value, and a third value is treated as an error.
            HashSet<int> lineLengths = new HashSet<int>(); // to test that the line lengths collected are consistent

            // these regions, by default, will only include actual bases (none of the N's or X's)
            byte[] conversionArray = new byte[256];
            int c;
            // Code 4 marks any byte that is not A, C, G or T in either case; such bases are packed
            // as 0 and split the valid regions.
            for (c = 0; c < 256; c++) conversionArray[c] = 4; // 4 as a default value for all unwanted chars
            conversionArray[(byte)'a'] = conversionArray[(byte)'A'] = 0;
            conversionArray[(byte)'c'] = conversionArray[(byte)'C'] = 1;
            conversionArray[(byte)'g'] = conversionArray[(byte)'G'] = 2;
            conversionArray[(byte)'t'] = conversionArray[(byte)'T'] = 3;

            string genomeDir = Path.GetDirectoryName(fastaPath);
            string fastaIndexFai = fastaPath + ".fai"; // creates an index of the fasta reference
            // The .dict file takes the FASTA name without its extension, while the other outputs
            // add a suffix to the full name.
            string dictFilePath = Path.Combine(genomeDir, Path.GetFileNameWithoutExtension(fastaPath)) + ".dict"; // picard's reference index
            string dotFastaIdx = fastaPath + ".idx"; // used to find references found with the packed bases, with their offset indices. Similar to .fai, but special to index2bpb
            string packedFile = fastaPath + ".2bpb"; // the localized 2-bit per base file 
            string vldFilePath = fastaPath + ".vld"; // used to mark valid regions - regions with actual bases and not just Ns or Xs.
            try {

                using (BinaryWriter bw = new BinaryWriter(new FileStream(packedFile, FileMode.Create))) {
                    using (BinaryWriter vldWriter = new BinaryWriter(new FileStream(vldFilePath, FileMode.Create))) {
                        using (StreamWriter indexIdxStreamWriter = new StreamWriter(new FileStream(dotFastaIdx, FileMode.Create))) {
                            using (FileStream fs = new FileStream(fastaPath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1024 * 10)) {
                                bool inValidRegion = false;
                                bool isFirstHeader = true;
                                uint currentValidRegionBegin = 0;
                                uint currentValidRegionEnd;
                                long numValidBases = 0;
                                long basesCounter = 0;
                                // Sixteen bases fill one uint, taking the top two bits first: the
                                // first base is shifted by 30 and the sixteenth by 0.
                                uint bitCollector = 0;
                                int shiftValue = 30;
                                string currentReferenceName = string.Empty;
                                long referenceOffsetCounter = 0;
                                long referenceOffset = 0;
                                int lineLength = 0;
                                int lineLengthBase = 0;
                                int lineLengthRaw = 0;
                                var basesList = new List<byte>();

                                // A fixed LF makes the .idx output the same on every platform.
                                indexIdxStreamWriter.NewLine = "\n"; // force out .idx to use Unix-style EOLs.
                                int b = 0;
                                while (true) {
                                    // The previous byte is kept so the EOL handling can tell that
                                    // two EOL bytes came in a row.
                                    int prevVal = b;
                                    b = fs.ReadByte();
                                    if (b == -1) {
                                        break;
                                    } else if (IsEOL(b)) {
                                        // do the line length tests here, as well
                                        if (lineLengthRaw > 0) {
                                            // The first line of a reference sets the line width;
                                            // LineLength adds one byte for a single EOL.
                                            if (referenceOffsetCounter == 0)
                                            {
                                                lineLength = lineLengthRaw + 1;
                                                lineLengthBase = lineLengthRaw;
                                            }
                                            lineLengths.Add(lineLengthRaw);
                                            referenceOffsetCounter +=  lineLengthRaw;
                                            lineLengthRaw = 0;
                                        } else if (IsEOL(prevVal) && referenceOffsetCounter == lineLengthBase){
                                            // prior line was similar in length to this one
                                            lineLength++;
                                        }
                                    } else if (b == '>') {
                                        // fasta header encountered, this terminates the prior seq, places the prior header into the indicies
                                        if (!isFirstHeader)
                                        {

                                            // The checksum must be stored before the index entry
                                            // below reads it from the last metadata entry.
                                            AddMD5Checksum(ref basesList, ref metadataList);
                                            // Test if we're in a valid region and write it out
                                            UpdateValidRegions(vldWriter, ref inValidRegion, ref numValidBases, basesCounter, currentValidRegionBegin);

                                            // sanity check
                                            if (lineLengths.Count > 2)
                                                throw new ApplicationException(string.Format("Found inconsistent line lengths in reference {0} in file {1}", currentReferenceName, fastaPath));

                                            // Add index
                                            var rie = new RefIndexEntry();
                                            rie.Length = referenceOffsetCounter;
                                            rie.LineLength = lineLength;
                                            rie.Name = currentReferenceName;
                                            rie.NonWSLineLength = lineLengthBase;
                                            rie.Offset = referenceOffset;
                                            rie.Checksum = metadataList[metadataList.Count - 1].Checksum;
                                            rie.FilePath = fastaPath;
                                            indices.Add(rie);
                                        }
                                        string line = ReadLine(fs);
                                        if (string.IsNullOrEmpty(line))
                                            throw new ApplicationException(string.Format("Empty FASTA header found in {0}", fastaPath));
                                        if (isFirstHeader) {
                                            // only convert metadata lines - we don't have to do this repeatedly ;)
                                            byte[] convertedRef = System.Text.Encoding.ASCII.GetBytes(line);
                                            // The text of the first header only is written at the
                                            // start of the .vld file, ended by a newline, ahead of
                                            // the binary region pairs.
                                            vldWriter.Write(convertedRef);
                                            vldWriter.Write('\n');
                                        }
                                        var refNameMatch = refNameExtract.Match(line);
                                        if (!refNameMatch.Success) {
                                            throw new ApplicationException(string.Format("Unable to extract the reference name in {0} from line: {1}", fastaPath, line));
                                        }
                                        currentReferenceName = refNameMatch.Groups[1].Value;
                                        // -1 marks that the first sequence byte has not been seen
                                        // yet, so the next base sets the byte offset.
                                        referenceOffset = -1;
                                        referenceOffsetCounter = 0;
                                        lineLengths.Clear();

                                        // read in relevant metadata about this reference
                                        FastaHeaderMetadata thisMetadata = new FastaHeaderMetadata();
                                        var buildMatch = buildRx.Match(line);
                                        var speciesMatch = speciesRx.Match(line);
                                        var ploidyMatch = ploidyRx.Match(line);
                                        if (buildMatch.Success)
                                            thisMetadata.Build = buildMatch.Groups[1].Value;
                                        if (speciesMatch.Success)
                                            thisMetadata.Species = speciesMatch.Groups[1].Value;
                                        if (ploidyMatch.Success)
                                            thisMetadata.Ploidy = int.Parse(ploidyMatch.Groups[1].Value);
                                        if (line.IndexOf("CIRCULAR") != -1)
                                            thisMetadata.IsCircular = true;

                                        metadataList.Add(thisMetadata);
                                        // Each .idx line holds the number of bases packed before
                                        // this reference, which is its start position in the .2bpb
                                        // file.
                                        indexIdxStreamWriter.WriteLine("{0}\t>{1}", basesCounter, currentReferenceName); // build .idx
                                        if (isFirstHeader)
                                            isFirstHeader = false;
                                    } else {
                                        // fasta sequence encountered - assumption is that the line length here happens to lie in between the prior one and the new one
                                        if (referenceOffset == -1)
                                            referenceOffset = fs.Position - 1;
                                        lineLengthRaw++;

                                        // save for MD5 check (of the uppercase sequence)
                                        basesList.Add((byte)char.ToUpperInvariant((char)b));

                                        uint thisBase = conversionArray[(byte)b];
                                        if (thisBase == 4) {
                                            // placeholder N or X found
                                            thisBase = 0; // use quick non-branching assignments of 0
                                            if (inValidRegion) {
                                                // The region ends on the base before this N, which
                                                // is base basesCounter - 1, since basesCounter has
                                                // not yet counted this byte.
                                                currentValidRegionEnd = (uint)(basesCounter - 1);
                                                vldWriter.Write(currentValidRegionBegin);
                                                vldWriter.Write(currentValidRegionEnd);
                                                numValidBases += (currentValidRegionEnd - currentValidRegionBegin + 1);
                                                inValidRegion = false;
                                            }
                                        } else {
                                            if (!inValidRegion) {
                                                currentValidRegionBegin = (uint)basesCounter;
                                                inValidRegion = true;
                                            }
                                        }
                                        bitCollector |= thisBase << shiftValue;
                                        basesCounter++;
                                        // After the sixteenth base, shiftValue is 0 and the full
                                        // word is written; otherwise the next base moves two bits
                                        // lower.
                                        if (shiftValue == 0) { // need to reset 
                                            // reset cycle - next time will be a 0
                                            shiftValue = 30;

                                            bw.Write(bitCollector);

                                            // reset vals
                                            bitCollector = 0;
                                        } else
                                            shiftValue -= 2;
                                    }
                                }
                                // now at the end of the FASTA file - but we might still have loose ends in the form of bases that we haven't written out.
                                if (shiftValue != 30)
                                    bw.Write(bitCollector);


                                // and the last index isn't written yet
                                if (lineLengthRaw > 0)
                                {
                                    if (referenceOffsetCounter == 0)
                                    {
                                        // Unlike the per-header path, no byte is added for an EOL
                                        // when the reference has only this one line.
                                        lineLength = lineLengthRaw;
                                        lineLengthBase = lineLengthRaw;
                                    }
                                    lineLengths.Add(lineLengthRaw);
                                    referenceOffsetCounter += lineLengthRaw;
                                }

                                // sanity check
                                if (lineLengths.Count > 2)
                                    throw new ApplicationException(string.Format("Found inconsistent line lengths in reference {0} in file {1}", currentReferenceName, fastaPath));

                                // Perform final checksum
                                AddMD5Checksum(ref basesList, ref metadataList);

                                // Last check of if we're in an invalid region
                                UpdateValidRegions(vldWriter, ref inValidRegion, ref numValidBases, basesCounter, currentValidRegionBegin);

                                // Write final index
                                var finalEntry = new RefIndexEntry();
                                finalEntry.Length = referenceOffsetCounter;
                                finalEntry.Checksum = metadataList[metadataList.Count - 1].Checksum;
                                finalEntry.FilePath = fastaPath;
                                finalEntry.LineLength = lineLength; // accounting for EOL
                                finalEntry.Name = currentReferenceName;
                                finalEntry.NonWSLineLength = lineLengthBase;
                                finalEntry.Offset = referenceOffset;
                                indices.Add(finalEntry);
                            }
                        }
                    }
                }

                // These files are written only after the whole FASTA has been read, because every
                // entry needs its finished length and checksum.
                using (StreamWriter dictStream = new StreamWriter(new FileStream(dictFilePath, FileMode.Create))) {
                    using (StreamWriter faiStream = new StreamWriter(new FileStream(fastaIndexFai, FileMode.Create))) {
                        faiStream.NewLine = dictStream.NewLine = "\n"; // Unix-style EOLs

                        //Write @HD into .dict
                        dictStream.WriteLine("@HD\tVN:1.0\tSO:unsorted");
                        // write .dict
                        foreach (var rie in indices) {
                            // write .fai
                            faiStream.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", rie.Name, rie.Length, rie.Offset, rie.NonWSLineLength, rie.LineLength);
                            dictStream.WriteLine("@SQ\tSN:{0}\tLN:{1}\tUR:file:{2}\tM5:{3}", rie.Name, rie.Length, rie.FilePath, rie.Checksum);
                        }
                    }
                }
            } catch (Exception ex) {
                // Only the message is kept; the original exception type and stack trace are lost.
                throw new ApplicationException(string.Format("An exception occurred when packing the reference sequences: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Determines whether the specified byte is an end of line character.
        /// </summary>
        /// <param name="b">The byte.</param>
        /// <returns>True or false if the character matches either carriage-return or line-feed, for end-of-line characters.</returns>
        public static bool IsEOL(int b) {
            // CR and LF are both treated as line ends, so CRLF text gives two EOL bytes in a row.
            return (b == 10 || b == 13);
        }

    }
}
