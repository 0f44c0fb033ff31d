/*
 * Extension methods that adapt Android and service APIs for the shared app code. The SOAP wrappers
 * turn each event-based operation on the generated SalsaSoapClient into a Task. Each call
 * subscribes its own handler, passes its own task as the user state, and arms a timeout read from
 * CancellationTokenSourceTimeSpan at that moment. TransferCompletion then settles the task and
 * detaches both. Image helpers subsample, scale, rotate and re-encode photos, and notification
 * helpers carry Title, Message and Type between FCM data, intents and built notifications under
 * one set of keys. The rest dispatch scans, format colors and bitmaps, turn failed REST bodies
 * into exceptions and add request headers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Firebase.Messaging;
using Newtonsoft.Json;
using RestSharp.Portable;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Shared.Droid.SalsaWebService;
using Xamarin.Forms;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public static class Extensions
    {
        /// <summary>
        /// The timeout applied to every SOAP wrapper below, 60 seconds unless changed. Each wrapper
        /// reads it when the call starts, so a change affects later calls only, never calls already
        /// in flight.
        /// </summary>
        public static TimeSpan CancellationTokenSourceTimeSpan { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Resolved once for the whole class from the SimpleIoc default container and shared by
        /// every scan. It may be null, which RaiseScanEventHandler allows for.
        /// </summary>
        private static IAnalyticsService AnalyticsService { get; } = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IAnalyticsService>();

        #region IntentAndicator
        /// <summary>
        /// These keys are shared by FCM data payloads, intent extras and the bundle built in
        /// CreatePendingIntent. Renaming one breaks the round trip between CreatePendingIntent and
        /// both GetPushNotification overloads.
        /// </summary>
        public const string Title = "Title";
        public const string Message = "Message";
        public const string Type = "Type";
        #endregion

        #region SalsaWebService.Extensions
        /// <summary>
        /// Every wrapper in this region follows the same steps, shown here once. It arms a timeout,
        /// subscribes a handler that captures itself, and starts the generated async call with the
        /// task as user state. It then returns the task, which ends with the completed event args,
        /// the call's error, or a cancellation.
        /// </summary>
        public static Task<PreAuthenticateCompletedEventArgs> PreAuthenticateAsyncTask(this SalsaSoapClient client, string accountKey, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<PreAuthenticateCompletedEventArgs>();

            // The timer starts before the request is sent, so the timeout covers the whole round
            // trip. When it fires first, the task is cancelled, and a reply that arrives later is
            // dropped by TransferCompletion's Try* calls. When the reply comes first, the detach
            // action disposes this registration so the callback cannot run.
            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            // The handler is declared as null before it is assigned so the lambda can refer to
            // itself and unsubscribe from inside its own body.
            EventHandler<PreAuthenticateCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.PreAuthenticateCompleted -= handler; ctr.Dispose(); });
            // The handler subscribes before the call starts, so a completion raised quickly cannot
            // be missed.
            client.PreAuthenticateCompleted += handler;
            // The options are serialized here, on the calling thread. The task completion source
            // is passed as user state so TransferCompletion can tell this call's reply from any
            // other PreAuthenticate call on the same client.
            client.PreAuthenticateAsync(accountKey, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Same wrapper pattern. Unlike PreAuthenticate and CompatibilityCheck, this call and those
        /// that follow also send the user name, password and device string.
        /// </summary>
        public static Task<AuthenticateCompletedEventArgs> AuthenticateAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<AuthenticateCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<AuthenticateCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.AuthenticateCompleted -= handler; ctr.Dispose(); });
            client.AuthenticateCompleted += handler;
            client.AuthenticateAsync(accountKey, userName, password, device, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestTaskingCompletedEventArgs> RequestTaskingAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestTaskingCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestTaskingCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestTaskingCompleted -= handler; ctr.Dispose(); });
            client.RequestTaskingCompleted += handler;
            client.RequestTaskingAsync(accountKey, userName, password, device, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }
        
        public static Task<RequestTaskTypesCompletedEventArgs> RequestTaskTypesAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string taskTypeListXml, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestTaskTypesCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestTaskTypesCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestTaskTypesCompleted -= handler; ctr.Dispose(); });
            client.RequestTaskTypesCompleted += handler;
            client.RequestTaskTypesAsync(accountKey, userName, password, device, taskTypeListXml, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<ConfirmDownloadResponseCompletedEventArgs> ConfirmDownloadResponseAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string confirmationCode, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<ConfirmDownloadResponseCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<ConfirmDownloadResponseCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.ConfirmDownloadResponseCompleted -= handler; ctr.Dispose(); });
            client.ConfirmDownloadResponseCompleted += handler;
            client.ConfirmDownloadResponseAsync(accountKey, userName, password, device, confirmationCode, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestCheckPointCompletedEventArgs> RequestCheckPointAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string customerCode, string checkpointCode, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestCheckPointCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestCheckPointCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestCheckPointCompleted -= handler; ctr.Dispose(); });
            client.RequestCheckPointCompleted += handler;
            client.RequestCheckPointAsync(accountKey, userName, password, device, customerCode, checkpointCode, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestCheckPointOffSiteInfoCompletedEventArgs> RequestCheckPointOffSiteInfoAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string checkpointCode, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestCheckPointOffSiteInfoCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestCheckPointOffSiteInfoCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestCheckPointOffSiteInfoCompleted -= handler; ctr.Dispose(); });
            client.RequestCheckPointOffSiteInfoCompleted += handler;
            client.RequestCheckPointOffSiteInfoAsync(accountKey, userName, password, device, checkpointCode, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestCheckPointsOfCustomerCompletedEventArgs> RequestCheckPointsOfCustomerAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string customerCode, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestCheckPointsOfCustomerCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestCheckPointsOfCustomerCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestCheckPointsOfCustomerCompleted -= handler; ctr.Dispose(); });
            client.RequestCheckPointsOfCustomerCompleted += handler;
            client.RequestCheckPointsOfCustomerAsync(accountKey, userName, password, device, customerCode, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestConfigurationCompletedEventArgs> RequestConfigurationAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string configurationUse, string groupFilter, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestConfigurationCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestConfigurationCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestConfigurationCompleted -= handler; ctr.Dispose(); });
            client.RequestConfigurationCompleted += handler;
            client.RequestConfigurationAsync(accountKey, userName, password, device, configurationUse, groupFilter, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestCustomerCompletedEventArgs> RequestCustomerAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string customerCode, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestCustomerCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestCustomerCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestCustomerCompleted -= handler; ctr.Dispose(); });
            client.RequestCustomerCompleted += handler;
            client.RequestCustomerAsync(accountKey, userName, password, device, customerCode, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestCustomerOffSiteInfoCompletedEventArgs> RequestCustomerOffSiteInfoAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string customerCode, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestCustomerOffSiteInfoCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestCustomerOffSiteInfoCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestCustomerOffSiteInfoCompleted -= handler; ctr.Dispose(); });
            client.RequestCustomerOffSiteInfoCompleted += handler;
            client.RequestCustomerOffSiteInfoAsync(accountKey, userName, password, device, customerCode, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Same wrapper pattern. The period value is passed to the service as an int, unchanged.
        /// </summary>
        public static Task<RequestHasWorkChangedCompletedEventArgs> RequestHasWorkChangedAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, int period, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestHasWorkChangedCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestHasWorkChangedCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestHasWorkChangedCompleted -= handler; ctr.Dispose(); });
            client.RequestHasWorkChangedCompleted += handler;
            client.RequestHasWorkChangedAsync(accountKey, userName, password, device, period, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestNotificationsCompletedEventArgs> RequestNotificationsAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestNotificationsCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestNotificationsCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestNotificationsCompleted -= handler; ctr.Dispose(); });
            client.RequestNotificationsCompleted += handler;
            client.RequestNotificationsAsync(accountKey, userName, password, device, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestUserCompletedEventArgs> RequestUserAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string requestedLoginName, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestUserCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestUserCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestUserCompleted -= handler; ctr.Dispose(); });
            client.RequestUserCompleted += handler;
            client.RequestUserAsync(accountKey, userName, password, device, requestedLoginName, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestUsersCompletedEventArgs> RequestUsersAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestUsersCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestUsersCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestUsersCompleted -= handler; ctr.Dispose(); });
            client.RequestUsersCompleted += handler;
            client.RequestUsersAsync(accountKey, userName, password, device, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<ShiftEndCompletedEventArgs> ShiftEndAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string shiftItemXmlId, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<ShiftEndCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<ShiftEndCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.ShiftEndCompleted -= handler; ctr.Dispose(); });
            client.ShiftEndCompleted += handler;
            client.ShiftEndAsync(accountKey, userName, password, device, shiftItemXmlId, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<TaskingResponseCompletedEventArgs> TaskingResponseAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string taskingResponseXml, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<TaskingResponseCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<TaskingResponseCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.TaskingResponseCompleted -= handler; ctr.Dispose(); });
            client.TaskingResponseCompleted += handler;
            client.TaskingResponseAsync(accountKey, userName, password, device, taskingResponseXml, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Same wrapper pattern. It carries two XML strings, the tasking response and the error
        /// response, in that order.
        /// </summary>
        public static Task<UnhandledErrorResponseCompletedEventArgs> UnhandledErrorResponseAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string taskingResponseXml, string errorResponseXml, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<UnhandledErrorResponseCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<UnhandledErrorResponseCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.UnhandledErrorResponseCompleted -= handler; ctr.Dispose(); });
            client.UnhandledErrorResponseCompleted += handler;
            client.UnhandledErrorResponseAsync(accountKey, userName, password, device, taskingResponseXml, errorResponseXml, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Same wrapper pattern. Like PreAuthenticate, it sends only the account key and the
        /// options, without credentials.
        /// </summary>
        public static Task<CompatibilityCheckCompletedEventArgs> CompatibilityCheckAsyncTask(this SalsaSoapClient client, string accountKey, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<CompatibilityCheckCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<CompatibilityCheckCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.CompatibilityCheckCompleted -= handler; ctr.Dispose(); });
            client.CompatibilityCheckCompleted += handler;
            client.CompatibilityCheckAsync(accountKey, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestWorkloadOptionsCompletedEventArgs> RequestWorkloadOptionsAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string filterXml, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestWorkloadOptionsCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestWorkloadOptionsCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestWorkloadOptionsCompleted -= handler; ctr.Dispose(); });
            client.RequestWorkloadOptionsCompleted += handler;
            client.RequestWorkloadOptionsAsync(accountKey, userName, password, device, filterXml, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<RequestSmartDocsCompletedEventArgs> RequestSmartDocsAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string filterXml, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<RequestSmartDocsCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<RequestSmartDocsCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.RequestSmartDocsCompleted -= handler; ctr.Dispose(); });
            client.RequestSmartDocsCompleted += handler;
            client.RequestSmartDocsAsync(accountKey, userName, password, device, filterXml, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        public static Task<SmartDocsReadReportCompletedEventArgs> SmartDocsReadReportAsyncTask(this SalsaSoapClient client, string accountKey, string userName, string password, string device, string smartDocsReadReportXml, OptionsXml optionsXml)
        {
            var tcs = new TaskCompletionSource<SmartDocsReadReportCompletedEventArgs>();

            var ctr = new System.Threading.CancellationTokenSource(CancellationTokenSourceTimeSpan).Token.Register(() => { tcs.TrySetCanceled(); });

            EventHandler<SmartDocsReadReportCompletedEventArgs> handler = null;
            handler = (s, e) => TransferCompletion(tcs, e, () => e, () => { client.SmartDocsReadReportCompleted -= handler; ctr.Dispose(); });
            client.SmartDocsReadReportCompleted += handler;
            client.SmartDocsReadReportAsync(accountKey, userName, password, device, smartDocsReadReportXml, optionsXml.Serialize(), tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Settles the task from the generated client's completion event. Error is checked before
        /// Cancelled, so a failed call surfaces its exception rather than a bare cancellation. The
        /// Try* calls make settling first-wins: if the timeout has already cancelled the task, a
        /// late reply is ignored, and a timeout that fires after the reply does nothing. The client
        /// raises one event for every call of an operation, so each call passes its own task as the
        /// user state, takes only its own reply, and then detaches its handler and timeout.
        /// </summary>
        private static void TransferCompletion<T>(TaskCompletionSource<T> tcs, System.ComponentModel.AsyncCompletedEventArgs e, Func<T> getResult, Action detach)
        {
            if (e.UserState != tcs)
            {
                // The reply belongs to another call of the same operation. This handler stays
                // attached and keeps waiting for its own reply or its timeout.
                return;
            }

            // Detaching happens before settling, so continuations that run on the task never see
            // this handler still subscribed or the timer still registered.
            detach();
            if (e.Error != null)
            {
                tcs.TrySetException(e.Error);
            }
            else if (e.Cancelled)
            {
                tcs.TrySetCanceled();
            }
            else
            {
                // The task's value is the event args object itself. Callers read the service reply
                // from its Result.
                tcs.TrySetResult(getResult());
            }
        }
        #endregion

        #region Image

        /// <summary>
        /// Resizes the image.
        /// </summary>
        /// <param name="sourceFile">Source file.</param>
        /// <param name="targetFile">Target file.</param>
        public static void ResizeImage(this string sourceFile, string targetFile, int maxWidth, int maxHeight)
        {
            // Any old target is removed first, so the output always reflects the current source.
            // This also keeps the later File.Copy from throwing because the file already exists.
            if (File.Exists(targetFile))
            {
                File.Delete(targetFile);
            }

            // A missing source file writes nothing and raises no error.
            if (!File.Exists(targetFile) && File.Exists(sourceFile))
            {

                // First decode with inJustDecodeBounds=true to check dimensions
                BitmapFactory.Options options = new BitmapFactory.Options
                {
                    InJustDecodeBounds = true
                };

                // With InJustDecodeBounds set, only OutWidth and OutHeight are filled. No pixels
                // are allocated, so even a very large photo is cheap to measure.
                BitmapFactory.DecodeFile(sourceFile, options);

                // Calculate inSampleSize
                options.InSampleSize = CalculateInSampleSize(options, maxWidth, maxHeight);

                // Decode bitmap with inSampleSize set
                options.InJustDecodeBounds = false;

                // The decode is done at the subsampled size. For example, a 4000×3000 photo with
                // limits 1024×768 decodes at 2000×1500. If the file cannot be decoded, the result
                // is null and nothing is written.
                using (Bitmap bitmap = BitmapFactory.DecodeFile(sourceFile, options))
                {
                    if (bitmap != null)
                    {
                        // The width and height are held as doubles in a Xamarin.Forms Size, so the
                        // ratios below are not truncated.
                        Size iSize = new Size(bitmap.GetBitmapInfo().Width, bitmap.GetBitmapInfo().Height);

                        var max = Math.Max(maxWidth, maxHeight);
                        var resizeMax = Math.Max(iSize.Width, iSize.Height);

                        var min = Math.Min(maxWidth, maxHeight);
                        var resizeMin = Math.Min(iSize.Width, iSize.Height);

                        // The longer side is matched to the larger limit and the shorter side to
                        // the smaller one, so a portrait photo fits a landscape box. The smaller
                        // ratio satisfies both limits. For 2000×1500 against 1024×768, both ratios
                        // are 0.512, which gives 1024×768.
                        double resizeFactor = Math.Min(max / resizeMax, min / resizeMin);

                        string targetPath = System.IO.Path.GetDirectoryName(targetFile);
                        // The target folder is created on demand, for both the copy and the
                        // re-encode branch.
                        if (!Directory.Exists(targetPath))
                        {
                            Directory.CreateDirectory(targetPath);
                        }

                        // When the image is already within about 10% of the limits, or smaller
                        // than them, the source bytes are copied unchanged. No scaling, EXIF
                        // rotation or format change is applied, whatever the target extension.
                        if (resizeFactor > 0.9)
                        {
                            File.Copy(sourceFile, targetFile);
                        }
                        else
                        {

                            // The int casts truncate, so the scaled size can be one pixel under
                            // the exact product.
                            int resizeWidth = (int)(resizeFactor * iSize.Width);
                            int resizeHeight = (int)(resizeFactor * iSize.Height);

                            using (Bitmap resizedBitmap = Bitmap.CreateScaledBitmap(bitmap, resizeWidth, resizeHeight, true))
                            {
                                // The orientation is read from the source file because the decoded
                                // bitmap carries no EXIF data. A missing tag defaults to 1, the
                                // normal orientation.
                                var exif = new Android.Media.ExifInterface(sourceFile);
                                var orientation = exif.GetAttributeInt(Android.Media.ExifInterface.TagOrientation, 1);

                                var matrix = new Android.Graphics.Matrix();
                                int w = resizeWidth;
                                int h = resizeHeight;

                                // Only the three rotation values are handled. Any other
                                // orientation, such as a mirrored one, leaves the matrix as
                                // identity, so pixels are written as stored.
                                switch (orientation)
                                {
                                    case Android.Media.ExifInterface.OrientationRotate180:
                                        matrix.PostRotate(180);
                                        break;
                                    case Android.Media.ExifInterface.OrientationRotate90:
                                        matrix.PostRotate(90);
                                        break;
                                    case Android.Media.ExifInterface.OrientationRotate270:
                                        matrix.PostRotate(270);
                                        break;
                                }

                                // The crop rectangle is the whole scaled bitmap. For a 90 or 270
                                // degree turn, the matrix swaps the output's width and height.
                                using (Bitmap rotatedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, w, h, matrix, true))
                                {
                                    using (Stream stream = File.Create(targetFile))
                                    {

                                        // The format is chosen from the target name, ignoring
                                        // case. Anything not ending in "png" is written as JPEG at
                                        // quality 95, while PNG is lossless at 100.
                                        if (targetFile.ToLower().EndsWith("png"))
                                        {
                                            rotatedBitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                                        }
                                        else
                                        {
                                            rotatedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 95, stream);
                                        }
                                    }

                                    // Each bitmap is recycled once it has been used, so its native
                                    // pixel memory is freed right away rather than when the
                                    // wrapper is collected.
                                    rotatedBitmap.Recycle();
                                }

                                resizedBitmap.Recycle();
                            }
                        }

                        bitmap.Recycle();
                    }
                }
            }
        }

        /// <summary>
        /// Returns a power of two for BitmapFactory's InSampleSize, or 1 when the raw image already
        /// fits. It reads OutWidth and OutHeight, so the bounds must have been decoded first. For
        /// example, 4000×3000 with 1024×768 gives halves of 2000×1500; at 1 both stay at or above
        /// the limits, so the value doubles to 2, and at 2 the height gives 750, below 768, so it
        /// stops at 2.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int rawHeight = options.OutHeight;
            int rawWidth = options.OutWidth;
            int inSampleSize = 1;

            // Example: 1000×800 against 1024×768 enters this branch because 800 > 768. But the
            // half height of 400 is already below 768, so the result stays 1.
            if (rawHeight > reqHeight || rawWidth > reqWidth)
            {

                // Calculate ratios of requested height and width to the raw height and width
                int halfHeight = rawHeight / 2;
                int halfWidth = rawWidth / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) >= reqHeight
                        && (halfWidth / inSampleSize) >= reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }
        #endregion

        #region Notifications
        /// <summary>
        /// Gets the push notification.
        /// </summary>
        /// <returns>The push notification.</returns>
        /// <param name="remoteMessage">Remote message.</param>
        public static PushNotification GetPushNotification(this RemoteMessage remoteMessage)
        {
            // The result stays null unless all three keys are present and Type parses as a long.
            PushNotification pushNotification = null;
            try
            {
                string title;
                string message;
                string type;
                // All three keys must be present in the FCM data map. A message missing any one of
                // them yields null.
                if (remoteMessage.Data.TryGetValue(Title, out title) && remoteMessage.Data.TryGetValue(Message, out message) && remoteMessage.Data.TryGetValue(Type, out type))
                {
                    pushNotification = new PushNotification
                    {
                        Title = title,
                        Message = message,
                        Type = long.Parse(type)
                    };
                }
            }
            catch (Exception ex)
            {
                // A Type that is not a valid long makes Parse throw. The exception is tagged with
                // this method's name and swallowed, so the caller gets null.
                ex.Tag(nameof(GetPushNotification));
            }
            return pushNotification;
        }

        public static PushNotification GetPushNotification(this Intent intent)
        {
            PushNotification pushNotification = null;
            try
            {
                if (intent?.Extras != null)
                {
                    // Get with ToString accepts Type stored either as a string or as a long.
                    // CreatePendingIntent leaves it as a long.
                    var title = intent.Extras.Get(Title)?.ToString();
                    var message = intent.Extras.Get(Message)?.ToString();
                    var type = intent.Extras.Get(Type)?.ToString();
                    // Empty values are rejected as well as missing ones.
                    if (!string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(type))
                    {
                        pushNotification = new PushNotification
                        {
                            Title = title,
                            Message = message,
                            Type = long.Parse(type)
                        };
                        return pushNotification;
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the RemoteMessage overload, a parse failure is tagged and swallowed, and
                // null is returned.
                ex.Tag(nameof(GetPushNotification));
            }
            return pushNotification;
        }

        /// <summary>
        /// Creates the pending intent.
        /// </summary>
        /// <returns>The intent.</returns>
        /// <param name="context">Context.</param>
        /// <param name="type">Type.</param>
        public static Intent CreatePendingIntent(this Context context, PushNotification pushNotification, System.Type type)
        {
            // The bundle stores all three values as strings under the shared keys.
            var bundle = new Bundle();
            bundle.PutString(Title, pushNotification.Title);
            bundle.PutString(Message, pushNotification.Message);
            bundle.PutString(Type, pushNotification.Type.ToString());

            // The result is a plain Intent for the given activity type. The caller wraps it into a
            // PendingIntent.
            Intent intent = new Intent(context, type);
            intent.PutExtras(bundle);
            // SingleTop makes Android reuse the target activity if it is already on top,
            // delivering this intent to it instead of starting a second instance.
            intent.SetFlags(ActivityFlags.SingleTop);
            // These later PutExtra calls write the same keys the bundle just added, so they
            // replace them. Type therefore ends up stored as a long, which
            // GetPushNotification(Intent) still reads through ToString.
            intent.PutExtra(Title, pushNotification.Title);
            intent.PutExtra(Message, pushNotification.Message);
            intent.PutExtra(Type, pushNotification.Type);

            return intent;
        }


        /// <summary>
        /// Creates the notification.
        /// </summary>
        /// <returns>The notification.</returns>
        /// <param name="context">Context.</param>
        public static Android.App.Notification CreateNotification(this Context context, PushNotification pushNotification, Android.App.PendingIntent resultPendingIntent, int icon, string channelId = "")
        {
            // The builder is created without a channel. A channel is set only when a non-empty
            // channelId is given.
            var builder = new NotificationCompat.Builder(context);

            builder.SetContentTitle(pushNotification.Title);
            builder.SetAutoCancel(true);
            builder.SetSmallIcon(icon);
            // The large icon is decoded from the same resource id as the small icon, through
            // OpenRawResource.
            builder.SetLargeIcon(BitmapFactory.DecodeStream(context.Resources.OpenRawResource(icon)));
            builder.SetContentText(pushNotification.Message);
            builder.SetContentIntent(resultPendingIntent);
            builder.SetTicker(pushNotification.Message);
            if (!string.IsNullOrEmpty(channelId))
            {
                builder.SetChannelId(channelId);
            }
            // In Android's vibration pattern, the first value is a delay and the rest alternate
            // between vibrate and pause, all in milliseconds.
            builder.SetVibrate(new long[] { 100, 200, 300 });
            // The user's default notification sound is used.
            builder.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification));

            return builder.Build();
        }
        #endregion

        #region Scanner

        /// <summary>
        /// If no ScanEventHandler is set, the scan is dropped silently. If there is no
        /// ScanCommander, every scan counts as accepted. If the commander refuses scans, the
        /// barcode is still delivered but with Success set to false, so the subscriber can react to
        /// it.
        /// </summary>
        public static void ProcessScan(this IScannerService scannerService, string barcode)
        {
            if (scannerService.ScanEventHandler != null)
            {
                if (scannerService.ScanCommander != null)
                {
                    if (scannerService.ScanCommander.CanExecuteScan)
                    {
                        RaiseScanEventHandler(scannerService, new ScanResult(barcode));
                    }
                    else
                    {
                        RaiseScanEventHandler(scannerService, new ScanResult(barcode) { Success = false });
                    }
                }
                else
                {
                    RaiseScanEventHandler(scannerService, new ScanResult(barcode));
                }
            }
        }

        private static void RaiseScanEventHandler(IScannerService scannerService, ScanResult scanResult)
        {
            // Only accepted scans are sent to analytics, tagged with the scanner service's runtime
            // type name and without the barcode, which may hold a logon. If no analytics service
            // was resolved, tagging is skipped.
            if (scanResult.Success)
            {
                AnalyticsService?.TagEvent(scannerService.GetType().Name);
            }

            // The handler is invoked for accepted and refused scans alike. Only the analytics step
            // depends on Success.
            scannerService.ScanEventHandler(scanResult);
        }

        /// <summary>
        /// Alpha is dropped. For example, R 255, G 128, B 0 gives "#FF8000", and X2 always pads
        /// each channel to two upper-case digits.
        /// </summary>
        public static string ToHex(this System.Drawing.Color color)
        {
            return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }

        /// <summary>
        /// This is a perceived brightness. The weights sum to 1.0, so the result runs from 0 to
        /// 255. White gives sqrt(65025 × 1.0), which is 255. Pure red gives sqrt(65025 × 0.241),
        /// about 125.2, which truncates to 125.
        /// </summary>
        public static int Brightness(this System.Drawing.Color color)
        {
            return (int)Math.Sqrt(
               color.R * color.R * .241 +
               color.G * color.G * .691 +
               color.B * color.B * .068);
        }

        /// <summary>
        /// The bitmap is always encoded as JPEG at quality 100, whatever its origin. Any
        /// transparency is lost, because JPEG has no alpha channel.
        /// </summary>
        public static byte[] ToByteArray(this Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                return stream.ToArray();
            }
        }
        #endregion

        public static T ProcessError<T>(this IRestResponse<T> response) where T : new()
        {
            // The byte overload throws on every path shown below, so callers receive an exception
            // instead of a value.
            ProcessError(response.RawBytes);
            return Activator.CreateInstance<T>();
        }

        /// <summary>
        /// The body is read as text and parsed as an Error. A non-null Error is thrown as an
        /// ErrorException. JSON that deserializes to null falls through to a plain Exception that
        /// carries the raw text. Malformed JSON makes the deserializer throw its own exception
        /// before either of these throws. Null bytes make the MemoryStream constructor throw.
        /// </summary>
        public static void ProcessError(this byte[] rawBytes)
        {
            string content;
            using (var stream = new MemoryStream(rawBytes))
            using (var reader = new StreamReader(stream))
            {
                content = reader.ReadToEnd();
                var error = JsonConvert.DeserializeObject<Error>(content);
                if (error != null)
                {
                    throw new ErrorException(error);
                }
            }

            throw new Exception(content);
        }

        #region Request

        /// <summary>
        /// These are the header names used by AddHeaders.
        /// </summary>
        private const string AuthorizationHeaderKey = "Authorization";
        private const string ClientDeviceHeaderKey = "ClientDevice";
        private const string GpsHeaderKey = "Gps";

        public static void AddHeaders(this RestRequest request, Logon logon, IClientDevice clientDevice, IExtendedGeoLocationProvider geoLocationProvider)
        {
            // The account key, user name and password are joined with colons, encoded as UTF-8 and
            // then Base64. The result is sent as a Basic Authorization value.
            string authDecoded = $"{logon.AccountKey}:{logon.Username}:{logon.Password}";
            var authEncoded = Convert.ToBase64String(System.Text.ASCIIEncoding.UTF8.GetBytes(authDecoded));
            request.AddHeader(AuthorizationHeaderKey, $"Basic {authEncoded}");
            // The client device and the current GPS position are sent as JSON strings in custom
            // headers. They are built when the request is prepared, not when it is sent.
            request.AddHeader(ClientDeviceHeaderKey, clientDevice.ToJson());
            request.AddHeader(GpsHeaderKey, geoLocationProvider.ToGps().ToJson());
        }

        #endregion
    }
}
