/*
 * Numbers two instrument kinds from one, so the default zero matches neither member.
 */
namespace Sample_Sheet_Generator.DataObjects {
    public enum InstrumentType {
        MiSeq = 1,
        HiSeq = 2
    }
}
