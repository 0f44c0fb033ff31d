/*
 * Sets up the run sheet tabbed page: after loading its XAML, it adds two toolbar commands
 * (rebinding the bound-fields view and clearing a preferred form for the parent's IDs) and
 * configures the jobs list.
 */
using Telerik.XamarinForms.DataControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Quavilix.Sorbet.Helper;
using Quavilix.Sorbet.VM;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RunSheetView : TabbedPage
    {
        public RunSheetView()
        {
            // Must run first, because the XAML creates RunSheetContentPage and JobsListView.
            InitializeComponent();

            this.RunSheetContentPage.ToolbarItems.Add(new ToolbarItem { Text = "Default Bindings", Command = new Command(() => {
                var boundView = FindBoundFieldsView(this.RunSheetContentPage);
                var context = boundView.BindingContext;

                // A null context is replaced with a new empty object, so the view always ends up
                // with a non-null context.
                boundView.BindingContext = context ?? new object();
            }) });

            this.RunSheetContentPage.ToolbarItems.Add(new ToolbarItem { Text = "Clear PreferredForm", Command = new Command(() =>
            {
                var parentValues = RunSheetContentPage.ParentView.Let(pv => (pv as ITabLoadable)?.ParentValues);

                // If the parent view isn't ITabLoadable or has no ParentValues, both IDs fall back
                // to 0.
                var assetID = parentValues?.GetValueSafe<int>("AssetID") ?? 0;
                var formID = parentValues?.GetValueSafe<int>("FormID") ?? 0;

                PreferredForm.Clear(assetID, formID);
            }) });

            JobsListView.ItemTemplateSelector = new RunSheetSelector();

            JobsListView.UpdateSwipeItems();
        }
    }
}
