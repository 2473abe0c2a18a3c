// Stand-in for the server of part 001's directory web service, written from its client contract:
// it serves the files of one local folder through the DirectoryService contract.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Database.DirectoryServiceReference;

namespace Database.DirectoryService
{
	/// <summary>
	/// Lists the files of a folder and hands back the text of one of them, with the
	/// Begin/End asynchronous pattern of the contract. The work runs on the thread pool; the
	/// callback gets the same IAsyncResult that Begin returned, and End gives the result or
	/// throws the error the work ended in.
	/// </summary>
	public class FolderDirectoryService : Database.DirectoryServiceReference.DirectoryService
	{
		public FolderDirectoryService(string folder)
		{
			if (!Directory.Exists(folder))
				throw new DirectoryNotFoundException("No such folder: " + folder);
			Folder = Path.GetFullPath(folder);
		}

		/// <summary>The folder whose files are served.</summary>
		public string Folder { get; }

		/// <summary>
		/// The contract's input collection is not used: the generated contract carries it, but
		/// the answer is always the names of all files in the folder, sorted.
		/// </summary>
		public IAsyncResult BeginGetFiles(ObservableCollection<object> files, AsyncCallback callback, object asyncState)
		{
			return Begin(() => new ObservableCollection<string>(
				Directory.GetFiles(Folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal)),
				callback, asyncState);
		}

		public ObservableCollection<string> EndGetFiles(IAsyncResult result)
		{
			return End<ObservableCollection<string>>(result);
		}

		/// <summary>
		/// Only a plain file name of the folder is served; a path, or a name not in the folder,
		/// ends in FileNotFoundException.
		/// </summary>
		public IAsyncResult BeginGetMap(string fileName, AsyncCallback callback, object asyncState)
		{
			return Begin(() =>
			{
				string path = Path.Combine(Folder, fileName ?? "");
				if (string.IsNullOrEmpty(fileName) || Path.GetFileName(fileName) != fileName || !File.Exists(path))
					throw new FileNotFoundException("No such file in " + Folder + ": " + fileName, fileName);
				return File.ReadAllText(path);
			}, callback, asyncState);
		}

		public string EndGetMap(IAsyncResult result)
		{
			return End<string>(result);
		}

		static IAsyncResult Begin<T>(Func<T> work, AsyncCallback callback, object asyncState)
		{
			var completion = new TaskCompletionSource<T>(asyncState);
			Task.Run(work).ContinueWith(t =>
			{
				if (t.IsFaulted)
					completion.SetException(t.Exception.InnerExceptions);
				else
					completion.SetResult(t.Result);
				callback?.Invoke(completion.Task);
			});
			return completion.Task;
		}

		static T End<T>(IAsyncResult result)
		{
			// GetResult waits and rethrows the work's own exception, not an AggregateException.
			return ((Task<T>)result).GetAwaiter().GetResult();
		}
	}
}
