/*
 * Names list view layouts, including platform-specific, multi-select and drag-drop variants;
 * Standard comes first, so it is the zero default.
 */
namespace Quavilix.Sorbet.ViewModel
{
    public enum ListViewType
    {
        Standard,
        MultiSelect,
        WinPhoneStandard,
        iOSStandard,
        UWPStandard,
        MultiSelectFlow,
        UWPStandardForDesigner,
        ListBoxList,
        ListBoxListView,
        FlowListView,
        ListBoxListViewWithLeftColumn,
        ListBoxListViewWithBigLeftColumn,
        SecondaryListBoxList,
        DragDropListView
    }
}
