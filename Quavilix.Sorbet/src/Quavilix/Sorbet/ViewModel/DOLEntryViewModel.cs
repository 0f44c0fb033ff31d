/*
 * Wraps one DOL entry for the list row and the detail screen, exposing its fields and a lazily
 * built list of comment view models taken from ModelService.DOLEntryComments by matching
 * DOLEntryXmlId. Each comment view model gets this entry as parent and sets CurrentDOLEntryComment
 * when expanded, while every read of Comments resets the current comment to the first one. Going
 * back sends Reset then Refresh to DOLEntryListViewModel so the list rebuilds. Adding a comment
 * navigates to a task type with this entry attached.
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
	public class DOLEntryViewModel : ExtendedViewModelBase, IFakeable, IAddCommentCommander, IViewTitleProvider, IRefreshable,
		IPullToRefreshCommander, IResettable, IItemTappedCommander, IBackHandler
	{
		private readonly DOLEntry _entry;
		private List<DOLEntryCommentViewModel> _comments;
		private bool _isRefreshing;
		private DOLEntryCommentViewModel _currentDOLEntryComment;

		public DOLEntryViewModel(DOLEntry entry, IAggregateService aggregateService) : base(aggregateService)
		{
			this._entry = entry;
		}

		#region Text Properties

		public string CreatedBy => this._entry.CreatedBy;
		public string CreatedAt => _entry.CreatedAt.ToString("dd/MM HH:mm");
		public string Location => this._entry.Location;
		public string Category => this._entry.Category;
		public string Subject => this._entry.Subject;
		/// <summary>
		/// Wrapped in parentheses: "Broken Window" shows as "(Broken Window)".
		/// </summary>
		public string Title => $"({this._entry.Title})";

		public string CommentsCountText => TermValue.CommentsCountText;
		/// <summary>
		/// Fake padding is excluded, so two real comments plus four fakes gives "2". Reading this
		/// reads Comments, which also resets the current comment.
		/// </summary>
		public string CommentsCount => this.Comments.Where(vm => !vm.IsFake).Count().ToString();

		public string Link => "at";

		public bool IsFake { get; set; }
		public Guid XmlId => _entry.XmlId;

		#endregion

		#region PerformAddComment Command

		public ICommand PerformAddComment => CreateCommand(ExecuteAddComment, delegate { return this.CanExecuteAddComment; });
		public bool CanExecuteAddComment => true;

		public void ExecuteAddComment()
		{
			// Same fixed-id lookup as for entries; if nothing matches, no navigation happens.
			var commentTaskType = ModelService.TaskTypes.FirstOrDefault(tt => tt.XmlId == Guid.Parse("51804e7f-6b6e-4ff3-9d28-e67593cebe74")) // DOLEntryComment TaskType
				?.CreateViewModel(this.AggregateService, this);
			if (commentTaskType != null)
			{
				// The created task view model gets this entry as its current entry before
				// navigation.
				commentTaskType.CurrentDOLEntryViewModel = this;
				SendNavigationMessage(NavigationMessageType.TaskType, commentTaskType);
			}
		}

		public string AddCommentCommandText => TermValue.AddCommentCommandText;
		public string AddCommentCommandImage => CommandImage.AddComment;

		#endregion

		#region Comments Collection

		/// <summary>
		/// Each read sets CurrentDOLEntryComment to the first comment, or null when the list is
		/// empty, replacing any comment chosen through expand.
		/// </summary>
		public List<DOLEntryCommentViewModel> Comments
		{
			get
			{
				if (this._comments == null)
				{
					this._comments = new List<DOLEntryCommentViewModel>();
				}

				PopulateComments();

				CurrentDOLEntryComment = this._comments.FirstOrDefault(); // make the first comment the current comment;

				return this._comments;
			}
		}

		private void PopulateComments()
		{
			// Only an empty list is filled, so repeated reads add no duplicates.
			if (this._comments.Count == 0)
			{
				var comments = ModelService.DOLEntryComments.Where(comment => comment.DOLEntryXmlId == this._entry.XmlId).ToList();
				if (comments.Count > 0)
				{
					foreach (var comment in comments) this._comments.Add(CreateViewModel(comment));
				}

				if (this.ClientDevice.OS == OS.WindowsPhone)
				{
					// Pads to at least six rows: no real comments gives six fakes, two gives four.
					while (this._comments.Count < 6)
					{
						this._comments.Add(CreateFakeViewModel());
					}
				}
			}
		}

		private DOLEntryCommentViewModel CreateViewModel(DOLEntryComment comment)
		{
			return new DOLEntryCommentViewModel(comment, this, this.AggregateService);
		}

		/// <summary>
		/// Placeholder with Guid.Empty as XmlId; it still gets this entry as parent, so expanding
		/// it works like a real comment.
		/// </summary>
		private DOLEntryCommentViewModel CreateFakeViewModel()
		{
			DOLEntryCommentViewModel vm = new DOLEntryCommentViewModel(
				new DOLEntryComment
				{
					Comment = "Fake Comment",
					XmlId = Guid.Empty
				}, this, this.AggregateService);
			vm.IsFake = true;

			return vm;
		}

		public void Reset()
		{
			// The next Comments read rebuilds from the model service.
			this._comments = null;
		}

		#endregion

		#region IViewTitleProvider

		public string ViewTitle => TermValue.DOLEntryViewTitle;

		#endregion

		#region IRefreshable

		public void Refresh()
		{
			this.RaisePropertyChanged(() => Comments);
			// CommentsCount is re-notified 250 ms after Comments, through DelayedActionService.
			this.DelayedActionService.ProcessDelayedAction(TimeSpan.FromMilliseconds(250), () => this.RaisePropertyChanged(() => CommentsCount));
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
			get => _isRefreshing;
			set
			{
				if (_isRefreshing != value)
				{
					_isRefreshing = value;
					this.RaisePropertyChanged(() => this.IsRefreshing);
				}
			}
		}

		#endregion

		#region IItemTappedCommander

		public bool CanExecuteItemTapped => true;

		public ICommand PerformItemTapped
		{
			// The tapped item is passed to ExecuteItemTapped as an object.
			get { return this.CreateCommand<object>(ExecuteItemTapped, item => { return CanExecuteItemTapped; }); }
		}

		/// <summary>
		/// Set by a comment's ExecuteExpand and by each Comments read; notifies only on change.
		/// </summary>
		public DOLEntryCommentViewModel CurrentDOLEntryComment
		{
			get => _currentDOLEntryComment;
			set
			{
				if (value != _currentDOLEntryComment)
				{
					_currentDOLEntryComment = value;
					RaisePropertyChanged("CurrentDOLEntryComment");
				}
			}
		}

		public void ExecuteItemTapped(object item)
		{
			try
			{
				// Only a non-fake DOLEntryViewModel navigates; any other item, such as a comment
				// view model, is ignored.
				var viewModel = item as DOLEntryViewModel;
				if (viewModel != null && !viewModel.IsFake)
				{
					SendNavigationMessage(NavigationMessageType.DOLEntry, viewModel);
				}
			}
			catch (ErrorException e)
			{
				// ErrorException is caught before the general handler, so it is processed without
				// the WorkloadOptions argument.
				ProcessException(e);
			}
			catch (Exception e)
			{
				ProcessException(e, NavigationMessageType.WorkloadOptions);
			}
		}

		#endregion

		#region IBackHandler

		public void HandleBack()
		{
			// Reset must come first so the list drops its cached entries before Refresh makes the
			// view reread them; the other order would show the stale list.
			this.SendActionMessage<DOLEntryListViewModel>(ActionMessageType.Reset);
			this.SendActionMessage<DOLEntryListViewModel>(ActionMessageType.Refresh);
		}

		#endregion
	}
}
