/*
 * Builds the WorkflowSettings for an application, a sample prep kit and an index kit. A kit that
 * clears all settings drops the custom primers, drops every application parameter not marked
 * PreventClearing, and skips adapter trimming. Custom primers come first in the parameter order,
 * then application parameters, then adapter entries.
 */
using IEM.Model.Kits;
using System.Linq;

namespace IEM.Model.Application
{
    public class WorkflowSettingsFactory
    {
        public static WorkflowSettings ConstructWorkflowSettings(ApplicationDefinition wdef, SamplePrepKit kit, IndexKit indexKit)
        {
            bool clearAllWorkflowSettings = kit != null ? kit.ClearAllApplicationSettings : false;
            bool customPrimersOption = (!clearAllWorkflowSettings && wdef.CustomPrimers);
            // Custom primers are never offered for the NextSeq or NovaSeq categories, even when
            // the application allows them.
            customPrimersOption = customPrimersOption && !wdef.Category.Equals("NextSeq") && !wdef.Category.Equals("NovaSeq");

            WorkflowSettings ws = new WorkflowSettings(customPrimersOption);

            // This changes the Read 1 primer object that the constructor just created, so it
            // affects only this settings instance.
            if (customPrimersOption && kit != null && kit.Name.Equals("SureCell WTA 3'"))
            {
                WorkflowSettingsParameter workflowSettingsParameter = ws.Parameters.FirstOrDefault<WorkflowSettingsParameter>(parameter => parameter.Label.Equals("Custom Primer for Read 1"));
                if (workflowSettingsParameter != null) workflowSettingsParameter.DefaultValueForCheckbox = true;
            }

            foreach (WorkflowSettingsParameter p in wdef.WorkflowParamters)
            {
                if (!clearAllWorkflowSettings || p.PreventClearing)
                {
                    ws.AddParameter(p);
                }
            }

            if (!clearAllWorkflowSettings)
            {
                if (kit != null && indexKit.Adapter != null)
                {
                    // Adapter trimming is a bool whose TrueVal is the adapter sequence and whose
                    // FalseVal is null, checked by default. When checked it writes Adapter
                    // followed by the sequence; when unchecked it writes no line.
                    ws.AddParameter(new WorkflowSettingsParameter("Use Adapter Trimming", "Adapter", indexKit.Adapter, null, true));
                }
                if (kit != null && indexKit.AdapterRead2 != null)
                {
                    ws.AddParameter(new WorkflowSettingsParameter("Use Adapter Trimming Read 2", "AdapterRead2", indexKit.AdapterRead2, null, true));
                }

            }


            return ws;
        }

    }
}
