/*
 * Checks that building MainForm sets its title and logs a startup line to the file named in
 * SignpadConfig, and that InputDialog turns its corner fields into a rectangle; parallel tests are
 * off, since tests change shared static settings.
 */
using System.Drawing;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Signpad.Tests
{
	public class ProgramTests
	{
		[Fact]
		public void StartingTheProgramLogsTheStartupLine()
		{
			string log = Path.GetTempFileName();
			SignpadConfig.LogFileName = log;

			using(MainForm form = new MainForm())
				Assert.Equal("Signpad Signature Capture", form.Text);

			Assert.StartsWith("Signpad App started. ", File.ReadAllText(log));
		}

		[Fact]
		public void InputDialogGivesTheRectangleOfItsFields()
		{
			using(InputDialog dialog = new InputDialog())
			{
				Assert.Equal(new Rectangle(0, 160, 640, 170), dialog.GetRectangle());

				dialog.Controls["tbPoint1x"].Text = "10";
				dialog.Controls["tbPoint1y"].Text = "20";
				dialog.Controls["tbPoint2x"].Text = "110";
				dialog.Controls["tbPoint2y"].Text = "70";
				// Corners (10,20) and (110,70) give width 110-10=100 and height 70-20=50.
				Assert.Equal(new Rectangle(10, 20, 100, 50), dialog.GetRectangle());
			}
		}
	}
}
