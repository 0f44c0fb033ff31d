/*
 * Reads the ContainsAlarmInstruction flag from the first item of a Telerik list group header. Only
 * that first item is checked. False is returned when the value is not a GroupHeaderContext, when
 * the group is empty (First throws and is caught), or when the first item is not a
 * RunSheetJobViewModel.
 */
using Quavilix.Sorbet.ViewModel;
using System;
using System.Globalization;
using System.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Converters
{
    public class GroupHeaderContextToContainsAlarmInstructionConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value is GroupHeaderContext)
            {
                var item = value as GroupHeaderContext;
                try
                {
                    if (item.Items.First() is RunSheetJobViewModel firstRunSheetItem)
                    {
                        return firstRunSheetItem.ContainsAlarmInstruction;
                    }                    
                }
                catch (Exception)
                {
                    // Do Nothing Bad Conversion
                }
            }
            return false;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
