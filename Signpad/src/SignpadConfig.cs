	using System.IO;
	using System.Reflection;

	namespace Signpad
	{

		/// <summary>
		/// Configuraton / Preferences.
		/// </summary>
		public class SignpadConfig
		{
			/// <summary>
			/// Read on every Log call; while false, nothing goes to Debug or the file.
			/// </summary>
			private static bool logging = false;


			/// <summary>
			/// Enable or disable Logging.
			/// Disabled by default.
			/// </summary>
			public static bool Logging
			{
				get{ return logging;}
				set{ logging = value;}
			}
	
			/// <summary>
			/// Set once, when the class is first used, from the assembly location at that time.
			/// </summary>
			private static string _logfileName = DefaultLog;

			/// <summary>
			/// LogFileName, by default signpad.log beside the assembly
			/// </summary>
			public static string LogFileName
			{
				get	{ return _logfileName; }
				set { _logfileName = value; }
			}

			private static string DefaultLog
			{
				get
				{
					// Builds a path beside the executing assembly's file.
					FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
					return fi.DirectoryName + @"\signpad.log";
				}
			}
		}
	}
