/*
 * Models an 8 by 12 grid of samples and its tab-separated file format. Deserialize checks a
 * version 3 header, reads the ID, kit, index read count and an unused index-cycle line, then hands
 * each following line to PlateSample.Parse. That call comes back into ConstructSample to place the
 * sample in the grid. Serialize writes the same header, then one line per occupied sample in
 * row-major order, skipping invalid samples unless allowInvalid is set.
 */
using IEM.Model.Kits;
using IEM.Model.Sample;
using System.IO;

namespace IEM.Model.SamplePlate
{
	public class Plate
	{
		#region Constructors and Methods

		/// <summary>
		/// A kit that requires a manifest wins over one requiring a Nextera manifest, and a null
		/// kit gives a plain sample. Row and col are 1-based, so (1, 1) is stored in Samples[0, 0].
		/// </summary>
		public PlateSample ConstructSample(int row, int col, bool addToPlate = true)
		{
			PlateSample ret = null;
			if (this.IndexKit != null && IndexKit.RequireManifest)
				ret = new AmpliconPlateSample(this, new PlateLocation(row, col));
			else if (this.IndexKit != null && this.IndexKit.RequireNexteraManifest)
				ret = new NexteraXTPlateSample(this, new PlateLocation(row, col));
			else
				ret = new PlateSample(this, new PlateLocation(row, col));
			if (addToPlate)
				this.Samples[row - 1, col - 1] = ret;
			return ret;
		}

		/// <summary>
		/// Builds a sample at A01 without storing it in the grid, so the plate's contents stay
		/// unchanged.
		/// </summary>
		public PlateSample ConstructSample() { return this.ConstructSample(1, 1, false); }

		#endregion

		#region Props

		public string ID { get; set; }
		public string Filepath { get; set; }
		public PlateSample[,] Samples { get; set; } = new PlateSample[8, 12];

		public IndexKit IndexKit { get; set; }
		public int IndexReads { get; set; }
		#endregion

		#region (De)Serialization

		public static Plate Deserialize(string filepath)
		{
			Plate p = new Plate();
			char[] split = { '\t' };
			using (StreamReader sr = new StreamReader(filepath))
			{
				string line = sr.ReadLine();
				string[] headers = line.Split(split);
				int version = 0;
				if (headers.Length > 1)
					int.TryParse(headers[1], out version);

				// A header line with no second field leaves version at 0, so it is rejected here
				// like any version other than 3.
				if (headers[0] != "Version" || version != 3)
					throw new System.Exception("Unsupported Plate File Version " + line);
				line = sr.ReadLine();
				p.ID = line.Split(split)[1];
				// The kit and read count must be set before any sample line is parsed, because
				// each sample builds its field list from them.
				p.IndexKit = IndexKit.GetIndexKit(sr.ReadLine().Split(split)[1]);
				p.IndexReads = int.Parse(sr.ReadLine().Split(split)[1]);
				sr.ReadLine();  // Number of index cycles.

				while ((line = sr.ReadLine()) != null)
				{
					// A blank line ends the sample section even if more text follows.
					if (line.Length == 0)
						break;
					PlateSample.Parse(line, version, p);
				}

			}

			p.Filepath = filepath;
			return p;
		}

		public void Serialize(string filepath, bool allowInvalid = false)
		{
			using (StreamWriter sw = new StreamWriter(filepath))
			{
				sw.WriteLine("Version\t3");
				sw.WriteLine("ID\t" + this.ID);
				sw.WriteLine("Kit\t" + IndexKit.Name);
				sw.WriteLine("IndexReads\t" + this.IndexReads);
				sw.WriteLine("IndexCycles\t" + this.IndexKit.IndexCycles);

				foreach (var sample in this.Samples)
				{
					if (sample != null && (allowInvalid || sample.Valid))
					{
						sample.Serialize(sw);
					}
				}
			}
			Filepath = filepath;
		}
		#endregion
	}
}
