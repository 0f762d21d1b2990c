	/*
	 * One pen sample: pressure, raw pad coordinates, and the same position scaled to LCD pixels;
	 * Clone copies all five values.
	 */
	namespace Signpad.DataObject
	{
		/// <summary>
		/// Pen point data
		/// </summary>
		public class PenPoint
		{
			private int _raw_x;
			private int _raw_y;
			private int _pressure;

			/// <summary>
			/// Scaled coordinates used for drawing; the raw values stay alongside them unchanged.
			/// </summary>
			private int _x;
			private int _y;

			public int RawX
			{
				get{ return _raw_x;}
				set{ _raw_x = value;}
			}

			public int RawY
			{
				get {return _raw_y;}
				set { _raw_y = value;}
			}

			public int Pressure
			{
				get {return _pressure;}
				set {_pressure = value;}
			}

			public int X
			{
				get {return _x;}
				set{ _x = value;}
			}

			public int Y
			{
				get {return _y;}
				set{_y = value;}
			}

			public PenPoint()
			{

			}

			public PenPoint(int x, int y, int pressure, int raw_x, int raw_y)
			{
				_x = x;
				_y = y;
				_pressure = pressure;
				_raw_x = raw_x;
				_raw_y = raw_y;
			}

			/// <summary>
			/// The new instance can be edited without touching this point.
			/// </summary>
			public PenPoint Clone()
			{
				return new PenPoint(_x, _y, _pressure, _raw_x, _raw_y);
			}
		}
	}
