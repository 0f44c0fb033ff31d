// Stands in for Xamarin.Forms.Platform.Android's custom renderers: ExportRendererAttribute names
// the renderer of a view type, and ViewRenderer<TView, TNativeView> is the base of such a renderer.
// As Android's platform makes the renderers of a page's views when it shows the page and disposes
// them when the page goes, a renderer is made for each view of an exported type that joins the
// loaded application (OnElementChanged, with the view as NewElement) and disposed when the view
// leaves it. No other view has a renderer here: the host prints pages as text. A navigation page's
// pop ends on a later turn of the main looper, as after Android's animation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>
    /// Names the renderer (target) of a view type (handler).
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
            View = handler;
            Renderer = target;
        }

        internal Type View { get; }

        internal Type Renderer { get; }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    internal interface IRenderer
    {
        void SetElement(VisualElement element);

        void Dispose();
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View, IRenderer
        where TView : View
        where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(global::Android.Content.Context context)
        {
            Context = context;
        }

        public global::Android.Content.Context Context { get; }

        public TView Element { get; private set; }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        void IRenderer.SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
            Forms.RaiseViewInitialized(Element, this);
        }

        void IRenderer.Dispose()
        {
            Dispose(true);
        }
    }

    internal static class Renderers
    {
        private static readonly Dictionary<Element, IRenderer> Live = new Dictionary<Element, IRenderer>();
        private static Dictionary<Type, Type> _exported;

        public static void Attach(Application application, global::Android.Content.Context context)
        {
            application.DescendantAdded += (sender, e) => Add(e.Element, context);
            application.DescendantRemoved += (sender, e) => Remove(e.Element);
            // A main page joins the application without DescendantAdded.
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage) && application.MainPage != null)
                {
                    Add(application.MainPage, context);
                }
            };
            if (application.MainPage != null)
            {
                Add(application.MainPage, context);
            }
        }

        /// <summary>The renderer types that the app's assemblies export, by view type.</summary>
        private static Dictionary<Type, Type> Exported => _exported ?? (_exported = AppDomain.CurrentDomain.GetAssemblies()
            .Where(assembly => assembly.GetReferencedAssemblies().Any(name => name.Name == typeof(Renderers).Assembly.GetName().Name))
            .SelectMany(assembly => assembly.GetCustomAttributes<ExportRendererAttribute>())
            .ToDictionary(export => export.View, export => export.Renderer));

        private static void Add(Element element, global::Android.Content.Context context)
        {
            if (element is NavigationPage navigationPage)
            {
                ((INavigationPageController)navigationPage).PopRequested -= Pop;
                ((INavigationPageController)navigationPage).PopRequested += Pop;
            }
            if (!Live.ContainsKey(element) && Exported.TryGetValue(element.GetType(), out var type))
            {
                var renderer = (IRenderer)Activator.CreateInstance(type, context);
                Live[element] = renderer;
                renderer.SetElement((VisualElement)element);
            }
        }

        /// <summary>
        /// As Android's renderer ends a pop after its animation, the pop ends on a later turn of
        /// the main looper: until then the popped page is the current page.
        /// </summary>
        private static void Pop(object sender, Internals.NavigationRequestedEventArgs e)
        {
            var popped = new System.Threading.Tasks.TaskCompletionSource<bool>();
            global::Android.OS.Looper.MainLooper.Post(() => popped.SetResult(true));
            e.Task = popped.Task;
        }

        private static void Remove(Element element)
        {
            if (Live.TryGetValue(element, out var renderer))
            {
                Live.Remove(element);
                renderer.Dispose();
            }
        }
    }
}
