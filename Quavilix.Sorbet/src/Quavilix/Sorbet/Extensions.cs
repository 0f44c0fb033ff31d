/*
 * Extension helpers for sentence casing and analytics reporting. TagEvent sends events to an
 * analytics service, gated on the device's Wi-Fi state by default. Tag and Warn report exceptions
 * through one analytics service taken from the MvvmLight container. Before reporting, both unwrap
 * reflection wrappers with FindMeaningfulException.
 */
using GalaSoft.MvvmLight.Ioc;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;


namespace Quavilix.Sorbet {
    public static class Extensions {
        /// <summary>
        /// Resolved once, when the class is first initialized; if it is null, Tag and Warn send
        /// nothing.
        /// </summary>
        private static IAnalyticsService AnalyticsService { get; } = SimpleIoc.Default.GetInstance<IAnalyticsService>();

        public static string ToSentence(this string input) {
            try {
                string lowerCase = input.ToLower();
                // The input is lowercased, then the first letter and any ". x" match is
                // uppercased: "HELLO. WORLD" becomes "Hello. World".
                return new System.Text.RegularExpressions.Regex(@"(^[a-z])|\.\s+(.)", System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
                    .Replace(lowerCase, s => s.Value.ToUpper());
            } catch (Exception) { //Regex was failing for a couple of our strings, so, to be on the safe side, we return the original.
                return input;
            }
        }


        /// <summary>
        /// When eventName is omitted, it takes the calling member's name; with checkWifi true, the
        /// event is sent only while the device reports Wi-Fi.
        /// </summary>
        public static void TagEvent(this IAnalyticsService analyticsService, [CallerMemberName] string eventName = "", Dictionary<string, string> attributes = null, bool checkWifi = true) {
            if (checkWifi) {
                if (ViewModelLocator.Current.AggregateService.ClientDevice.IsWifi) {
                    analyticsService.TagEvent(eventName, attributes);
                }
            } else {
                analyticsService.TagEvent(eventName, attributes);
            }
        }

        public static void TagEvent(this IAnalyticsService analyticsService, [CallerMemberName] string eventName = "", bool checkWifi = true) {
            if (checkWifi) {
                if (ViewModelLocator.Current.AggregateService.ClientDevice.IsWifi) {
                    analyticsService.TagEvent(eventName, null);
                }
            } else {
                analyticsService.TagEvent(eventName, null);
            }
        }

        /// <summary>
        /// Recursively unwraps nested TargetInvocationExceptions, so that the exception thrown
        /// inside a reflected call is reported.
        /// </summary>
        public static Exception FindMeaningfulException(this Exception exception) {
            if (exception is TargetInvocationException) {
                return exception.InnerException.FindMeaningfulException();
            }

            return exception;
        }

        /// <summary>
        /// Reported as an exception; Warn below sends the same data as a warning.
        /// </summary>
        public static void Tag(this Exception exception, [CallerMemberName] string eventName = "", Dictionary<string, string> attributes = null) {
            exception = FindMeaningfulException(exception);
            AnalyticsService?.TagException(
                exception,
                eventName,
                attributes);
        }

        public static void Warn(this Exception exception, [CallerMemberName] string eventName = "", Dictionary<string, string> attributes = null) {
            exception = FindMeaningfulException(exception);
            AnalyticsService?.TagWarning(
                exception,
                eventName,
                attributes);
        }
    }
}
