// Stands in for Android running the app. It creates MainActivity as Android would and runs its
// lifecycle on the main looper, hands it intents (an NFC tag, a push message, an alarm firing, a
// Bluetooth device found), and in place of a screen renderer prints the current page as indented
// text (element type, x:Name or AutomationId, Text, IsVisible), each element numbered, and acts on
// typed lines. As Android's renderer does, it tells a page that comes on screen that it appears and
// one that leaves that it disappears.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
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
using Quavilix.Sorbet.Shared.Droid.Controls;
using Quavilix.Sorbet.Shared.Droid.Service;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Application = Xamarin.Forms.Application;
using SignatureView = Quavilix.Sorbet.View.Controls.SignatureView;

namespace Quavilix.AndroidHost
{
    public class Host : MessageQueue.IIdleHandler
    {
        private readonly Handler _handler = new Handler(Looper.MainLooper);
        private readonly List<AlertArguments> _alerts = new List<AlertArguments>();
        private readonly Dictionary<VisualElement, Android.Views.View> _nativeViews = new Dictionary<VisualElement, Android.Views.View>();
        private List<Page> _onScreen = new List<Page>();
        private int _spokenShown;
        private int _startedShown;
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
                // The backups are the same service under its path in capitals, so a server that is
                // down fails over once and then ends in the app's network alert.
                var soapUrl = serverUrl.EndsWith(".asmx") ? serverUrl : serverUrl.TrimEnd('/') + "/Soap/Salsa.asmx";
                var backupUrl = new UriBuilder(soapUrl) { Path = new Uri(soapUrl).AbsolutePath.ToUpperInvariant() }.Uri.ToString();
                WebService.Test1Url = WebService.Live1Url = soapUrl;
                WebService.Test2Url = WebService.Live2Url = backupUrl;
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
                Forms.ViewInitialized += (sender, e) => host._nativeViews[e.View] = e.NativeView;
                Looper.MainLooper.Queue.AddIdleHandler(host);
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
        /// Sets a device setting ("auto_time=0").
        /// </summary>
        public static void Set(string setting)
        {
            var nameAndValue = setting.Split('=');
            Android.Provider.Settings.Global.PutInt(null, nameAndValue[0], int.Parse(nameAndValue[1]));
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
                    Render();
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

        /// <summary>
        /// Ends the main looper once the work already queued on it has run, and waits for its thread
        /// (10 s at most), so that no app work still runs while the program ends.
        /// </summary>
        public void Quit()
        {
            Looper.MainLooper.Quit();
            _mainThread.Join(10000);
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
                    case "tab":
                        return Tab(rest);
                    case "pull":
                        return Pull(rest);
                    case "sign":
                        return Sign(rest);
                    case "photo":
                        return Photo(rest);
                    case "gps":
                        var position = rest.Split(' ');
                        ((Plugin.Geolocator.GeolocatorImplementation)Plugin.Geolocator.CrossGeolocator.Current).ReportPosition(new Plugin.Geolocator.Abstractions.Position
                        {
                            Latitude = double.Parse(position[0], CultureInfo.InvariantCulture),
                            Longitude = double.Parse(position[1], CultureInfo.InvariantCulture),
                            Timestamp = DateTimeOffset.Now,
                            IsFromMockProvider = position.Length > 2 && position[2] == "mock"
                        });
                        return "position reported";
                    case "setting":
                        Set(rest);
                        return "set " + rest;
                    case "network":
                        ((Android.Net.ConnectivityManager)Activity.GetSystemService(Context.ConnectivityService)).Connected = rest != "off";
                        Activity.SendBroadcast(new Intent(Android.Net.ConnectivityManager.ConnectivityAction));
                        return "network " + (rest == "off" ? "off" : "on");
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
                        return "commands: show, tap N|NAME|TEXT, type N|NAME TEXT, tab TITLE, pull [N|NAME], photo FILE, sign [N] X,Y X,Y ..., back, nfc PAYLOAD, push JSON, alarm, notification [ID], barcode TEXT, bluetooth ADDRESS NAME, beacon UUID [RSSI], gps LAT LON [mock], network on|off, setting NAME=VALUE, tag, sleep, resume, quit";
                }
            });
        }

        #region The screen

        private static Page Current(Page page)
        {
            return Chain(page, true).LastOrDefault();
        }

        /// <summary>
        /// The pages on screen, outermost first: the top modal page or else the main page, then
        /// each one's current page, detail or tab. Without dialogs, a dialog that a dialogs library
        /// draws over the pages (the loading popup) is not one of them, as on Android.
        /// </summary>
        private static List<Page> Chain(Page page, bool withDialogs)
        {
            var chain = new List<Page>();
            while (page != null)
            {
                var modal = page.Navigation?.ModalStack.LastOrDefault(inner => withDialogs || inner.GetType().Assembly != typeof(Acr.UserDialogs.UserDialogs).Assembly);
                if (modal != null && modal != page && !chain.Contains(modal))
                {
                    page = modal;
                    continue;
                }
                chain.Add(page);
                page = page is NavigationPage navigationPage ? navigationPage.CurrentPage
                    : page is MasterDetailPage masterDetailPage ? masterDetailPage.Detail
                    : (page as TabbedPage)?.CurrentPage;
            }
            return chain;
        }

        /// <summary>
        /// Tells the pages that left the screen that they disappear and those that came on it that
        /// they appear, as Android's renderer does, until what is on screen stays.
        /// </summary>
        private void Render()
        {
            for (var pass = 0; pass < 10; pass++)
            {
                var onScreen = Chain(Application.Current?.MainPage, false);
                if (onScreen.SequenceEqual(_onScreen))
                {
                    return;
                }
                var gone = _onScreen.Except(onScreen).Reverse().ToList();
                var come = onScreen.Except(_onScreen).ToList();
                _onScreen = onScreen;
                foreach (IPageController page in gone)
                {
                    page.SendDisappearing();
                }
                foreach (IPageController page in come)
                {
                    page.SendAppearing();
                }
            }
        }

        bool MessageQueue.IIdleHandler.QueueIdle()
        {
            EnablePages();
            Render();
            return true;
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

            if (page.Parent is TabbedPage tabbedPage)
            {
                text.AppendLine("Tabs: " + string.Join(" | ", tabbedPage.Children.Select(tab => tab == page ? "[" + tab.Title + "]" : tab.Title)));
            }
            var number = 0;
            Print(page, 0, text, Names(page), ref number);
            foreach (var item in ToolbarItems())
            {
                text.AppendLine($"  [{number++}] ToolbarItem \"{item.Text}\"{(item.IsEnabled ? string.Empty : " (disabled)")}");
            }
            var spoken = Plugin.TextToSpeech.TextToSpeech.Spoken;
            foreach (var said in spoken.Skip(_spokenShown))
            {
                text.AppendLine($"SPOKEN \"{said}\"");
            }
            _spokenShown = spoken.Count;
            var started = ActivityManager.FromContext(Activity).StartedActivities;
            foreach (var intent in started.Skip(_startedShown).Where(intent => intent.Component?.PackageName != Activity.PackageName))
            {
                text.AppendLine($"started: {intent.Action} {intent.Data}");
            }
            _startedShown = started.Count;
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
        /// The toolbar items of the pages on screen (a tabbed page's and its tab's), the innermost
        /// page's last.
        /// </summary>
        private static IEnumerable<ToolbarItem> ToolbarItems()
        {
            return Chain(Application.Current?.MainPage, true).SelectMany(page => page.ToolbarItems);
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

        /// <summary>
        /// The element's text, or for an image the file it shows and for a web view its page's
        /// text or address (that is what the eye reads).
        /// </summary>
        private static string TextOf(object element)
        {
            if (element is Image image)
            {
                return (image.Source as FileImageSource)?.File;
            }
            if (element is WebView webView)
            {
                return (webView.Source as UrlWebViewSource)?.Url
                    ?? System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace((webView.Source as HtmlWebViewSource)?.Html ?? string.Empty, @"(<[^>]*>|\s)+", " ").Trim());
            }
            var property = element.GetType().GetProperty("Text");
            return property?.PropertyType == typeof(string) ? (string)property.GetValue(element) : null;
        }

        /// <summary>
        /// What a picker, date or time picker or switch shows.
        /// </summary>
        private static string ValueOf(Element element)
        {
            switch (element)
            {
                case Picker picker:
                    return picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : string.Empty;
                case DatePicker datePicker:
                    return datePicker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case TimePicker timePicker:
                    return timePicker.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
                case Switch toggle:
                    return toggle.IsToggled ? "on" : "off";
                default:
                    return null;
            }
        }

        private static string OneLine(string text)
        {
            return text?.Replace("\r\n", " ").Replace(Environment.NewLine, " ").Replace("\n", " ");
        }

        /// <summary>
        /// Prints the element and what it holds, numbered in the order of Elements (a list that
        /// recycles its cells makes new ones each time, so the number is counted, not looked up).
        /// </summary>
        private static void Print(Element element, int depth, StringBuilder text, Dictionary<object, string> names, ref int number)
        {
            var visual = element as VisualElement;
            names.TryGetValue(element, out var name);
            name = name ?? element.AutomationId ?? element.StyleId;
            var value = TextOf(element) ?? ValueOf(element);
            text.Append(' ', depth * 2).Append('[').Append(number++).Append("] ").Append(element.GetType().Name);
            if (!string.IsNullOrEmpty(name))
            {
                text.Append(" #").Append(name);
            }
            if (value != null)
            {
                text.Append(" \"").Append(OneLine(value)).Append('"');
            }
            if (element is Picker picker)
            {
                text.Append(" of \"").Append(string.Join(" | ", picker.Items)).Append('"');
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
            text.AppendLine(visual?.IsEnabled == false ? " (disabled)" : string.Empty);
            foreach (var child in Children(element).ToList())
            {
                Print(child, depth + 1, text, names, ref number);
            }
        }

        /// <summary>
        /// The element of that number in "show", else the shown element named so (x:Name,
        /// AutomationId or StyleId), else the one with that text (line breaks read as spaces), else
        /// the one whose text's first line reads so (a tile's title above its counters).
        /// </summary>
        private object Find(string nameOrText)
        {
            var page = Current(Application.Current.MainPage);
            var elements = Elements(page).ToList();
            var toolbarItems = ToolbarItems().ToList();
            if (int.TryParse(nameOrText, out var number) && number >= 0 && number < elements.Count + toolbarItems.Count)
            {
                return number < elements.Count ? elements[number] : (object)toolbarItems[number - elements.Count];
            }
            var names = Names(page);
            elements.RemoveAll(e => (e as VisualElement)?.IsVisible == false);
            return elements.FirstOrDefault(e => names.TryGetValue(e, out var name) && name == nameOrText)
                ?? elements.FirstOrDefault(e => e.AutomationId == nameOrText || e.StyleId == nameOrText)
                ?? (object)toolbarItems.FirstOrDefault(item => item.Text == nameOrText)
                ?? elements.FirstOrDefault(e => string.Equals(OneLine(TextOf(e)), nameOrText, StringComparison.OrdinalIgnoreCase))
                ?? elements.FirstOrDefault(e => string.Equals(TextOf(e)?.Split('\r', '\n')[0], nameOrText, StringComparison.OrdinalIgnoreCase));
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
            bool TakesText(object element) => element is InputView || element is Picker || element is DatePicker || element is TimePicker;
            var target = Find(name);
            if (target is Element element && !TakesText(target))
            {
                // A compound control such as a clearable entry: its own entry or picker takes the text.
                target = Elements(element).FirstOrDefault(TakesText) ?? target;
            }
            switch (target)
            {
                case InputView input:
                    input.Text = text;
                    return $"typed into {name}";
                case Picker picker when !picker.Items.Contains(text):
                    return $"\"{text}\" is not one of {name}'s choices: {string.Join(" | ", picker.Items)}";
                case Picker picker:
                    picker.SelectedIndex = picker.Items.IndexOf(text);
                    return $"picked {text}";
                case DatePicker datePicker:
                    datePicker.Date = DateTime.Parse(text, CultureInfo.InvariantCulture);
                    return $"set {name} to {text}";
                case TimePicker timePicker:
                    timePicker.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
                    return $"set {name} to {text}";
                default:
                    return $"nothing to type into named \"{name}\"";
            }
        }

        /// <summary>
        /// Chooses the tab whose title starts so.
        /// </summary>
        private string Tab(string title)
        {
            var tabbedPage = Chain(Application.Current?.MainPage, true).OfType<TabbedPage>().LastOrDefault();
            var tab = tabbedPage?.Children.FirstOrDefault(page => page.Title?.StartsWith(title, StringComparison.OrdinalIgnoreCase) == true);
            if (tab == null)
            {
                return $"no tab \"{title}\"";
            }
            tabbedPage.CurrentPage = tab;
            return $"tab \"{tab.Title}\"";
        }

        /// <summary>
        /// Pulls down the list (or refresh view) of that number or name, or the first one on screen
        /// that refreshes.
        /// </summary>
        private string Pull(string nameOrNumber)
        {
            var target = nameOrNumber.Length > 0 ? Find(nameOrNumber)
                : Elements(Current(Application.Current.MainPage)).FirstOrDefault(e => e is RefreshView || (e as ListView)?.IsPullToRefreshEnabled == true);
            switch (target)
            {
                case RefreshView refreshView when refreshView.IsEnabled:
                    refreshView.IsRefreshing = true;
                    return "pulled";
                case ListView listView when listView.IsPullToRefreshEnabled:
                    ((IListViewController)listView).SendRefreshing();
                    return "pulled";
                default:
                    return "nothing to pull";
            }
        }

        /// <summary>
        /// Draws one stroke through the points on the signature pad of that number, or the first
        /// one on screen.
        /// </summary>
        private string Sign(string line)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            var target = words.Count > 0 && !words[0].Contains(",") ? Find(words[0]) : Elements(Current(Application.Current.MainPage)).OfType<SignatureView>().FirstOrDefault(pad => pad.IsVisible);
            var pad = target as SignatureView ?? (target is Element element ? Elements(element).OfType<SignatureView>().FirstOrDefault() : null);
            if (pad == null)
            {
                return "no signature pad";
            }
            ((SignatureViewRenderer)_nativeViews[pad]).Draw(words.Where(word => word.Contains(",")).Select(word => word.Split(','))
                .Select(xy => new Quavilix.Sorbet.Model.Point { X = double.Parse(xy[0], CultureInfo.InvariantCulture), Y = double.Parse(xy[1], CultureInfo.InvariantCulture) }).ToList());
            return "signed";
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
        /// The camera sees the picture in the file: the camera on screen (the face camera) takes it
        /// as a frame, and the next photo or video that the app takes is it.
        /// </summary>
        private static string Photo(string path)
        {
            var media = (Plugin.Media.MediaImplementation)Plugin.Media.CrossMedia.Current;
            media.IsCameraAvailable = true;
            media.PhotoSource = media.VideoSource = System.IO.Path.GetFullPath(path);
            Android.Gms.Vision.CameraSource.Active?.PresentImage(path);
            return "the camera sees " + path;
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
