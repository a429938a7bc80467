// Stand-in for the Xamarin.Forms renderer of the Android head: it shows the current page as numbered lines
// of text, acts on a numbered element as a touch would, shows alerts and action sheets as lines and takes
// their answers from the next input line, and sends the pages their Appearing and Disappearing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Pelbelix.Host
{
    public static partial class HostSetup
    {
        private static readonly object subscriber = new object();
        private static readonly Queue<(string Text, Action<string> Answer)> prompts = new Queue<(string, Action<string>)>();
        private static readonly List<(Element Element, Action Tap)> shown = new List<(Element, Action)>();
        private static readonly HashSet<ScrollView> scrollers = new HashSet<ScrollView>();
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ListView, HashSet<object>> cellsShown = new System.Runtime.CompilerServices.ConditionalWeakTable<ListView, HashSet<object>>();
        private static Page appeared;

        public static MainLoop Loop { get; private set; }

        /// <summary>
        /// True once Back was pressed on the first page and the app would close.
        /// </summary>
        public static bool Closed { get; private set; }

        /// <summary>
        /// The question the next input line answers (an alert, an action sheet, a photo to pick), or null.
        /// </summary>
        public static string Prompt
        {
            get { lock (prompts) return prompts.Count > 0 ? prompts.Peek().Text : null; }
        }

        /// <summary>
        /// The page on top: the top of the modal stack if any, else the top of MainPage's navigation stack.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                var page = Application.Current?.MainPage;
                page = page?.Navigation.ModalStack.LastOrDefault() ?? page;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                return page;
            }
        }

        /// <summary>
        /// What Forms.Init does on the phone, then the app created and started on the main thread.
        /// </summary>
        private static void StartForms(Func<Application> createApp)
        {
            Loop = new MainLoop();
            Device.PlatformServices = new HeadlessPlatformServices(Loop);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(Array.Empty<string>());
            DependencyService.Register<SystemResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, alert) =>
                Ask("alert: " + alert.Title + ": " + alert.Message + " [" + (alert.Accept == null ? "" : "yes " + alert.Accept + " / ")
                    + "no " + alert.Cancel + "]", answer => alert.SetResult(answer == "yes")));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, sheet) =>
            {
                var buttons = sheet.Buttons.ToList();
                Ask("alert: " + sheet.Title + string.Concat(buttons.Select((b, i) => " " + (i + 1) + ") " + b))
                    + (sheet.Destruction == null ? "" : " yes) " + sheet.Destruction) + " no) " + sheet.Cancel,
                    answer => sheet.SetResult(answer == "yes" ? sheet.Destruction
                        : int.TryParse(answer, out var n) && n > 0 && n <= buttons.Count ? buttons[n - 1] : sheet.Cancel));
            });
            Loop.Invoke(() => createApp().SendStart());
            Settle();
        }

        /// <summary>
        /// Puts a question to the user; the next input line (or Answer) is handed to answer on the main thread.
        /// </summary>
        public static void Ask(string text, Action<string> answer)
        {
            lock (prompts) prompts.Enqueue((text, answer));
        }

        public static void Answer(string line)
        {
            (string Text, Action<string> Answer) prompt;
            lock (prompts) prompt = prompts.Dequeue();
            Loop.Invoke(() => prompt.Answer(line));
        }

        /// <summary>
        /// Runs the action on the main thread, then waits until the work it started has settled.
        /// </summary>
        public static void Run(Action action)
        {
            Loop.Invoke(action);
            Settle();
        }

        /// <summary>
        /// Waits until the main thread is idle (or waits for an answer), sending Appearing to a page that
        /// came on top. False if the work did not settle within the timeout.
        /// </summary>
        public static bool Settle()
        {
            while (true)
            {
                var quiet = Loop.WaitQuiet(() => Prompt != null);
                var changed = false;
                Loop.Invoke(() => changed = ShowCurrentPage() | ShowCells(CurrentPage));
                if (!changed || !quiet)
                    return quiet;
            }
        }

        private static bool ShowCurrentPage()
        {
            var main = Application.Current.MainPage;
            foreach (var page in new[] { main }.Concat(main.Navigation.NavigationStack).Concat(main.Navigation.ModalStack))
            {
                page.IsPlatformEnabled = true;
                Attach(page);
            }
            var current = CurrentPage;
            if (current == appeared)
                return false;
            appeared?.SendDisappearing();
            appeared = current;
            current.SendAppearing();
            return true;
        }

        /// <summary>
        /// Tells each list of the page that its items not yet reported came into view, as a list does while it
        /// scrolls; true if any did (a list may then load its next page).
        /// </summary>
        private static bool ShowCells(Element element)
        {
            var any = false;
            if (element is ListView list)
            {
                var seen = cellsShown.GetOrCreateValue(list);
                foreach (var cell in ((ITemplatedItemsView<Cell>)list).TemplatedItems.ToList())
                    if (cell.BindingContext != null && seen.Add(cell.BindingContext))
                    {
                        list.SendCellAppearing(cell);
                        any = true;
                    }
            }
            foreach (var child in element == null ? Enumerable.Empty<Element>() : ((IElementController)element).LogicalChildren)
                any |= ShowCells(child);
            return any;
        }

        /// <summary>
        /// Finishes the scroll requests of the scroll views in the element, as their renderers do.
        /// </summary>
        private static void Attach(Element element)
        {
            if (element is ScrollView scroll && scrollers.Add(scroll))
                ((IScrollViewController)scroll).ScrollToRequested += (sender, request) =>
                {
                    if (request.Mode == ScrollToMode.Position)
                        scroll.SetScrolledPosition(request.ScrollX, request.ScrollY);
                    scroll.SendScrollFinished();
                };
            foreach (var child in ((IElementController)element).LogicalChildren)
                Attach(child);
        }

        /// <summary>
        /// Carries out one input line (or answers the open question), waits until settled, and returns what
        /// the screen then shows: the open question, or the page.
        /// </summary>
        public static string Execute(string line)
        {
            line = line.Trim();
            string said = null, before = "";
            try
            {
                if (Prompt != null)
                    Answer(line);
                else
                    Loop.Invoke(() => said = Command(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)));
            }
            catch (Exception e)
            {
                before = "error: " + e.GetType().Name + ": " + e.Message + "\n";
            }
            if (said != null)
                return said;
            if (!Settle())
                before += "(still busy)\n";
            return before + (Prompt ?? Screen());
        }

        /// <summary>
        /// Acts on one command, N being a number on the screen shown last; null when done, else why it was not.
        /// </summary>
        private static string Command(string[] words)
        {
            var verb = words.Length > 0 ? words[0] : "show";
            if (verb == "show")
                return null;
            if (verb == "back")
            {
                var main = Application.Current.MainPage;
                var modal = main.Navigation.ModalStack.LastOrDefault();
                if (modal != null && !modal.SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
                else if (modal == null && !main.SendBackButtonPressed())
                    Closed = true;
                return Closed ? "== closed" : null;
            }
            if (shown.Count == 0)
                Screen();
            var target = words.Length > 1 && int.TryParse(words[1], out var n) && n > 0 && n <= shown.Count ? shown[n - 1] : default;
            if (target.Element == null)
                return "no element " + (words.Length > 1 ? words[1] : "") + " (tap N, type N text, pick N index, back, show, quit)";
            switch (verb)
            {
                case "tap" when target.Tap != null:
                    target.Tap();
                    return null;
                case "type" when target.Element is InputView input && (input is Entry || input is Editor):
                    Focus(input, () =>
                    {
                        input.Text = words.Length > 2 ? words[2] : "";
                        (input as Entry)?.SendCompleted();
                    });
                    return null;
                case "type" when target.Element is DatePicker date && words.Length > 2 && DateTime.TryParse(words[2], out var day):
                    Focus(date, () => date.Date = day);
                    return null;
                case "pick" when target.Element is Picker picker && words.Length > 2 && int.TryParse(words[2], out var index):
                    picker.SelectedIndex = index;
                    return null;
            }
            return "cannot " + verb + " " + words[1];
        }

        /// <summary>
        /// Gives the view the focus for the action, as touching it would, and takes it away after.
        /// </summary>
        private static void Focus(VisualElement view, Action action)
        {
            ((IVisualElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            action?.Invoke();
            ((IVisualElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>
        /// The current page as text: its class and title, then one numbered line for each visible element.
        /// </summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            Loop.Invoke(() =>
            {
                shown.Clear();
                var page = CurrentPage;
                text.Append("== ").Append(page?.GetType().Name).Append(" \"").Append(page?.Title).Append("\"\n");
                if (page is ContentPage content)
                    Walk(content.Content, "", text, false);
            });
            return text.ToString().TrimEnd('\n');
        }

        private static void Add(StringBuilder text, string indent, Element element, Action tap, string line)
        {
            shown.Add((element, tap));
            text.Append(shown.Count).Append(' ').Append(indent).Append(line.Replace('\n', ' ')).Append('\n');
        }

        /// <summary>
        /// Prints the element and what it holds. Inside a tappable view or a list item the labels are
        /// shown on that line (folded) rather than on their own.
        /// </summary>
        private static void Walk(Element element, string indent, StringBuilder text, bool folded)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
            {
                Add(text, indent, element, () => tap.SendTapped((View)element), "tappable \"" + Texts(element) + "\"");
                indent += "  ";
                folded = true;
            }
            switch (element)
            {
                case Label label:
                    if (!folded)
                        Add(text, indent, label, null, "label \"" + LabelText(label) + "\"");
                    break;
                case Entry entry:
                    Add(text, indent, entry, () => Focus(entry, null), "entry \"" + entry.Placeholder + "\" = \""
                        + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + "\"");
                    break;
                case Editor editor:
                    Add(text, indent, editor, () => Focus(editor, null), "editor \"" + editor.Placeholder + "\" = \"" + editor.Text + "\"");
                    break;
                case Button button:
                    Add(text, indent, button, button.SendClicked, "button \"" + button.Text + "\"" + (button.IsEnabled ? "" : " (disabled)"));
                    break;
                case Picker picker:
                    Add(text, indent, picker, () => Focus(picker, null), "picker \"" + picker.Title + "\" = \"" + picker.Items.ElementAtOrDefault(picker.SelectedIndex)
                        + "\" [" + string.Join(" | ", picker.Items.Select((item, i) => i + " " + item)) + "]");
                    break;
                case DatePicker date:
                    Add(text, indent, date, () => Focus(date, null), "date = \"" + date.Date.ToString("yyyy-MM-dd") + "\"");
                    break;
                case Switch toggle:
                    Add(text, indent, toggle, () => toggle.IsToggled = !toggle.IsToggled, "switch " + (toggle.IsToggled ? "on" : "off"));
                    break;
                case WebView web:
                    Add(text, indent, web, null, "web \"" + (web.Source is HtmlWebViewSource html
                        ? System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(html.Html ?? "", "<[^>]*>", " ")).Trim()
                        : (web.Source as UrlWebViewSource)?.Url) + "\"");
                    break;
                case Image image:
                    Add(text, indent, image, null, "image " + SourceText(image.Source));
                    break;
                case ListView list:
                    WalkList(list, indent, text);
                    break;
                default:
                    foreach (var child in Children(element))
                        Walk(child, indent, text, folded);
                    break;
            }
        }

        private static void WalkList(ListView list, string indent, StringBuilder text)
        {
            Walk(list.Header as View, indent, text, false);
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (var group = 0; group < (list.IsGroupingEnabled ? items.Count : 1); group++)
            {
                var cells = list.IsGroupingEnabled ? items.GetGroup(group) : items;
                if (list.IsGroupingEnabled)
                    text.Append("- ").Append(indent).Append("group \"").Append(Texts(cells.HeaderContent)).Append("\"\n");
                for (var i = 0; i < cells.Count; i++)
                {
                    var cell = cells[i];
                    int g = group, row = i;
                    Add(text, indent, cell, () =>
                    {
                        if (list.IsGroupingEnabled)
                            list.NotifyRowTapped(g, row, cell);
                        else
                            list.NotifyRowTapped(row, cell);
                    }, "item \"" + Texts(cell) + "\"");
                    foreach (var child in Children(cell))
                        Walk(child, indent + "  ", text, true);
                }
            }
            Walk(list.Footer as View, indent, text, false);
        }

        private static IEnumerable<Element> Children(Element element)
        {
            if (element is ViewCell cell)
                return new[] { cell.View };
            if (element is Layout layout)
                return ((ILayoutController)layout).Children;
            return Enumerable.Empty<Element>();
        }

        /// <summary>
        /// The visible texts inside an element, joined.
        /// </summary>
        private static string Texts(Element element)
        {
            var texts = new List<string>();
            void Collect(Element e)
            {
                if (e == null || e is VisualElement visual && !visual.IsVisible)
                    return;
                if (e is Label label)
                    texts.Add(LabelText(label));
                else if (e is TextCell textCell)
                    texts.Add(textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " " + textCell.Detail));
                foreach (var child in Children(e))
                    Collect(child);
            }
            Collect(element);
            return string.Join(" | ", texts.Where(t => !string.IsNullOrEmpty(t))).Replace('\n', ' ');
        }

        private static string LabelText(Label label)
        {
            return label.Text ?? label.FormattedText?.ToString();
        }

        private static string SourceText(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case null: return "(none)";
                default: return source.GetType().Name;
            }
        }
    }
}
