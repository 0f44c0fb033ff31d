/*
 * A Grid that stores bindable press-state colors plus a command and its parameter. It dims itself
 * to half opacity when the assigned command reports it cannot execute. The colors and parameter
 * are only stored. The command's change callback holds the one piece of behavior, and it reads
 * CommandParameter at that moment, so set the parameter before the command if CanExecute depends
 * on it.
 */
namespace Quavilix.Sorbet.View.Controls
{
    using Quavilix.Sorbet.View.Controls;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class MultiColorGrid : Grid
    {
        /// <summary>
        /// Defaults to Color.Default with one-way binding; the getter below casts the stored value
        /// back to Color.
        /// </summary>
        public static readonly BindableProperty MouseUpColorProperty = BindableProperty.Create("MouseUpColor", typeof(Color), typeof(BaseControl), Color.Default, BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty MouseDownColorProperty = BindableProperty.Create("MouseDownColor", typeof(Color), typeof(BaseControl), Color.Default, BindingMode.OneWay, null, null, null, null, null);
        /// <summary>
        /// Registers CommandPropertyChanged so that assigning a new command updates Opacity.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(BaseControl), null, BindingMode.Default, null, new BindableProperty.BindingPropertyChangedDelegate(MultiColorGrid.CommandPropertyChanged), null, null, null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(BaseControl), null, BindingMode.OneWay, null, null, null, null, null);

        public Color MouseUpColor
        {
            set
            {
                base.SetValue(MouseUpColorProperty, value);
            }
            get
            {
                return (Color) base.GetValue(MouseUpColorProperty);
            }
        }

        public Color MouseDownColor
        {
            set
            {
                base.SetValue(MouseDownColorProperty, value);
            }
            get
            {
                return (Color) base.GetValue(MouseDownColorProperty);
            }
        }

        /// <summary>
        /// Runs each time the Command value changes. For example, a command whose CanExecute
        /// returns false gives Opacity 0.5, and one returning true gives 1. Assigning null skips
        /// the branch and leaves Opacity as it was.
        /// </summary>
        private static void CommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((newValue is ICommand) && ((bindable as MultiColorGrid) != null))
            {
                ((MultiColorGrid) bindable).Opacity = ((ICommand) newValue).CanExecute(((MultiColorGrid) bindable).CommandParameter) ? 1 : 0.5;
            }
        }

        public ICommand Command
        {
            set
            {
                base.SetValue(CommandProperty, value);
            }
            get
            {
                return (ICommand) base.GetValue(CommandProperty);
            }
        }

        /// <summary>
        /// Stored as a plain object with no cast; it is handed to CanExecute when Command changes.
        /// </summary>
        public object CommandParameter
        {
            set
            {
                base.SetValue(CommandParameterProperty, value);
            }
            get
            {
                return base.GetValue(CommandParameterProperty);
            }
        }
    }
}
