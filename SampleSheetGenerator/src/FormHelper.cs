using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using IEM.Model.Application;

namespace Sample_Sheet_Generator
{
    /// <summary>
    /// Static per-application button images. LoadImages must run before any workflow page is
    /// constructed, because those pages index AppImageLookup directly.
    /// </summary>
    public class FormHelper
    {
        /// <summary>
        /// Dictionary key is ApplicationDefinition instance
        /// Item1 is the default image, Item2 is the "pressed" image
        /// </summary>
        public static Dictionary<ApplicationDefinition, Tuple<Image, Image>> AppImageLookup;

        /// <summary>
        /// This method loads images from the application directory and stores them
        /// in a Dictionary using the ApplicationDefinition as a key
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="applications"></param>
        public static void LoadImages(String directory, IEnumerable<ApplicationDefinition> applications)
        {
            // Each call replaces the whole lookup, so only the applications passed in this call
            // get images.
            AppImageLookup = new Dictionary<ApplicationDefinition, Tuple<Image, Image>>();

            // if custom default does not exist, use this default
            string defaultImagePath = Path.Combine(directory, "Default.jpg");

            // Dictionary.Add throws ArgumentException if the same ApplicationDefinition appears
            // twice in applications.
            foreach (ApplicationDefinition app in applications)
            {
                // look for custom image
                string imagePath = Path.Combine(directory,
                String.Format("{0}.jpg", Path.GetFileNameWithoutExtension(app.WorkflowName)));

                // The fallback means Default.jpg must exist whenever some application has no image
                // of its own; otherwise Image.FromFile throws FileNotFoundException.
                if (!File.Exists(imagePath))
                {
                    imagePath = defaultImagePath;
                }

                // look for custom "presssed" image
                Image imagePressed = null;
                // File names come from WorkflowName without its extension, e.g. "Foo.xml" gives
                // "Foo.jpg" and "Foo_pressed.jpg".
                string pressedImagePath = Path.Combine(directory,
                String.Format("{0}_pressed.jpg", Path.GetFileNameWithoutExtension(app.WorkflowName)));

                // With no pressed image, Item2 stays null and the button receives a null
                // ImagePressed.
                if (File.Exists(pressedImagePath))
                {
                    imagePressed = Image.FromFile(pressedImagePath);
                }

                AppImageLookup.Add(app, new Tuple<Image, Image>(Image.FromFile(imagePath), imagePressed));
            }
        }
    }
}
