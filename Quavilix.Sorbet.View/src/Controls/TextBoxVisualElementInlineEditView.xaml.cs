using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    // XAML-defined wrapper that exposes the standard visual element inline editor controls as a simple view.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextBoxVisualElementInlineEditView : Frame
    {
        public TextBoxVisualElementInlineEditView()
        {
            // Must run before any handler here, since they read MainStackLayout and
            // TextBoxClearableEntry, which it assigns.
            InitializeComponent();
        }





        /// <summary>
        /// Backing tag for the internal ClearableEntry child (applied when present in the visual tree).
        /// </summary>
        public readonly static BindableProperty ClearableEntryTagProperty = BindableProperty.Create<TextBoxVisualElementInlineEditView, string>(p => p.ClearableEntryTag, string.Empty, BindingMode.TwoWay, null, ClearableEntryTagPropertyChanged, null, null, null);
        /// <summary>
        /// Property-changed handler that forwards a Tag value to the internal ClearableEntry child.
        /// </summary>
        private static void ClearableEntryTagPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            var view = bindable as TextBoxVisualElementInlineEditView;
            if (view != null)
            {
                // Only the SorbetClearableEntry receives the tag; the ClearableEditor used in
                // multi-line mode never does.
                foreach (var child in view.MainStackLayout.Children)
                {
                    if (child is SorbetClearableEntry clearableEntry)
                    {
                        clearableEntry.Tag = newValue;
                    }
                }
            }
        }
        /// <summary>
        /// Tag assigned to the internal ClearableEntry (string value passed through).
        /// </summary>
        public string ClearableEntryTag
        {
            get { return (string)GetValue(ClearableEntryTagProperty); }
            set { SetValue(ClearableEntryTagProperty, value); }
        }



        /// <summary>
        /// Backing collection of Behaviors that will be applied to the internal ClearableEntry child.
        /// </summary>
        public readonly static BindableProperty ClearableEntryBehaviorsProperty = BindableProperty.Create<TextBoxVisualElementInlineEditView, System.Collections.Generic.IList<Behavior>>(p => p.ClearableEntryBehaviors, null, BindingMode.TwoWay, null, ClearableEntryBehaviorsPropertyChanged, null, null, null);
        /// <summary>
        /// Property-changed handler which adds supplied Behaviors to the internal ClearableEntry child visual element.
        /// </summary>
        private static void ClearableEntryBehaviorsPropertyChanged(BindableObject bindable, System.Collections.Generic.IList<Behavior> oldValue, System.Collections.Generic.IList<Behavior> newValue)
        {
            var view = bindable as TextBoxVisualElementInlineEditView;
            // A null list adds nothing and leaves any behaviors already on the entry in place.
            if (view != null && newValue != null)
            {
                foreach (var child in view.MainStackLayout.Children)
                {
                    if (child is SorbetClearableEntry clearableEntry)
                    {
                        // Behaviors are only ever added, so those from an earlier list stay
                        // attached, and a list set twice attaches its items twice.
                        foreach (var behavior in newValue)
                        {
                            clearableEntry.Behaviors.Add(behavior);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Collection of Behaviors to be added to the internal ClearableEntry.
        /// </summary>
        public System.Collections.Generic.IList<Behavior> ClearableEntryBehaviors
        {
            get { return (System.Collections.Generic.IList<Behavior>)GetValue(ClearableEntryBehaviorsProperty); }
            set { SetValue(ClearableEntryBehaviorsProperty, value); }
        }

        public void SetTextBoxEntryFocus()
        {
            // Focuses the single-line entry even when MultiLine has hidden it and shows the editor
            // instead.
            TextBoxClearableEntry.SetTextBoxEntryFocus();
        }
    }
}
