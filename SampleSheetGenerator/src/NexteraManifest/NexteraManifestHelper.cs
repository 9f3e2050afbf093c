/*
 * Shows a Windows Forms open-file dialog limited to one extension and starting in a given folder,
 * returning the chosen file's path or null if the user doesn't confirm.
 */
using System.Windows.Forms;

namespace Sample_Sheet_Generator.NexteraManifest
{
    public class NexteraManifestHelper
    {
        #region methods
        public static string SelectManifestToEdit(string basePath, string Extension)
        {
            OpenFileDialog diag = new OpenFileDialog();
            // For Extension "txt" the filter reads "Amplicon Manifests (*.txt)|*.txt".
            diag.Filter = "Amplicon Manifests (*." + Extension + ")|*." + Extension;
            diag.InitialDirectory = basePath;
            if (diag.ShowDialog() == DialogResult.OK)
            {
                return diag.FileName;
            }
            else
            {
                // Any result other than OK, such as Cancel, returns null, so callers must check
                // before using the path.
                return null;
            }
        }
        #endregion
    }
}
