// Example for part 001: a client of the DirectoryService contract, served here from a local folder.
// Usage: mono DirectoryServiceExample.exe FOLDER [FILE]   (FILE defaults to the first file listed)
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using Database.DirectoryService;
using Database.DirectoryServiceReference;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("Usage: DirectoryServiceExample FOLDER [FILE]");
			return 2;
		}

		DirectoryService service;
		try
		{
			service = new FolderDirectoryService(args[0]);
		}
		catch (DirectoryNotFoundException e)
		{
			Console.Error.WriteLine(e.Message);
			return 1;
		}

		// The answer comes to the callback, as a service client gets it.
		ObservableCollection<string> files = null;
		var listed = new ManualResetEvent(false);
		service.BeginGetFiles(new ObservableCollection<object>(), r =>
		{
			files = service.EndGetFiles(r);
			listed.Set();
		}, null);
		listed.WaitOne();

		Console.WriteLine("Files in " + args[0] + ":");
		foreach (string name in files)
			Console.WriteLine("  " + name);

		string chosen = args.Length > 1 ? args[1] : (files.Count > 0 ? files[0] : null);
		if (chosen == null)
			return 0;

		try
		{
			string text = service.EndGetMap(service.BeginGetMap(chosen, null, null));
			Console.WriteLine("Text of " + chosen + ":");
			Console.WriteLine(text);
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e.Message);
			return 1;
		}
	}
}
