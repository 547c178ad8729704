// Stand-in for the screen and the touch panel: Screen lists the visible texts of what the user
// sees (the layout an activity set, else the MAUI page: the current page of the app's window, or
// the top modal page, laid out at the screen's size, with the rows a list view would show, and
// an open dialog's texts after a line naming it); Tap finds an element by its text, icon image or
// x:Name and fires what a touch on it fires (Button click/command, TapGestureRecognizer, a
// control's Command, Switch/CheckBox/RadioButton, list row selection); Pick chooses in a
// picker's list. Not MAUI's renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using Android.OS;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Android.Runtime
{
    public static partial class Host
    {
        static readonly ConditionalWeakTable<Element, Dictionary<object, Element>> rows = new ConditionalWeakTable<Element, Dictionary<object, Element>>();

        /// <summary>The visible texts of the current screen, one a line; controls in brackets.</summary>
        public static string Screen() => Looper.MainLooper.Invoke(() =>
        {
            if (layout != null || CurrentActivity == null) return "==== " + (layout != null ? "layout " + layout : "no activity") + " ====\n";
            var page = TopPage();
            var shown = LaidOut(page);
            var text = new StringBuilder("==== " + shown?.GetType().Name + " ====\n");
            foreach (var e in Visible(page))
            {
                // An open dialog (the app's dialogs are views named *Dialog laid over the page).
                if (e.GetType().Name.EndsWith("Dialog")) text.AppendLine("---- " + e.GetType().Name + " ----");
                string s = TextOf(e);
                if (!string.IsNullOrWhiteSpace(s) || e is Picker) text.AppendLine(e is Label || e is TextCell ? s : "[" + s + "]");
                // A touchable icon with no text of its own shows by its x:Name or image.
                else if (Touchable(e) && !Visible(e).Any(d => !string.IsNullOrWhiteSpace(TextOf(d))))
                    text.AppendLine("[" + (e.StyleId ?? Visible(e).OfType<Image>().Select(i => (i.Source as FileImageSource)?.File).FirstOrDefault(f => f != null) ?? e.GetType().Name) + "]");
            }
            return text.ToString();
        });

        /// <summary>Touches the first visible element showing this text (or named so); false if none.</summary>
        public static bool Tap(string textOrName) => Looper.MainLooper.Invoke(() =>
        {
            LaidOut(TopPage());
            var all = Visible(TopPage()).ToList();
            var target = all.FirstOrDefault(e => TextOf(e)?.Trim() == textOrName)
                ?? all.FirstOrDefault(e => e.StyleId == textOrName || e.AutomationId == textOrName)
                ?? all.Select(e => { try { return e.FindByName(textOrName) as Element; } catch (InvalidOperationException) { return null; } }).FirstOrDefault(all.Contains)
                ?? all.FirstOrDefault(e => Touchable(e) && Visible(e).OfType<Image>().Any(i => (i.Source as FileImageSource)?.File == textOrName))
                ?? all.FirstOrDefault(e => TextOf(e)?.Contains(textOrName, StringComparison.OrdinalIgnoreCase) == true);
            return target != null && Touch(target);
        });

        /// <summary>Types text into the visible entry of this x:Name, as the keyboard would; false if none.</summary>
        public static bool Type(string name, string text) => Looper.MainLooper.Invoke(() =>
        {
            var entry = Visible(TopPage()).Select(e => { try { return e.FindByName(name); } catch (InvalidOperationException) { return null; } }).OfType<InputView>().FirstOrDefault();
            if (entry != null) entry.Text = text;
            return entry != null;
        });

        /// <summary>
        /// Chooses in a picker's list, as a touch on it and a choice would: the first visible picker
        /// showing the words before the item (none: a picker showing nothing) is set to the item
        /// (words may hold spaces, so each split is tried). Null when done, else the visible pickers
        /// with their items.
        /// </summary>
        public static string Pick(string shownAndItem) => Looper.MainLooper.Invoke(() =>
        {
            LaidOut(TopPage());
            var pickers = Visible(TopPage()).OfType<Picker>().ToList();
            List<string> Items(Picker p) => p.ItemsSource?.Cast<object>().Select(i => i?.ToString()).ToList() ?? new List<string>();
            string[] words = shownAndItem.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                var picker = pickers.FirstOrDefault(p => (p.SelectedItem?.ToString() ?? "") == string.Join(" ", words.Take(i)));
                int index = picker == null ? -1 : Items(picker).IndexOf(string.Join(" ", words.Skip(i)));
                if (index >= 0) { picker.SelectedIndex = index; return null; }
            }
            return pickers.Count == 0 ? "no picker shown" : string.Join("\n", pickers.Select(p => "[" + p.SelectedItem + "]: " + string.Join(" ", Items(p))));
        });

        /// <summary>
        /// The layout pass the platform runs: the shown page fills the screen, and every layout
        /// arranges its children, so the views' size handlers run. Returns the shown page.
        /// </summary>
        static Page LaidOut(Page page)
        {
            var shown = page;
            while (shown is NavigationPage n) shown = n.CurrentPage;
            if (shown == null) return null;
            double width = StandInDevice.WidthPixels / StandInDevice.Density, height = StandInDevice.HeightPixels / StandInDevice.Density;
            try
            {
                shown.Layout(new Microsoft.Maui.Graphics.Rect(0, 0, width, height));
                Arrange(shown, width, height);
            }
            catch (Exception e) { Console.Error.WriteLine("E/layout: " + e.Message); }
            return shown;
        }

        static void Arrange(Element e, double width, double height)
        {
            if (e is VisualElement v && !v.IsVisible) return;
            if (e is ICrossPlatformLayout layout)
            {
                layout.CrossPlatformMeasure(width, height);
                layout.CrossPlatformArrange(new Microsoft.Maui.Graphics.Rect(0, 0, width, height));
            }
            foreach (var child in Children(e).OfType<VisualElement>().Where(c => c.Width > 0 && c.Height > 0).ToList())
                Arrange(child, child.Width, child.Height);
        }

        static Page TopPage()
        {
            var page = Microsoft.Maui.Controls.Application.Current?.MainPage;
            var modal = page?.Navigation.ModalStack.LastOrDefault();
            return modal ?? page;
        }

        static IEnumerable<Element> Visible(Element e)
        {
            if (e == null || e is VisualElement v && !v.IsVisible) yield break;
            yield return e;
            foreach (var child in Children(e))
                foreach (var d in Visible(child)) yield return d;
        }

        static IEnumerable<Element> Children(Element e) => e switch
        {
            NavigationPage n => new Element[] { n.CurrentPage },
            FlyoutPage f => new Element[] { f.Detail },
            TabbedPage t => new Element[] { t.CurrentPage },
            ViewCell c => new Element[] { c.View },
            ItemsView i => Rows(i, i.ItemsSource, i.ItemTemplate),
#pragma warning disable CS0618 // ListView is obsolete in MAUI 10, but the pages use it
            ListView l => Rows(l, l.ItemsSource, l.ItemTemplate),
#pragma warning restore CS0618
            _ => ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>(),
        };

        /// <summary>The rows a list shows: one view from the item template for each item, kept per item.</summary>
        static IEnumerable<Element> Rows(Element owner, IEnumerable items, DataTemplate template)
        {
            var made = rows.GetOrCreateValue(owner);
            foreach (var item in items?.Cast<object>().ToList() ?? new List<object>())
            {
                if (!made.TryGetValue(item, out var row))
                {
                    var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, owner) : template;
                    row = chosen?.CreateContent() as Element ?? new Label { Text = item?.ToString() };
                    row.Parent = owner;
                    ((BindableObject)row).BindingContext = item;
                    made[item] = row;
                }
                yield return row;
            }
        }

        static bool Touchable(Element e) => e is IButton
            || e is Microsoft.Maui.Controls.View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
            || e.GetType().GetProperty("Command")?.GetValue(e) is ICommand;

        static string TextOf(Element e) => e switch
        {
            Label l => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text,
            Button b => b.Text,
            InputView i => string.IsNullOrEmpty(i.Text) ? i.Placeholder + "_" : i.Text,
            Switch s => s.IsToggled ? "on" : "off",
            CheckBox c => c.IsChecked ? "x" : " ",
            Picker p => (string.IsNullOrEmpty(p.Title) ? "" : p.Title + ": ") + p.SelectedItem,
            TextCell c => c.Text,
            _ => null,
        };

        /// <summary>Fires the touch on the element, or on the first ancestor that takes touches.</summary>
        static bool Touch(Element target)
        {
            for (var e = target; e != null; e = e.Parent)
            {
                // A later child in the same grid cell lies on top and takes the touch if it handles one.
                if (e.Parent is Grid grid && e is Microsoft.Maui.Controls.View view)
                {
                    var cover = grid.Children.OfType<Microsoft.Maui.Controls.View>().SkipWhile(c => c != view).Skip(1).LastOrDefault(c =>
                        c.IsVisible && !c.InputTransparent && Grid.GetRow(c) == Grid.GetRow(view) && Grid.GetColumn(c) == Grid.GetColumn(view) && Touchable(c));
                    if (cover != null) return Touch(cover);
                }
                if (e is VisualElement ve && !ve.IsEnabled) return true;
                switch (e)
                {
                    case IButton b: b.Pressed(); b.Released(); b.Clicked(); return true;
                    case Switch s: s.IsToggled = !s.IsToggled; return true;
                    case CheckBox c: c.IsChecked = !c.IsChecked; return true;
                    case RadioButton r: r.IsChecked = true; return true;
                }
                if (e is Microsoft.Maui.Controls.View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    var send = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic);
                    foreach (var tap in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) send.Invoke(tap, new object[] { v, null });
                    return true;
                }
                if (e.GetType().GetProperty("Command")?.GetValue(e) is ICommand command)
                {
                    object parameter = e.GetType().GetProperty("CommandParameter")?.GetValue(e);
                    if (command.CanExecute(parameter)) command.Execute(parameter);
                    return true;
                }
                if (e.Parent != null && rows.TryGetValue(e.Parent, out var made) && made.ContainsValue(e))
                {
                    object item = made.First(p => p.Value == e).Key;
                    if (e.Parent is SelectableItemsView s && s.SelectionMode != SelectionMode.None) s.SelectedItem = item;
#pragma warning disable CS0618
                    if (e.Parent is ListView l) l.SelectedItem = item;
#pragma warning restore CS0618
                    return true;
                }
            }
            return false;
        }
    }
}
