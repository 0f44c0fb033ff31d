/*
 * Wraps a signature pad in a frame whose clear tap wipes the drawn strokes, then runs the binding
 * context's clear command so any bound signature state is reset too.
 */
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClearableSignatureView : Frame
    {
        private readonly SignatureView _currentSignatureView;

        public ClearableSignatureView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since the named lookup needs the loaded XAML tree.
            _currentSignatureView = this.FindByName<SignatureView>(nameof(MySignatureView));
        }

        private void ClearImage_OnTapped(object sender, EventArgs e)
        {
            _currentSignatureView.ClearAction();
            // Without a matching binding context, only the pad itself is cleared.
            if (BindingContext is IClearSignatureCommander currentElementContext)
            {
                currentElementContext.PerformClearSignature.Execute(null);
            }
        }
    }
}
