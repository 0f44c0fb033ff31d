/*
 * Wraps an MVVM Light RelayCommand so that each execution is recorded and felt. Every call tags an
 * analytics event, but only on Wi-Fi. It then gives haptic feedback unless the device runs iOS or
 * feedback is turned off, and finally runs the action. The event is named after the executed
 * method and tagged with its declaring type. Anything thrown on the way, the action included, is
 * tagged as an exception and swallowed.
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
  public class AnalyticRelayCommand : RelayCommand, IAllowHapticFeedbackProvider
  {
    public AnalyticRelayCommand(Action execute, Func<bool> canExecute)
      : base(execute, canExecute)
    {
      // Read once here, so the event name and type are fixed for the command's lifetime.
      MethodInfo methodInfo = execute.GetMethodInfo();

      TypeName    = methodInfo.DeclaringType.Name;
      ExecuteName = methodInfo.Name;
    }

    /// <summary>
    /// Resolved from SimpleIoc on every access, not cached.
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

        // A throw from tagging skips the feedback and the action, since all three share one try
        // block.
        if (AllowHapticFeedback && ClientDevice?.OS != OS.iOS) HapticFeedbackService?.Feedback();

        base.Execute(parameter);
      }
      catch (Exception exception)
      {
        AnalyticsService?.TagException(exception);
      }
    }
  }
}
