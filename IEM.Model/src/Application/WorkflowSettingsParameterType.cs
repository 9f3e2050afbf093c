/*
 * Kinds of parameter value; only Bool changes how sample sheets are read and written.
 */
namespace IEM.Model.Application
{
    public enum WorkflowSettingsParameterType
    {
        String, Sequence, Bool, Path, Genome, Integer
    }
}
