/*
 * Describes one workflow setting: its display and sample sheet labels, its value type, the text
 * written for bool true and false, numeric limits, and flags that control how it appears in a
 * sample sheet. One constructor builds a required bool directly, and the other reads a string
 * dictionary of definition fields.
 */
namespace IEM.Model.Application
{
    public class WorkflowSettingsParameter
    {
        public WorkflowSettingsParameterType Type { get; set; }
        public bool DisplayEvenIfEmpty { get; set; }
        public string Label { get; set; }
        public string LabelInSampleSheet { get; set; }
        public bool DisplayAsColumnHack { get; set; }
        public bool RequiredField { get; set; }
        public bool DefaultValueForCheckbox { get; set; }
        public float NumericMinimumValue { get; set; }
        public float NumericMaximumValue { get; set; }
        public float NumericDefaultValue { get; set; }
        public bool SuppressInSampleSheet { get; set; }
        /// <summary>
        /// These defaults apply only in the dictionary constructor, when the TrueVal or FalseVal
        /// keys are absent; the other constructor overwrites both.
        /// </summary>
        public string TrueVal { get; set; } = "1";
        public string FalseVal { get; set; } = "0";
        public bool PreventClearing { get; set; }
        public WorkflowSettingsParameter(string label, string labelInSampleSheet, string trueVal, string falseVal, bool defVal = false)
        {
            this.Label = label;
            this.Type = WorkflowSettingsParameterType.Bool;
            this.LabelInSampleSheet = labelInSampleSheet;
            this.TrueVal = trueVal;
            this.FalseVal = falseVal;
            this.RequiredField = true;
            this.DisplayAsColumnHack = false;
            this.DefaultValueForCheckbox = defVal;
        }

        /// <summary>
        /// Label, Type, LabelInSampleSheet and Required must be present, as must DefaultVal for
        /// bool and integer types, or the indexer throws. Each flag is true only for the exact text
        /// TRUE.
        /// </summary>
        public WorkflowSettingsParameter(System.Collections.Generic.Dictionary<string, string> data)
        {
            this.Label = data["Label"];
            switch (data["Type"])
            {
                case "BOOL": this.Type = WorkflowSettingsParameterType.Bool; break;
                case "GENOME": this.Type = WorkflowSettingsParameterType.Genome; break;
                case "PATH": this.Type = WorkflowSettingsParameterType.Path; break;
                case "SEQUENCE": this.Type = WorkflowSettingsParameterType.Sequence; break;
                case "STRING": this.Type = WorkflowSettingsParameterType.String; break;
                default:
                    if (data["Type"].StartsWith("INT"))
                    {
                        string range = data["Type"].Replace("INT[", "");
                        range = range.Replace("]", "");
                        // Searching from position 1 skips a leading minus on the minimum. For
                        // INT[-5-5] the range text is -5-5, the dash is found at index 2, and the
                        // result is minimum -5 and maximum 5.
                        int index = range.IndexOf('-',1);
                        NumericMinimumValue = int.Parse(range.Substring(0,index));
                        NumericMaximumValue = int.Parse(range.Substring(index+1));
                        this.Type = WorkflowSettingsParameterType.Integer;
                    }else
                        throw new System.Exception("Unrecognized data type: " + data["Type"]);
                    break;
            }
            this.LabelInSampleSheet = data["LabelInSampleSheet"];
            if (data.ContainsKey("TrueVal")) { this.TrueVal = data["TrueVal"]; }
            if (data.ContainsKey("FalseVal")) { this.FalseVal = data["FalseVal"]; }
            // A FalseVal of NULL becomes null, so an unchecked bool writes no sample sheet line.
            if (this.FalseVal == "NULL") { this.FalseVal = null; }
            if (this.Type == WorkflowSettingsParameterType.Bool)
            {
                this.DefaultValueForCheckbox = data["DefaultVal"] == "TRUE";
            }
            else if (this.Type == WorkflowSettingsParameterType.Integer)
            {
                // The default is parsed as an int, so a fractional default throws a
                // FormatException even though the property is a float.
                this.NumericDefaultValue= int.Parse(data["DefaultVal"]);
            }
            this.RequiredField = data["Required"] == "TRUE";
            if (data.ContainsKey("DisplayAsCol")) { this.DisplayAsColumnHack = data["DisplayAsCol"] == "TRUE"; }
            if (data.ContainsKey("DisplayEvenIfEmpty")) { this.DisplayEvenIfEmpty = data["DisplayEvenIfEmpty"] == "TRUE"; }
            if (data.ContainsKey("SuppressInSampleSheet")) { this.SuppressInSampleSheet = data["SuppressInSampleSheet"] == "TRUE"; }
            if (data.ContainsKey("PreventClearing")) { this.PreventClearing = data["PreventClearing"] == "TRUE"; }

        }
    }
}
