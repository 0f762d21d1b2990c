/*
 * Tests SignpadControl by appending raw "x y pressure" lines to a temporary pen file named in the
 * SIGNPAD_PEN environment variable, waiting until they appear as PenPoints, then checking scaling,
 * the PenPressed event, clearing, XML saving and drawing. xUnit makes a new class instance per
 * test, so each test has its own file and control, and Dispose disconnects the control, then
 * removes the variable and the file. SignpadHelpersTests draws a hand-built point list directly,
 * without a control.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Xml;
using Signpad.DataObject;
using Xunit;

namespace Signpad.Tests
{
	/// <summary>
	/// Drives SignpadControl against the pad stand-in in stubs/, with a pen file of the test's own.
	/// </summary>
	public class SignpadControlTests : IDisposable
	{
		private readonly string penFile = Path.GetTempFileName();
		private readonly SignpadControl control = new SignpadControl();

		public SignpadControlTests()
		{
			Environment.SetEnvironmentVariable("SIGNPAD_PEN", penFile);
		}

		public void Dispose()
		{
			control.DisconnectDevice();
			Environment.SetEnvironmentVariable("SIGNPAD_PEN", null);
			File.Delete(penFile);
		}

		/// <summary>
		/// Starts capture, writes raw "x y pressure" samples on the pad and waits for them to arrive.
		/// </summary>
		private void Write(params string[] samples)
		{
			control.StartCapture();
			File.AppendAllText(penFile, string.Join("\n", samples) + "\n");
			// Polls every 10 ms for at most 500 tries, about five seconds, because samples arrive
			// after the write rather than during it; the assert below then fails if some never
			// came.
			for(int i = 0; i < 500 && control.PenPoints.Count < samples.Length; i++)
				Thread.Sleep(10);
			Assert.Equal(samples.Length, control.PenPoints.Count);
		}

		[Fact]
		public void SamplesArriveScaledToTheLcdAndRaisePenPressed()
		{
			PenPoint pressed = null;
			control.PenPressed += pt => pressed = pt;

			Write("5000 3750 700");

			// X scales by 320/5000 = 0.064 and Y by 240/3750 = 0.064, while pressure and the raw
			// coordinates pass through unchanged.
			Assert.Equal(new[] { 320, 240, 700, 5000, 3750 }, new[] { pressed.X, pressed.Y, pressed.Pressure, pressed.RawX, pressed.RawY });
		}

		[Fact]
		public void ClearEmptiesThePoints()
		{
			Write("5000 3750 700");

			control.Clear();

			Assert.Empty(control.PenPoints);
		}

		[Fact]
		public void StartCaptureWithoutThePadThrows()
		{
			// With the variable cleared, the control finds no pad to capture from.
			Environment.SetEnvironmentVariable("SIGNPAD_PEN", null);

			InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => control.StartCapture());
			Assert.Equal("device is not connected", e.Message);
		}

		[Fact]
		public void SaveSignatureWritesThePointsAsXml()
		{
			string xml = Path.GetTempFileName();
			Write("5000 3750 700");

			control.SaveSignature(xml);

			XmlDocument doc = new XmlDocument();
			doc.Load(xml);
			XmlNode pt = doc.SelectSingleNode("//PenPoint");
			Assert.Equal("320 240 700 5000 3750", string.Join(" ", pt["X"].InnerText, pt["Y"].InnerText, pt["Pressure"].InnerText, pt["RawX"].InnerText, pt["RawY"].InnerText));
			File.Delete(xml);

			// A signature once taken keeps its points while the pad goes on.
			SignatureData sig = control.GetSignature();
			control.Clear();
			Assert.Single(sig.Points);
		}

		[Fact]
		public void ASecondControlOnTheConnectedPadKnowsItsCapabilities()
		{
			Write("5000 3750 700");
			SignpadControl second = new SignpadControl();
			second.StartCapture();

			// Only the first control's capture saw samples, yet the second still gets the full 640
			// by 480 image size.
			Assert.Equal(new Size(640, 480), second.GetImage().Size);
		}

		[Fact]
		public void GetImageDrawsThePressedStrokesShiftedByTheRectangle()
		{
			// A stroke from (160,240) to (480,240) on the LCD.
			Write("2500 3750 500", "7500 3750 500");

			// Raw x 2500 and 7500 map to LCD x 160 and 480 at y 240; subtracting the rectangle
			// origin (100,200) puts the stroke at y 40 from x 60 to 380.
			Bitmap bmp = control.GetImage(new Rectangle(100, 200, 400, 100));

			Assert.True(bmp.GetPixel(200, 40).R < 128);
			Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(200, 60).ToArgb());
		}
	}

	public class SignpadHelpersTests
	{
		[Fact]
		public void DrawPointsSkipsSegmentsWithAnUnpressedEnd()
		{
			PenPointList points = new PenPointList();
			points.Add(new PenPoint(10, 10, 1, 0, 0));
			points.Add(new PenPoint(90, 10, 0, 0, 0));
			points.Add(new PenPoint(90, 50, 1, 0, 0));
			points.Add(new PenPoint(10, 50, 1, 0, 0));
			Bitmap bmp = new Bitmap(100, 60);
			using(Graphics graph = Graphics.FromImage(bmp))
			{
				graph.Clear(Color.White);
				SignpadHelpers.DrawPoints(points, graph, Color.Black);
			}

			// Both segments touching the zero-pressure point at (90,10) are skipped, so only the
			// bottom segment from (90,50) to (10,50) is drawn.
			Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(50, 10).ToArgb());
			Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(90, 30).ToArgb());
			Assert.True(bmp.GetPixel(50, 50).R < 128);
		}
	}
}
