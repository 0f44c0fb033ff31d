/*
 * The generic counterpart of the plain analytic command, for actions that take a typed argument.
 * It has the same order of steps: a Wi-Fi-only analytics event named after the executed method,
 * haptic feedback except on iOS or when disabled, then the action. Any exception is tagged and
 * swallowed instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.ViewModel
{
  public class AnalyticRelayCommand<T> : RelayCommand<T>, IAllowHapticFeedbackProvider
  {
    public AnalyticRelayCommand(Action<T> execute, Func<T, bool> canExecute)
      : base(execute, canExecute)
    {
      MethodInfo methodInfo = execute.GetMethodInfo();

      TypeName    = methodInfo.DeclaringType.Name;
      ExecuteName = methodInfo.Name;
    }

    /// <summary>
    /// Services are looked up in SimpleIoc each time they are read.
    /// </summary>
    public IAnalyticsService AnalyticsService => SimpleIoc.Default.GetInstance<IAnalyticsService>();

    public IHapticFeedbackService HapticFeedbackService => SimpleIoc.Default.GetInstance<IHapticFeedbackService>();

    public IClientDevice ClientDevice => SimpleIoc.Default.GetInstance<IClientDevice>();

    public string TypeName { get; set; }

    public string ExecuteName { get; set; }

    public bool AllowHapticFeedback { get; set; } = true;

    public override void Execute(object parameter)
    {
      try
      {
        if (ClientDevice != null && ClientDevice.IsWifi)
        {
          AnalyticsService?.TagEvent(ExecuteName, new Dictionary<string, string>
          {
            {"Parameter", parameter.ToAnalyticFriendly()},
            {"Type",      TypeName}
          });
        }

        if (AllowHapticFeedback && ClientDevice?.OS != OS.iOS) HapticFeedbackService?.Feedback();

        // The untyped parameter is handed on, and the RelayCommand base turns it into T.
        base.Execute(parameter);
      }
      catch (Exception exception)
      {
        AnalyticsService?.TagException(exception);
      }
    }
  }
}
