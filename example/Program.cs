using System;

namespace Example
{
	/// <summary>
	/// The example's start: the first argument names the mode, the rest are the mode's own.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			string mode = args.Length > 0 ? args[0] : "";
			switch (mode)
			{
				case "form": return ResourceForm.Run();
				default:
					Console.WriteLine("usage: Example <mode> [arguments]");
					return 1;
			}
		}
	}
}
