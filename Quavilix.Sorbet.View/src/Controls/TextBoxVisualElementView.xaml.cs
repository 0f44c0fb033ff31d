/*
 * Wraps clearable text entries in a framed control and passes two bindable settings, a tag string
 * and a list of behaviors, to each SorbetClearableEntry placed directly in MainStackLayout. Each
 * setting's change callback walks the layout's children and pushes the new value into the matching
 * entries. Focus requests go to the TextBoxClearableEntry element.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextBoxVisualElementView : Frame
    {
        /// <summary>
        /// Defaults to an empty string, and the change callback runs only when the stored value
        /// actually changes.
        /// </summary>
        public static readonly BindableProperty ClearableEntryTagProperty = BindableProperty.Create<TextBoxVisualElementView, string>(p => p.ClearableEntryTag, string.Empty, BindingMode.TwoWay,
                                                            null,
                                                            propertyChanged: ClearableEntryTagPropertyChanged);
            
        public string ClearableEntryTag
        {
            get => (string)GetValue(ClearableEntryTagProperty);
            set => SetValue(ClearableEntryTagProperty, value);
        }

        private static void ClearableEntryTagPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (bindable is TextBoxVisualElementView textBox)
            {
                // Only direct children are checked, so an entry nested inside another layout
                // within MainStackLayout does not get the tag.
                foreach (Xamarin.Forms.View child in textBox.MainStackLayout.Children)
                {
                    if (child is SorbetClearableEntry entry)
                    {
                        entry.Tag = newValue;
                    }
                }
            }
        }

        public static readonly BindableProperty ClearableEntryBehaviorsProperty = BindableProperty.Create<TextBoxVisualElementView, IList<Behavior>>(p => p.ClearableEntryBehaviors, default(IList<Behavior>), BindingMode.TwoWay,
                                                            null,
                                                            propertyChanged: ClearableEntryBehaviorsPropertyChanged);
            
        public IList<Behavior> ClearableEntryBehaviors
        {
            get => (IList<Behavior>)GetValue(ClearableEntryBehaviorsProperty);
            set => SetValue(ClearableEntryBehaviorsProperty, value);
        }

        private static void ClearableEntryBehaviorsPropertyChanged(BindableObject bindable, IList<Behavior> oldValue, IList<Behavior> newValue)
        {
            // A null list is ignored, so setting the property to null leaves the behaviors already
            // on the entries in place.
            if (bindable is TextBoxVisualElementView textBox && newValue != null)
            {
                foreach (Xamarin.Forms.View child in textBox.MainStackLayout.Children)
                {
                    if (child is SorbetClearableEntry entry)
                    {
                        // The same Behavior instances are added to every matching entry, and
                        // behaviors from an earlier list are not removed first.
                        foreach (Behavior behavior in newValue)
                        {
                            entry.Behaviors.Add(behavior);
                        }
                    }
                }
            }
        }

        public TextBoxVisualElementView()
        {
            // Builds the XAML tree, which creates the MainStackLayout and TextBoxClearableEntry
            // elements that the other members use.
            InitializeComponent();
        }

        public void SetTextBoxEntryFocus()
        {
            // Only this named entry gets focus, even if the layout holds other clearable entries.
            TextBoxClearableEntry.SetTextBoxEntryFocus();
        }
    }
}
