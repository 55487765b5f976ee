using System;

namespace Simple_ToDo.Desktop
{
    /// <summary>
    /// Object Task
    /// </summary>
    [Serializable()]
    public class Task
    {
        /// <summary>
        /// Get this task ID
        /// </summary>
        public Guid TaskID { get { return taskID; } }
        /// <summary>
        /// No setter exists, so XmlSerializer neither writes nor restores this ID, and the
        /// parameterless constructor never assigns it.
        /// </summary>
        private Guid taskID;

        /// <summary>
        /// Get and set content of task
        /// </summary>
        public string Content { get { return content; } set { this.content = value; } }
        private string content;

        /// <summary>
        /// Get and set note of task
        /// </summary>
        public string Note { get { return note; } set { this.note = value; } }
        private string note;

        /// <summary>
        /// Get and set project of task
        /// </summary>
        public string Project { get { return project; } set { this.project = value; } }
        private string project;

        /// <summary>
        /// Get and set category of task (This program use categories based on GTD Method)
        /// </summary>
        public TaskControl.Categories Category { get { return category; } set { this.category = value; } }
        private TaskControl.Categories category;

        /// <summary>
        /// Get and set start date of task
        /// </summary>
        public DateTime StartDate { get { return startDate; } set { this.startDate = value; } }
        private DateTime startDate;

        /// <summary>
        /// Get and set end date of task
        /// </summary>
        public DateTime EndDate { get { return endDate; } set { this.endDate = value; } }
        private DateTime endDate;

        /// <summary>
        /// Get and set priority of task
        /// </summary>
        public Priorities Priority 
        {
            get { return priority; } 
            set { this.priority = value; }
        }
        /// <summary>
        /// Tasks.dat stores these by numeric value, so reordering or inserting members changes what
        /// saved priorities read back as.
        /// </summary>
        public enum Priorities { nothing, low, medium, high }
        private Priorities priority;

        /// <summary>
        /// Constructors
        /// </summary>
        public Task() {}
        /// <summary>
        /// XmlSerializer uses the parameterless constructor; AddTask uses this one and always
        /// passes a new Guid.
        /// </summary>
        public Task(Guid _taskID, string _content, string _project, 
                    TaskControl.Categories _category, Priorities _priority,
                    string _note, DateTime _startDate, DateTime _endDate)
        {
            // Add all settings to current task
            taskID = _taskID;
            content = _content;
            project = _project;
            category = _category;
            priority = _priority;
            note = _note;
            startDate = _startDate;
            endDate = _endDate;
        }
        

    }
}
