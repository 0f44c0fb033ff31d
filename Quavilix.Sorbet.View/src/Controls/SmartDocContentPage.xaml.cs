/*
 * Shows a downloaded PDF inside a page bound to a SmartDocViewModel and keeps the view model's
 * navigation flags in step with the viewer. OnAppearing downloads the stream and loads it into the
 * viewer. It also wires the view model's Up, Down and BeginningEnd events to viewer page moves.
 * The viewer's DocumentLoaded and PageChanged events then write back the CanExecute flags that
 * enable those commands. Three template selectors pick item templates by platform or by item type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.ViewModel;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmartDocContentPage : ContentPage
    {
        public SmartDocContentPage()
        {
            InitializeComponent();
            // Removing before adding keeps exactly one PageChanged handler attached.
            PdfViewerControl.PageChanged -= PdfViewerControl_PageChanged;
            PdfViewerControl.PageChanged += PdfViewerControl_PageChanged;

            // The DocumentLoaded handler is attached only on iOS, so the initial command flags are
            // set from the page count only there.
            if (Device.OS == TargetPlatform.iOS)
            {
                PdfViewerControl.DocumentLoaded -= PdfViewerControl_OnDocumentLoaded;
                PdfViewerControl.DocumentLoaded += PdfViewerControl_OnDocumentLoaded;
            }
        }

        private void PdfViewerControl_OnDocumentLoaded(object sender, EventArgs args)
        {
            var context = BindingContext as SmartDocViewModel;
            if (context != null)
            {
                var pdfViewCtrl = sender as SfPdfViewer;
                if (pdfViewCtrl != null)
                {                    
                    // A one-page document has nothing to navigate, so only Done is enabled;
                    // otherwise the reader starts on page 1 with Down and BeginningEnd enabled and
                    // Done waiting for the last page.
                    if (pdfViewCtrl.PageCount == 1)
                    {
                        context.CanExecuteDone = true;
                        context.CanExecuteUp = false;
                        context.CanExecuteDown = false;
                        context.CanExecuteBeginningEnd = false;
                    }
                    else
                    {
                        context.CanExecuteDone = false;
                        context.CanExecuteUp = false;
                        context.CanExecuteDown = true;
                        context.CanExecuteBeginningEnd = true;
                    }
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Without a SmartDocViewModel binding context nothing is downloaded, loaded or wired,
            // and the busy flag is left as is.
            var context = BindingContext as SmartDocViewModel;
            if (context != null)
            {
                try
                {
                    Stream pdfFilePath = ViewModelLocator.Current.AggregateService.DownloadService
                        .DownloadPdfStream(context.DocLink, context.Name);
                    // A null stream shows the download error alert and skips loading, but the
                    // navigation events below are still wired.
                    if (pdfFilePath == null)
                    {
                        context.SendAlertMessage(TermValue.SmartDocDownloadErrorTitle, TermValue.SmartDocDownloadErrorMessage, NotificationType.Error);
                    }
                    else
                    {
                        if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                        {
                            // Constructing a loaded document parses the stream on iOS, so a
                            // PdfException it throws reaches the catch below, which reports that
                            // password-protected PDFs are not supported.
                            var loadedDocument = new PdfLoadedDocument(pdfFilePath);
                        }
                        PdfViewerControl.LoadDocument(pdfFilePath);
                    }
                    // OnAppearing can run each time the page is shown, so each handler is removed
                    // before it is added to avoid multiple page moves per event.
                    context.UpActivated -= ViewModelOnUpActivated;
                    context.UpActivated += ViewModelOnUpActivated;
                    context.DownActivated -= ViewModelOnDownActivated;
                    context.DownActivated += ViewModelOnDownActivated;
                    context.BeginningEndActivated -= ViewModelOnBeginningEndActivated;
                    context.BeginningEndActivated += ViewModelOnBeginningEndActivated;
                }
                catch (PdfException pdfExc)
                {
                    pdfExc.Tag();
                    // On other platforms a PdfException is only tagged, with no alert shown to the
                    // user.
                    if (Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                    {
                       context.SendAlertMessage(context.Name, TermValue.PasswordProtectedPdfsNotSupportedMessage, NotificationType.Error);
                    }
                }
                catch (Exception exc)
                {
                    exc.Tag();
                }
                finally
                {
                    // Clears the busy indicator whether loading succeeded, found no stream or
                    // threw.
                    context.BusyHandler.IsBusy = false;
                }
            }
        }

        private void ViewModelOnUpActivated()
        {
            PdfViewerControl.GoToPreviousPage();
        }

        private void ViewModelOnDownActivated()
        {
            PdfViewerControl.GoToNextPage();
        }

        private void ViewModelOnBeginningEndActivated()
        {
            var context = BindingContext as SmartDocViewModel;
            if (context != null)
            {
                // When AtBeginning is true it jumps to the last page, otherwise to page 1; for a
                // 10-page document with AtBeginning true it goes to page 10.
                PdfViewerControl.GoToPage(context.AtBeginning ? PdfViewerControl.PageCount : 1);
            }
        }

        private void PdfViewerControl_PageChanged(object sender, PageChangedEventArgs args)
        {
            var context = BindingContext as SmartDocViewModel;
            if (context != null)
            {
                // On a middle page both Up and Down stay enabled; on the last page of a multi-page
                // document Down turns off while Up and Done turn on.
                context.CanExecuteDown = args.IsFirstPage || !args.IsLastPage;
                context.CanExecuteUp = args.IsLastPage || !args.IsFirstPage;
                context.CanExecuteDone = args.IsLastPage;
                context.CanExecuteBeginningEnd = true;
            }
        }

        public void PopulatePlatformToolbar(IList<ToolbarItem> toolbarItems)
        {
            PlatformToolbar.Populate(toolbarItems);
        }
    }

    public class SmartDocsDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate WinPhoneTemplate { get; set; }

        public DataTemplate iOSTemplate { get; set; }

        public DataTemplate AndroidTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Any platform not listed falls back to the WinPhone template.
            switch (Device.OS)
            {
                case TargetPlatform.WinPhone: return WinPhoneTemplate;
                case TargetPlatform.iOS: return iOSTemplate;
                case TargetPlatform.Android: return AndroidTemplate;
                default: return WinPhoneTemplate;
            }
        }
    }

    public class SmartFormsDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TaskTypeTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return TaskTypeTemplate;
        }
    }

    public class SmartFormsEditDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TaskTypeTemplate { get; set; }

        public DataTemplate TaskTypeForEditTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Edit view models get the edit template; every other item, null included, gets the
            // plain task type template.
            if (item is TaskTypeEditViewModel)
            {
                return TaskTypeForEditTemplate;
            }
            return TaskTypeTemplate;
        }
    }
}
