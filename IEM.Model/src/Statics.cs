/*
 * Exposes ManifestRepository as a mutable static string shared process-wide.
 */
namespace IEM.Model
{
    public class Statics
    {
        public Statics()
        {
        }

        public static string ManifestRepository = "";
    }
}
