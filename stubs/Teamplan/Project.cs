// Stand-in for the Teamplan host's interop assembly: a project held in memory and loaded from an
// XML file of its own. The host is not on these machines and is not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Teamplan
{
    public enum ppObjectType { ppTask, ppMilestone }

    public enum ppTqlQueryOption { ppNoExpansion }

    public enum ppExecLocale { ppExecuteOnServer }

    public class Project
    {
        [XmlElement("ProgressPeriod")]
        public List<ProgressPeriod> ProgressPeriods = new List<ProgressPeriod>();

        [XmlElement("Task", typeof(Task))]
        [XmlElement("Milestone", typeof(Milestone))]
        public List<TaskBase> Tasks = new List<TaskBase>();

        /// <summary>The name of the open transaction, or null when none is open.</summary>
        [XmlIgnore]
        public string Transaction;

        public static Project Load(string path)
        {
            using (var stream = File.OpenRead(path))
                return (Project)new XmlSerializer(typeof(Project)).Deserialize(stream);
        }

        /// <summary>Runs a TQL query over the project's objects: one object[] a row, in column order.</summary>
        public object ExecuteTQL(string tql, ppTqlQueryOption option, ppExecLocale locale)
        {
            return new Tql(tql).Execute(this);
        }

        /// <summary>The objects whose ID is each row's first value.</summary>
        public object[] ObjectsFromID(object rows)
        {
            var all = ProgressPeriods.Cast<ObjectBase>().Concat(Tasks).ToList();
            return ((IEnumerable<object[]>)rows)
                .Select(row => (object)all.First(o => o.ID == Convert.ToInt32(row[0])))
                .ToArray();
        }

        public void StartTransaction(string name)
        {
            Transaction = name;
        }

        public void EndTransaction()
        {
            Transaction = null;
        }
    }

    public abstract class ObjectBase
    {
        [XmlAttribute]
        public int ID;
    }

    public class ProgressPeriod : ObjectBase
    {
        [XmlAttribute]
        public DateTime ReportDate;
    }

    public abstract class TaskBase : ObjectBase
    {
        [XmlAttribute]
        public string Name = "";
        [XmlAttribute]
        public string BarName = "";
        [XmlAttribute]
        public string PathName = "";
        [XmlAttribute]
        public string TaskOrderString = "";
        [XmlAttribute]
        public DateTime Start;
        [XmlAttribute]
        public DateTime End;

        public abstract ppObjectType ObjectType { get; }

        public string UniqueTaskId => ID.ToString();
    }

    public class Task : TaskBase
    {
        [XmlAttribute]
        public int OverallPercentComplete;

        /// <summary>The progress period handed to the last MarkOverallPercentComplete.</summary>
        [XmlIgnore]
        public ProgressPeriod ProgressPeriod;

        public override ppObjectType ObjectType => ppObjectType.ppTask;

        public void MarkOverallPercentComplete(int percent, ProgressPeriod period)
        {
            OverallPercentComplete = percent;
            ProgressPeriod = period;
        }
    }

    public class Milestone : TaskBase
    {
        [XmlAttribute]
        public bool Complete;

        public override ppObjectType ObjectType => ppObjectType.ppMilestone;

        public void MarkComplete(bool complete)
        {
            Complete = complete;
        }
    }
}
