/*
 * Names five value kinds a workflow settings parameter may hold, numbered from zero.
 */
namespace Sample_Sheet_Generator.DataObjects {
    public enum WorkflowSettingsParamaterType {
        String = 0,
        Sequence = 1,
        Bool = 2,
        Path = 3,
        Genome = 4
    }
}
