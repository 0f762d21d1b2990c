	/*
	 * Holds a pad's raw coordinate limits, pressure limit and LCD pixel size, filled from native
	 * values on connect; the control divides LCDWidth by MaxX and LCDHeight by MaxY to map raw pen
	 * positions onto pixels.
	 */
	namespace Signpad.DataObject
	{
		public class Capabilities
		{
			private int _max_x;
			private int _max_y;
			private int _maxPress;
			private int _lcdWidth;
			private int _lcdHeight;

			/// <summary>
			/// Upper bound of raw pen x: 500 of 1000 on a 320-wide LCD maps to 160.
			/// </summary>
			public int MaxX
			{
				get { return _max_x; }
				set {_max_x = value; }
			}

			public int MaxY
			{
				get { return _max_y; }
				set {_max_y = value; }
			}

			public int MaxPress
			{
				get { return _maxPress; }
				set {_maxPress = value; }
			}

			public int LCDWidth 
			{
				get { return _lcdWidth; }
				set {_lcdWidth = value; }
			}

			public int LCDHeight 
			{
				get { return _lcdHeight; }
				set {_lcdHeight = value; }
			}

			public override string ToString()
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();

				builder.Append("_max_x=" + _max_x);
				builder.Append(" _max_y=" + _max_y);
				builder.Append(" _maxPress=" + _maxPress);
				builder.Append(" _lcdWidth=" + _lcdWidth);
				builder.Append(" _lcdHeight=" + _lcdHeight);

				return builder.ToString();
			}
		}
			
	}
