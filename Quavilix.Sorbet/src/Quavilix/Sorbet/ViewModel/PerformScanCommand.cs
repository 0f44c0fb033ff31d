/*
 * Scan command that turns its parameter into a string before handing it to the analytic relay
 * command base.
 */
using System;

namespace Quavilix.Sorbet.ViewModel
{
    public class PerformScanCommand<T> : AnalyticRelayCommand<T>
    {
        public PerformScanCommand(Action<T> execute, Func<T, bool> canExecute)
            : base(execute, canExecute)
        {
        }

        public override void Execute(object parameter)
        {
            // Null stays null; any other object becomes its ToString() result.
            parameter = parameter?.ToString();
            base.Execute(parameter);
        }
    }
}
