/*
 * Collects beacon devices that arrive through the messenger into an observable list. A device is
 * kept only if its UUID parses as a Guid that matches a checkpoint with ParentType NotSet. The
 * device is then labeled with that checkpoint's code. Clearing empties the list.
 */
using Quavilix.Sorbet.Estimotes;
using static Quavilix.Sorbet.ViewModel.Images;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Quavilix.Sorbet.ViewModel
{
	public class EstimotesViewModel : ExtendedViewModelBase, IClearCommander
	{
		/// <summary>
		/// Bound views receive add and clear notifications from this collection.
		/// </summary>
		public ObservableCollection<EstimoteViewModel> Estimotes { get; set; } = new ObservableCollection<EstimoteViewModel>();

		public EstimotesViewModel(IAggregateService aggregateService) : base(aggregateService)
		{
			// Beacons are sent as EstimoteDevice (as the task list takes them), so devices of any
			// IEstimoteDevice type are taken.
			Messenger.Register<IEstimoteDevice>(this, MessageToken.Process, true, ProcessEstimoteDevice);
		}

		private void ProcessEstimoteDevice(IEstimoteDevice estimoteDevice)
		{
			Guid uuidAsGuid;
			// A UUID that is not a Guid is dropped. There is no duplicate check, so a device
			// received twice is added twice.
			if (Guid.TryParse(estimoteDevice.Uuid, out uuidAsGuid))
			{
				var checkpoint = ModelService.Checkpoints.FirstOrDefault(point => point.XmlId == uuidAsGuid && point.ParentType == CheckpointParentType.NotSet);
				if (checkpoint != null)
				{
					// The checkpoint code becomes the friendly name shown beside the shortened
					// UUID.
					var context = checkpoint.CheckPointCode;
					Estimotes.Add(new EstimoteViewModel(estimoteDevice, context));
				}
			}
		}

		#region PerformClear Command

		public ICommand PerformClear => CreateCommand(ExecuteClear, delegate { return this.CanExecuteClear; });
		public bool CanExecuteClear => true;

		public void ExecuteClear()
		{
			// Removes every collected device; later messages start filling the list again.
			this.Estimotes.Clear();
		}

		public string ClearCommandText => TermValue.ClearCommandText;
		public string ClearCommandImage => CommandImage.Clear;

		#endregion
	}
}
