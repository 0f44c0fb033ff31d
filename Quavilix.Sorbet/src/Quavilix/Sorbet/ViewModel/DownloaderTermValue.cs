/*
 * Holds four settable strings: a title and message for a no-connectivity case and for an error
 * case.
 */
namespace Quavilix.Sorbet.ViewModel
{
	public class DownloaderTermValue
	{
		public string NoConnectivityTitle { get; set; }
		public string NoConnectivityMessage { get; set; }
		public string ErrorTitle { get; set; }
		public string ErrorMessage { get; set; }
	}
}
