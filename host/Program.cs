using System.IO;

// The start: loads SceneMenu and takes commands, one a line, from standard input or from the file given as argument.
public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : System.Console.In;
		Host.Start();
		string line;
		while (!Host.Ended && (line = input.ReadLine()) != null)
		{
			System.Console.Write(Host.Run(line));
		}
		return 0;
	}
}
