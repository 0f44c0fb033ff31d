/*
 * Container for a set of workload options. The options come from repeated Option elements and,
 * like ProceedToMessageInfo, stay out of its SQLite table, which stores only the Guid, the action
 * and the generated Id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quavilix.Sorbet.Model;
using SQLite.Net.Attributes;

namespace Quavilix.Sorbet.MangoModel
{
    [XmlType(AnonymousType = true)]
    public class TaskingWorkloadOptions
    {
		[XmlAttribute]
		public Guid XmlId 
		{ 
			get; 
			set; 
		}

		[XmlAttribute]
		public ActionToPerformType ActionToPerform 
		{ 
			get; 
			set; 
		}

        [XmlElement("Option"), Ignore]
        public List<TaskingWorkloadOption> Options 
		{
			get; 
			set; 
		}

		[Ignore, XmlElement]
		public ProceedToMessageInfo ProceedToMessageInfo 
		{
			get; 
			set; 
		}

		[PrimaryKey, AutoIncrement]
		public int Id
		{
			get;
			set;
		}
    }
}
