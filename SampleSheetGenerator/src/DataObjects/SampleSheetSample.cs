/*
 * Represents one row of a sample sheet as a set of named fields, each with its output column name,
 * type, width, and required and editable flags. The constructor defines the standard fields and
 * copies values from an optional plate sample. It then builds the visible column order from the
 * sheet's index read count, workflow settings and custom sample parameters. Grid code reads and
 * writes fields by column position through that order. The sample writes its header and values as
 * comma-separated text in the same order, and Parse fills the fields back from a row read from an
 * existing sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SampleSheetCommon.DataObjects;
using SampleSheetCommon;
using System.IO;
using Sample_Sheet_Generator.NexteraManifest;

namespace Sample_Sheet_Generator.DataObjects
{
    public class SampleSheetSample
    {
        /// <summary>
        /// These display labels are the keys of the field dictionary; the text written to the sheet
        /// is each field's SampleSheetName instead.
        /// </summary>
        public const string PLATE = "Plate";
        public const string WELL = "Well";
        public const string SAMPLE_ID = "Sample ID";
        public const string SAMPLE_NAME = "Sample Name";
        public const string SAMPLE_PROJECT = "Sample Project";
        public const string DESCRIPTION = "Description";
        public const string INDEX1 = "I7 Sequence";
        public const string INDEX2 = "I5 Sequence";
        public const string INDEX1ID = "Index1 (I7)";
        public const string INDEX2ID = "Index2 (I5)";
        public const string MANIFEST = "Manifest";
        public const string NEXTERA_MANIFEST = "Nextera Manifest";
        public const string GENOME = "Genome Folder";
        protected SampleSheet _sheet;
        /// <summary>
        /// Holds every defined field, including hidden ones; _fieldOrder lists only the visible
        /// fields and fixes their column positions.
        /// </summary>
        protected Dictionary<string, DataField> _data;
        protected List<string> _fieldOrder;
        public string Plate { get { return TextForColumn(PLATE); } }
        public string Well { get { return TextForColumn(WELL); } }
        public string SampleID { get { return TextForColumn(SAMPLE_ID); } }
        public string SampleName { get { return TextForColumn(SAMPLE_NAME); } }
        public string SampleProject { get { return TextForColumn(SAMPLE_PROJECT); } }
        public string Description { get { return TextForColumn(DESCRIPTION); } }
        public string IndexI7 { get { return TextForColumn(INDEX1ID); } }
        public string IndexI5 { get { return TextForColumn(INDEX2ID); } }
        public string Manifest
        {
            get { return TextForColumn(MANIFEST); }
            set { SetValue(MANIFEST, value); }
        }
        public string NexteraManifest
        {
            get { return TextForColumn(NEXTERA_MANIFEST); }
            set { SetValue(NEXTERA_MANIFEST, value); }
        }
        /// <summary>
        /// Written in place of the manifest name in both kinds of manifest column.
        /// </summary>
        public char ManifestKey { get; set; }
        public string Genome { get { return TextForColumn(GENOME); } }
        public Dictionary<string, DataField> Data { get { return _data; } }
        public List<string> FieldOrder { get { return _fieldOrder; } }

        public SampleSheetSample(PlateSample plateSample, SampleSheet sheet)
        {
            _sheet = sheet;
            _data = new Dictionary<string, DataField>();
            _data.Add(PLATE, new DataField() { SampleSheetName = "Sample_Plate", Type = DataFieldType.STRING, CanEdit = true, DisplayWidth = 80, Required = false });
            _data.Add(WELL, new DataField() { SampleSheetName = "Sample_Well", Type = DataFieldType.PLATE_LOCATION, CanEdit = true, DisplayWidth = 80, Required = false });
            _data.Add(SAMPLE_ID, new DataField() { SampleSheetName = "Sample_ID", Type = DataFieldType.STRING, CanEdit = true, DisplayWidth = 80, Required = true });
            _data.Add(SAMPLE_NAME, new DataField() { SampleSheetName = "Sample_Name", Type = DataFieldType.STRING, CanEdit = true, DisplayWidth = 90, Required = false });
            _data.Add(SAMPLE_PROJECT, new DataField() { SampleSheetName = "Sample_Project", Type = DataFieldType.STRING, CanEdit = true, DisplayWidth = 100, Required = false });
            _data.Add(DESCRIPTION, new DataField() { SampleSheetName = DESCRIPTION, Type = DataFieldType.STRING, CanEdit = true, DisplayWidth = 300, Required = false });
            _data.Add(INDEX1, new DataField() { SampleSheetName = "index", Type = DataFieldType.I7_INDEX, CanEdit = false, DisplayWidth = 90, Required = false });
            _data.Add(INDEX2, new DataField() { SampleSheetName = "index2", Type = DataFieldType.I5_INDEX, CanEdit = false, DisplayWidth = 90, Required = false });
            _data.Add(INDEX1ID, new DataField() { SampleSheetName = "I7_Index_ID", Type = DataFieldType.I7_ID, CanEdit = true, DisplayWidth = 90, Required = true });
            _data.Add(INDEX2ID, new DataField() { SampleSheetName = "I5_Index_ID", Type = DataFieldType.I5_ID, CanEdit = true, DisplayWidth = 90, Required = true });
            _data.Add(MANIFEST, new DataField() { SampleSheetName = MANIFEST, Type = DataFieldType.MANIFEST, CanEdit = true, DisplayWidth = 140, Required = true });
            // Both manifest fields use the same Manifest column name, so Parse fills both from one
            // column.
            _data.Add(NEXTERA_MANIFEST, new DataField() { SampleSheetName = MANIFEST, Type = DataFieldType.NEXTERA_MANIFEST, CanEdit = true, DisplayWidth = 140, Required = true });
            _data.Add(GENOME, new DataField() { SampleSheetName = "GenomeFolder", Type = DataFieldType.GENOME, CanEdit = true, DisplayWidth = 280, Required = true });
          

            if (plateSample != null)
            {
                // Initialize fields from the plate
                SetValue(WELL, new PlateLocation(plateSample.PlateLocation.Row,plateSample.PlateLocation.Col).ToString());
                SetValue(PLATE, plateSample.Plate.ID);
                SetValue(SAMPLE_PROJECT, plateSample.SampleProject);
                SetValue(DESCRIPTION, plateSample.Description);
                SetValue(SAMPLE_NAME, plateSample.SampleName);
                SetValue(SAMPLE_ID, plateSample.SampleID);

                // Sequences come from the sheet's prep kit, so supplying a plate sample requires a
                // sheet; true is passed for I5 and false for I7.
                SetValue(INDEX1, _sheet.SamplePrepKit.GetSequenceForIndex(plateSample.IndexI7, false));
                SetValue(INDEX1ID, plateSample.IndexI7);
                SetValue(INDEX2, _sheet.SamplePrepKit.GetSequenceForIndex(plateSample.IndexI5, true));
                SetValue(INDEX2ID, plateSample.IndexI5);
            }
            createFieldOrder();
            // Without a sheet, only the base fields from createFieldOrder are visible.
            if (_sheet != null)
            {
                if (sheet.Workflow.Settings.ContainsKey(MANIFEST))
                    _fieldOrder.Add(MANIFEST);
                // With a Nextera manifest setting, the plate's manifest goes into the Nextera
                // field. Otherwise it is stored in the plain Manifest field even when that column
                // is not shown.
                if (sheet.Workflow.Settings.ContainsKey("NexteraManifest"))
                {
                    _fieldOrder.Add(NEXTERA_MANIFEST);
                    if (plateSample !=null)
                        SetValue(NEXTERA_MANIFEST, plateSample.Manifest);
                }
                else
                {
                    if (plateSample != null)
                        SetValue(MANIFEST, plateSample.Manifest);
                }

                if (sheet.Workflow.Settings.ContainsKey("Genome")  && !sheet.Workflow.Settings.ContainsKey("NexteraManifest")) // Nextera sheets get Genome field after manifest.
                    _fieldOrder.Add(GENOME);
                // GENOME is added only once, also when the Genome setting already added it.
                if (sheet.Workflow.Settings.ContainsKey("OptionalGenome"))
                {
                    if (!_fieldOrder.Contains(GENOME))
                        _fieldOrder.Add(GENOME);
                    // An optional genome keeps its column but no longer blocks Valid.
                    _data[GENOME].Required = false;
                }
                // add any columns that the sample custom parameters specify.
                foreach(Dictionary<string,string> col in _sheet.Workflow.CustomSampleParameters)
                {
                    string label = col["Label"];
                    // Only the exact text TRUE marks a custom column as required, and
                    // DefaultColWidth must parse as an integer or the constructor throws.
                    bool required = col["Required"] == "TRUE";
                    int width = int.Parse(col["DefaultColWidth"]);
                    int index = -1;
                    if (col.ContainsKey("ColIndex"))
                        index = int.Parse(col["ColIndex"]);
                    DataField df = new DataField() { SampleSheetName = label, CanEdit = true, DisplayWidth = width, Required = required };
                    // Types other than STRING or GENOME keep the enum default, STRING.
                    switch (col["Type"])
                    {
                        case "STRING":
                            df.Type = DataFieldType.STRING;
                            break;
                        case "GENOME":
                            df.Type = DataFieldType.GENOME;
                            break;
                    }
                    // A label equal to an existing field key throws on the duplicate add.
                    _data.Add(label, df);
                    if (index == -1)
                        _fieldOrder.Add(label);
                    else
                        _fieldOrder.Insert(index-1, label);
                }
            }
            

        }
        /// <summary>
        /// Index columns go in at position 4, before the project. With two index reads the I5 pair
        /// is inserted first and the I7 pair is then pushed in ahead of it. This gives ID, Name,
        /// Plate, Well, I7 ID, I7 sequence, I5 ID, I5 sequence, Project, Description; with one read
        /// only the I7 pair appears.
        /// </summary>
        protected virtual void createFieldOrder()
        {
            _fieldOrder = new List<string>() { SAMPLE_ID,SAMPLE_NAME, PLATE, WELL, SAMPLE_PROJECT, DESCRIPTION };
            if (_sheet != null)
            {
                if (_sheet.IndexReads > 1)
                {
                    _fieldOrder.Insert(4, INDEX2);
                    _fieldOrder.Insert(4, INDEX2ID);
                }
                if (_sheet.IndexReads > 0)
                {
                    _fieldOrder.Insert(4, INDEX1);
                    _fieldOrder.Insert(4, INDEX1ID);
                }
            }
        }
        public string TextForColumn(int colIndex)
        {
            // Maps a grid column position to its field through the visible order.
            return TextForColumn(_fieldOrder[colIndex]);
        }
        public string TextForColumn(string colName)
        {
            return _data[colName].Value;
        }
        /// <summary>
        /// Editing an index ID column by position also refreshes the matching sequence field from
        /// the prep kit; setting a value by name does not.
        /// </summary>
        public virtual void SetValue(int col, string value)
        {
            SetValue(_fieldOrder[col], value);
            if (_fieldOrder[col] == INDEX1ID)
                SetValue(INDEX1, _sheet.SamplePrepKit.GetSequenceForIndex(value, false));
            if (_fieldOrder[col] == INDEX2ID)
                SetValue(INDEX2, _sheet.SamplePrepKit.GetSequenceForIndex(value, true));
        }
        public virtual void SetValue(string colName, string value)
        {
            // Unknown names are ignored silently.
            if (_data.ContainsKey(colName))
                     _data[colName].Value = value;
        }
        public virtual bool Valid
        {
            get
            {
                // Only visible fields are checked, so a required field left out of the order, such
                // as Manifest when the workflow lacks that setting, never fails validation. Null
                // and empty values both count as missing.
                foreach (string s in _fieldOrder)
                {
                    DataField df = _data[s];
                    if (df.Required)
                    {
                        if (df.Value == null || df.Value == "")
                            return false;
                    }
                }
                return true;
            }
        }
        public enum DataFieldType
        {
            STRING
            , PLATE_LOCATION
            , I7_INDEX
            , I7_ID
            , I5_INDEX
            , I5_ID
            , MANIFEST
            ,NEXTERA_MANIFEST
            ,GENOME
        }
        public class DataField
        {
            public DataFieldType Type { get; set; }
            public int DisplayWidth { get; set; }
            public bool Required { get; set; }
            public bool CanEdit { get; set; }
            public string Value { get; set; }
            public int Index { get; set; }
            public string SampleSheetName { get; set; }


            public DataField()
            {
                // Value starts as an empty string, so a field that is never set reads back as ""
                // rather than null.
                Index = -1;
                SampleSheetName = null;
                Value = "";
            }



        }

        public virtual void WriteColumnHeadersToSampleSheet(StreamWriter sw)
        {
            // Joins the names with commas and writes no line terminator. A Nextera manifest column
            // is followed by an extra GenomeFolder header, matching the extra value that
            // WriteToSampleSheet emits.
            if (_fieldOrder.Count >0)
            {
                sw.Write(_data[_fieldOrder[0]].SampleSheetName);
                for (int i = 1;i <_fieldOrder.Count;i++)
                {
                    sw.Write("," + _data[_fieldOrder[i]].SampleSheetName);
                    if (_fieldOrder[i] == NEXTERA_MANIFEST)
                        sw.Write(",GenomeFolder");
                }
                    
            }

        }
        public virtual void WriteToSampleSheet(StreamWriter sw)
        {
            if (_fieldOrder.Count > 0)
            {
                sw.Write(_data[_fieldOrder[0]].Value);
                for (int i = 1; i < _fieldOrder.Count; i++)
                {
                    string field = _fieldOrder[i];
                    DataField df = _data[field];
                    // Manifest columns carry ManifestKey instead of the manifest name held in
                    // Value.
                    if (df.Type == DataFieldType.MANIFEST || df.Type == DataFieldType.NEXTERA_MANIFEST)
                        sw.Write("," + ManifestKey);
                    else
                        sw.Write("," + df.Value);
                    if (df.Type == DataFieldType.NEXTERA_MANIFEST)
                    {
                        string manifest = _data[_fieldOrder[i]].Value;
                        // The reference genome is read from the manifest file in the repository,
                        // e.g. manifest Panel with extension txt resolves to Panel.txt inside
                        // Statics.ManifestRepository.
                        string manifestLoc = Path.Combine(Statics.ManifestRepository, manifest + "." + _sheet.SamplePrepKit.ManifestExtension);
                        sw.Write("," + Sample_Sheet_Generator.NexteraManifest.NexteraManifest.GetReferenceGenome(manifestLoc));
                    }
                }
            }
        }

        /// <summary>
        /// Fields are matched by their sample sheet column name. Index ID fields are looked up from their
        /// sequence column back to the index name, and keys with no matching field are ignored.
        /// </summary>
        internal void Parse(Dictionary<string, string> sampleDict)
        {
            // An index ID field is triggered by the presence of its own column name, but it reads
            // the sequence column (index or index2), which must then also be present or the lookup
            // throws.
            foreach (string s in _data.Keys)
                if (sampleDict.ContainsKey(_data[s].SampleSheetName))
                {
                    if (_data[s].Type == DataFieldType.I5_ID)
                        SetValue(s, _sheet.SamplePrepKit.GetIndexForSequence(sampleDict[_data[INDEX2].SampleSheetName], true));
                    else
                        if (_data[s].Type == DataFieldType.I7_ID)
                        SetValue(s, _sheet.SamplePrepKit.GetIndexForSequence(sampleDict[_data[INDEX1].SampleSheetName], false));
                    else
                        SetValue(s, sampleDict[_data[s].SampleSheetName]);
                }

        }
    }
}
