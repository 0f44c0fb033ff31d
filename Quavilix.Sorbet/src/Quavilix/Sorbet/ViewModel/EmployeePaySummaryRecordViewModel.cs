/*
 * Turns one pay summary record into display strings by passing its values as format arguments to
 * TermValue templates. PaidAmount stays a decimal so the summary view model can add the amounts
 * together.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;

namespace Quavilix.Sorbet.ViewModel
{
	public class EmployeePaySummaryRecordViewModel : ExtendedViewModelBase
	{
		private readonly EmployeePaySummaryRecord _employeePaySummaryRecord;

		public EmployeePaySummaryRecordViewModel(EmployeePaySummaryRecord employeePaySummaryRecord, IAggregateService aggregateService) : base(aggregateService)
		{
			_employeePaySummaryRecord = employeePaySummaryRecord;
		}

		#region Text Properties

		public string LocationText => string.Format(TermValue.EmployeePaySummaryRecordLocationText, _employeePaySummaryRecord.Location);
		/// <summary>
		/// Start and end use year-month-day and 24-hour time.
		/// </summary>
		public string ShiftStartText => string.Format(TermValue.EmployeePaySummaryRecordShiftStartText, _employeePaySummaryRecord.ShiftStart.ToString("yyyy-MM-dd HH:mm"));
		public string ShiftEndText => string.Format(TermValue.EmployeePaySummaryRecordShiftEndText, _employeePaySummaryRecord.ShiftEnd.ToString("yyyy-MM-dd HH:mm"));
		public decimal PaidAmount => _employeePaySummaryRecord.PaidAmount;
		/// <summary>
		/// "C" formats the amount in the current culture's currency format before it goes into the
		/// template.
		/// </summary>
		public string PaidAmountText => string.Format(TermValue.EmployeePaySummaryRecordPaidAmountText, PaidAmount.ToString("C"));

		#endregion
	}
}
