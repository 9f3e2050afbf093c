/*
 * Builds the sample subclass for a plate's prep kit and attaches the plate.
 */
namespace Sample_Sheet_Generator.DataObjects
{
  public class PlateSampleFactory
  {
    public static PlateSample ConstructSample(Plate plate)
    {
      PlateSample sample = null;

      // HasCAT is checked first, so a kit with both flags gets an amplicon sample.
      if (plate.SamplePrepKit.HasCAT)           sample = new AmpliconPlateSample();
      else if (plate.SamplePrepKit.HasNexteraManifest) sample = new NexteraXTPlateSample();
      else                                             sample = new PlateSample();

      sample.Plate = plate;
      return sample;
    }
  }

}
