	/*
	 * Static helpers for drawing and saving signatures. DrawPoints joins consecutive samples with
	 * antialiased lines shifted by an offset, skipping pen-up segments. SerializeObject renders
	 * any object as an XML string. LogToFile appends one line per call.
	 */
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Xml;
	using System.Xml.Serialization;
	using System.IO;
	using System.Text;
	using System.Diagnostics;

	using Signpad.DataObject;

	namespace Signpad 
	{
		/// <summary>
		/// Useful draw and serialisation functions.
		/// </summary>
		public class SignpadHelpers
		{
			public static void DrawPoints(PenPointList points, Graphics graphics, Color penColour)
			{
				DrawPoints(points, graphics, penColour, new Point(0,0));
			}

			/// <summary>
			/// Draws a signature onto a suppled Graphics instance
			/// </summary>
			public static void DrawPoints(PenPointList points, Graphics graphics, Color penColour, Point offset)
			{
				Pen pen = new Pen(penColour);
				graphics.SmoothingMode = SmoothingMode.AntiAlias;

				// Starting at 1 pairs each point with the one before it, so fewer than two points
				// draw nothing.
				for(int i = 1; i < points.Count; i++)
				{
					// only draw if the pen was on the screen
					if(points[i].Pressure > 0 && points[i-1].Pressure > 0)
					{
						// With offset (20,10), a point at (100,50) is drawn at (80,40).
						int x1 = points[i-1].X - offset.X;
						int y1 = points[i-1].Y - offset.Y;
						int x2 = points[i].X - offset.X;
						int y2 = points[i].Y - offset.Y;

						graphics.DrawLine(pen, new Point(x1, y1), new Point(x2, y2));
					}
				}
				pen.Dispose();
			}



			public static string SerializeObject(object pObject) 
			{
				MemoryStream memoryStream = new MemoryStream();
				XmlSerializer xs = new XmlSerializer(pObject.GetType());
				// UTF8Encoding(false) writes no byte-order mark, so the decoded string has no
				// leading BOM character.
				XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false));
				xs.Serialize(xmlTextWriter, pObject);
				return UTF8ByteArrayToString(memoryStream.ToArray());
			}


			public static void LogToFile(string msg, string fileName)
			{
				// An empty name turns file output off.
				if(fileName.Length > 0)
				{
					try 
					{
						using(StreamWriter sw = new StreamWriter(fileName, true, Encoding.UTF8))
						{
							sw.WriteLine(msg);
							sw.Flush();
						}
					} 
					catch (Exception e)
					{
						// Write failures go only to debug output and are not rethrown.
						Debug.WriteLine(e.ToString());
					}
				}
			}

			private static string UTF8ByteArrayToString(byte[] characters) 
			{
				return new UTF8Encoding().GetString(characters);
			}
		}
	} // Signpad
