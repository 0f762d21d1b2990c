	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using System.Diagnostics;
	using System.Drawing;
	using System.Xml;

	using Signpad.DataObject;

namespace Signpad
{
	public delegate void PenPressedHandler(PenPoint args);

	/// <summary>
	/// Signpad connection.
	/// </summary>
	public class SignpadControl
	{
		#region Internal stuff and native methods.
		/// <summary>
		/// Field order must match the native struct returned by GetCapabilities.
		/// </summary>
		internal struct CAPS
		{
			public Int32 max_x;
			public Int32 max_y;
			public Int32 max_press;
			public Int32 lcd_width;
			public Int32 lcd_height;
		}

		[StructLayout(LayoutKind.Sequential)]
			internal struct PEN
		{
			public Int32 x;
			public Int32 y;
			public Int32 press;
		}

		/// <summary>
		/// Native code calls this for every pen sample.
		/// </summary>
		private delegate bool PenValuesHandler(PEN penValues);

		[DllImport("SignPadDotNet.dll", EntryPoint="isConnected")]
		private static extern bool isConnected();
		[DllImport("SignPadDotNet.dll", EntryPoint="Connect")]
		private static extern bool Connect(Int32 h, Int32 nPort);

		[DllImport("SignPadDotNet.dll", EntryPoint="Disconnect")]
		private static extern Int32 Disconnect();


		[DllImport("SignPadDotNet.dll", EntryPoint="onCDllCallback")] 
		private static extern void onCDllCallback (PenValuesHandler cb);


		[DllImport("SignPadDotNet.dll", EntryPoint="GetCapabilities")]
		private static extern CAPS GetCapabilities();

		[DllImport("SignPadDotNet.dll", EntryPoint="ClearScreen")]
		private static extern void ClearScreen();

		[DllImport("SignPadDotNet.dll", EntryPoint="setImage", CharSet=CharSet.Ansi)]
		private static extern void setImage(string path);
		#endregion

		private PenPointList _penPoints = new PenPointList();
		/// <summary>
		/// Returns a copy taken under the lock, so callers can enumerate while the native callback
		/// keeps adding points.
		/// </summary>
		public PenPointList PenPoints
		{
			get
			{
				lock(_penPoints)
				{
					PenPointList res = new PenPointList();
					foreach(PenPoint pt in _penPoints)
						res.Add(pt);
					return res;
				}
			}
		}

		/// <summary>
		/// Return Signature as XML
		/// </summary>
		public XmlDocument GetSignatureDocument()
		{
			XmlDocument doc = new XmlDocument();
			// Round-trips through a string because SerializeObject yields text rather than a
			// document.
			string str = SignpadHelpers.SerializeObject(GetSignature());
			doc.LoadXml(str);
			return doc;
		}

		/// <summary>
		/// Return Signature as a SignatureData object.
		/// </summary>
		public SignatureData GetSignature()
		{
			SignatureData sig = new SignatureData();
			// Takes the copy made under the lock, so points arriving later stay out of it.
			sig.Points = PenPoints;

			return sig;
		}

		/// <summary>
		/// Calls GetSignatureDocument().Save(path)
		/// </summary>
		/// <param name="path"></param>
		public void SaveSignature(String path)
		{
			GetSignatureDocument().Save(path);
		}

		private static void Log(Exception e)
		{
			Log(e.ToString());
		}

		private static void Log(string msg)
		{
			if(SignpadConfig.Logging)
			{
				Debug.WriteLine(msg);
				SignpadHelpers.LogToFile(msg, SignpadConfig.LogFileName);
			}
		}

		public SignpadControl() 
		{
			// Held in a field so the delegate given to native code stays reachable; a collected
			// delegate would break the callback.
			handler = new PenValuesHandler(HandlePenValues);
		}

		/// <summary>
		/// Synchronized makes event subscribe and unsubscribe lock on this instance.
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event PenPressedHandler PenPressed;

		public Boolean DisconnectDevice() 
		{
			// A status of 0 counts as success.
			Int32 status = Disconnect();
			return (status == 0);
		}

		public void Clear() 
		{
			// Stored points are cleared before the connection check, so they are gone even when
			// the method then throws.
			lock(_penPoints) 
			{
				_penPoints.Clear();
			}

			if(!EnsureConnected())
				ThrowNotConnectedException();

			ClearScreen();
		}

		private void ThrowNotConnectedException()
		{
			throw new System.InvalidOperationException("device is not connected");
		}

		public void SetImage(string path)
		{
			// set a background image
			if(!EnsureConnected())
				ThrowNotConnectedException();

			setImage(path);
			Log("setImage=" + path);
		}

		private Boolean DoConnect()
		{
			// Capabilities are read and replaced even when Connect returns false.
			Boolean connected = Connect(1,0);
			Log("echo: Tablet Connection: " + isConnected());

			// obtain the capabilities of the pad
			CAPS caps = GetCapabilities();
			capabilities = new Capabilities(); 
			capabilities.MaxPress = caps.max_press;
			capabilities.MaxX = caps.max_x;
			capabilities.MaxY = caps.max_y;
			capabilities.LCDWidth = caps.lcd_width;
			capabilities.LCDHeight = caps.lcd_height;

			Log("Capabilities are " + capabilities);

			return connected;
		}

		/// <summary>
		/// Connects only when not already connected, so capabilities are read only on a fresh
		/// connection; like the connection, they are shared by every instance.
		/// </summary>
		public Boolean EnsureConnected() 
		{
			Boolean connected = isConnected();
			if(!connected)
				connected = DoConnect();
			return connected;
		}

		public void StartCapture() 
		{
			if(!EnsureConnected())
				ThrowNotConnectedException();
			// Registers the kept delegate; points arrive on whatever thread the DLL uses.
			onCDllCallback(handler);
		}

		private static Capabilities capabilities;
		private PenValuesHandler handler;

		/// <summary>
		/// Runs on the native callback thread. Only the list add is locked; PenPressed handlers run
		/// on that thread as well.
		/// </summary>
		private bool HandlePenValues(PEN pen)
		{
			PenPoint pt = GetPenCoords(pen);
			lock(_penPoints)
				_penPoints.Add(pt);

			// notify clients.
			PenPressed?.Invoke(pt);

			// don't care about the output
			return false;
		}

		/// <summary>
		/// Returns a Bitmap of the signature, apploximately size of LCD.
		/// </summary>
		public Bitmap GetImage() 
		{
			// Needs capabilities, so a connection must already have been made.
			return GetImage(new Rectangle(0,0, capabilities.LCDWidth, capabilities.LCDHeight));
		}

		/// <summary>
		/// Returns a Bitmap of the signature in the given rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public Bitmap GetImage(Rectangle rect)
		{
			Bitmap bmp = new Bitmap(rect.Width, rect.Height);
			Graphics graph = Graphics.FromImage(bmp);
			SolidBrush brush = new SolidBrush(Color.White);
			graph.FillRectangle(brush, 0,0, rect.Width, rect.Height);
			// Points are drawn shifted by the rectangle's origin, so only the part inside rect
			// shows.
			SignpadHelpers.DrawPoints(this.PenPoints, graph, Color.Black, new Point(rect.X, rect.Y));
			brush.Dispose();
			graph.Dispose();

			return bmp;
		}

		/// <summary>
		/// Scales val from scaleFrom to scaleTo.
		/// </summary>
		private int Scale(int scaleTo, int scaleFrom, decimal val)
		{
			// Decimal keeps the ratio exact before rounding. Example: LCD width 320, MaxX 10000,
			// raw 5000 gives 160. A scaleFrom of zero throws DivideByZeroException.
			decimal factor = (decimal)scaleTo / scaleFrom; 
			return (int)Math.Round(val * factor);
		}

		/// <summary>
		/// Scales the pen coordinates to the capabilities of this pad.
		/// </summary>
		private PenPoint GetPenCoords(PEN pen)
		{
			int x = Scale(capabilities.LCDWidth, capabilities.MaxX, pen.x);
			int y = Scale(capabilities.LCDHeight, capabilities.MaxY, pen.y);

			return new PenPoint (x, y, pen.press, pen.x, pen.y);
		}
	}
}
