/*
 * Holds the settings and samples of a sequencing sample sheet, validates them, and reads and
 * writes the sheet as a sectioned comma-separated text file. Loading goes through
 * LoadSheetFromFile, which screens the first line, and then LoadFromFile, which fills the header
 * fields, resolves the workflow, prep kit, index kit and WorkflowSettings, and builds one
 * SampleSheetSample per Data row. ExportToFile writes the Header, optional Manifests, Reads,
 * Settings and Data sections in that order, using labels from _sampleSheetNames. Those labels are
 * filled only by InitFieldNameOverrides, which the Workflow setter calls. Manifest letters
 * assigned by SetManifestKeys feed both the Manifests section and CheckAmpliconDSValidity.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using IEM.Model.IO;
using IEM.Model.Kits;
using IEM.Model.SamplePlate;
using IEM.Model.Sample;
using IEM.Model.Application;

namespace IEM.Model.SampleSheet
{
  public class SampleSheet
  {
    /// <summary>
    /// Maps the internal key used by ExportToFile to the label written at the start of each Header
    /// line; for example, the key "InvestigatorName" writes "Investigator Name,&lt;value&gt;".
    /// LoadFromFile looks the labels up as literal strings, so a changed label here also needs the
    /// matching lookup there for a sheet to load back.
    /// </summary>
    protected readonly Dictionary<string, string> _sampleSheetNameDefaults = new Dictionary<string, string> { 
      { "Workflow", "Workflow" }, { "Application", "Application" }, { "Instrument Type", "Instrument Type" },
      { "Assay", "Assay" }, { "Index Adapters", "Index Adapters" }, { "Description", "Description" },
      { "InvestigatorName", "Investigator Name" }, {"ExperimentName", "Experiment Name"}, { "Chemistry", "Chemistry" },
      { "ProjectName", "Project Name" },
    };

    /// <summary>
    /// Header key written as "HLA, 1" for the TruSight HLA application. On load, its presence in
    /// the Header alone restores Application as "TruSight HLA", because the file itself shows a
    /// FASTQ Only application.
    /// </summary>
    protected const string TruSightFlag = "HLA";  
    
    /// <summary>
    /// Working copy of the labels, rebuilt from the defaults each time Workflow is assigned. It
    /// stays null until then, so ExportToFile needs Workflow set first.
    /// </summary>
    protected Dictionary<string, string> _sampleSheetNames;

    #region Properties

    public string FileName
    {
      get; set;
    } = "";

    /// <summary>
    /// Number of index reads: 0, 1 or 2. CheckValidity uses it to choose single-index or dual-index
    /// duplicate checks, Chemistry maps 2 to "Amplicon", and LoadFromFile derives it from the index
    /// and index2 columns.
    /// </summary>
    public int IndexReads
    {
      get;
      set;
    } = 2;

    public int NumCyclesRead1
    {
      get;
      set;
    } = 151;

    public int NumCyclesRead2
    {
      get;
      set;
    } = 151;
    
    /// <summary>
    /// When false, only NumCyclesRead1 is written to the Reads section; NumCyclesRead2 keeps its
    /// value but is not written.
    /// </summary>
    public bool PairedEnd
    {
      get;
      set;
    }

    public string ID
    {
      get;
      set;
    } = "";

    public string ExperimentName
    {
      get;
      set;
    } = "";

    public string InvestigatorName
    {
      get;
      set;
    } = "";

    public string ProjectName
    {
      get;
      set;
    } = "";

    public string Application
    {
      get;
      set;
    } = "";

    public DateTime Date
    {
      get;
      set;
    } = DateTime.Now;

    public string Description
    {
      get;
      set;
    } = "";

    public SamplePrepKit SamplePrepKit
    {
      get;
      set;
    }

    private IndexKit _indexKit;

    /// <summary>
    /// Setting requires SamplePrepKit to be assigned first. Null is accepted; any other kit must be
    /// the prep kit's included kit or one of its compatible kits, otherwise ArgumentException is
    /// thrown.
    /// </summary>
    public IndexKit IndexKit
    {
      set
      {
        if (SamplePrepKit == null)
        {
          throw new ArgumentException("Index adapters must be assigned after sample prep kit");
        }
        if (value != null && value != SamplePrepKit.IncludedIndexKit && !SamplePrepKit.CompatibleIndexKits.Contains(value))
        {
          throw new ArgumentException(String.Format("Index adapters '{0}'is not compatible with sample prep kit '{1}'", value.Name, SamplePrepKit.Name));
        }
        _indexKit = value;
      }
      get
      {
        return _indexKit;
      }
    }

    protected ApplicationDefinition _workflow;

    public ApplicationDefinition Workflow
    {
      get
      {
        return _workflow;
      }
      set
      {
        _workflow = value;
        // Reassigning the workflow resets any label changes in _sampleSheetNames back to the
        // defaults.
        InitFieldNameOverrides();
      }
    }

    public InstrumentType Instrument
    {
      get;
      set;
    }

    public WorkflowSettings WorkflowSettings
    {
      get;
      set;
    }

    /// <summary>
    /// Null when no workflow is set, otherwise the workflow's MaxSamples.
    /// </summary>
    public int? MaxNumberOfSamples
    {
      get
      {
        return _workflow?.MaxSamples;
      }
    }

    /// <summary>
    /// Throws if the plate's index kit or index read count does not match this sheet; returns
    /// normally when both match.
    /// </summary>
    public void CheckIfPlateIsCompatible(Plate plate)
    {
      bool valid;
      if (IndexKit.IsVirtualKit)
      {
        // For a virtual kit, the plate is accepted when any child kit's first tuple item equals
        // the plate kit's name; the negated All is equivalent to Any with equality.
        valid = !IndexKit.ChildIndexKits.All(c => c.Item1 != plate.IndexKit.Name);
      }
      else
      {
        // A non-virtual kit must be the same kit as the plate's, compared with ==.
        valid = (plate.IndexKit == IndexKit);
      }
      if (!valid)
      {
        throw new Exception("The selected plate has index adapters \"" + plate.IndexKit.Name + "\" which is incompatible with the index adapters for this sample sheet, \"" + IndexKit.Name + "\"");
      }

      if (plate.IndexReads != IndexReads)
      {
        throw new Exception("The selected plate's number of index reads \"" + plate.IndexReads + "\" does not match this run's, \"" + IndexReads + "\"");
      }
    }

    /// <summary>
    /// Key of the Header line that carries the file format version. ExportToFile writes it with the
    /// value 5, and LoadFromFile requires exactly 5 under this key.
    /// </summary>
    public string VersionTag
    {
      get
      {
        return _versionTag;
      }
      set
      {
        _versionTag = value;
      }
    }
    private string _versionTag = "IEMFileVersion";

    protected string Chemistry
    {
      get
      {
        // Written to the Chemistry header line: "Amplicon" for dual indexing, "Default" for 0 or 1
        // index reads.
        return IndexReads == 2 ? "Amplicon" : "Default";
      }
    }   

    public List<SampleSheetSample> Samples
    {
      get;
      set;
    }

    /// <summary>
    /// Returns null when the samples form valid manifest pairs, otherwise an error message. It
    /// reads ManifestKey, so SetManifestKeys must run first, and the workflow name only appears in
    /// messages. Example: S1 on A, S1 on B and S2 on A pass the first loop but fail the second,
    /// because S2 is missing from B.
    /// </summary>
    public string CheckAmpliconDSValidity(string workflowName = "")
    {
      if (string.IsNullOrEmpty(workflowName))
      {
        workflowName = "Amplicon - DS";
      }

      HashSet<string> manifestASampleNames = new HashSet<string>();
      HashSet<string> manifestBSampleNames = new HashSet<string>();
      string refGenome = null;

      foreach (var sample in Samples)
      {
        // The first sample's genome becomes the reference that every later sample must match.
        if (refGenome == null)
        {
          refGenome = sample.Genome;
        }

        if (sample.Genome != refGenome)
        {
          return string.Format("Error: Not all samples use the same reference genome");
        }

        switch (sample.ManifestKey)
        {
          case 'A':
            if (manifestASampleNames.Contains(sample.SampleName))
            {
              return string.Format(
                "Error: Two records for sample name '{0}' found using manifest A.  Each sample name should occur twice (once for each manifest)",
                sample.SampleName);
            }
            else
            {
              manifestASampleNames.Add(sample.SampleName);
            }
            break;
          case 'B':
            if (manifestBSampleNames.Contains(sample.SampleName))
            {
              return string.Format(
                "Error: Two records for sample name '{0}' found using manifest B.  Each sample name should occur twice (once for each manifest)",
                sample.SampleName);
            }
            else
            {
              manifestBSampleNames.Add(sample.SampleName);
            }
            break;
          // Any key other than A or B is treated as a third manifest and ends the check with an
          // error.
          default:
            return string.Format( 
              "Error: {0} workflow expects exactly two manifests; the sample sheet contains three (or more) different manifests.", workflowName);
        }
      }

      // Now that we have the manifest adjacency key defined, we can easily check if all the sample names are present
      // twice, and exactly on in manifest A and one in manifest B.
      foreach (var sample in Samples)
      {
        if (!manifestASampleNames.Contains(sample.SampleName) || !manifestBSampleNames.Contains(sample.SampleName))
        {
          return string.Format(
            "Error: Each sample name should occur twice (once for each manifest).  Sample name '{0}' is listed just once.",
            sample.SampleName);
        }
      }

      return null;
    }    

    #endregion

    protected void InitFieldNameOverrides()
    {
      // Copies the defaults, so later edits to _sampleSheetNames leave the defaults intact for the
      // next reset.
      _sampleSheetNames = new Dictionary<string, string>(_sampleSheetNameDefaults);
    }

    /// <summary>
    /// Writes the whole sheet, overwriting filePath. Workflow must already be assigned, because the
    /// labels depend on it, and SamplePrepKit and Samples must be non-null; IndexKit and
    /// WorkflowSettings may be null.
    /// </summary>
    public void ExportToFile(string filePath)
    {
      using (StreamWriter writer = new StreamWriter(filePath))
      {
        // Writes only those of the three name fields that are non-empty, each as label,value.
        Action writeComments = () =>
          {
            if (!string.IsNullOrEmpty(InvestigatorName))
            {
              writer.WriteLine(_sampleSheetNames["InvestigatorName"] + "," + InvestigatorName);
            }
            if (!string.IsNullOrEmpty(ExperimentName))
            {
              writer.WriteLine(_sampleSheetNames["ExperimentName"] + "," + ExperimentName);
            }
            if (!string.IsNullOrEmpty(ProjectName))
            {
              writer.WriteLine(_sampleSheetNames["ProjectName"] + "," + ProjectName);
            }
          };

        // Header
        writer.WriteLine("[Header]");
        // Format version 5, the only version LoadFromFile accepts.
        writer.WriteLine(VersionTag + ",5");

        writeComments();
        writer.WriteLine("Date," + Date.ToShortDateString());

        // TruSight HLA is written as a GenerateFASTQ workflow with a FASTQ Only application; the
        // HLA flag line written further down lets LoadFromFile restore it.
        string displayedWorkflow = Application.Equals("TruSight HLA") ? "GenerateFASTQ" : Workflow.WorkflowName;
        string displayedApplication = Application.Equals("TruSight HLA") ? "FASTQ Only" : Application;
        writer.WriteLine(_sampleSheetNames["Workflow"] + "," + displayedWorkflow);
        writer.WriteLine(_sampleSheetNames["Application"] + "," + displayedApplication);
        writer.WriteLine(_sampleSheetNames["Instrument Type"] + "," + Instrument.GetDescription());
        writer.WriteLine(_sampleSheetNames["Assay"] + "," + SamplePrepKit.Name);
        // The kit name is wrapped in double quotes, which LoadFromFile trims off; a null kit
        // writes an empty pair of quotes.
        writer.WriteLine(_sampleSheetNames["Index Adapters"] + "," + String.Format("\"{0}\"", IndexKit?.Name ?? String.Empty));
        writer.WriteLine(_sampleSheetNames["Description"] + "," + Description);
        writer.WriteLine(_sampleSheetNames["Chemistry"] + "," + Chemistry);
        bool hasManifest = false;
        foreach (var sample in Samples)
        {
          // A manifest counts only when its column is part of the sample's FieldOrder and its
          // value is not blank; one such sample is enough.
          if (sample.FieldOrder.Contains(SampleFieldType.Manifest) && !string.IsNullOrWhiteSpace(sample.Manifest) ||
              sample.FieldOrder.Contains(SampleFieldType.NexteraManifest) && !string.IsNullOrWhiteSpace(sample.NexteraManifest))
          {
            hasManifest = true;
            break;
          }
        }

        if (hasManifest)
        {
          // Lists each manifest letter with its file name. It reads ManifestKey, so the keys from
          // SetManifestKeys must be current.
          WriteManifestHeaderSectionToSampleSheet(writer);
        }

        if (Application.Equals("TruSight HLA"))
        {
          writer.WriteLine(String.Format("{0}, 1", TruSightFlag));
        }
        writer.WriteLine();

        // Reads
        writer.WriteLine("[Reads]");
        writer.WriteLine(NumCyclesRead1.ToString());
        // LoadFromFile treats a second cycle-count line as marking a paired-end run.
        if (PairedEnd)
        {
          writer.WriteLine(NumCyclesRead2.ToString());
        }
        writer.WriteLine();

        // Settings
        writer.WriteLine("[Settings]");
        if (WorkflowSettings != null)
        {
          WorkflowSettings.WriteToSampleSheet(writer);
        }
        writer.WriteLine();

        // Data
        writer.WriteLine("[Data]");

        // The column header row comes from the first sample, so an empty Samples list leaves the
        // Data section with just its tag, and every row is written under the first sample's
        // header.
        bool headerWritten = false;
        foreach (SampleSheetSample sample in Samples)
        {
          if (!headerWritten)
          {
            headerWritten = true;
            // The Lane column is added to the header and to each row only when
            // SupportLaneSelection is true, which keeps the header and rows in step.
            if (SupportLaneSelection())
            {
              writer.Write("Lane,");
            }
            sample.WriteColumnHeadersToSampleSheet(writer);
            if (WorkflowSettings != null)
            {
              WorkflowSettings.WriteColumnHeadersToSampleSheet(writer);
            }
            writer.WriteLine();
          }
          if (SupportLaneSelection())
          {
            writer.Write(sample.Lane + ",");
          }
          sample.WriteToSampleSheet(writer);
          if (WorkflowSettings != null)
          {
            // Settings stored as columns are repeated on every row, but LoadFromFile reads them
            // back from the first row only.
            WorkflowSettings.WriteAsColumnsToSampleSheet(writer);
          }
          writer.WriteLine();
        }
      }
    }

    /// <summary>
    /// Gives each distinct manifest a letter in order of first appearance, using Manifest and
    /// falling back to NexteraManifest when Manifest is null or empty. Example: manifests X, Y, X
    /// and none give keys A, B, A, and the fourth sample's key is left untouched. Letters continue
    /// past B for further manifests.
    /// </summary>
    public void SetManifestKeys()
    {
      // Generate manifest adjacency keys
      Dictionary<string, char> nameToLetterMap = new Dictionary<string, char>();
      char nextLetter = 'A';
      foreach (SampleSheetSample sample in Samples)
      {
        var manifestName = sample.Manifest;
        if (manifestName == null || manifestName == "")
        {
          manifestName = sample.NexteraManifest;
        }

        if (manifestName != null && manifestName != "")
        {        
          if (!nameToLetterMap.ContainsKey(manifestName))
          {
            nameToLetterMap.Add(manifestName, nextLetter++);
          }
          sample.ManifestKey = nameToLetterMap[manifestName];
        }
      }
    }

    /// <summary>
    /// Collects the manifest name first seen for each key, then writes the entries sorted by letter
    /// as "A,name.ext" using the prep kit's ManifestExtension. Nothing is written, not even the
    /// section tag, when no sample has a manifest.
    /// </summary>
    private void WriteManifestHeaderSectionToSampleSheet(StreamWriter writer)
    {
      Dictionary<char, string> manifestNames = new Dictionary<char, string>();
      foreach (SampleSheetSample sample in Samples)
      {
        string manifestName = sample.Manifest;
        if (manifestName == null || manifestName == "")
        {
          manifestName = sample.NexteraManifest;
        }
        if (manifestName != null && manifestName != "" && !manifestNames.ContainsKey(sample.ManifestKey))
        {
          manifestNames[sample.ManifestKey] = manifestName;
        }
      }

      List<char> chars = manifestNames.Keys.ToList();
      chars.Sort();

      if (chars.Count == 0)
      {
        return;
      }

      writer.WriteLine();
      writer.WriteLine("[Manifests]");
      foreach (char c in chars)
      {
        writer.WriteLine(c.ToString() + "," + manifestNames[c] + "." + SamplePrepKit.ManifestExtension);
      }
    }

    /// <summary>
    /// Returns false if any index cycle lacks either an A or C (red channel) or a G or T (green
    /// channel) across all sequences. The length comes from the first sequence, so the others must
    /// be at least as long. Example: "AG" and "CT" fail at cycle 0, where only A and C appear.
    /// Other letters count as neither colour, and an empty list passes.
    /// </summary>
    bool EnsureAtLeastOneRedAndGreenBasePerIndexCycle(List<string> indexSequences)
    {
      if (indexSequences.Count == 0)
      {
        return true;
      }

      int length = indexSequences[0].Length;
      for (int index = 0; index < length; index++)
      {
        bool hasRed = false;
        bool hasGreen = false;
        foreach (string sequence in indexSequences)
        {
          if (sequence[index] == 'A' || sequence[index] == 'C')
          {
            hasRed = true;
          }
          if (sequence[index] == 'G' || sequence[index] == 'T')
          {
            hasGreen = true;
          }
        }
        if (!hasGreen)
        {
          return false;
        }
        if (!hasRed)
        {
          return false;
        }
      }
      return true;
    }

    public int NumberOfLanes()
    {
      // HiSeq models get 8 lanes, NovaSeq gets 4, and any other instrument gets 1.
      int numberOfLanes = 1;
      switch(Instrument)
      {
        case InstrumentType.HiSeq1000_2000:
        case InstrumentType.HiSeq1500_2500:
        case InstrumentType.HiSeq3000_4000:
          numberOfLanes = 8;
          break;
        case InstrumentType.NovaSeq:
          numberOfLanes = 4;
          break;
        default:
          break;
      }
      return numberOfLanes;
    }
    public void CheckValidity()
    {
      CheckValidity(false);
    }
  
    /// <summary>
    /// Throws FormatException or InvalidDataException on the first rule broken, checking each
    /// lane's samples separately; returns normally otherwise.
    /// </summary>
    public void CheckValidity(bool checkDiversity)
    {
      string sampleName = "Sample";
      string sampleNamesPlural = "Samples";

      if (Samples.Count == 0)
      {
        throw new FormatException(String.Format("No {0} have been added to this samplesheet.", sampleNamesPlural));
      }

      if (!Samples.All(p => p.Valid))
      {
        throw new FormatException(String.Format("Not all {0} in this sample sheet have all the required fields", sampleNamesPlural));
      }

      // Diversity is checked only when both the caller and the prep kit ask for it.
      checkDiversity &= SamplePrepKit.CheckDiversity;

      int numIterations = 1;
      // HiSeq runs two passes over the lanes. The second pass repeats the same checks and adds the
      // colour diversity check, so that check only ever runs on HiSeq instruments.
      if (Instrument.IsHiSeq())
      {
        numIterations = 2;
      }
      for (int iteration = 0; iteration < numIterations; iteration++)
      {
        foreach (int lane in Samples.Select(x => x.Lane).Distinct())
        {
          List<SampleSheetSample> samples = Samples.Where(x => x.Lane == lane).ToList();

          if (samples.Count == 0)
          {
            continue;
          }

          // A lane with a single sample is reported as "this sample sheet", and a lane with more
          // than one as "lane N".
          string laneDescription = "this sample sheet";
          if (samples.Count > 1)
          {
            laneDescription = "lane " + lane;
          }

          if (samples.Count > 1)
          {
            // With only one i7 index in the kit, a lane may hold only one sample.
            if (IndexKit.I7Indices.Count == 1)
            {
              throw new FormatException(String.Format("Only one {0} may be added to a lane for this kit", sampleName));
            }
            if (IndexReads == 0)
            {
              throw new FormatException("Multiple samples have been added to " + laneDescription + " but indexing is not being used");
            }
          }

          // These lists are created per lane, so duplicates are reported only within a lane; ids
          // is used only by the MiSeq check.
          List<string> i7sEncountered = new List<string>();
          List<string> sequencesEncountered = new List<string>();
          List<string> ids = new List<string>();
          string sampleIDDescription = String.Format("{0}{1}s", sampleName, "ID");

          if (samples.Any(p => String.IsNullOrEmpty(p.SampleID)))
          {
            throw new FormatException(String.Format("All {0} must be defined.", sampleIDDescription));
          }

          if (IndexReads == 1)
          {
            foreach (SampleSheetSample sample in samples)
            {
              // The sequence is uppercased, so the same bases in different case still count as a
              // duplicate.
              string i7Sequence = IndexKit.GetSequenceForIndex(sample.IndexI7, false).ToUpper();

              // Both the index name and its sequence must be unique in the lane, so two different
              // names with the same sequence are still rejected.
              if (i7sEncountered.Contains(sample.IndexI7))
              {
                throw new FormatException(String.Format("At least two {0} share the same index in {1} ({2})", sampleNamesPlural, laneDescription, sample.IndexI7));
              }
              if (sequencesEncountered.Contains(i7Sequence))
              {
                throw new FormatException(String.Format("At least two {0} share the same index sequence in {1} ({2})", sampleNamesPlural, laneDescription, i7Sequence));
              }
              i7sEncountered.Add(sample.IndexI7);
              sequencesEncountered.Add(i7Sequence);
            }
          }
        
          if (IndexReads == 2)
          {
            foreach (SampleSheetSample sample in samples)
            {
              { string identifier =
                  sample.IndexI7 + 
                  sample.IndexI5;

                string combinedSequence =
                  sample.GetValue(SampleFieldType.Index1_I7_Sequence) +
                  sample.GetValue(SampleFieldType.Index2_I5_Sequence);

                // Pairs are compared as concatenated strings, so samples sharing only an i7 or
                // only an i5 pass; only a repeated pair of names or of sequences throws.
                if (i7sEncountered.Contains(identifier))
                {
                  throw new FormatException(String.Format("At least two {0} share the same index pair in {1} ({2}, {3})", sampleNamesPlural, laneDescription, sample.IndexI7, sample.IndexI5));
                }
                if (sequencesEncountered.Contains(combinedSequence))
                {
                  throw new FormatException(
                    String.Format(
                      "At least two {0} share the same index sequence pair in {1} ({2}, {3})", 
                      sampleNamesPlural, 
                      laneDescription, 
                      sample.GetValue(SampleFieldType.Index1_I7_Sequence), 
                      sample.GetValue(SampleFieldType.Index2_I5_Sequence)));
                }
                i7sEncountered.Add(identifier);
                sequencesEncountered.Add(combinedSequence);
              }
            }
          }

          // Duplicate SampleIDs within a lane are rejected only for MiSeq.
          if (Instrument == InstrumentType.MiSeq)
          {
            foreach (SampleSheetSample sample in samples)
            {
              if (ids.Contains(sample.SampleID))
              {
                throw new InvalidDataException(
                  String.Format(
                    "Using the same {0} multiple times is not supported by MiSeq Reporter, but can be used for MiSeq runs processed by bcl2fastq v2.18+; ID '{2}' seen multiple times",
                    sampleIDDescription,
                    laneDescription,
                    sample.SampleID));
              }
              ids.Add(sample.SampleID);
            }
          }

          // The sequences are those gathered by the index checks above, so with IndexReads 0 the
          // list is empty and passes.
          if (checkDiversity && iteration == 1 && !EnsureAtLeastOneRedAndGreenBasePerIndexCycle(sequencesEncountered))
          {
            throw new InvalidDataException("Every cycle in the index reads for every lane must have at least one base in the green channel (G,T) and one in the red channel (A,C) to ensure proper image processing. " +
                                  " Lane " + lane + " does not.");
          }
        }
      }
    }

    #region IO
    public static SampleSheet LoadSheetFromFile(string filepath)
    {
      // Loads into a fresh SampleSheet; the second overload fills an instance supplied by the
      // caller, such as a subclass that overrides CreateSample.
      return LoadSheetFromFile(filepath, new SampleSheet());
    }

    /// <summary>
    /// The file name without its extension becomes both FileName and ID. Only the first line is
    /// read here, to reject empty files, files starting with "#" and sheets starting with
    /// "FCID,Lane"; the full parse reopens the file in LoadFromFile.
    /// </summary>
    public static SampleSheet LoadSheetFromFile(string filepath, SampleSheet sheet)
    {
      FileInfo fInfo = new FileInfo(filepath);
      string filename = Path.GetFileNameWithoutExtension(fInfo.Name);

      sheet.FileName = filename;
      sheet.ID = filename;
      
      using (StreamReader reader = new StreamReader(filepath))
      {
        string l1 = reader.ReadLine();
        if (l1 == null || l1.Length == 0)
        {
          throw new FileLoadException("Sample sheet appears to be empty");
        }
        if(l1.StartsWith("#"))
        {
          throw new FileLoadException(
            "This sample sheet has an unexpected header.");
        }
        else if (l1.StartsWith("FCID,Lane"))
        {
          throw new FileLoadException("CASAVA support has been deprecated.");
        }
        reader.Close();

        sheet.LoadFromFile(filepath);
      }
      return sheet;
    }

    /// <summary>
    /// Keeps only the text before the first comma of each value, so "MyRun,,," becomes "MyRun";
    /// values with no comma, and null values, stay as they are. The keys are copied to a list first
    /// because the dictionary is changed inside the loop.
    /// </summary>
    private void CleanTrailingColumns(Section section)
    {
      foreach (var key in section.Params.Keys.ToList())
      {
        string value = section.Params[key];
        int firstCommaIndex = value == null ? -1 : value.IndexOf(',');
        if (firstCommaIndex != -1)
        {
          section.Params[key] = value.Substring(0, firstCommaIndex);
        }
      }
    }

    /// <summary>
    /// Order matters here: the Workflow setter resets the labels, SamplePrepKit must be set before
    /// IndexKit for the setter's check, and WorkflowSettings is built from all three before the
    /// settings and rows are parsed. A missing Header, Reads or Data section, a missing version
    /// tag, or any version other than 5 throws FileLoadException.
    /// </summary>
    private void LoadFromFile(string filepath)
    {
      var rows = new ParamsFile(',');
      rows.Load(filepath);
      if (!rows.Sections.ContainsKey("Header"))
      {
        throw new FileLoadException("Error parsing sample sheet: Missing [Header] section");
      }
      var header = rows.Sections["Header"];
      CleanTrailingColumns(header); // because Excel may have saved some rows out of bounds with trailing commas
      
      Dictionary<string, string> manifestNameMap = null;
      if (!rows.Sections.ContainsKey("Reads"))
      {
        throw new FileLoadException("Error parsing sample sheet: Missing [Reads] section");
      }
      var reads = rows.Sections["Reads"];

      Section settings;
      if (rows.Sections.ContainsKey("Settings"))
      {
        settings = rows.GetSection("Settings", true);
        CleanTrailingColumns(settings); // as for [Header]: Excel pads the rows with commas
      }
      else
      {
        // Settings are not mandatory
        settings = new Section(',');
        settings.Params = new Dictionary<string, string>();
      }

      if (!rows.Sections.ContainsKey("Data"))
      {
        throw new FileLoadException("Error parsing sample sheet: Missing [Data] section");
      }
      string[] columnHeaders;
      var data = rows.Sections["Data"].ConvertTable(out columnHeaders);

      if (!header.Params.ContainsKey(VersionTag))
      {
        throw new FileLoadException("Did not find IEMFileVersion tag - this does not appear to be an IEM-generated sample sheet");
      }
      // Int32.Parse throws FormatException if the version value is not a whole number.
      int version = Int32.Parse(header.Params[VersionTag]);
      if (version < 5)
      {
        throw new FileLoadException("IEMFileVersion " + version + " not supported by this version of IEM");
      }
      else if (version > 5)
      {
        throw new FileLoadException("IEMFileVersion " + version + " not supported by this version of IEM");
      }

      InvestigatorName = "";
      string k = "Investigator Name";
      if (header.Params.ContainsKey(k))
      {
        InvestigatorName = header.Params[k];
      }
      string e = "Experiment Name";
      if (header.Params.ContainsKey(e))
      {
        ExperimentName = header.Params[e];
      }
      if (header.Params.ContainsKey("Project Name"))
      {
        ProjectName = header.Params["Project Name"];
      }
      // Parse header params
      Date = DateTime.Parse(header.Params["Date"]);

      // The HLA flag overrides the Application value, reversing the substitution ExportToFile
      // makes for TruSight HLA.
      string workflowName = header.Params.ContainsKey(TruSightFlag) ? "TruSight HLA" : header.Params["Application"];

      Workflow = ApplicationDefinition.AllApplications.Values.Where(x => x.Name == workflowName).FirstOrDefault();

      // If no application name matches, the Workflow header values "custom amplicon" and "truseq
      // amplicon", compared case-insensitively, fall back to TruSeq Amplicon.
      if (Workflow == null)
      {
        string workflowString = header.Params["Workflow"].ToLowerInvariant();
        if (workflowString == "custom amplicon" || workflowString == "truseq amplicon")
        {
          Workflow = ApplicationDefinition.AllApplications["TruSeq Amplicon"];
        }
      }

      if (Workflow == null)
      {
        throw new Exception("Error - workflow \"" + header.Params["Workflow"] + "\" is not currently installed");
      }

      Application = header.Params.ContainsKey(TruSightFlag) ? "TruSight HLA" : header.Params["Application"];

      SamplePrepKit = SamplePrepKit.GetSamplePrepKit(header.Params["Assay"]);

      if (!String.IsNullOrEmpty(header.Params["Index Adapters"]))
      {

        // Params lost everything after the value's first comma, so the name is cut from the raw
        // line instead: 15 is the length of "Index Adapters,", which leaves the quoted remainder
        // for the quote trim below.
        string indexAdapters = header.Lines.First(l => l.Contains("Index Adapters")).Substring(15); // Text for the index adapters column
        IndexKit = IndexKit.GetIndexKit(indexAdapters.Trim('"'));
      }

      WorkflowSettings = WorkflowSettingsFactory.ConstructWorkflowSettings(Workflow, SamplePrepKit, IndexKit);

      Instrument = InstrumentTypeExtensions.ParseFromDescription(header.Params["Instrument Type"]);

      string desc = "Description";
      if (header.Params.ContainsKey(desc))
      {
        Description = header.Params[desc];
      }
      // Parse Manifest names
      if (rows.Sections.ContainsKey("Manifests"))
      {
        manifestNameMap = rows.Sections["Manifests"].Params;
      }

      // Reads sections
      var readsList = reads.Lines.Where(s => !String.IsNullOrWhiteSpace(s));
      // Blank lines are skipped. The first remaining line gives read 1's cycles, a second one
      // marks the run as paired-end, and any further lines are ignored.
      if (readsList.Any())
      {
        NumCyclesRead1 = Int32.Parse(readsList.ElementAt(0));
        PairedEnd = false;
      }
      if (readsList.Count() > 1) {
        NumCyclesRead2 = Int32.Parse(readsList.ElementAt(1));
        PairedEnd = true;
      }

      // Settings sections
      WorkflowSettings.ParseFromSampleSheet(settings.Params);

      // Build SampleSheetSamples from Data section
      IndexReads = 0;
      // The exact column names "index" and "index2" set IndexReads to 1 or 2; with neither present
      // it stays 0.
      if (columnHeaders.Contains("index"))
      {
        IndexReads = 1;
      }
      if (columnHeaders.Contains("index2"))
      {
        IndexReads = 2;
      }
      Samples = new List<SampleSheetSample>();

      bool settingsColHackParsed = false;
      foreach (Dictionary<string, string> row in data)
      {
        SampleSheetSample sample = CreateSample();
        sample.Parse(row);
        // Settings stored as columns are read once, from the first row
        if(!settingsColHackParsed)
        {
          settingsColHackParsed = true;

          // Parse Col header stuff for settings
          WorkflowSettings.ParseColumnHackFieldsFromSampleSheet(row);
        }
        // With a Manifests section present, a sample's manifest value is used as a key into it and
        // replaced by that entry's file name without extension; a key missing from the section
        // throws KeyNotFoundException.
        if (manifestNameMap != null)
        {
          if (!String.IsNullOrEmpty(sample.NexteraManifest))
          {
            sample.NexteraManifest = Path.GetFileNameWithoutExtension(manifestNameMap[sample.NexteraManifest]);
          }
          if (!String.IsNullOrEmpty(sample.Manifest))
          {
            sample.Manifest = Path.GetFileNameWithoutExtension(manifestNameMap[sample.Manifest]);
          }
        }

        // A Nextera manifest takes precedence and clears Manifest.
        if (!String.IsNullOrEmpty(sample.NexteraManifest))
        {
          sample.Manifest = null;
        }
        sample.Lane = 1;
        // A Lane column on a NovaSeq FASTQ Only sheet switches the Xp parameter on, which makes
        // SupportLaneSelection true for NovaSeq so the lane is read below; First throws if the
        // settings lack that parameter.
        if (columnHeaders.Contains("Lane") && Application == "NovaSeq FASTQ Only")
        {
          var xpparam = WorkflowSettings.Parameters.First(p => p.Label.Equals("NovaSeq Xp workflow", StringComparison.InvariantCultureIgnoreCase));
          WorkflowSettings.ParamsDictionary[xpparam] = "1";
        }
        if (SupportLaneSelection())
        {
          try
          {
            // A missing or non-numeric Lane value leaves the lane at 1.
            sample.Lane = Int32.Parse(row["Lane"]);
          }
          catch (Exception)
          {
            // defaults to lane 1
          }
        }
        Samples.Add(sample);
      }
    }
    #endregion

    /// <summary>
    /// Reverses the sequence and swaps A with T and C with G, returning uppercase for those letters
    /// and leaving any other character unchanged. Example: "AcgN" gives "NCGT".
    /// </summary>
    public static string GetReverseComplement(string bases)
    {
      StringBuilder sb = new StringBuilder();
      for (int baseIndex = bases.Length - 1; baseIndex >= 0; baseIndex--)
      {
        char c = bases[baseIndex];
        switch (c)
        {
          case 'A':
          case 'a':
            c = 'T';
            break;
          case 'C':
          case 'c':
            c = 'G';
            break;
          case 'G':
          case 'g':
            c = 'C';
            break;
          case 'T':
          case 't':
            c = 'A';
            break;
        }
        sb.Append(c);
      }
      return sb.ToString();
    }

    public bool IsTruSightTumorPanel
    {
      get
      {
        // True only when the workflow name contains both "TruSight Tumor" and "15"; throws if
        // Workflow is null.
        return Workflow.Name.Contains("TruSight Tumor") && Workflow.Name.Contains("15");
      }
    }

    /// <summary>
    /// Lets subclasses supply their own sample type when LoadFromFile builds rows.
    /// </summary>
    protected virtual SampleSheetSample CreateSample()
    {
      return new SampleSheetSample(null, this);
    }

    public bool SupportLaneSelection()
    {
      // Lanes are selectable on every HiSeq, and on NovaSeq only when the Xp workflow parameter is
      // "1".
      return Instrument.IsHiSeq() || (Instrument == InstrumentType.NovaSeq && IsParamTrue("NovaSeq Xp workflow"));
    }
    public bool IsParamTrue(string label)
    {
      
      // Labels are matched ignoring case. A missing parameter reads as false, only the exact value
      // "1" counts as true, and WorkflowSettings must not be null.
      var param = WorkflowSettings.Parameters.FirstOrDefault(p => p.Label.Equals(label, StringComparison.InvariantCultureIgnoreCase));
      return
        param != null && WorkflowSettings.ParamsDictionary[param] == "1";
    }
  }
}
