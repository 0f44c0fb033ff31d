/*
 * A Picker that fills its Items with the ToString text of a bound collection and keeps
 * SelectedIndex and SelectedItem in step with each other. When ItemsSource changes and the binding
 * context is a VisualElementViewModel or a TaskTypeStepNavigationChoiceEditViewModel, it waits
 * briefly. It then restores the index from the view-model property named by IndexExpression and
 * subscribes to that view model's PropertyChanged. Property-change notifications for the listed
 * collection names call a SetItemsSource overload. That overload uses StyleId to choose which
 * view-model collection to load, so several pickers can share one view model.
 */
using GalaSoft.MvvmLight;
using Quavilix.Sorbet.ViewModel;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    public class BindablePicker : Picker 
    {
        public BindablePicker()
        {
            // Every index change, whether from the user or from code, is mirrored into
            // SelectedItem as the item's display string.
            SelectedIndexChanged += OnSelectedIndexChanged;
        }
        public static BindableProperty ItemsSourceProperty = BindableProperty.Create<BindablePicker, IEnumerable>(o => o.ItemsSource, null, BindingMode.OneWay, null, OnItemsSourceChanged);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Declared async void so that it can await the delay. Code that sets ItemsSource,
        /// including SetItemsSource, resumes before the selection below is restored.
        /// </summary>
        private static async void OnItemsSourceChanged(BindableObject bindable, IEnumerable oldvalue, IEnumerable newvalue)
        {
            var picker = bindable as BindablePicker;

            if (picker != null)
            {
                // Items are cleared on every change, so assigning null leaves the picker empty.
                if (picker.Items.Count > 0)
                {
                    picker.Items.Clear();
                }

                if (newvalue != null)
                {
                    foreach (var item in newvalue)
                    {
                        // Items hold only strings, and selection matching works on this text. Two
                        // items with the same ToString text resolve to the first one's index.
                        picker.Items.Add(item.ToString());
                    }

                    await Task.Delay(50);

                    var viewmodel = picker.BindingContext as VisualElementViewModel;

                    if (viewmodel != null)
                    {
                        // Resetting to -1 first makes OnSelectedIndexChanged set SelectedItem to
                        // null, which OnSelectedItemChanged ignores.
                        picker.SelectedIndex = -1;

                        if (picker.Items.Count > 0)
                        {
                            // Only the PropertyInfo of the expression body is used. The property
                            // is read from the picker's current BindingContext, not from any
                            // object captured in the expression, for example () => vm.SomeIndex.
                            Expression<Func<int>> getExp = picker.IndexExpression as Expression<Func<int>>;

                            if (null != getExp)
                            {
                                var value = ((PropertyInfo)((MemberExpression)getExp.Body).Member).GetValue(viewmodel);

                                // The value goes through its string form. A property value of 2
                                // gives SelectedIndex 2, and null gives 0, the first item.
                                var selectedIndex = int.Parse(value != null ? value.ToString() : "0");

                                picker.SelectedIndex = picker.Items.Count > 0 ? selectedIndex : -1;
                            }
                        }

                        // Removing the handler before adding it keeps one subscription per picker,
                        // even when ItemsSource is reassigned many times on the same view model.
                        viewmodel.PropertyChanged -= picker.ViewModelOnPropertyChanged;
                        viewmodel.PropertyChanged += picker.ViewModelOnPropertyChanged;
                    }

                    // Repeats the restore and subscribe steps for a
                    // TaskTypeStepNavigationChoiceEditViewModel context.
                    var viewmodeledit = picker.BindingContext as TaskTypeStepNavigationChoiceEditViewModel;

                    if (viewmodeledit != null)
                    {
                        picker.SelectedIndex = -1;

                        if (picker.Items.Count > 0)
                        {
                            Expression<Func<int>> getExp = picker.IndexExpression as Expression<Func<int>>;

                            if (null != getExp)
                            {
                                var value = ((PropertyInfo)((MemberExpression)getExp.Body).Member).GetValue(viewmodeledit);

                                var selectedIndex = int.Parse(value != null ? value.ToString() : "0");

                                picker.SelectedIndex = picker.Items.Count > 0 ? selectedIndex : -1;
                            }
                        }

                        viewmodeledit.PropertyChanged -= picker.ViewModelOnPropertyChanged;
                        viewmodeledit.PropertyChanged += picker.ViewModelOnPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Holds the selected display string. When a binding sets it, OnSelectedItemChanged selects
        /// the item whose text equals its ToString.
        /// </summary>
        public static BindableProperty SelectedItemProperty = BindableProperty.Create<BindablePicker, object>(o => o.SelectedItem, null, BindingMode.OneWay, null, OnSelectedItemChanged);

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }


        /// <summary>
        /// Read only by OnItemsSourceChanged. It has no change callback, so setting it later does
        /// not reselect anything.
        /// </summary>
        public static BindableProperty IndexExpressionProperty = BindableProperty.Create<BindablePicker, object>(o => o.IndexExpression, null, BindingMode.OneWay, null, null, null, null, null);

        public object IndexExpression
        {
            get { return GetValue(IndexExpressionProperty); }
            set { SetValue(IndexExpressionProperty, value); }
        }


        /// <summary>
        /// Property names are compared case-insensitively through ToUpper. The first type test that
        /// matches handles the notification and returns, so a sender that matches
        /// VisualElementEditViewModel never reaches the later checks.
        /// </summary>
        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewmodeledit = sender as VisualElementEditViewModel;

            if (null != viewmodeledit)
            {
                switch (e.PropertyName.ToUpper())
                {
                    case "VALUEPAIRS":
                    case "CHAINOPERATIONVALUEPAIRS":
                    case "CHAINFORWARDVALUEPAIRS":
                    case "CHAINTASKTYPEVALUEPAIRS":
                    case "CHAINSTEPVALUEPAIRS":
                    case "DATETIMEPICKERTYPES":
                    case "TEXTRESTRICTIONS":
                    case "CHECKBOXSTYLES":
                    case "LISTSTYLES":
                    case "EMAILIMMEDIATEOPTIONS":
                        SetItemsSource(viewmodeledit, e.PropertyName);
                        break;
                }

                return;
            }

            var viewmodel = sender as VisualElementViewModel;

            if (null != viewmodel)
            {
                switch (e.PropertyName.ToUpper())
                {
                    case "VALUEPAIRS":
                    case "CHAINOPERATIONVALUEPAIRS":
                    case "CHAINFORWARDVALUEPAIRS":
                    case "DATETIMEPICKERTYPES":
                    case "TEXTRESTRICTIONS":
                    case "CHECKBOXSTYLES":
                    case "LISTSTYLES":
                        // This overload ignores which property changed. Any listed change reloads
                        // ValuePairs into pickers that have no StyleId or a VALUEPAIRS StyleId.
                        SetItemsSource(viewmodel);
                        break;
                }

                return;
            }

            var taskTypeStepNavigationChoiceViewModel = sender as TaskTypeStepNavigationChoiceEditViewModel;

            if (null != taskTypeStepNavigationChoiceViewModel)
            {
                switch (e.PropertyName.ToUpper())
                {
                    case "STEPVALUEPAIRS":
                    case "VISUALELEMENTS":
                        SetItemsSource(taskTypeStepNavigationChoiceViewModel, e.PropertyName);
                        break;
                }

                return;
            }
        }

        private void SetItemsSource(VisualElementViewModel visualElementViewModel)
        {
            // Assigning null before the collection forces two change callbacks, the first of which
            // clears Items. BindableObject raises no change when the same instance is set again,
            // so without the null step a list refilled in place would not be reloaded.
            ItemsSource = null;

            if (string.IsNullOrEmpty(StyleId))
            {
                ItemsSource = visualElementViewModel.ValuePairs;
            }
            else
            {
                if (StyleId.ToUpper() == "VALUEPAIRS")
                {
                    ItemsSource = visualElementViewModel.ValuePairs;
                }
            }
        }


        private void SetItemsSource(VisualElementEditViewModel visualElementEditViewModel, string propertyName)
        {
            // Only a picker without a StyleId, or whose StyleId names the changed property, reloads,
            // so several pickers can share one view model.
            if (string.IsNullOrEmpty(StyleId) || StyleId.ToUpper() == propertyName.ToUpper())
            {
                ItemsSource = null;

                if (string.IsNullOrEmpty(StyleId))
                {
                    ItemsSource = visualElementEditViewModel.ValuePairs;
                }
                else
                {
                    // A StyleId that passes the check above but matches none of these names, for
                    // example EMAILIMMEDIATEOPTIONS, leaves ItemsSource null and the picker empty.
                    if (StyleId.ToUpper() == "CHAINOPERATIONVALUEPAIRS")
                    {
                        ItemsSource = visualElementEditViewModel.ChainOperationValuePairs;
                    }
                    else if (StyleId.ToUpper() == "CHAINFORWARDVALUEPAIRS")
                    {
                        ItemsSource = visualElementEditViewModel.ChainForwardValuePairs;
                    }
                    else if (StyleId.ToUpper() == "CHAINTASKTYPEVALUEPAIRS")
                    {
                        ItemsSource = visualElementEditViewModel.ChainTaskTypeValuePairs;
                    }
                    else if (StyleId.ToUpper() == "CHAINSTEPVALUEPAIRS")
                    {
                        ItemsSource = visualElementEditViewModel.ChainStepValuePairs;
                    }
                    else if (StyleId.ToUpper() == "DATETIMEPICKERTYPES")
                    {
                        ItemsSource = visualElementEditViewModel.DateTimePickerTypes;
                    }
                    else if (StyleId.ToUpper() == "CHECKBOXSTYLES")
                    {
                        ItemsSource = visualElementEditViewModel.CheckBoxStyles;
                    }
                    else if (StyleId.ToUpper() == "LISTSTYLES")
                    {
                        ItemsSource = visualElementEditViewModel.ListStyles;
                    }
                    else if (StyleId.ToUpper() == "VALUEPAIRS")
                    {
                        ItemsSource = visualElementEditViewModel.ValuePairs;
                    }
                    else if (StyleId.ToUpper() == "TEXTRESTRICTIONS")
                    {
                        ItemsSource = visualElementEditViewModel.TextRestrictions;
                    }
                }
            }
        }

        private void SetItemsSource(TaskTypeStepNavigationChoiceEditViewModel viewModel, string propertyName)
        {
            // Unlike the edit overload, a picker reloads here only when its StyleId names the
            // changed property, STEPVALUEPAIRS or VISUALELEMENTS.
            if (StyleId.ToUpper() == propertyName.ToUpper())
            {
                ItemsSource = null;

                if (StyleId.ToUpper() == "STEPVALUEPAIRS")
                {
                    ItemsSource = viewModel.StepValuePairs;
                }
                else if (StyleId.ToUpper() == "VISUALELEMENTS")
                {
                    ItemsSource = viewModel.VisualElements;
                }
            }
        }
        
        /// <summary>
        /// Any index outside 0..Count-1, including the -1 of no selection, clears SelectedItem. For
        /// example, with 3 items, index 3 gives null.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            if (this.SelectedIndex < 0 || this.SelectedIndex > this.Items.Count - 1)
            {
                this.SelectedItem = null;
                return;
            }

            this.SelectedItem = this.Items[this.SelectedIndex];
        }

        /// <summary>
        /// A null value leaves the index unchanged, and text not found in Items sets -1. Setting
        /// SelectedIndex raises SelectedIndexChanged, which writes the matching string back, so a
        /// non-string value is replaced by its display string.
        /// </summary>
        private static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var picker = bindable as BindablePicker;

            if (null != newvalue && null != picker)
            {
                picker.SelectedIndex = picker.Items.IndexOf(newvalue.ToString());
            }
        }

        public static readonly BindableProperty ToolTipTextProperty = BindableProperty.Create<SorbetImage, string>(p => p.ToolTipText, String.Empty);

        public string ToolTipText
        {
            get
            {
                return (string)GetValue(ToolTipTextProperty);
            }
            set
            {
                SetValue(ToolTipTextProperty, value);
            }
        }
    }
}
