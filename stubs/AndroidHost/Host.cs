// Stands in for Android running the app. It creates MainActivity as Android would and runs its
// lifecycle on the main looper, hands it intents (an NFC tag, a push message, an alarm firing, a
// Bluetooth device found), and in place of a screen renderer prints the current page as indented
// text (element type, x:Name or AutomationId, Text, IsVisible) and acts on typed lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Nfc;
using Android.OS;
using Firebase.Messaging;
using Newtonsoft.Json;
using Quavilix.Custard.Droid;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Shared.Droid.Service;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Application = Xamarin.Forms.Application;

namespace Quavilix.AndroidHost
{
    public class Host
    {
        private readonly Handler _handler = new Handler(Looper.MainLooper);
        private readonly List<AlertArguments> _alerts = new List<AlertArguments>();
        private Thread _mainThread;
        private Tag _tag;

        public MainActivity Activity { get; private set; }

        public string LastAlert => _alerts.LastOrDefault()?.Title + " " + _alerts.LastOrDefault()?.Message;

        /// <summary>
        /// Starts the app on its own main thread. A server URL is given to the web service as its
        /// test and live addresses (a setting), so no call goes to an address the code names.
        /// </summary>
        public static Host Start(string serverUrl)
        {
            if (serverUrl != null)
            {
                // The server's SOAP service; its REST calls go to the same host.
                var soapUrl = serverUrl.EndsWith(".asmx") ? serverUrl : serverUrl.TrimEnd('/') + "/Soap/Salsa.asmx";
                WebService.Test1Url = WebService.Test2Url = WebService.Live1Url = WebService.Live2Url = soapUrl;
            }

            var ready = new ManualResetEventSlim();
            var mainThread = new Thread(() =>
            {
                Looper.PrepareMainLooper();
                ready.Set();
                Looper.Loop();
            }) { IsBackground = true, Name = "main" };
            mainThread.Start();
            ready.Wait();

            var host = new Host { _mainThread = mainThread };
            host.Run(() =>
            {
                MessagingCenter.Subscribe<Page, AlertArguments>(host, Page.AlertSignalName, (page, alert) => host._alerts.Add(alert));
                host.Activity = new MainActivity();
                host.Activity.PerformCreate(null);
                host.Activity.PerformStart();
            });
            try
            {
                host.Run(() => host.Activity.PerformResume());
            }
            catch (InvalidOperationException)
            {
                Console.Error.WriteLine(string.Join(Environment.NewLine, AlertDialog.Showing.Select(d => d.Title + ": " + d.Message)));
                throw;
            }
            return host;
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it (at once when called there).
        /// </summary>
        public T Run<T>(Func<T> action)
        {
            if (Thread.CurrentThread == _mainThread)
            {
                return action();
            }

            var done = new ManualResetEventSlim();
            T result = default(T);
            Exception error = null;
            _handler.Post(() =>
            {
                try
                {
                    EnablePages();
                    result = action();
                }
                catch (Exception exception)
                {
                    error = exception;
                }
                done.Set();
            });
            done.Wait();
            if (error != null)
            {
                throw new InvalidOperationException(error.Message, error);
            }
            return result;
        }

        public void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        /// <summary>
        /// Waits until the condition, read on the main thread, holds; false after the timeout.
        /// </summary>
        public bool WaitFor(Func<bool> condition, int seconds = 15)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                if (Run(condition))
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        public Page CurrentPage => Run(() => Current(Application.Current?.MainPage));

        /// <summary>
        /// Acts on one typed line and returns what to print.
        /// </summary>
        public string Execute(string line)
        {
            var words = (line ?? string.Empty).Trim().Split(new[] { ' ' }, 3);
            var rest = line.Trim().Length > words[0].Length ? line.Trim().Substring(words[0].Length).Trim() : string.Empty;
            return Run(() =>
            {
                switch (words[0])
                {
                    case "show":
                        return Show();
                    case "tap":
                        return Tap(rest);
                    case "type":
                        return Type(words.Length > 1 ? words[1] : string.Empty, words.Length > 2 ? words[2] : string.Empty);
                    case "back":
                        Activity.OnBackPressed();
                        return "back";
                    case "nfc":
                        return Nfc(rest);
                    case "push":
                        new AndroidFirebaseMessagingService().OnMessageReceived(new RemoteMessage(JsonConvert.DeserializeObject<Dictionary<string, string>>(rest)));
                        return "push handed to the messaging service";
                    case "alarm":
                        return Alarm();
                    case "notification":
                        return Notification(rest);
                    case "tag":
                        return TagText();
                    case "beacon":
                        return Beacon(words.Length > 1 ? words[1] : string.Empty, words.Length > 2 ? int.Parse(words[2]) : -59);
                    case "barcode":
                        return Barcode(rest);
                    case "camera":
                        return Camera(rest);
                    case "bluetooth":
                        BluetoothAdapter.DefaultAdapter.DeviceFound(new BluetoothDevice(words.Length > 1 ? words[1] : string.Empty, words.Length > 2 ? words[2] : string.Empty, BluetoothDeviceType.Classic, Bond.None, new BluetoothClass(MajorDeviceClass.Phone)));
                        return "bluetooth device found";
                    case "sleep":
                        Activity.PerformPause();
                        Activity.PerformStop();
                        return "asleep";
                    case "resume":
                        Activity.PerformStart();
                        Activity.PerformResume();
                        return "resumed";
                    case "quit":
                        Activity.PerformPause();
                        Activity.PerformStop();
                        Activity.PerformDestroy();
                        return "quit";
                    case "":
                        return string.Empty;
                    default:
                        return "commands: show, tap NAME|TEXT, type NAME TEXT, back, nfc PAYLOAD, push JSON, alarm, notification [ID], barcode TEXT, camera FILE, bluetooth ADDRESS NAME, beacon UUID [RSSI], tag, sleep, resume, quit";
                }
            });
        }

        #region The screen

        private static Page Current(Page page)
        {
            while (true)
            {
                if (page?.Navigation?.ModalStack.Count > 0)
                {
                    page = page.Navigation.ModalStack.Last();
                }
                else if (page is NavigationPage navigationPage && navigationPage.CurrentPage != null)
                {
                    page = navigationPage.CurrentPage;
                }
                else if (page is MasterDetailPage masterDetailPage)
                {
                    page = masterDetailPage.Detail;
                }
                else if (page is TabbedPage tabbedPage && tabbedPage.CurrentPage != null)
                {
                    page = tabbedPage.CurrentPage;
                }
                else
                {
                    return page;
                }
            }
        }

        /// <summary>
        /// Without a renderer Xamarin.Forms never marks pages as shown, and a page holds back its
        /// alerts until it is; the host marks them.
        /// </summary>
        private static void EnablePages()
        {
            var isPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            var pages = new HashSet<Page>();
            void Enable(Page page)
            {
                if (page != null && pages.Add(page))
                {
                    isPlatformEnabled.SetValue(page, true);
                    foreach (var inner in page.Navigation.NavigationStack.Concat(page.Navigation.ModalStack).Concat(((IElementController)page).LogicalChildren.OfType<Page>()))
                    {
                        Enable(inner);
                    }
                }
            }
            Enable(Application.Current?.MainPage);
        }

        public string Show()
        {
            var text = new StringBuilder();
            var page = Current(Application.Current?.MainPage);
            if (page == null)
            {
                return "(no page)";
            }

            Print(page, 0, text, Names(page));
            foreach (var item in ToolbarItems(page))
            {
                text.AppendLine($"  ToolbarItem \"{item.Text}\"");
            }
            foreach (var dialog in AlertDialog.Showing)
            {
                text.AppendLine($"DIALOG \"{dialog.Title}\": {dialog.Message}");
            }
            foreach (var alert in _alerts)
            {
                text.AppendLine($"ALERT \"{alert.Title}\": {alert.Message} [{alert.Accept}{(alert.Cancel != null ? "|" + alert.Cancel : string.Empty)}]");
            }
            return text.ToString();
        }

        /// <summary>
        /// The page's toolbar items, and those of the tabbed page it is a tab of.
        /// </summary>
        private static IEnumerable<ToolbarItem> ToolbarItems(Page page)
        {
            return page.Parent is TabbedPage tabbedPage ? tabbedPage.ToolbarItems.Concat(page.ToolbarItems) : page.ToolbarItems;
        }

        private static Dictionary<object, string> Names(Element element)
        {
            var names = new Dictionary<object, string>();
            foreach (var inner in Elements(element))
            {
                var scope = NameScope.GetNameScope(inner);
                var field = scope?.GetType().GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic);
                if (field?.GetValue(scope) is IDictionary dictionary)
                {
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        if (entry.Value != null && !names.ContainsKey(entry.Value))
                        {
                            names[entry.Value] = (string)entry.Key;
                        }
                    }
                }
            }
            return names;
        }

        private static IEnumerable<Element> Children(Element element)
        {
            if (element is ListView listView)
            {
                return ((ITemplatedItemsView<Cell>)listView).TemplatedItems.Cast<Element>();
            }
            if (element is ViewCell viewCell)
            {
                return viewCell.View == null ? Enumerable.Empty<Element>() : new Element[] { viewCell.View };
            }
            return ((IElementController)element).LogicalChildren;
        }

        private static IEnumerable<Element> Elements(Element element)
        {
            yield return element;
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            foreach (var child in Children(element).ToList())
            {
                foreach (var inner in Elements(child))
                {
                    yield return inner;
                }
            }
        }

        private static string TextOf(object element)
        {
            var property = element.GetType().GetProperty("Text");
            return property?.PropertyType == typeof(string) ? (string)property.GetValue(element) : null;
        }

        private static void Print(Element element, int depth, StringBuilder text, Dictionary<object, string> names)
        {
            var visual = element as VisualElement;
            names.TryGetValue(element, out var name);
            name = name ?? element.AutomationId ?? element.StyleId;
            var value = TextOf(element);
            text.Append(' ', depth * 2).Append(element.GetType().Name);
            if (!string.IsNullOrEmpty(name))
            {
                text.Append(" #").Append(name);
            }
            if (value != null)
            {
                text.Append(" \"").Append(value.Replace("\r\n", " ").Replace(Environment.NewLine, " ").Replace("\n", " ")).Append('"');
            }
            if (element is Page page && !string.IsNullOrEmpty(page.Title))
            {
                text.Append(" title \"").Append(page.Title).Append('"');
            }
            if (visual != null && !visual.IsVisible)
            {
                text.AppendLine(" (hidden)");
                return;
            }
            text.AppendLine();
            foreach (var child in Children(element).ToList())
            {
                Print(child, depth + 1, text, names);
            }
        }

        /// <summary>
        /// The visible element named so (x:Name, AutomationId or StyleId), else the one with that text
        /// (line breaks read as spaces).
        /// </summary>
        private object Find(string nameOrText)
        {
            var page = Current(Application.Current.MainPage);
            var names = Names(page);
            var elements = Elements(page).ToList();
            return elements.FirstOrDefault(e => names.TryGetValue(e, out var name) && name == nameOrText)
                ?? elements.FirstOrDefault(e => e.AutomationId == nameOrText || e.StyleId == nameOrText)
                ?? (object)ToolbarItems(page).FirstOrDefault(item => item.Text == nameOrText)
                ?? elements.FirstOrDefault(e => string.Equals(TextOf(e)?.Replace("\r\n", " ").Replace(Environment.NewLine, " ").Replace("\n", " "), nameOrText, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Acting on it

        private string Tap(string nameOrText)
        {
            var alert = _alerts.LastOrDefault();
            if (alert != null && (nameOrText == alert.Accept || nameOrText == alert.Cancel))
            {
                _alerts.Remove(alert);
                alert.SetResult(nameOrText == alert.Accept);
                return $"answered \"{alert.Title}\" with {nameOrText}";
            }

            var target = Find(nameOrText);
            switch (target)
            {
                case null:
                    return $"nothing named or reading \"{nameOrText}\"";
                case Button button:
                    ((IButtonController)button).SendClicked();
                    return $"tapped button \"{button.Text}\"";
                case MenuItem menuItem:
                    ((IMenuItemController)menuItem).Activate();
                    return $"tapped \"{menuItem.Text}\"";
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return $"switched to {toggle.IsToggled}";
                case CheckBox checkBox:
                    checkBox.IsChecked = !checkBox.IsChecked;
                    return $"checked {checkBox.IsChecked}";
            }

            for (var element = target as Element; element != null; element = element.Parent)
            {
                if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(tap, new object[] { view });
                    return $"tapped {view.GetType().Name}";
                }
                if (element is Cell cell && cell.Parent is ListView listView)
                {
                    var cells = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
                    listView.NotifyRowTapped(0, cells.GetGlobalIndexOfItem(cell.BindingContext), cell);
                    return $"tapped row {cell.BindingContext}";
                }
            }
            // A compound control such as a tile: its own button takes the tap.
            if (target is Element compound && Elements(compound).OfType<Button>().FirstOrDefault() is Button inner)
            {
                ((IButtonController)inner).SendClicked();
                return $"tapped {target.GetType().Name}";
            }
            return $"{target.GetType().Name} does not take taps";
        }

        private string Type(string name, string text)
        {
            var target = Find(name);
            if (target is Element element && !(target is InputView || target is Picker || target is DatePicker))
            {
                // A compound control such as a clearable entry: its own entry takes the text.
                target = Elements(element).FirstOrDefault(inner => inner is InputView) ?? target;
            }
            switch (target)
            {
                case InputView input:
                    input.Text = text;
                    return $"typed into {name}";
                case Picker picker:
                    picker.SelectedIndex = picker.Items.IndexOf(text);
                    return $"picked {text}";
                case DatePicker datePicker:
                    datePicker.Date = DateTime.Parse(text);
                    return $"set {name} to {text}";
                default:
                    return $"nothing to type into named \"{name}\"";
            }
        }

        /// <summary>
        /// A tag holding the payload as the app's tags do: one external-type record named after
        /// the payload's kind ("tid=chk|..." is a checkpoint tag, "tid=log|..." a logon tag); with
        /// no payload a blank tag, with "again" the last tag again.
        /// </summary>
        private string Nfc(string payload)
        {
            if (payload == "again" && _tag == null)
            {
                return "no tag yet";
            }
            if (payload != "again")
            {
                var kind = payload.StartsWith("tid=log") ? "log" : "chk";
                var record = new NdefRecord(NdefRecord.TnfExternalType, Encoding.UTF8.GetBytes("com.quavilix.smarttask:" + kind), new byte[0], Encoding.UTF8.GetBytes(payload));
                _tag = payload.Length == 0 ? new Tag(Guid.NewGuid().ToByteArray()) : new Tag(Guid.NewGuid().ToByteArray(), new NdefMessage(record));
            }
            return NfcAdapter.DeviceAdapter.Discover(_tag) ? "tag read" : "no app took the tag";
        }

        /// <summary>
        /// What the last tag holds: each record's payload, or "blank".
        /// </summary>
        private string TagText()
        {
            var payloads = _tag?.Messages.SelectMany(message => message.GetRecords()).Select(record => Encoding.UTF8.GetString(record.GetPayload())).Where(text => text.Length > 0).ToList();
            return payloads == null || payloads.Count == 0 ? "blank" : string.Join(Environment.NewLine, payloads);
        }

        /// <summary>
        /// The beacon manager ranges a beacon of this proximity UUID at this signal strength (dBm;
        /// -59 is about 1 m).
        /// </summary>
        private string Beacon(string uuid, int rssi)
        {
            var beacon = new EstimoteSdk.Recognition.Packets.Beacon(Java.Util.UUID.FromString(uuid), 1, 1, -59, rssi);
            ((AndroidEstimoteService)GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<Quavilix.Sorbet.Service.Interfaces.IEstimoteService>()).Ranged(new[] { beacon });
            return "beacon ranged";
        }

        /// <summary>
        /// The camera of the scanner on screen sees a QR code holding the text.
        /// </summary>
        private static string Barcode(string text)
        {
            if (ZXing.Mobile.MobileBarcodeScanner.Active == null)
            {
                return "no scanner on screen";
            }
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            try
            {
                using (var image = new ZXing.BarcodeWriter { Format = ZXing.BarcodeFormat.QR_CODE, Options = { Width = 200, Height = 200 } }.Write(text))
                {
                    image.Save(path);
                }
                return ZXing.Mobile.MobileBarcodeScanner.Active.PresentImage(path) ? "barcode read" : "no barcode read";
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        /// <summary>
        /// The camera on screen sees the picture in the file.
        /// </summary>
        private static string Camera(string path)
        {
            var camera = Android.Gms.Vision.CameraSource.Active;
            return camera == null ? "no camera on screen" : camera.PresentImage(path) ? "face seen" : "no face seen";
        }

        private string Alarm()
        {
            var alarmManager = (AlarmManager)Activity.GetSystemService(Context.AlarmService);
            var alarm = alarmManager.Alarms.OrderBy(a => a.TriggerAtMillis).FirstOrDefault();
            if (alarm == null)
            {
                return "no alarm is set";
            }
            alarmManager.Fire(alarm);
            return "alarm fired";
        }

        private string Notification(string id)
        {
            var notificationManager = (NotificationManager)Activity.GetSystemService(Context.NotificationService);
            if (string.IsNullOrEmpty(id))
            {
                return string.Join(Environment.NewLine, notificationManager.Posted.Select(pair => $"{pair.Key}: {pair.Value.Title} - {pair.Value.Text}"));
            }
            notificationManager.Tap(int.Parse(id));
            return "notification tapped";
        }

        #endregion
    }
}
