// Stand-in for the Windows Task Scheduler service and the TaskScheduler package that talks to it,
// used when the program is built off Windows, where that service does not exist. It holds only the
// members the program calls. It reads the task XML files that Windows keeps for each registered
// task (RegistrationInfo, Triggers, Settings/Enabled, Actions/Exec) from the folder named by the
// environment variable TASKSCHEDULER_FOLDER; each subfolder is a task folder. Run times are kept
// by the service, not in the files, so they read as DateTime.MinValue here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskState
    {
        Unknown,
        Disabled,
        Queued,
        Ready,
        Running
    }

    public enum TaskTriggerType
    {
        Event,
        Time,
        Daily,
        Weekly,
        Monthly,
        MonthlyDOW,
        Idle,
        Registration,
        Boot,
        Logon,
        /// <summary>
        /// In Windows and the library, SessionStateChange has the value 11, not 10, and the
        /// library's enum has a further Custom member. A number cast to or from this enum therefore
        /// differs from the library's.
        /// </summary>
        SessionStateChange
    }

    public sealed class TaskService : IDisposable
    {
        public const string FolderSetting = "TASKSCHEDULER_FOLDER";

        public TaskFolder RootFolder
        {
            get { return new TaskFolder(Environment.GetEnvironmentVariable(FolderSetting) ?? "", @"\"); }
        }

        /// <summary>
        /// The body is empty here; the library's TaskService releases its connection to the Task
        /// Scheduler service on Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class TaskFolder
    {
        private readonly string directory;

        internal TaskFolder(string directory, string path)
        {
            this.directory = directory;
            Path = path;
        }

        public string Path { get; }

        public IEnumerable<Task> Tasks
        {
            get
            {
                if (!Directory.Exists(directory))
                    return new Task[0];
                return Directory.GetFiles(directory).OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                    .Select(f => new Task(System.IO.Path.GetFileName(f), Path.TrimEnd('\\') + @"\" + System.IO.Path.GetFileName(f), XDocument.Load(f))).ToList();
            }
        }

        public IEnumerable<TaskFolder> SubFolders
        {
            get
            {
                if (!Directory.Exists(directory))
                    return new TaskFolder[0];
                return Directory.GetDirectories(directory).OrderBy(d => d, StringComparer.OrdinalIgnoreCase)
                    .Select(d => new TaskFolder(d, Path.TrimEnd('\\') + @"\" + System.IO.Path.GetFileName(d))).ToList();
            }
        }
    }

    public sealed class Task
    {
        internal Task(string name, string path, XDocument xml)
        {
            Name = name;
            Path = path;
            Definition = new TaskDefinition(xml.Root);
        }

        public string Name { get; }
        public string Path { get; }
        public TaskDefinition Definition { get; }
        /// <summary>
        /// Only Ready or Disabled come out, read from Settings/Enabled alone. The library asks the
        /// service for the task's live state, so it can also give Running, Queued or Unknown.
        /// </summary>
        public TaskState State => Definition.Settings.Enabled ? TaskState.Ready : TaskState.Disabled;
        public DateTime LastRunTime => DateTime.MinValue;
        public DateTime NextRunTime => DateTime.MinValue;
    }

    public sealed class TaskDefinition
    {
        internal TaskDefinition(XElement task)
        {
            Settings = new TaskSettings { Enabled = ReadEnabled(Child(task, "Settings")) };
            XElement triggers = Child(task, "Triggers");
            Triggers = triggers == null ? new List<Trigger>() : triggers.Elements().Select(t => new Trigger(t)).ToList();
            XElement actions = Child(task, "Actions");
            Actions = new ActionCollection(actions == null ? new XElement[0] : actions.Elements().Where(a => a.Name.LocalName == "Exec"));
        }

        public TaskSettings Settings { get; }
        public IList<Trigger> Triggers { get; }
        public ActionCollection Actions { get; }

        internal static XElement Child(XElement parent, string name)
        {
            return parent?.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        }

        /// <summary>A missing Enabled element means enabled, as in the task schema.</summary>
        internal static bool ReadEnabled(XElement parent)
        {
            XElement enabled = Child(parent, "Enabled");
            return enabled == null || !string.Equals(enabled.Value.Trim(), "false", StringComparison.OrdinalIgnoreCase);
        }
    }

    public sealed class TaskSettings
    {
        public bool Enabled { get; set; }
    }

    public sealed class Trigger
    {
        internal Trigger(XElement trigger)
        {
            Enabled = TaskDefinition.ReadEnabled(trigger);
            string kind = trigger.Name.LocalName.Replace("Trigger", "");
            if (kind == "Calendar")
            {
                if (TaskDefinition.Child(trigger, "ScheduleByWeek") != null)
                    TriggerType = TaskTriggerType.Weekly;
                else if (TaskDefinition.Child(trigger, "ScheduleByMonth") != null)
                    TriggerType = TaskTriggerType.Monthly;
                else if (TaskDefinition.Child(trigger, "ScheduleByMonthDayOfWeek") != null)
                    TriggerType = TaskTriggerType.MonthlyDOW;
                else
                    TriggerType = TaskTriggerType.Daily;
            }
            else
            {
                TriggerType = (TaskTriggerType)Enum.Parse(typeof(TaskTriggerType), kind);
            }
        }

        public bool Enabled { get; }
        public TaskTriggerType TriggerType { get; }
    }

    public sealed class ActionCollection
    {
        private readonly List<string> commandLines;

        internal ActionCollection(IEnumerable<XElement> execActions)
        {
            commandLines = execActions.Select(a => ("\"" + TaskDefinition.Child(a, "Command")?.Value.Trim() + "\" " + TaskDefinition.Child(a, "Arguments")?.Value.Trim()).Trim()).ToList();
        }

        /// <summary>The command line of each program the task starts, one a line.</summary>
        public override string ToString()
        {
            return string.Join(Environment.NewLine, commandLines);
        }
    }
}
