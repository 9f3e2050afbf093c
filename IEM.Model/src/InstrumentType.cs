/*
 * Sequencing instrument kinds, numbered from 1, each with a readable Description attribute;
 * several entries cover two models.
 */
using System.ComponentModel;
namespace IEM.Model
{
    public enum InstrumentType
    {
        [Description("MiSeq")]
        MiSeq = 1,
        [Description("HiSeq 1000/2000")]
        HiSeq1000_2000 = 2,
        [Description("HiSeq 1500/2500")]
        HiSeq1500_2500 = 3,
        [Description("HiSeq 3000/4000")]
        HiSeq3000_4000 = 4,
        [Description("NextSeq/MiniSeq")]
        NextSeq_MiniSeq = 5,
        [Description("NovaSeq")]
        NovaSeq = 6
    }
}
