using System.Drawing;
using System.IO;
using System.Reflection;

namespace Sample_Sheet_Generator.Properties
{
    /// <summary>
    /// The images the pages use. The art is missing: every icon is the same blank placeholder
    /// (Resources/Placeholder.jpg, also embedded under each pressed icon's name).
    /// </summary>
    internal class Resources
    {
        private static Image Placeholder
        {
            get
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Sample_Sheet_Generator.Resources.Placeholder.jpg"))
                    return new Bitmap(stream);
            }
        }

        internal static Image Icon_MiSeq_normal { get { return Placeholder; } }
        internal static Image Icon_HiSeq_normal { get { return Placeholder; } }
        internal static Image Icon_TargetedResequencing_normal { get { return Placeholder; } }
        internal static Image Icon_Other_normal { get { return Placeholder; } }
        internal static Image Icon_RNASequencing_normal { get { return Placeholder; } }
        internal static Image Icon_SmallGenome_normal { get { return Placeholder; } }
    }
}
