/*
 * Wraps one DOL entry comment for display, exposing its text, image, author and a short timestamp,
 * and tracks whether the comment is shown expanded. Expanding goes through the owning
 * DOLEntryViewModel: the command first makes this comment the parent's CurrentDOLEntryComment,
 * then toggles its own IsExpanded flag.
 */
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel
{
	public class DOLEntryCommentViewModel : ExtendedViewModelBase, IFakeable, IExpandCommander
	{
		private readonly DOLEntryComment _comment;
		private readonly DOLEntryViewModel _parent;
		private bool _isExpanded;

		public DOLEntryCommentViewModel(DOLEntryComment comment, DOLEntryViewModel parent, IAggregateService aggregateService) : base(aggregateService)
		{
			_comment = comment;
			_parent = parent;
		}

		public bool IsFake { get; set; }

		#region Properties

		public string Comment => _comment.Comment;
		public string ImageBase64 => _comment.ImageBase64;
		public string CreatedBy => _comment.CreatedBy;
		/// <summary>
		/// Day, month and 24-hour time with no year, so 14:07 on 5 March gives "05/03 14:07"; the
		/// "/" is replaced by the current culture's date separator.
		/// </summary>
		public string CreatedAt => _comment.CreatedAt.ToString("dd/MM HH:mm");

		#endregion

		#region PerformExpand Command

		public ICommand PerformExpand => CreateCommand(ExecuteExpand, delegate { return this.CanExecuteExpand; });
		public bool CanExecuteExpand => true;

		public void ExecuteExpand()
		{
			// The parent is told before the flag flips, so the parent's current comment is already
			// this one when IsExpanded listeners react.
			_parent.CurrentDOLEntryComment = this;
			IsExpanded = !IsExpanded;
		}

		public string ExpandCommandText => TermValue.ExpandCommandText;

		public string ExpandCommandImage => Images.CommandImage.Expand;

		public bool IsExpanded
		{
			get => _isExpanded;
			set
			{
				// Notifies only on a real change, so setting the same value again raises nothing.
				if (value != _isExpanded)
				{
					_isExpanded = value;
					RaisePropertyChanged("IsExpanded");
				}
			}
		}

		#endregion
	}
}
