/*
 * Checks in memory how TaskControl keeps its lists of tasks, projects and notes. AddTask should
 * add a project only once, change the Notes and Projects categories to Inbox and refuse empty
 * content. Projects can be removed either alone, leaving their tasks, or together with their
 * tasks.
 */
using System;
using System.Linq;
using Simple_ToDo.Desktop;
using Xunit;

namespace Simple_ToDo.Tests
{
    public class TaskControlTests
    {
        [Fact]
        public void AddTaskJoinsNewProjectOnceFallsBackToInboxAndRefusesEmptyTask()
        {
            var tasks = new TaskControl();
            // The Notes category is expected to be stored as Inbox, as the assertion on categories
            // below shows.
            Assert.True(tasks.AddTask("Buy milk", DateTime.Now, DateTime.MinValue, "Home", TaskControl.Categories.Notes));
            Assert.True(tasks.AddTask("Clean", DateTime.Now, DateTime.MinValue, "Home", TaskControl.Categories.Projects));
            // An empty project name should not be added to ProjectList.
            Assert.True(tasks.AddTask("Call Bob", DateTime.Now, DateTime.MinValue, "", TaskControl.Categories.Today));
            // Empty content returns false and adds no task, so TaskList should hold only the three
            // tasks above.
            Assert.False(tasks.AddTask("", DateTime.Now, DateTime.MinValue, "Work"));

            Assert.Equal(new[] { "Home" }, tasks.ProjectList);
            Assert.Equal(new[] { TaskControl.Categories.Inbox, TaskControl.Categories.Inbox, TaskControl.Categories.Today },
                         tasks.TaskList.Select(t => t.Category).ToArray());
        }

        [Fact]
        public void NotesAndProjectsAreAddedAndRemoved()
        {
            var tasks = new TaskControl();
            tasks.AddNote("Gate code");
            tasks.AddNote("Wifi");
            tasks.AddProject("Home");
            // Adding "Home" a second time should leave a single entry.
            tasks.AddProject("Home");
            tasks.AddProject("Work");

            tasks.RemoveNote("Gate code");
            tasks.RemoveProject("Work");

            Assert.Equal(new[] { "Wifi" }, tasks.NoteList);
            Assert.Equal(new[] { "Home" }, tasks.ProjectList);
        }

        [Fact]
        public void RemovingProjectAloneKeepsItsTasksAndWithTasksRemovesThem()
        {
            TaskControl alone = WithProjects("Work", "Home", "Home", "Work");
            alone.RemoveProject("Home");
            Assert.Equal(new[] { "Work" }, alone.ProjectList);
            // RemoveProject keeps tasks 1 and 2 but sets their Project to an empty string.
            Assert.Equal(new[] { "Work", "", "", "Work" }, alone.TaskList.Select(t => t.Project));

            TaskControl withTasks = WithProjects("Work", "Home", "Home", "Work");
            withTasks.RemoveProjectWithTasks("Home");
            Assert.Equal(new[] { "Work" }, withTasks.ProjectList);
            // Tasks 1 and 2, which belonged to "Home", are removed, and the tasks of "Work"
            // remain.
            Assert.Equal(new[] { "task 0", "task 3" }, withTasks.TaskList.Select(t => t.Content));
        }

        /// <summary>
        /// Task i gets the content "task i" and the project projects[i], so the remaining content
        /// shows which tasks survived.
        /// </summary>
        private static TaskControl WithProjects(params string[] projects)
        {
            var tasks = new TaskControl();
            for (int i = 0; i < projects.Length; i++)
                tasks.AddTask("task " + i, DateTime.Now, DateTime.MinValue, projects[i]);
            return tasks;
        }
    }
}
