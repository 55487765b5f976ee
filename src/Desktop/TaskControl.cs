/*
 * Holds three in-memory lists (tasks, project names and notes) and the rules for changing them.
 * AddTask rejects empty content, adds an unseen project name to the project list, and turns the
 * Notes and Projects categories into Inbox before storing a Task with a new Guid. Removing a
 * project either clears that project on its tasks or deletes those tasks too. The properties hand
 * out the live lists, and SaveAndSync handles persistence by replacing all three lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Simple_ToDo.Desktop
{
    /// <summary>
    /// Control the addtions, removals, lisf of tasks
    /// </summary>
    [Serializable()]
    public class TaskControl
    {
        private List<Task> taskList = new List<Task>();
        /// <summary>
        /// Holds unique project names only when they come through AddTask or AddProject; adding
        /// through ProjectList skips the duplicate check.
        /// </summary>
        private List<string> projectList = new List<string>();
        private List<string> noteList = new List<string>();

        /// <summary>
        /// Add new task to taskList
        /// </summary>
        /// <param name="content">Task</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <param name="project">Project</param>
        /// <param name="category">Category</param>
        /// <param name="priority">Priority</param>
        /// <param name="note">Note</param>
        /// <returns>True - task added, False - task not added</returns>
        public bool AddTask(string content, DateTime startDate, DateTime endDate,
                            string project = "",
                            Categories category = Categories.Inbox, Task.Priorities priority = Task.Priorities.nothing,
                            string note = "")
        {
            // Null or empty content returns false and changes nothing; content made only of
            // whitespace is still accepted.
            if (content != "" && content != null)
            {
                if (project != "" && project != null)
                {
                    // The scan compares exact strings, so "Work" and "work" are added as two
                    // projects.
                    bool projectExists = false;
                    foreach (string p in projectList)
                        if (p == project)
                        {
                            projectExists = true;
                            break;
                        }

                    if (!projectExists)
                    {
                        projectList.Add(project);
                    }
                }

                // A task is never stored under Notes or Projects; for example, AddTask("a", s, e,
                // "", Categories.Notes) stores the task as Inbox.
                if (category == Categories.Notes || category == Categories.Projects) category = Categories.Inbox;
                // Each call gets a fresh Guid, so two tasks with identical fields are still
                // separate entries.
                taskList.Add(new Task(Guid.NewGuid(), content, project, category, priority, note, startDate, endDate));
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Delete a task
        /// </summary>
        /// <param name="t">Task to remove</param>
        public void RemoveTask(Task t)
        {
            // Remove deletes only the first element that Task's equality matches.
            if (taskList.Contains(t))
                taskList.Remove(t);
        }

        /// <summary>
        /// Add new project to projectList
        /// </summary>
        /// <param name="project"></param>
        public void AddProject(string project)
        {
            // Same duplicate scan as in AddTask, but with no empty or null check, so an empty
            // string can become a project here.
            bool projectExists = false;
            foreach (string p in projectList)
                if (p == project)
                {
                    projectExists = true;
                    break;
                }

            if (!projectExists)
            {
                projectList.Add(project);
            }
        }

        /// <summary>
        /// Remove project from projectList
        /// </summary>
        /// <param name="project">Project to remove</param>
        public void RemoveProject(string project)
        {
            // Matching tasks are kept but get an empty project, which AddTask also uses to mean no
            // project.
            foreach (Task t in taskList)
                if (t.Project == project)
                    t.Project = "";

            if (projectList.Contains(project))
                projectList.Remove(project);
        }

        /// <summary>
        /// Remove project and tasks in this project
        /// </summary>
        /// <param name="project">Project to remove</param>
        public void RemoveProjectWithTasks(string project)
        {
            // After RemoveAt, z is decremented so the element that shifted into slot z is checked
            // next, and i is reset to the current Count. With [A(p), B(p), C(q)] and p, A is
            // removed and z returns to 0, then B is removed and z returns to 0, then C is kept and
            // the loop ends when z reaches 1 with Count 1.
            for (int i = taskList.Count, z = 0; z < i; z++)
            {
                if (taskList[z].Project == project)
                {
                    taskList.RemoveAt(z);
                    z--;
                }

                i = taskList.Count;
            }

            // Tasks are deleted even when the name was never in projectList.
            if (projectList.Contains(project))
                projectList.Remove(project);
        }

        /// <summary>
        /// Add new note to noteList
        /// </summary>
        /// <param name="note">Note to add</param>
        public void AddNote(string note)
        {
            // Notes are not deduplicated, unlike projects.
            noteList.Add(note);
        }

        /// <summary>
        /// Remove note from noteListt
        /// </summary>
        /// <param name="note">Note to remove</param>
        public void RemoveNote(string note)
        {
            // Only the first equal note is removed, so duplicates need repeated calls.
            if (noteList.Contains(note))
                noteList.Remove(note);
        }

        /// <summary>
        /// Get a list of tasks
        /// </summary>
        public List<Task> TaskList { get{ return taskList; } }
        /// <summary>
        /// Get a list of projects
        /// </summary>
        public List<string> ProjectList { get { return projectList; } }
        /// <summary>
        /// Get a list of notes
        /// </summary>
        public List<string> NoteList { get { return noteList; } }

        /// <summary>
        /// To change the task order we need a serializazion and deserialization.
        /// </summary>
        public void Serialize()
        {
            SaveAndSync.Serialize(this);
        }
        public void Deserialize()
        {
            // The lists are replaced rather than merged, and each one comes from its own
            // Deserialize call; lists obtained earlier through the properties no longer reflect
            // this object.
            this.taskList = SaveAndSync.Deserialize().taskList;
            this.projectList = SaveAndSync.Deserialize().projectList;
            this.noteList = SaveAndSync.Deserialize().noteList;
        }

        /// <summary>
        /// Serialization taskControl to XML file
        /// </summary>
        public void SerializeToXml()
        {
            SaveAndSync.SerializeToXml(this);
        }

        /// <summary>
        /// Deserialization from XML file to taskControl
        /// </summary>
        public void DeserializeFromXml()
        {
            // Same replacement as Deserialize, with each list read by its own DeserializeFromXml
            // call.
            this.taskList = SaveAndSync.DeserializeFromXml().taskList;
            this.projectList = SaveAndSync.DeserializeFromXml().projectList;
            this.noteList = SaveAndSync.DeserializeFromXml().noteList;
        }

        /// <summary>
        /// Clear all
        /// </summary>
        public void Clear()
        {
            // Empties the existing list objects in place, so lists obtained earlier through the
            // properties become empty as well.
            taskList.Clear();
            projectList.Clear();
            noteList.Clear();
        }

        /// <summary>
        /// Categories
        /// </summary>
        public enum Categories { Inbox, Today, Next, Someday, Waiting, Projects, Notes }



    }
}
