/*
 * Finds reference genomes in a repository folder and reads each genome's chromosome names and
 * lengths. LoadGenomes walks the repository's subfolders and skips any whose name contains
 * HumanRNA. It builds a Genome for each folder that holds FASTA files directly, and for each
 * folder two levels below that contains Sequence\WholeGenomeFASTA or Sequence\Chromosomes. Each
 * Genome constructor immediately reads GenomeSize.xml from its own folder. The path relative to
 * the repository is what users see through Name and ToString, and Process hands the genome to a
 * modal processing form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using System.Xml;
using Sample_Sheet_Generator.NexteraManifest;

namespace Sample_Sheet_Generator.DataObjects
{
    public class Genome
    {
        public string FullPath { get; set; }
        public string RelativePath { get; set; }
        public Genome(string fullPath, string relativePath)
        {
            FullPath = fullPath;
            RelativePath = relativePath;
            // Chromosomes are read at construction, so creating a Genome touches the disk and can
            // throw on a malformed size file.
            LoadChromosomes();
        }
        public override string ToString()
        {
            if (RelativePath == null)
                return "";
            return Name;
        }
        /// <summary>
        /// Drops the \Sequence\Chromosomes part, e.g. "Species\Build\Sequence\Chromosomes" becomes
        /// "Species\Build"; a WholeGenomeFASTA path keeps its full text.
        /// </summary>
        public string Name { get { return RelativePath.Replace( @"\Sequence\Chromosomes","");} }
        public void LoadChromosomes()
        {
            Chromosomes = new List<Chromosome>();
            XmlDocument doc = new XmlDocument();

            string chrSizesfile = Path.Combine(FullPath, "GenomeSize.xml");
            // A missing size file is not an error: the genome is kept with an empty chromosome
            // list.
            if (!File.Exists(chrSizesfile))
                return;
            using (XmlTextReader reader = new XmlTextReader(chrSizesfile))
            {
                doc.Load(reader);
                // The root element, also when the file starts with an XML declaration.
                XmlNode root = doc.DocumentElement;

                foreach (XmlNode node in root.ChildNodes)
                {

                    if (node.Name != "chromosome")
                        continue;
                    Chromosome ch = new Chromosome();
                    // Each chromosome element must carry contigName and totalBases attributes; a
                    // missing attribute or a non-numeric length throws and aborts the load.
                    ch.Name = node.Attributes["contigName"].InnerText;
                    ch.Length = long.Parse(node.Attributes["totalBases"].InnerText);
                    Chromosomes.Add(ch);
                }

            }
        }
        public List<Chromosome> Chromosomes { get; set; }
        public static List<Genome> LoadGenomes(string genomeRepository)
        {
             List<Genome> genomes = new List<Genome>();
            DirectoryInfo repositoryDir = new DirectoryInfo(genomeRepository);
            foreach (DirectoryInfo genomeDir in repositoryDir.GetDirectories())
            {
                if (genomeDir.Name.Contains("HumanRNA"))
                    continue;
                FileInfo[] fastas = genomeDir.GetFiles("*.fa");
                if (fastas.Length > 0)
                {
                    // Removing the repository path leaves a leading separator that Substring(1)
                    // drops, e.g. repository C:\G and folder C:\G\Build give Build.
                    Genome gen = new Genome(genomeDir.FullName, genomeDir.FullName.Replace(genomeRepository, "").Substring(1));
                    genomes.Add(gen);
                }
                else
                    foreach (DirectoryInfo dir in genomeDir.GetDirectories()) // The USCS Data Structure for genomes
                        foreach (DirectoryInfo dir2 in dir.GetDirectories())
                        {
                            string fasta = Path.Combine(dir2.FullName, "Sequence", "WholeGenomeFASTA"); // the pre-configured genome structure
                            if (Directory.Exists(fasta))
                            {
                                // Failures while building a WholeGenomeFASTA genome are swallowed
                                // so one bad folder is skipped, whereas the Chromosomes fallback
                                // below lets exceptions reach the caller.
                                try
                                {
                                    Genome gen = new Genome(fasta, fasta.Replace(genomeRepository, "").Substring(1));
                                    genomes.Add(gen);
                                }
                                catch {
                                }
                            }
                            else {
                                // Fall back to the Non-SSD structure. They will have to configure.
                                fasta = Path.Combine(dir2.FullName, "Sequence", "Chromosomes");
                                if (Directory.Exists(fasta))
                                {
                                    Genome gen = new Genome(fasta, fasta.Replace(genomeRepository, "").Substring(1));
                                    genomes.Add(gen);

                                }
                            }
                        }


            }
            return genomes;

        }

        public bool Process()
        {
            ProcessingForm pf = new ProcessingForm(this);
            // Returns true only when the form closes with OK; any other dialog result gives false.
            return pf.ShowDialog() == DialogResult.OK;
        }

        public class Chromosome
        {
            public string Name { get; set; }
            public long Length { get; set; }
            public override string ToString()
            {
                if (Name == null)
                    return "";
                return Name + " " + Length;
            }
        }

    }
}
