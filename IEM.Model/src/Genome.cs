/*
 * Builds a genome entry from a folder path and, during construction, reads its GenomeSize.xml into
 * a list of chromosome names and base counts. The constructor stores both paths before loading,
 * because the loader looks for the file under FullPath. Name and ToString derive a display label
 * from RelativePath. If the XML file is absent, Chromosomes is left as an empty list rather than
 * null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
namespace IEM.Model {
    public class Genome {
        public string FullPath { get; set; }
        public string RelativePath { get; set; }

        public Genome( string fullPath, string relativePath ) {
            FullPath = fullPath;
            RelativePath = relativePath;

            // Chromosomes is populated, possibly empty, by the time the constructor returns.
            LoadChromosomes();
        }

        public override string ToString() {
            if( RelativePath == null ) {
                return "";
            }
            // Returning early keeps Name's Replace call from running on a null RelativePath.
            return Name;
        }

        public string Name {
            get {
                // For example, "hg19\Sequence\Chromosomes" becomes "hg19"; the match is
                // case-sensitive.
                return RelativePath.Replace( @"\Sequence\Chromosomes", "" );
            }
        }

        public class Chromosome {
            public string Name { get; set; }
            public Int64 Length { get; set; }
            public override string ToString() {
                if(Name == null) { return "";}
                return Name + " " + Length; 
            }
        }
        public void LoadChromosomes() {
            Chromosomes = new List<Chromosome>();

            var genomeDoc = new XmlDocument();
            var genomeSizeFilePath = Path.Combine( FullPath, "GenomeSize.xml" );
            if ( !File.Exists( genomeSizeFilePath ) )
                return;

            using ( var genomeXmlTextReader = new XmlTextReader( genomeSizeFilePath ) ) {
                // With no resolver, DTDs and other external resources referenced by the file are
                // not fetched.
                genomeXmlTextReader.XmlResolver = null;
                genomeDoc.Load( genomeXmlTextReader );
                // Only children of the root element are scanned (an XML declaration before it is
                // fine); non-chromosome children are skipped.
                foreach ( XmlNode chromosomeNode in genomeDoc.DocumentElement.ChildNodes ) {
                    if ( chromosomeNode.Name == "chromosome" ) {
                        var chromosome = new Chromosome();

                        // If the contigName attribute is missing, the indexer returns null and
                        // this line throws.
                        chromosome.Name = chromosomeNode.Attributes[ "contigName" ].InnerText;
                        // A missing totalBases attribute throws; a non-numeric value throws
                        // FormatException.
                        chromosome.Length = Int64.Parse( chromosomeNode.Attributes[ "totalBases" ].InnerText );
                        Chromosomes.Add( chromosome );
                    }
                }
            }
        }

        public List<Chromosome> Chromosomes { get; set; }

        public static List<Genome> AllGenomes { get; set; }
    }
}
