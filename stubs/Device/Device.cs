// The device program: stands in for the Android device that runs MinhaQualidade.Droid. It starts
// MainActivity with an Intent (extras from key=value arguments) on the Android stand-in's headless
// platform, prints the screen as text after each command and takes the user's commands from
// standard input (see README.md, "Run").
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Android.Content;
using Firebase.Messaging;
using MinhaQualidade.Droid;
using Rg.Plugins.Popup.Services;
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing;
using ZXing.Net.Mobile.Forms;

/// <summary>
/// Drives the app from text commands. Main applies the --data folder, the --network setting and the
/// key=value extras, starts the headless platform, and then runs Command for each input line and
/// prints ScreenText. A UserError is printed as a "! " line, and any other exception as "app
/// crashed" with exit code 1. Collect rebuilds the shared items list from scratch before every
/// command and every print, from the last dialog, else the top popup, else the current page, plus
/// the notifications. Walk descends the element tree, with lastLabel naming the fields and switches
/// that follow a label, and bullet marking list rows. Commands then find their target in that list
/// through Find.
/// </summary>
public static class DeviceProgram
{
    // One thing on the screen: its printed line (null: not printed), the texts it answers to,
    // what tapping it does, and for fields what typing/picking does.
    class Item
    {
        public string Line;
        public string[] Keys;
        public Action Tap;
        public Element View;
        public Action<string> Set;
    }

    static readonly List<Item> items = new List<Item>();
    // The item views that an ItemsView keeps, made from the items of its Source.
    class Kept
    {
        public object Source;
        public readonly Dictionary<object, View> Views = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);
    }

    static readonly ConditionalWeakTable<ItemsView, Kept> itemViews = new ConditionalWeakTable<ItemsView, Kept>();
    static string lastLabel;
    static string bullet;
    static View titleView;

    static int Main(string[] args)
    {
        var data = Array.IndexOf(args, "--data");
        if (data >= 0)
        {
            var folder = Path.GetFullPath(args[data + 1]);
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            DeviceStandIn.DataDirectory = folder;
        }
        // "--network off": the device starts without a connection.
        var network = Array.IndexOf(args, "--network");
        if (network >= 0)
            DeviceStandIn.NetworkAvailable = args[network + 1] == "on";
        var intent = new Intent(null, typeof(MainActivity));
        foreach (var extra in args.Where((a, i) => a.Contains('=') && i != data + 1))
            intent.PutExtra(extra.Substring(0, extra.IndexOf('=')), extra.Substring(extra.IndexOf('=') + 1));
        try
        {
            HeadlessPlatform.Start(intent);
            Console.Write(ScreenText());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                if (line == "quit")
                    break;
                try
                {
                    Command(line);
                }
                catch (UserError e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.Write(ScreenText());
            }
            return 0;
        }
        catch (Exception e)
        {
            Console.WriteLine("app crashed: " + e);
            return 1;
        }
    }

    // One command as the user gives it, and what the app does with it.
    public static void Command(string line)
    {
        Run(line);
        HeadlessPlatform.RunPending();
    }

    // A command that does not fit the screen; the device tells the user and carries on.
    public class UserError : Exception
    {
        public UserError(string message) : base(message) { }
    }

    static Exception Fail(string message) => new UserError(message);

    static void Run(string line)
    {
        var space = line.IndexOf(' ');
        var command = space < 0 ? line : line.Substring(0, space);
        var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        Collect();
        switch (command)
        {
            case "tap":
                // "tap TEXT #N" takes the Nth of the things called TEXT.
                var nth = Regex.Match(rest, @"^(.+?)\s+#(\d+)$");
                var text = nth.Success ? nth.Groups[1].Value : rest;
                var item = Find(text, items, false, nth.Success ? int.Parse(nth.Groups[2].Value) : 1) ?? throw Fail("nothing called \"" + rest + "\" on the screen");
                (item.Tap ?? throw Fail("\"" + rest + "\" cannot be tapped"))();
                break;
            case "type":
            case "pick":
            case "date":
                var (field, value) = FieldAndValue(rest);
                field.Set(value);
                break;
            case "back":
                HeadlessPlatform.Back();
                break;
            case "scan":
                var scanner = Visible<ZXingScannerView>() ?? throw Fail("no camera scanner on the screen");
                // The camera saw the code in the middle of its 640x480 frame.
                scanner.RaiseScanResult(new Result(rest, null, new[] { new ResultPoint(220, 140), new ResultPoint(420, 140), new ResultPoint(220, 340) }, BarcodeFormat.QR_CODE));
                break;
            case "file":
                if (!DeviceStandIn.AnswerPicker(Path.GetFullPath(rest)))
                    throw Fail("no picker is open");
                break;
            case "sign":
                var pad = Visible<SignaturePadView>() ?? throw Fail("no signature pad on the screen");
                pad.AddStroke(new[] { new Point(20, 60), new Point(80, 20), new Point(140, 70), new Point(200, 30) });
                break;
            case "push":
                // A value runs up to the next " key=", so JSON values may hold spaces.
                var data = Regex.Matches(rest, @"(\w+)=(.*?)(?=\s+\w+=|$)").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                // Firebase delivers data messages to the service on a worker thread.
                System.Threading.Tasks.Task.Run(() => new MyFirebaseMessagingService().OnMessageReceived(new RemoteMessage(data))).GetAwaiter().GetResult();
                break;
            case "network":
                DeviceStandIn.NetworkAvailable = rest == "on";
                break;
            case "wait":
                HeadlessPlatform.Advance(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)));
                break;
            default:
                throw Fail("unknown command " + command);
        }
    }

    static T Visible<T>() where T : class => items.Select(i => i.View as T).FirstOrDefault(v => v != null);

    static string Norm(string text) => text?.Trim().TrimEnd(':', '*').Trim().ToLowerInvariant();

    // The first (or Nth) thing whose text is TEXT (else contains it), preferring what can be tapped.
    static Item Find(string text, IEnumerable<Item> candidates, bool exactOnly = false, int nth = 1)
    {
        var t = Norm(text);
        var list = candidates.ToList();
        return list.Where(i => i.Keys.Any(k => Norm(k) == t)).OrderBy(i => i.Tap == null).Skip(nth - 1).FirstOrDefault()
            ?? (exactOnly ? null : list.Where(i => i.Keys.Any(k => !string.IsNullOrEmpty(k) && Norm(k).Contains(t))).OrderBy(i => i.Tap == null).Skip(nth - 1).FirstOrDefault());
    }

    // FIELD may have spaces: the longest leading words that name a field, or "quoted".
    static (Item, string) FieldAndValue(string rest)
    {
        var fields = items.Where(i => i.Set != null).ToList();
        if (rest.StartsWith("\""))
        {
            var end = rest.IndexOf('"', 1);
            return (Find(rest.Substring(1, end - 1), fields) ?? throw Fail("no field " + rest.Substring(0, end + 1)), rest.Substring(end + 1).Trim());
        }
        var words = rest.Split(' ');
        foreach (var exact in new[] { true, false })
            for (var n = words.Length; n >= 1; n--)
            {
                var field = Find(string.Join(" ", words.Take(n)), fields, exact);
                if (field != null)
                    return (field, string.Join(" ", words.Skip(n)));
            }
        throw Fail("no field named in \"" + rest + "\"");
    }

    // The screen as the user sees it, then what the device did since the last look.
    public static string ScreenText()
    {
        Collect();
        var text = new System.Text.StringBuilder();
        foreach (var item in items.Where(i => i.Line != null))
            text.AppendLine(item.Line);
        lock (DeviceStandIn.Events)
        {
            foreach (var e in DeviceStandIn.Events.Concat(HeadlessPlatform.Events))
                text.AppendLine("* " + e);
            DeviceStandIn.Events.Clear();
            HeadlessPlatform.Events.Clear();
        }
        return text.AppendLine().ToString();
    }

    static void Add(string line, Action tap, Element view, params string[] keys)
    {
        items.Add(new Item { Line = line == null ? null : bullet + line.Replace('\n', ' '), Keys = keys, Tap = tap, View = view });
        // An item's first line carries the bullet, the rest are indented.
        if (line != null && bullet != null)
            bullet = "  ";
    }

    static void Collect()
    {
        items.Clear();
        lastLabel = null;
        bullet = null;
        titleView = null;
        var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
        if (HeadlessPlatform.IsClosed)
            Add("(app closed)", null, null);
        else if (HeadlessPlatform.Dialogs.Count > 0)
        {
            var dialog = HeadlessPlatform.Dialogs.Last();
            Add("== " + dialog.Title + " ==", null, null);
            if (!string.IsNullOrEmpty(dialog.Message))
                Add(dialog.Message, null, null);
            foreach (var button in dialog.Buttons)
                Add("[" + button + "]", () => dialog.Answer(button), null, button);
        }
        else if (popup != null)
        {
            Add("== popup ==", null, null);
            Walk(popup, null);
        }
        else if (HeadlessPlatform.CurrentPage != null)
            Screen(HeadlessPlatform.CurrentPage);
        foreach (var n in HeadlessPlatform.Notifications.ToList())
            Add("notification: " + n.Title + " - " + n.Text, () => HeadlessPlatform.Open(n), null, n.Title, n.Text, n.Title + " - " + n.Text);
    }

    static void Screen(Page page)
    {
        var shell = Application.Current.MainPage as Shell;
        var section = shell?.CurrentItem?.CurrentItem;
        var inShell = shell != null && Application.Current.NavigationProxy.ModalStack.Count == 0 && section?.Navigation.ModalStack.Count == 0;
        var header = inShell ? Shell.GetTitleView(page) : NavigationPage.GetTitleView(page);
        Add("== " + page.Title + " ==", null, page);
        if (header != null)
            Walk(header, null);
        titleView = header;
        foreach (var tool in page.ToolbarItems)
        {
            var name = tool.Text ?? (tool.IconImageSource as FileImageSource)?.File;
            Add("[" + name + "]", () => { if (tool.IsEnabled) ((IMenuItemController)tool).Activate(); }, tool, name, tool.AutomationId, tool.StyleId);
        }
        Walk(page, null);
        bullet = null;
        var tabs = inShell ? ((IShellItemController)shell.CurrentItem).GetItems() : null;
        if (tabs == null || tabs.Count < 2 || !Shell.GetTabBarIsVisible(page))
            return;
        var badge = (BindableProperty)Type.GetType("CyroTro.Custom.SOLRITRABadge, CyroTro")?.GetField("TextProperty").GetValue(null);
        var names = new List<string>();
        foreach (var tab in tabs)
        {
            var icon = (tab.Icon as FileImageSource)?.File;
            var name = tab.Title ?? tab.CurrentItem?.Title ?? Path.GetFileNameWithoutExtension(icon);
            var count = badge == null ? null : (string)tab.GetValue(badge);
            names.Add("[" + name + (tab == section ? "*" : "") + (string.IsNullOrEmpty(count) ? "" : " (" + count + ")") + "]");
            Add(null, () =>
            {
                if (tab == section)
                    tab.Navigation.PopToRootAsync();
                else
                    ((IShellItemController)shell.CurrentItem).ProposeSection(tab, true);
            }, tab, name, icon, tab.StyleId, tab.CurrentItem?.StyleId);
        }
        Add("tabs: " + string.Join(" ", names), null, null);
    }

    static Action Tapper(View view)
    {
        // Only the first TapGestureRecognizer of a view is sent, and its NumberOfTapsRequired is
        // not checked, so a single tap here fires even a double-tap recognizer; on Android,
        // Xamarin.Forms fires a recognizer only after its number of taps.
        var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
        return tap == null ? null : () => { if (view.IsEnabled) tap.SendTapped(view); };
    }

    static string ImageFile(ImageSource source) => (source as FileImageSource)?.File;

    static void Walk(Element element, Action tap)
    {
        if (element is VisualElement visual && !visual.IsVisible || element == titleView)
            return;
        // Android keeps touches from the views inside a disabled layout.
        if (element is Layout box && !box.IsEnabled)
        {
            var count = items.Count;
            WalkChildren(element, null);
            foreach (var inside in items.Skip(count))
            {
                inside.Tap = null;
                inside.Set = null;
            }
            return;
        }
        var own = element is View v ? Tapper(v) : null;
        tap = own ?? tap;
        switch (element)
        {
            case Label label:
                var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                if (string.IsNullOrEmpty(text))
                    return;
                Add(text, tap, label, text);
                lastLabel = text;
                foreach (var span in label.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? Enumerable.Empty<Span>())
                    Add(null, () => span.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label), label, span.Text);
                return;
            case Button button:
                Add("[" + button.Text + "]" + (button.IsEnabled ? "" : " (disabled)"), () => { if (button.IsEnabled) ((IButtonController)button).SendClicked(); }, button, button.Text, button.StyleId, button.AutomationId);
                return;
            case ImageButton imageButton:
                var image = ImageFile(imageButton.Source);
                Add("[" + (imageButton.StyleId ?? imageButton.AutomationId ?? image) + "]", () => { if (imageButton.IsEnabled) ((IButtonController)imageButton).SendClicked(); },
                    imageButton, imageButton.StyleId, imageButton.AutomationId, image, Path.GetFileNameWithoutExtension(image ?? ""));
                return;
            case ZXingBarcodeImageView barcode:
                if (!string.IsNullOrEmpty(barcode.BarcodeValue))
                    Add("(barcode: " + barcode.BarcodeValue + ")", tap, barcode, barcode.BarcodeValue);
                return;
            case Image picture:
                var file = ImageFile(picture.Source);
                if (own != null)
                    Add("[" + (picture.StyleId ?? file) + "]", own, picture, picture.StyleId, picture.AutomationId, file, Path.GetFileNameWithoutExtension(file ?? ""));
                // An image that is not tapped itself shows as (image FILE).
                else if (file != null)
                    Add("(image " + file + ")", tap, picture, file);
                return;
            case Entry _:
            case Editor _:
                var input = (InputView)element;
                var placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder;
                var shown = (input as Entry)?.IsPassword == true ? new string('*', input.Text?.Length ?? 0) : input.Text;
                Field(input, (input is Editor ? "Editor" : "Entry") + " (" + (placeholder ?? lastLabel ?? input.StyleId) + "): " + shown, t =>
                {
                    input.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    input.Text = t;
                    input.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    // The keyboard's Done key.
                    (input as IEntryController)?.SendCompleted();
                    (input as IEditorController)?.SendCompleted();
                }, placeholder);
                return;
            case Picker picker:
                Field(picker, "Picker (" + (picker.Title ?? lastLabel ?? picker.StyleId) + "): " + (picker.SelectedIndex < 0 ? "" : picker.Items[picker.SelectedIndex]) + " [" + string.Join("|", picker.Items) + "]",
                    t => picker.SelectedIndex = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => Norm(i) == Norm(t)) ?? throw Fail("no item " + t)), picker.Title);
                return;
            case DatePicker date:
                Field(date, "Date (" + (lastLabel ?? date.StyleId) + "): " + date.Date.ToString("yyyy-MM-dd"),
                    t => date.Date = DateTime.ParseExact(t, "yyyy-MM-dd", CultureInfo.InvariantCulture), null);
                return;
            case Switch toggle:
                Add("<" + (toggle.IsToggled ? "on" : "off") + "> " + lastLabel, () => { if (toggle.IsEnabled) toggle.IsToggled = !toggle.IsToggled; }, toggle, lastLabel, toggle.StyleId, toggle.AutomationId);
                return;
            case CheckBox check:
                Add((check.IsChecked ? "[x] " : "[ ] ") + lastLabel, () => { if (check.IsEnabled) check.IsChecked = !check.IsChecked; }, check, lastLabel, check.StyleId, check.AutomationId);
                return;
            case Xamarin.Forms.RadioButton radio:
                Add((radio.IsChecked ? "(o) " : "( ) ") + radio.Content, () => { if (radio.IsEnabled) radio.IsChecked = true; }, radio, radio.Content?.ToString(), radio.StyleId);
                return;
            case ActivityIndicator busy:
                if (busy.IsRunning)
                    Add("(loading)", null, busy);
                return;
            case ZXingScannerView scanner:
                Add("(camera scanner)", null, scanner);
                return;
            case SignaturePadView pad:
                Add(pad.IsBlank ? "(signature pad: blank)" : "(signature pad: signed)", null, pad);
                break;
            case ListView list:
                // The pull-down gesture of a list that refreshes: `tap pull to refresh`.
                if (list.IsPullToRefreshEnabled)
                    Add("(pull to refresh)", list.BeginRefresh, list, "pull to refresh");
                var ends = (IListViewController)list;
                if (ends.HeaderElement != null)
                    Walk(ends.HeaderElement, null);
                Rows(list);
                if (ends.FooterElement != null)
                    Walk(ends.FooterElement, null);
                return;
            case ItemsView itemsView:
                Items(itemsView);
                return;
            case IndicatorView _:
                return;
        }
        // Other views that are checked or not with a text (Plugin.InputKit's RadioButton).
        var isChecked = element.GetType().GetProperty("IsChecked");
        var label2 = element.GetType().GetProperty("Text");
        if (element is View && isChecked?.PropertyType == typeof(bool) && label2?.PropertyType == typeof(string))
        {
            var text = (string)label2.GetValue(element);
            Add(((bool)isChecked.GetValue(element) ? "(o) " : "( ) ") + text, tap, element, text, element.StyleId);
            return;
        }
        WalkChildren(element, tap);
    }

    static void WalkChildren(Element element, Action tap)
    {
        foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            Walk(child, tap);
    }

    static void Field(VisualElement view, string line, Action<string> set, string name)
    {
        Add(line, null, view, name, lastLabel, view.StyleId, view.AutomationId);
        items.Last().Set = t => { if (view.IsEnabled) set(t); };
    }

    static void Row(Cell cell, Action tap)
    {
        bullet = "• ";
        var first = items.Count;
        if (cell is ViewCell viewCell)
            Walk(viewCell.View, tap);
        else if (cell is TextCell textCell)
            Add(textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " / " + textCell.Detail), tap, cell, textCell.Text, textCell.Detail);
        // The row's context actions (Android shows them on a long press): "tap ACTION ROWTEXT" picks the row.
        var texts = items.Skip(first).SelectMany(i => i.Keys).Where(k => !string.IsNullOrEmpty(k)).ToList();
        foreach (var action in cell.ContextActions)
            Add("[" + action.Text + "]", () => ((IMenuItemController)action).Activate(), action, texts.Select(t => action.Text + " " + t).Prepend(action.Text).ToArray());
        bullet = null;
    }

    static void Rows(ListView list)
    {
        var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
        if (!list.IsGroupingEnabled)
        {
            for (var i = 0; i < rows.Count; i++)
            {
                var (index, cell) = (i, rows[i]);
                Row(cell, () => list.NotifyRowTapped(index, cell));
            }
            return;
        }
        for (var g = 0; g < rows.Count; g++)
        {
            var group = rows.GetGroup(g);
            if (group.HeaderContent is TextCell header)
                Add("-- " + header.Text + " --", null, header, header.Text);
            for (var i = 0; i < group.Count; i++)
            {
                var (groupIndex, index, cell) = (g, i, group[i]);
                Row(cell, () => list.NotifyRowTapped(groupIndex, index, cell));
            }
        }
    }

    // CollectionView and CarouselView items: each item's template filled from it, made again when
    // the item comes back after leaving its collection.
    static void Items(ItemsView itemsView)
    {
        var kept = itemViews.GetValue(itemsView, _ => new Kept());
        var views = kept.Views;
        if (kept.Source != itemsView.ItemsSource && (kept.Source = itemsView.ItemsSource) is INotifyCollectionChanged changing)
            changing.CollectionChanged += (s, e) =>
            {
                if (s != kept.Source)
                    return;
                if (e.Action == NotifyCollectionChangedAction.Reset)
                    views.Clear();
                foreach (var left in e.OldItems ?? new object[0])
                    views.Remove(left);
            };
        var source = itemsView.ItemsSource?.Cast<object>().Where(o => o != null).ToList() ?? new List<object>();
        if (source.Count == 0)
        {
            if (itemsView.EmptyView is View empty)
                Walk(empty, null);
            else if (itemsView.EmptyView != null)
                Add(itemsView.EmptyView.ToString(), null, itemsView);
            return;
        }
        foreach (var item in source)
        {
            if (!views.TryGetValue(item, out var view))
            {
                var template = itemsView.ItemTemplate;
                if (template is DataTemplateSelector selector)
                    template = selector.SelectTemplate(item, itemsView);
                view = template == null ? new Label { Text = item.ToString() } : (View)template.CreateContent();
                view.BindingContext = item;
                view.Parent = itemsView;
                views[item] = view;
            }
            Action select = null;
            if (itemsView is SelectableItemsView selectable && selectable.SelectionMode == SelectionMode.Single)
                select = () => selectable.SelectedItem = item;
            else if (itemsView is SelectableItemsView multiple && multiple.SelectionMode == SelectionMode.Multiple)
                select = () => { if (!multiple.SelectedItems.Remove(item)) multiple.SelectedItems.Add(item); };
            bullet = "• ";
            Walk(view, select);
            bullet = null;
        }
    }
}
