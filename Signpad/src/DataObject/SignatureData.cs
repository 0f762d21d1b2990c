	/*
	 * Wraps a captured point list for XML serialization.
	 */
	namespace Signpad.DataObject
	{
		public class SignatureData
		{
			private PenPointList _points;

			public PenPointList Points
			{
				get { return _points; }
				set{ _points = value; }
			}
		}
	}
