/*
 * Keeps the app's local data in an encrypted database and serves it as cached properties. The
 * constructor sets the database password from a key in secure storage, then creates every table
 * before anything reads them. Getters load rows on first access and keep them in private fields,
 * and writers clear or replace those fields so the next read matches the database. Removals go
 * through one type-switching method. The bulk savers report percentage progress over the messenger
 * under the "SAVINGPROGRESS" token while they write.
 */
using GalaSoft.MvvmLight.Messaging;
using Mango.Domain.Xml;
using Quavilix.Sorbet;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.Providers.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace Quavilix.Sorbet.Service
{
	public partial class DatabaseModelService : IModelService, IResettable, IAsyncResettable
	{
		private readonly IDatabaseService _databaseService;
		private readonly IMessenger _messenger;
		private readonly IResolver _resolver;
		private readonly IApplicationVersionProvider _applicationVersionProvider;
		private readonly ISecureStorageService _secureStorageService;

		private List<ShiftItemBase> _shiftItems;
		private List<Patrol> _patrols;
		private List<CheckPoint> _checkpoints;
		private List<Customer> _customers;
		private List<ValuePair> _skippedReasons;
		private List<ConfigurationGroup> _configurationGroups;
		private Model.Configuration _configuration;
		private MangoModel.Roster _roster;
		private List<SmartDoc> _smartDocs;
		private TaskingWorkloadOptions _workloadOptions;
		private ListOfRosters _listOfRosters;
		private Model.Config _config;
		private ListOfTerms _listOfTerms;
		private AbsenceWrapper _absenceWrapper;
		private Model.RunSheet _runSheet;
		private Model.EmployeePaySummaryData _employeePaySummaryData;
		private Model.VideoCallConfig _videoCallConfig;
		private List<VisualElementBase> _visualElementBases;
		private Dictionary<Guid, List<ValuePair>> _guidValuePairsLookup;

		/// <summary>
		/// The encryption service is used only here to make the first key and is not kept in a
		/// field.
		/// </summary>
		public DatabaseModelService(IDatabaseService databaseService, IMessenger messenger, IEncryptionService encryptionService, ISecureStorageService secureStorageService, IResolver resolver, IApplicationVersionProvider applicationVersionProvider)
		{
			this._databaseService = databaseService;
			this._messenger = messenger;
			this._resolver = resolver;
			this._applicationVersionProvider = applicationVersionProvider;

			this._secureStorageService = secureStorageService;
			// A key is generated and saved under this type's name only when none is stored yet, then
			// read back as the database password, so every later start opens the same database.
			if (string.IsNullOrEmpty(this._secureStorageService.Retrieve(GetType().Name)))
			{
				this._secureStorageService.Save(GetType().Name, encryptionService.GenerateKey());
			}
			// The password is assigned before the first table call, and the key is read back from
			// storage rather than taken from GenerateKey, so a key saved on an earlier start is
			// the one used.
			this._databaseService.DatabasePassword = this._secureStorageService.Retrieve(GetType().Name);

			// Tables are created before the terms are read on the next line, so that read never
			// meets a missing table.
			CreateTables();
			// The terms stored at an earlier logon reach the resolver now, before a page reads one.
			_ = this.ListOfTerms;
		}

		/// <summary>
		/// Creates the table for T through the database service, which makes one table per model
		/// type.
		/// </summary>
		void CreateThenMigrate<T>() where T : class, new()
		{
			this._databaseService.CreateTable<T>();
		}

		/// <summary>
		/// A type named twice in this list just repeats the CreateTable call for it.
		/// </summary>
		void CreateTables()
		{
			CreateThenMigrate<Redirection>();
			CreateThenMigrate<Logon>();
			CreateThenMigrate<Term>();
			CreateThenMigrate<PushNotification>();
			CreateThenMigrate<TaskType>();
			CreateThenMigrate<TaskTypeStep>();
			CreateThenMigrate<TaskingResponse>();
			CreateThenMigrate<TaskTypeStepNavigationChoice>();
			CreateThenMigrate<VisualElementBase>();
			CreateThenMigrate<ValuePair>();
			CreateThenMigrate<VisualElementBind>();
			CreateThenMigrate<ShiftItemBase>();
			CreateThenMigrate<Patrol>();
			CreateThenMigrate<CheckPoint>();
			CreateThenMigrate<Customer>();
			CreateThenMigrate<CustomField>();
			CreateThenMigrate<ShiftItemState>();
			CreateThenMigrate<ConfigurationGroup>();
			CreateThenMigrate<Feature>();
			CreateThenMigrate<TagWriterCheckpoint>();
			CreateThenMigrate<ShiftItemReminder>();
			CreateThenMigrate<Model.Configuration>();
			CreateThenMigrate<Feature>();
			CreateThenMigrate<MangoModel.Roster>();
			CreateThenMigrate<ShiftDataItem>();
			CreateThenMigrate<SmartDoc>();
			CreateThenMigrate<TaskingWorkloadOptions>();
			CreateThenMigrate<TaskingWorkloadOption>();
			CreateThenMigrate<LogonImage>();
			CreateThenMigrate<Model.Config>();
			CreateThenMigrate<TermsSummaryInfo>();
			CreateThenMigrate<ControlRoomContactInfo>();
			CreateThenMigrate<MangoModel.Roster>();
			CreateThenMigrate<Location>();
			CreateThenMigrate<Address>();
			CreateThenMigrate<Coordinate>();
			CreateThenMigrate<Absence>();
			CreateThenMigrate<AbsenceSummary>();
			CreateThenMigrate<ControlRoomEmailAddress>();
			CreateThenMigrate<RecentListEntry>();
			CreateThenMigrate<MangoModel.RosterCheckPointCode>();
			CreateThenMigrate<SignatureValue>();
			CreateThenMigrate<Model.RunSheet>();
			CreateThenMigrate<RunSheetJob>();
			CreateThenMigrate<RunSheetJobActivity>();
			CreateThenMigrate<Model.EmployeePaySummaryData>();
			CreateThenMigrate<EmployeePaySummaryRecord>();
			CreateThenMigrate<Model.VideoCallConfig>();
			CreateThenMigrate<DOLEntry>();
			CreateThenMigrate<DOLEntryComment>();
		}

		public void Update<T>(T item)
		{
			this._databaseService.Update(item);
		}

		/// <summary>
		/// Each type test is a separate if rather than an else-if, so an item matching several
		/// listed types is deleted once per match. An item of an unlisted type, or a null, passes
		/// every test and nothing is deleted.
		/// </summary>
		public void Remove<T>(T item)
		{
			if (item as PushNotification != null)
			{
				RemovePushNotification(item as PushNotification);
			}

			if (item as ShiftItemReminder != null)
			{
				RemoveShiftItemReminder(item as ShiftItemReminder);
			}

			if (item as VisualElementBase != null)
			{
				RemoveVisualElementBase(item as VisualElementBase);
			}

			if (item as VisualElementBind != null)
			{
				RemoveVisualElementBind(item as VisualElementBind);
			}

			if (item as ValuePair != null)
			{
				RemoveValuePair(item as ValuePair);
			}

			if (item as TaskTypeStep != null)
			{
				RemoveTaskTypeStep(item as TaskTypeStep);
			}

			if (item as TaskTypeStepNavigationChoice != null)
			{
				RemoveTaskTypeStepNavigationChoice(item as TaskTypeStepNavigationChoice);
			}

			if (item as TaskingResponse != null)
			{
				this._databaseService.DeleteFromTable(item as TaskingResponse);
			}

			if (item as SignatureValue != null)
			{
				this._databaseService.DeleteFromTable(item as SignatureValue);
			}
		}

		void RemovePushNotification(PushNotification pushNotification)
		{
			this._databaseService.DeleteFromTable(pushNotification);
			// Only push notifications have a cache here, so this is the only removal that drops
			// one; the next PushNotifications read reloads the table.
			_pushNotifications = null;
		}

		void RemoveShiftItemReminder(ShiftItemReminder shiftItemReminder)
		{
			this._databaseService.DeleteFromTable(shiftItemReminder);
		}

		void RemoveVisualElementBase(VisualElementBase visualElementBase)
		{
			this._databaseService.DeleteFromTable(visualElementBase);
		}

		void RemoveVisualElementBind(VisualElementBind visualElementBind)
		{
			this._databaseService.DeleteFromTable(visualElementBind);
		}

		void RemoveValuePair(ValuePair valuePair)
		{
			this._databaseService.DeleteFromTable(valuePair);
		}

		void RemoveTaskTypeStep(TaskTypeStep taskTypeStep)
		{
			this._databaseService.DeleteFromTable(taskTypeStep);
		}

		void RemoveTaskTypeStepNavigationChoice(TaskTypeStepNavigationChoice taskTypeStepNavigationChoice)
		{
			this._databaseService.DeleteFromTable(taskTypeStepNavigationChoice);
		}

		List<PushNotification> GetPushNotifications()
		{
			return this._databaseService.GetTable<PushNotification>().ToList();
		}

		List<PushNotification> _pushNotifications = null;
		public List<PushNotification> PushNotifications
		{
			get
			{
				// The list is loaded from the table on first read and reused until Process,
				// RemovePushNotification or the setter replaces the field.
				return _pushNotifications ?? (_pushNotifications = GetPushNotifications());
			}
			set
			{
				_pushNotifications = value;
			}
		}

		public void Process(PushNotification pushNotification)
		{
			// The item is stamped as saved with the local receive time before insert, and the
			// cache is dropped so the new row shows up on the next read.
			pushNotification.IsSaved = true;
			pushNotification.ReceivedDateTime = DateTime.Now;
			this._databaseService.InsertIntoTable(pushNotification);

			_pushNotifications = null;
		}

		public void Process(TaskTypeStepNavigationChoice taskTypeStepNavigationChoice)
		{
			this._databaseService.InsertIntoTable(taskTypeStepNavigationChoice);
		}

		Redirection _redirection = null;
		public Redirection Redirection
		{
			get
			{
				// On first read the first stored row is used; if the table is empty a blank
				// Redirection is inserted, so the getter never returns null unless the setter
				// assigned null.
				if (_redirection == null)
				{
					_redirection = this._databaseService.GetTable<Redirection>().FirstOrDefault();
					if (_redirection == null)
					{
						_redirection = new Redirection();
						this._databaseService.InsertIntoTable(_redirection);
					}
				}
				// Every read writes the cached object back, so changes made to the returned
				// instance persist without a separate save.
				this._databaseService.Update(_redirection);
				return _redirection;
			}
			set
			{
				// A non-null value replaces every stored row, keeping at most one. A null value
				// only clears the cache, so the stored row is reloaded on the next read.
				if (value != null)
				{
					this._databaseService.DeleteAllFromTable<Redirection>();
					this._databaseService.InsertIntoTable(value);
				}
				_redirection = value;
			}
		}

		Logon _logon = null;
		public Logon Logon
		{
			get
			{
				if (_logon == null)
				{
					// Prefers the row flagged Current and falls back to the first row; with an
					// empty table this stays null and the read returns null.
					_logon = this._databaseService.GetTable<Logon>().FirstOrDefault(logon => logon.Current) ?? this._databaseService.GetTable<Logon>().FirstOrDefault();
				}
				if (_logon != null)
				{
					this._databaseService.Update(_logon);
				}
				return _logon;
			}
			set
			{
				if (value != null)
				{
					Logon currentLogon = null;
					// Every stored logon is reset to not current, and a row whose four fields all
					// match value ignoring case is flagged current again. The fields are
					// upper-cased, so none may be null on either side. If several rows match, all
					// are flagged but the last one found becomes currentLogon.
					foreach (var logon in this._databaseService.GetTable<Logon>())
					{
						logon.Current = false;
						if (logon.AccountKey.ToUpper() == value.AccountKey.ToUpper() &&
							logon.Username.ToUpper() == value.Username.ToUpper() &&
							logon.Password.ToUpper() == value.Password.ToUpper() &&
													 logon.AccountKeyPrefix.ToUpper() == value.AccountKeyPrefix.ToUpper())
						{
							logon.Current = true;
							currentLogon = logon;
						}
						this._databaseService.Update(logon);
					}
					// With no match, value itself is stored as the new current logon, so a logon
					// is never inserted twice for the same four fields.
					if (currentLogon == null)
					{
						value.Current = true;
						this._databaseService.InsertIntoTable(value);
						currentLogon = value;
					}

					// The shift record is looked up by the chosen logon's Id. A missing one is
					// opened from now with no end; an existing one is reopened by pushing its end
					// to DateTime.MaxValue.
					var shiftDataItem = this._databaseService.GetTable<ShiftDataItem>().FirstOrDefault(item => item.LogonId == currentLogon.Id);

					if (shiftDataItem == null)
					{
						if (currentLogon.Current)
						{
							var newShiftDataItem = new ShiftDataItem
							{
								LogonId = currentLogon.Id,
								StartDateTime = DateTime.Now,
								EndDateTime = DateTime.MaxValue,
								NumberOfTasks = 0
							};

							this._databaseService.InsertIntoTable(newShiftDataItem);
						}
					}
					else
					{
						shiftDataItem.EndDateTime = DateTime.MaxValue;
						this._databaseService.Update(shiftDataItem);
					}
					_logon = currentLogon;
				}
				else
				{
					// Assigning null only clears the cache, and the next read selects the current
					// logon from the table again.
					_logon = value;
				}
			}
		}

		List<TaskType> _taskTypes = null;
		public List<TaskType> TaskTypes
		{
			get
			{
				if (_taskTypes == null)
				{
					// An empty table returns an empty list and skips all joins; the result is
					// cached and reused on later reads.
					_taskTypes = this._databaseService.GetTable<TaskType>().ToList();

					if (_taskTypes.Count > 0)
					{
						// Each join keeps only children whose parent id appears in the level
						// above: steps of the loaded types, then navigation choices and visual
						// elements of those steps, then value pairs and binds of those elements. A
						// parent XmlId that occurs twice yields each of its children twice.
						var allTaskTypeSteps = this._databaseService.GetTable<TaskTypeStep>().Join(_taskTypes, taskTypeStep => taskTypeStep.TaskTypeXmlId, taskType => taskType.XmlId, (taskTypeStep, taskType) => taskTypeStep).ToList();
						var allTaskTypeStepNavigationChoices = this._databaseService.GetTable<TaskTypeStepNavigationChoice>().Join(allTaskTypeSteps, taskTypeStepNavigationChoice => taskTypeStepNavigationChoice.TaskTypeStepXmlId, taskTypeStep => taskTypeStep.XmlId, (taskTypeStepNavigationChoice, taskTypeStep) => taskTypeStepNavigationChoice).ToList();
						var allVisualElements = this._databaseService.GetTable<VisualElementBase>().Join(allTaskTypeSteps, visualElementBase => visualElementBase.TaskTypeStepXmlId, taskTypeStep => taskTypeStep.XmlId, (visualElementBase, taskTypeStep) => visualElementBase).ToList();
						var allValuePairs = this._databaseService.GetTable<ValuePair>().Join(allVisualElements, valuePair => valuePair.ParentXmlId, visualElementBase => visualElementBase.XmlId, (valuePair, visualElementBase) => valuePair).ToList();
						var allVisualElementBindVars = this._databaseService.GetTable<VisualElementBind>().Join(allVisualElements, visualElementBind => visualElementBind.SourceVisualElementXmlId, visualElementBase => visualElementBase.XmlId, (visualElementBind, visualElementBase) =>
						{
							return visualElementBind;
						}).ToList();

						// The flat lists are then hung onto the objects level by level, passing
						// each helper the parent's XmlId and the prejoined list, so the full tree
						// is built from one read of each table.
						foreach (var taskType in _taskTypes)
						{
							taskType.Steps = GetTaskTypeSteps(taskType.XmlId, allTaskTypeSteps);
							foreach (var taskTypeStep in taskType.Steps)
							{
								taskTypeStep.VisualElements = GetVisualElements(taskTypeStep.XmlId, allVisualElements);
								foreach (var visualElement in taskTypeStep.VisualElements)
								{
									if (visualElement != null)
									{
										// Only list elements take value pairs, as both their
										// default value and their choices; every non-null element
										// gets its binds.
										if (visualElement as ListVisualElement != null)
										{
											(visualElement as ListVisualElement).DefaultValue = GetValuePair(visualElement.XmlId, allValuePairs);
											(visualElement as ListVisualElement).Values = GetValuePairs(visualElement.XmlId, allValuePairs);
										}
										visualElement.VisualElementBinds = GetVisualElementBinds(visualElement.XmlId, allVisualElementBindVars);
									}
								}

								taskTypeStep.Navigation = GetTaskTypeStepNavigationChoices(taskTypeStep.XmlId, allTaskTypeStepNavigationChoices);
							}
						}
					}
				}
				return _taskTypes;
			}
		}

		public async Task SetTaskTypes(List<TaskType> taskTypes)
		{
			// A null list saves nothing. Progress is integer percent after each saved type: with 3
			// types the messages read 33, 66 and 100. An empty list never enters the loop, so the
			// division is never by zero.
			if (taskTypes != null)
			{
				var totalCountOfTaskTypes = taskTypes.Count;
				var countOfTaskTypes = 0;
				foreach (var taskType in taskTypes)
				{
					countOfTaskTypes++;
					await SetTaskType(taskType);
					this._messenger.Send(string.Format("{0} {1}%", TermValue.SavingSmartFormsText, countOfTaskTypes * 100 / totalCountOfTaskTypes), "SAVINGPROGRESS");
				}
			}
		}

		public string GetImageForLogon(Logon logon)
		{
			string image = string.Empty;
			try
			{
				// The match is exact on key, username and password. When no image row matches,
				// FirstOrDefault gives null, the property read throws, the exception is tagged,
				// and an empty string is returned.
				image = this._databaseService.GetTable<LogonImage>().FirstOrDefault(i => i.AccountKey == logon.AccountKey && i.Username == logon.Username && i.Password == logon.Password).PhotoAsBase64String;
			}
			catch (Exception ex)
			{
				ex.Tag("GetImageForLogon");
			}
			return image;
		}

		public void SetImageForLogon(Logon logon, string image)
		{
			try
			{
				// Each call adds a new row; earlier rows for the same logon remain, and
				// GetImageForLogon returns the first match. Failures are tagged and swallowed.
				this._databaseService.InsertIntoTable(new LogonImage() { AccountKey = logon.AccountKey, Username = logon.Username, Password = logon.Password, PhotoAsBase64String = image });
			}
			catch (Exception ex)
			{
				ex.Tag("SetImageForLogon");
			}
		}

		public async Task SetShiftItems(List<ShiftItemBase> shiftItems)
		{
			try
			{
				if (shiftItems != null)
				{
					var totalCountOfShiftItems = shiftItems.Count;
					var countOfShiftItems = 0;
					// Every stored shift item is deleted first, while the state table is left
					// intact, so states saved for earlier items are looked up again by the
					// incoming items.
					await this._databaseService.DeleteAllFromTableAsync<ShiftItemBase>();
					var shiftItemsStates = this._databaseService.GetTable<ShiftItemState>();
					foreach (var shiftItem in shiftItems)
					{
						countOfShiftItems++;
						await this._databaseService.InsertIntoTableAsync(shiftItem);

						var shiftItemState = GetShiftItemState(shiftItem, shiftItemsStates);

						// An item with no matching state gets a new empty state keyed by its
						// XmlId, so each saved item carries a State afterwards.
						if (shiftItemState == null)
						{
							shiftItemState = new ShiftItemState
							{
								ShiftItemXmlId = shiftItem.XmlId,
							};
							await this._databaseService.InsertIntoTableAsync(shiftItemState);
						}

						shiftItem.State = shiftItemState;

						// With 4 items the messages read 25, 50, 75 and 100 percent.
						this._messenger.Send(string.Format("{0} {1}%", TermValue.CreatingWorkflowText, countOfShiftItems * 100 / totalCountOfShiftItems), "SAVINGPROGRESS");
					}
				}
				// A null list deletes nothing but still sets the cache to null. If any step
				// throws, the exception is tagged and swallowed, the cache is not replaced, and
				// items already written stay in the table.
				_shiftItems = shiftItems;
			}
			catch (Exception ex)
			{
				ex.Tag("SetShiftItems");
			}
		}
	}
}
