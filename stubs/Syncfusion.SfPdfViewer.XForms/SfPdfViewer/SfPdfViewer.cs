// Stand-in for Syncfusion's SfPdfViewer for Xamarin.Forms: shows a loaded PDF one page at a time
// (the page's text, read by PdfPig) with page navigation, under a visible unlicensed notice.
// Built from Xamarin.Forms views.
using System;
using System.Collections.Generic;
using System.IO;
using Syncfusion.Licensing;
using Syncfusion.Pdf.Parsing;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        private readonly Label _unlicensedNotice;
        private readonly Label _pageIndicator = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label _pageText = new Label { LineBreakMode = LineBreakMode.WordWrap };
        private IReadOnlyList<string> _pageTexts = new List<string>();
        private int _pageNumber;

        public SfPdfViewer()
        {
            _unlicensedNotice = new Label
            {
                Text = SyncfusionLicenseProvider.UnlicensedNotice,
                BackgroundColor = Color.DarkRed,
                TextColor = Color.White,
                Padding = new Thickness(8),
                HorizontalTextAlignment = TextAlignment.Center
            };

            var pageArea = new ScrollView { Content = _pageText, VerticalOptions = LayoutOptions.FillAndExpand };
            Content = new StackLayout { Children = { _unlicensedNotice, _pageIndicator, pageArea } };
        }

        public event EventHandler DocumentLoaded;

        public event EventHandler<PageChangedEventArgs> PageChanged;

        public int PageCount => _pageTexts.Count;

        /// <summary>
        /// Shows the document's first page; throws PdfException when the stream is not a readable
        /// PDF. Raises DocumentLoaded, then PageChanged for page 1.
        /// </summary>
        public void LoadDocument(Stream stream)
        {
            var document = new PdfLoadedDocument(stream);
            _pageTexts = document.PageTexts;
            _unlicensedNotice.Text = SyncfusionLicenseProvider.UnlicensedNotice;
            _pageNumber = 0;

            DocumentLoaded?.Invoke(this, EventArgs.Empty);
            ShowPage(1);
        }

        public void GoToPreviousPage()
        {
            GoToPage(_pageNumber - 1);
        }

        public void GoToNextPage()
        {
            GoToPage(_pageNumber + 1);
        }

        /// <summary>
        /// Page numbers start at 1; a number outside the document does nothing.
        /// </summary>
        public void GoToPage(int pageNumber)
        {
            if (pageNumber >= 1 && pageNumber <= PageCount && pageNumber != _pageNumber)
            {
                ShowPage(pageNumber);
            }
        }

        private void ShowPage(int pageNumber)
        {
            if (PageCount == 0)
            {
                _pageIndicator.Text = string.Empty;
                _pageText.Text = string.Empty;
                return;
            }

            _pageNumber = pageNumber;
            _pageIndicator.Text = $"Page {pageNumber} of {PageCount}";
            _pageText.Text = _pageTexts[pageNumber - 1];

            PageChanged?.Invoke(this, new PageChangedEventArgs(pageNumber == 1, pageNumber == PageCount));
        }
    }

    public class PageChangedEventArgs : EventArgs
    {
        public PageChangedEventArgs(bool isFirstPage, bool isLastPage)
        {
            IsFirstPage = isFirstPage;
            IsLastPage = isLastPage;
        }

        public bool IsFirstPage { get; }

        public bool IsLastPage { get; }
    }
}
