/*
 * Presents a pay summary as a title, a date range, a formatted total and one record view model per
 * record. Records is rebuilt on every read. TotalPayText calls GetTotalPay, which reads Records
 * again and adds up each record's PaidAmount.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Quavilix.Sorbet.ViewModel
{
	public class EmployeePaySummaryViewModel : ExtendedViewModelBase, IViewTitleProvider
	{
		private readonly EmployeePaySummaryData _employeePaySummaryData;

		public EmployeePaySummaryViewModel(EmployeePaySummaryData employeePaySummaryData, IAggregateService aggregateService) : base(aggregateService)
		{
			_employeePaySummaryData = employeePaySummaryData;
		}

		#region Text Properties

		public string ViewTitle => TermValue.EmployeePaySummaryViewTitle;
		public string EmployeePaySummaryTitle => TermValue.EmployeePaySummaryTitle;
		public string TotalPayText { get { return string.Format(TermValue.EmployeePaySummaryTotalPayText, GetTotalPay()); } }
		/// <summary>
		/// "d" is the current culture's short date pattern.
		/// </summary>
		public string DateRangeText => string.Format(TermValue.EmployeePaySummaryDateRangeText, _employeePaySummaryData.Start.ToString("d"), _employeePaySummaryData.End.ToString("d"));

		#endregion

		#region All Records Collection

		/// <summary>
		/// Each read projects new view model instances into a new list, so the result is not
		/// cached.
		/// </summary>
		public List<EmployeePaySummaryRecordViewModel> Records => _employeePaySummaryData.EmployeePaySummaryRecords.Select(CreateViewModel).ToList();

		private EmployeePaySummaryRecordViewModel CreateViewModel(EmployeePaySummaryRecord record)
		{
			return new EmployeePaySummaryRecordViewModel(record, this.AggregateService);
		}

		private string GetTotalPay()
		{
			// An empty record list sums to zero; amounts 12.50 and 7.25 give 19.75, shown as
			// "$19.75" under an en-US culture.
			return this.Records.Sum(vm => vm.PaidAmount).ToString("C");
		}

		#endregion
	}
}
