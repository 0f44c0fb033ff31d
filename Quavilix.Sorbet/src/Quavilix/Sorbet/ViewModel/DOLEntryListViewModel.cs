/*
 * Holds the entry view models shown on the DOL entry list, built lazily from
 * ModelService.DOLEntries the first time Entries is read with an empty cache. Reset drops the
 * cache and Refresh raises a change for Entries, so Reset then Refresh makes bound views rebuild
 * the list from the model service; delete and the detail screen's back handling both use that
 * pair. On Windows Phone the list is padded with fake entries. Adding an entry navigates to a task
 * type found by a fixed id.
 */
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel
{
	public class DOLEntryListViewModel : ExtendedViewModelBase, IViewTitleProvider, IRefreshable, IPullToRefreshCommander, IResettable,
		IAddEntryCommander, IDeleteCommander
	{
		private List<DOLEntryViewModel> _entries;
		private bool _isRefreshing;

		public DOLEntryListViewModel(IAggregateService aggregateService) : base(aggregateService)
		{
			// Re-notifies IsPushRegistrationIdEmpty each time the device reports a push
			// registration id.
			ClientDevice.PushRegistrationIdAssigned += delegate { this.RaisePropertyChanged(() => IsPushRegistrationIdEmpty); };
		}

		#region Entries Collection

		/// <summary>
		/// Every read calls PopulateEntries, which only fills the list while it is empty, so
		/// reading is cheap once built.
		/// </summary>
		public List<DOLEntryViewModel> Entries
		{
			get
			{
				if (this._entries == null)
				{
					this._entries = new List<DOLEntryViewModel>();
				}

				PopulateEntries();

				return this._entries;
			}
		}

		private void PopulateEntries()
		{
			// Only an empty list with a non-null source is filled; if DOLEntries is null nothing
			// is added, not even fakes. An empty list is checked again on every read, so entries
			// that arrive later are picked up.
			if (this._entries.Count == 0 && ModelService.DOLEntries != null)
			{
				if (ModelService.DOLEntries.Count > 0)
				{
					foreach (var entry in ModelService.DOLEntries) this._entries.Add(CreateViewModel(entry));
				}

				if (this.ClientDevice.OS == OS.WindowsPhone)
				{
					// Pads to at least four rows: one real entry gets three fakes, five real
					// entries get none.
					while (this._entries.Count < 4)
					{
						this._entries.Add(CreateFakeViewModel());
					}
				}
			}
		}

		private DOLEntryViewModel CreateViewModel(DOLEntry entry)
		{
			return new DOLEntryViewModel(entry, this.AggregateService);
		}

		/// <summary>
		/// Placeholder entry with a fresh Guid; IsFake lets tap handling skip it.
		/// </summary>
		private DOLEntryViewModel CreateFakeViewModel()
		{
			DOLEntryViewModel vm = new DOLEntryViewModel(
				new DOLEntry
				{
					Location = "Site A",
					Category = "Incident",
					Subject = "Damage",
					CreatedBy = "Jane Doe",
					Title = "Broken Window",
					CreatedAt = DateTime.Now,
					XmlId = Guid.NewGuid()
				}, this.AggregateService);
			vm.IsFake = true;

			return vm;
		}

		/// <summary>
		/// The next Entries read creates a new list and repopulates it.
		/// </summary>
		public void Reset()
		{
			this._entries = null;
		}

		#endregion

		#region Text Properties

		public string ViewTitle => TermValue.DOLEntryListViewTitle;
		public string DOLEntryListTitle => TermValue.DOLEntryListTitle;

		#endregion

		#region IRefreshable

		public void Refresh()
		{
			this.RaisePropertyChanged(() => Entries);
		}

		#endregion

		#region IRefreshableAsync

		public async void ExecutePullToRefresh()
		{
			// Whether or not the body throws, finally leaves both IsBusy and IsRefreshing false.
			try
			{
				if (!CanExecutePullToRefresh) { IsBusy = true; }
				IsRefreshing = true;
			}
			catch (Exception e) { e.Tag("ExecutePullToRefresh"); }
			finally
			{
				IsBusy = false;
				IsRefreshing = false;
			}
		}

		public ICommand PerformPullToRefresh => CreateCommand(ExecutePullToRefresh, delegate { return this.CanExecutePullToRefresh; });
		public bool CanExecutePullToRefresh => true;

		/// <summary>
		/// Notifies only on a real change.
		/// </summary>
		public bool IsRefreshing
		{
			get => this._isRefreshing;
			set
			{
				if (this._isRefreshing != value)
				{
					this._isRefreshing = value;
					this.RaisePropertyChanged(() => this.IsRefreshing);
				}
			}
		}

		#endregion

		#region PerformAddEntry Command

		public ICommand PerformAddEntry => CreateCommand(ExecuteAddEntry, delegate { return this.CanExecuteAddEntry; });
		public bool CanExecuteAddEntry => true;

		public void ExecuteAddEntry()
		{
			// Looks up the task type by a fixed id and builds its view model with this list as the
			// second argument; if no task type matches, the null-conditional yields null and no
			// navigation is sent.
			var entryTaskType = ModelService.TaskTypes.FirstOrDefault(tt => tt.XmlId == Guid.Parse("7cf848f1-85b3-45f2-a729-1d55ae78088d")) // DOLEntry TaskType
				?.CreateViewModel(this.AggregateService, this);
			if (entryTaskType != null)
			{
				SendNavigationMessage(NavigationMessageType.TaskType, entryTaskType);
			}
		}

		public string AddEntryCommandText => TermValue.AddEntryCommandText;
		public string AddEntryCommandImage => CommandImage.AddEntry;

		#endregion

		#region PerformDelete Command

		public ICommand PerformDelete => CreateCommand(ExecuteDelete, delegate { return this.CanExecuteDelete; });
		public bool CanExecuteDelete => true;

		/// <summary>
		/// Model data goes first, then the cached view models, then the view is told to reread
		/// Entries, so it rebuilds from whatever ModelService.DOLEntries now holds.
		/// </summary>
		public void ExecuteDelete()
		{
			ModelService.RemoveAll<DOLEntry>();
			ModelService.RemoveAll<DOLEntryComment>();
			this.Reset();
			this.Refresh();
		}

		public string DeleteCommandText => TermValue.DeleteCommandText;
		public string DeleteCommandImage => CommandImage.Delete;

		#endregion
	}
}
