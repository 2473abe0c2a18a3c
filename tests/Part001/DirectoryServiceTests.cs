/*
 * Tests a folder-backed directory service's begin/end call pairs against a temporary folder that
 * the constructor fills with two one-line XML maps and Dispose deletes; xUnit builds a new
 * instance for each test, so every test starts with the same two files.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using Database.DirectoryService;
using Database.DirectoryServiceReference;
using Xunit;
using static Tests.Support;

namespace Tests.Part001
{
	public class DirectoryServiceTests : IDisposable
	{
		readonly string folder = TempPath("part001");

		public DirectoryServiceTests()
		{
			Directory.CreateDirectory(folder);
			// b.xml is written before a.xml, so the order a, b expected from EndGetFiles differs
			// from the write order.
			File.WriteAllText(Path.Combine(folder, "b.xml"), "<map name=\"b\"/>");
			File.WriteAllText(Path.Combine(folder, "a.xml"), "<map name=\"a\"/>");
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		[Fact]
		public void GetFilesThenGetMap()
		{
			DirectoryService service = new FolderDirectoryService(folder);

			IAsyncResult called = null;
			var done = new ManualResetEvent(false);
			IAsyncResult begun = service.BeginGetFiles(new ObservableCollection<object>(), r => { called = r; done.Set(); }, "state");
			// Waits at most five seconds for the callback; false means it never ran.
			Assert.True(done.WaitOne(5000));
			Assert.Same(begun, called);
			Assert.Equal("state", called.AsyncState);
			Assert.Equal(new[] { "a.xml", "b.xml" }, service.EndGetFiles(called));

			Assert.Equal("<map name=\"b\"/>", service.EndGetMap(service.BeginGetMap("b.xml", null, null)));
		}

		[Fact]
		public void GetMapOfUnknownFileEndsInError()
		{
			DirectoryService service = new FolderDirectoryService(folder);
			IAsyncResult result = service.BeginGetMap("missing.xml", null, null);
			// BeginGetMap on a missing file returns without throwing; the FileNotFoundException
			// comes out of EndGetMap.
			Assert.Throws<FileNotFoundException>(() => service.EndGetMap(result));
		}
	}
}
