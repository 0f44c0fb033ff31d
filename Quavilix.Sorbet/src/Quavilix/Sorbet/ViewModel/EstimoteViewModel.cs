/*
 * Pairs a beacon device with a display name, showing a shortened form of its UUID.
 */
using Quavilix.Sorbet.Estimotes;
using Quavilix.Sorbet.Service;

namespace Quavilix.Sorbet.ViewModel
{
	public class EstimoteViewModel : BasicViewModelBase
	{
		private readonly IEstimoteDevice _estimoteDevice;

		public EstimoteViewModel(IEstimoteDevice estimoteDevice, string friendlyName)
		{
			_estimoteDevice = estimoteDevice;
			FriendlyName = friendlyName;
		}

		/// <summary>
		/// Shows only the first five characters; a Uuid shorter than five characters makes
		/// Substring throw.
		/// </summary>
		public string Uuid => _estimoteDevice.Uuid.Substring(0, 5);

		public string FriendlyName { get; }
	}
}
