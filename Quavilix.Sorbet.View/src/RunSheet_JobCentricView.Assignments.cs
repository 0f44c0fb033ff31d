/*
 * Shows job assignments grouped by their associated job. The constructor stores the request, sets
 * a fixed-size row template, copies the first job entry's unassigned jobs into items1, then wraps
 * items1 in a grouped data source that replaces the list's items.
 */
using System.Linq;
using System.Collections.ObjectModel;
using Telerik.XamarinForms.Common.Data;
using Xamarin.Forms;
using Quavilix.Sorbet.View;

using Telerik.XamarinForms.DataControls.ListView;

namespace Quavilix.Sorbet.View
{
    public partial class RunSheet_JobCentricView : TabbedPage
    {

        public request resultdata;
        ObservableCollection<JobAssignment> items1;

        public RunSheet_JobCentricView(request result1)
        {
            InitializeComponent();
            resultdata = result1;
            JobsListView.ItemTemplate = new DataTemplate(() =>
            {
                var layout = new AssignmentsJobCentricTemplate();
                return layout;
            });
            JobsListView.ItemSize = 250;
            // loadGroups reads items1, so it must follow loadassignment, which creates it.
            loadassignment(); loadGroups();
        }

        private void loadassignment()
        {
            items1 = new ObservableCollection<JobAssignment>();
            // Null or empty jobs leave the list empty instead of failing on First().
            if (resultdata.jobs?.Any() == true)
            {
                // A null UnassignedJobs list adds nothing.
                foreach (var job in resultdata?.jobs.First()?.UnassignedJobs ?? Enumerable.Empty<JobAssignment>())
                {
                    items1.Add(new JobAssignment()
                    {
                        AssociatedJob = job.AssociatedJob,
                        AssignmentState = job.AssignmentState,
                    });
                }
            }
            // Replaced by the grouped source when loadGroups runs.
            JobsListView.ItemsSource = items1;
        }

        private void loadGroups()
        {
            var source = new RadDataSource();
            foreach (var item in items1)
                source.Add(item);

            source.GroupDescriptors.Clear();
            // Rows group by AssociatedJob, with groups in ascending order.
            source.GroupDescriptors.Add(
              new PropertyGroupDescriptor() { PropertyName = "AssociatedJob", SortOrder = SortOrder.Ascending });
            JobsListView.ItemsSource = source;
        }

    }
}
