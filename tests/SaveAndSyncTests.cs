/*
 * Checks that a TaskControl's tasks, projects and notes survive saving and loading through
 * Tasks.xml and Tasks.dat, and a trip of Tasks.xml to FTP and back. Each round trip saves the data
 * built by Sample, loads it into a fresh TaskControl and compares it with AssertSample. The
 * constructor moves the current folder to a new temporary folder, and Dispose moves it back and
 * deletes the folder, so the files of one test never meet another's.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Simple_ToDo.Desktop;
using Xunit;

namespace Simple_ToDo.Tests
{
    /// <summary>
    /// Tasks.xml and Tasks.dat are named relative to the current folder, so each test works in a
    /// folder of its own; tests of one class never run at the same time.
    /// </summary>
    public class SaveAndSyncTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path, created by the constructor, so each test instance
        /// gets an empty folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Read when the instance is made, before the constructor changes the current folder, so
        /// Dispose can restore it.
        /// </summary>
        private readonly string oldFolder = Directory.GetCurrentDirectory();
        /// <summary>
        /// Fixed rather than taken from the clock, so AssertSample knows the exact start and end
        /// dates to expect.
        /// </summary>
        private readonly DateTime start = new DateTime(2026, 12, 13, 9, 30, 0);

        public SaveAndSyncTests()
        {
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            // The current folder is moved back first, because the temporary folder is the current
            // folder until then.
            Directory.SetCurrentDirectory(oldFolder);
            // The recursive delete also removes the Tasks.xml or Tasks.dat written inside the
            // folder.
            Directory.Delete(folder, true);
        }

        private TaskControl Sample()
        {
            var tasks = new TaskControl();
            tasks.AddTask("Buy milk", start, start.AddDays(1), "Home", TaskControl.Categories.Today, Task.Priorities.high, "2 litres");
            // This task has no project and an end date of DateTime.MinValue, so only "Home" should
            // reach ProjectList.
            tasks.AddTask("Call Bob", start, DateTime.MinValue);
            tasks.AddNote("Gate code");
            return tasks;
        }

        private void AssertSample(TaskControl loaded)
        {
            Assert.Equal(2, loaded.TaskList.Count);
            Task task = loaded.TaskList[0];
            Assert.Equal("Buy milk", task.Content);
            Assert.Equal("Home", task.Project);
            Assert.Equal(TaskControl.Categories.Today, task.Category);
            Assert.Equal(Task.Priorities.high, task.Priority);
            Assert.Equal("2 litres", task.Note);
            Assert.Equal(start, task.StartDate);
            Assert.Equal(start.AddDays(1), task.EndDate);
            Assert.Equal("Call Bob", loaded.TaskList[1].Content);
            Assert.Equal(new[] { "Home" }, loaded.ProjectList);
            Assert.Equal(new[] { "Gate code" }, loaded.NoteList);
        }

        [Fact]
        public void TasksXmlIsSavedAndLoadedBack()
        {
            Sample().SerializeToXml();
            var loaded = new TaskControl();
            loaded.DeserializeFromXml();
            AssertSample(loaded);
        }

        [Fact]
        public void TasksDatIsSavedAndLoadedBack()
        {
            TaskControl tasks = Sample();
            tasks.Serialize();
            var loaded = new TaskControl();
            loaded.Deserialize();
            AssertSample(loaded);
            // Only the binary round trip is also checked to keep each task's TaskID.
            Assert.Equal(tasks.TaskList[0].TaskID, loaded.TaskList[0].TaskID);
        }

        [Fact]
        public void TasksDatHoldingAnotherTypeIsRefused()
        {
            // An ArrayList written with BinaryFormatter gives Deserialize a file that holds some
            // type other than the one it expects.
            using (Stream stream = File.Create("Tasks.dat"))
                new BinaryFormatter().Serialize(stream, new ArrayList { "Buy milk" });
            Assert.Throws<SerializationException>(() => new TaskControl().Deserialize());
        }

        [Fact]
        public void TasksXmlIsSentToFtpAndFetchedBack()
        {
            Sample().SerializeToXml();
            SaveAndSync.UploadToFTP();
            // With the local copy gone, whatever loads next can only come from the download.
            File.Delete("Tasks.xml");

            SaveAndSync.DownloadFromFTP();
            var loaded = new TaskControl();
            loaded.DeserializeFromXml();
            AssertSample(loaded);
        }
    }
}
