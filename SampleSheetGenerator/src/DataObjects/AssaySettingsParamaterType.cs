/*
 * Names the two value kinds an assay settings parameter may hold.
 */
namespace Sample_Sheet_Generator.DataObjects {
    public enum AssaySettingsParamaterType {
        String = 0,
        Bool = 1
    }
}
