/*
 * A 1-based plate coordinate with a well-name text form: row 1, column 3 prints as A03, and
 * Parse("A03") gives back (1, 3). Row or column 0 means no well and prints as an empty string.
 */
namespace IEM.Model.SamplePlate
{
	public class PlateLocation
	{

		private int _row;
		private int _col;

		public PlateLocation(int row, int col)
		{
			this._row = row;
			this._col = col;
		}

		public int Row
		{
			get { return _row; }
			set { _row = value; }
		}

		public int Column
		{
			get { return _col; }
			set { _col = value; }
		}

		public override string ToString()
		{
			if (Row == 0 || Column == 0)
				return "";
			return ((char)('A' + (_row - 1))).ToString() + _col.ToString("00");
		}

		public static PlateLocation Parse(string str)
		{
			if (str == "")
				return new PlateLocation(0, 0);
			return new PlateLocation(str[0] - 'A' + 1, int.Parse(str.Substring(1)));
		}

	}
}
