/*
 * Holds a workflow's parameter definitions and their sample sheet values, and reads and writes
 * those values as sample sheet text. The parse methods look each incoming label up in the
 * parameter array and store the value in the dictionary. The write methods then walk the
 * dictionary, sending parameters either to label,value lines or to extra columns according to
 * their column flag. Parameters must be added, through the constructor or AddParameter, before
 * parsing, since labels with no matching parameter are dropped. Dictionary keys use reference
 * equality, as the parameter class does not override Equals.
 */
using IEM.Model.Kits;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;

namespace IEM.Model.Application
{
    public class WorkflowSettings
    {

        /// <summary>
        /// Definitions known to this instance. AddParameter replaces this with a new array, so an
        /// array taken earlier from Parameters does not see later additions.
        /// </summary>
        protected WorkflowSettingsParameter[] _parameters = null;
        public Dictionary<WorkflowSettingsParameter, string> ParamsDictionary { get { return this._paramsDictionary; } }
        public WorkflowSettingsParameter[] Parameters { get { return _parameters; } }

        /// <summary>
        /// Values by parameter: after ParseFromSampleSheet, bool parameters hold "1" or "0" and
        /// other types hold the raw text.
        /// </summary>
        protected Dictionary<WorkflowSettingsParameter, string> _paramsDictionary = new Dictionary<WorkflowSettingsParameter, string>();

        public WorkflowSettings(bool customPrimersOption)
        {
            // The three custom primer parameters have a null FalseVal. An unchecked one writes no
            // line at all, and a checked one writes its code, for example CustomRead1PrimerMix,C1.
            if (customPrimersOption)
            {

                this._parameters = new WorkflowSettingsParameter[]
                {
                    new WorkflowSettingsParameter("Custom Primer for Read 1", "CustomRead1PrimerMix", "C1", null),
                    new WorkflowSettingsParameter("Custom Primer for Index", "CustomIndexPrimerMix", "C2", null),
                    new WorkflowSettingsParameter("Custom Primer for Read 2", "CustomRead2PrimerMix", "C3", null)
                };

            }
            else
            {
                this._parameters = new WorkflowSettingsParameter[] { };
            }

        }

        /// <summary>
        /// Returns the first parameter whose sample sheet label matches exactly, case-sensitive, or
        /// null when none matches or the array is empty.
        /// </summary>
        public WorkflowSettingsParameter GetParam(string labelInSampleSheet)
        {
            foreach (WorkflowSettingsParameter p in this._parameters)
            {
                if (p.LabelInSampleSheet == labelInSampleSheet)
                    return p;
            }
            return null;
        }

        /// <summary>
        /// Uses the same filter as WriteAsColumnsToSampleSheet, so the header row and the value row
        /// get the same columns in the same order if the dictionary is unchanged between the two
        /// calls. Each entry starts with a comma so it can be appended to an existing line.
        /// </summary>
        public void WriteColumnHeadersToSampleSheet(StreamWriter sw)
        {
            foreach (WorkflowSettingsParameter p in this._paramsDictionary.Keys)
            {
                if (p.DisplayAsColumnHack)
                {
                    if (ParamsDictionary[p] != "" || p.DisplayEvenIfEmpty)
                    {
                        sw.Write("," + p.LabelInSampleSheet);
                    }
                }
            }
        }

        public void WriteAsColumnsToSampleSheet(StreamWriter sw)
        {
            foreach (WorkflowSettingsParameter p in this._paramsDictionary.Keys)
            {
                if (p.DisplayAsColumnHack)
                {
                    if (ParamsDictionary[p] != "" || p.DisplayEvenIfEmpty)
                    {
                        sw.Write("," + this._paramsDictionary[p]);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one label,value line for each parameter that is neither a column nor suppressed.
        /// A bool stored as "1" writes its TrueVal; any other stored value writes FalseVal, or
        /// nothing when FalseVal is null. Other types are skipped when empty unless
        /// DisplayEvenIfEmpty is set.
        /// </summary>
        public void WriteToSampleSheet(StreamWriter sw)
        {
            foreach (WorkflowSettingsParameter p in this._paramsDictionary.Keys)
            {
                if (!p.DisplayAsColumnHack && !p.SuppressInSampleSheet)
                {
                    if (p.Type == WorkflowSettingsParameterType.Bool)
                    {
                        if (this._paramsDictionary[p] == "1")
                        {
                            sw.WriteLine(p.LabelInSampleSheet + "," + p.TrueVal);
                        }
                        else if (p.FalseVal != null)
                        {
                            sw.WriteLine(p.LabelInSampleSheet + "," + p.FalseVal);
                        }
                    }
                    else if (ParamsDictionary[p] != "" || p.DisplayEvenIfEmpty)
                    {
                        sw.WriteLine(p.LabelInSampleSheet + "," + this._paramsDictionary[p]);
                    }
                }
            }
        }

        /// <summary>
        /// Appends by copying into a list and back into a fresh array. Duplicates are not checked,
        /// and GetParam only ever returns the first of two parameters that share a label.
        /// </summary>
        public void AddParameter(WorkflowSettingsParameter workflowSettingsParameter)
        {
            List<WorkflowSettingsParameter> ps = this._parameters.ToList();
            ps.Add(workflowSettingsParameter);
            this._parameters = ps.ToArray();
        }

        /// <summary>
        /// Dictionary.Add throws if a parameter already has a value, so each parameter can be
        /// filled only once across both parse methods. A bool value becomes "1" only on an exact
        /// TrueVal match: with TrueVal C1, input C1 stores "1", while input 0 or blank stores "0".
        /// </summary>
        public void ParseFromSampleSheet(Dictionary<string, string> data)
        {
            foreach (string label in data.Keys)
            {
                WorkflowSettingsParameter param = GetParam(label);
                if (param != null)
                {
                    if (param.Type == WorkflowSettingsParameterType.Bool)
                    {
                        if (data[label] == param.TrueVal)
                        {
                            ParamsDictionary.Add(param, "1");
                        }
                        else
                        {
                            ParamsDictionary.Add(param, "0");
                        }
                    }
                    else
                    {
                        ParamsDictionary.Add(param, data[label]);
                    }
                }
            }
            // Bool parameters missing from the input are stored as "0", so WriteToSampleSheet
            // later writes their FalseVal line when one is set. Missing non-bool parameters get no
            // entry.
            foreach (WorkflowSettingsParameter param in Parameters)
            {
                if (!ParamsDictionary.ContainsKey(param) && param.Type == WorkflowSettingsParameterType.Bool)
                {
                    ParamsDictionary.Add(param, "0");
                }
            }
        }


        /// <summary>
        /// Stores the raw text, with no bool conversion and no defaults for labels missing from the
        /// input.
        /// </summary>
        public void ParseColumnHackFieldsFromSampleSheet(Dictionary<string, string> data)
        {
            foreach (string label in data.Keys)
            {
                WorkflowSettingsParameter param = GetParam(label);
                if (param != null)
                {
                    _paramsDictionary.Add(param, data[label]);
                }
            }
        }
    }
}
