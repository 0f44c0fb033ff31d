using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Quavilix.Sorbet.Shared.Droid.Controls;
using Quavilix.Sorbet.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SignatureView), typeof(SignatureViewRenderer))]

namespace Quavilix.Sorbet.Shared.Droid.Controls
{
    /// <summary>
    /// The signature pad behind a SignatureView. Each stroke drawn is added to the points handed
    /// to the view, followed by the (-10000, -10000) point that marks the pen being lifted; the
    /// view's ClearAction empties the pad.
    /// </summary>
    public class SignatureViewRenderer : ViewRenderer<SignatureView, Android.Views.View>
    {
        private static readonly Model.Point PenUp = new Model.Point { X = -10000, Y = -10000 };
        private readonly List<Model.Point> _points = new List<Model.Point>();

        public SignatureViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The activity, set when it is created.
        /// </summary>
        public static Context CurrentContext { get; set; }

        protected override void OnElementChanged(ElementChangedEventArgs<SignatureView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                e.NewElement.ClearAction = Clear;
            }
        }

        public void Draw(IEnumerable<Model.Point> stroke)
        {
            _points.AddRange(stroke.Select(point => new Model.Point { X = point.X, Y = point.Y }));
            _points.Add(PenUp);
            Element.UpdatePoints(_points);
        }

        public void Clear()
        {
            _points.Clear();
            Element.UpdatePoints(_points);
        }
    }
}
