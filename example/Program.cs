using System;
using System.IO;
using System.Text;

namespace Example
{
	/// <summary>
	/// The start: dotnet run --project example -- [Scene] (default Title). Loads the scene, then
	/// reads one command a line from standard input until quit or the end of input.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			Console.OutputEncoding = new UTF8Encoding(false);
			Console.InputEncoding = new UTF8Encoding(false);
			Host.Boot(args.Length > 0 ? args[0] : "Title");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				string output;
				try
				{
					output = Host.Execute(line);
				}
				catch (Exception e)
				{
					// As Unity does, a script error is reported and the game goes on.
					output = "error: " + e;
				}
				if (output.Length > 0)
				{
					Console.WriteLine(output);
				}
				if (line == "quit")
				{
					break;
				}
			}
		}
	}
}
