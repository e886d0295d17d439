/*
 * Runs the mode named by the first argument and returns its exit code; sql and client pass on the
 * second argument or null, and a missing or unknown mode prints usage and returns 1.
 */
using System;

namespace Example
{
	/// <summary>
	/// The example's start: the first argument names the mode, the rest are the mode's own.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Windows Forms, and drag and drop in the form mode, need a single-threaded apartment.
		/// </summary>
		[STAThread]
		public static int Main(string[] args)
		{
			string mode = args.Length > 0 ? args[0] : "";
			switch (mode)
			{
				case "sql":
					return SqlMode.Run(System.Configuration.ConfigurationManager.ConnectionStrings["Planner"].ConnectionString, args.Length > 1 ? args[1] : null);
				case "server":
					return RemoteMode.RunServer(System.Configuration.ConfigurationManager.ConnectionStrings["Planner"].ConnectionString, int.Parse(System.Configuration.ConfigurationManager.AppSettings["ServerPort"]));
				case "client":
					return RemoteMode.RunClient(int.Parse(System.Configuration.ConfigurationManager.AppSettings["ServerPort"]), args.Length > 1 ? args[1] : null);
				case "form":
					return ResourceForm.Run();
				default:
					Console.WriteLine("usage: Example <mode> [arguments]");
					return 1;
			}
		}
	}
}
