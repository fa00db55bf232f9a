/*
 * Resolves typed text through the bound lookup view model, either when the search entry loses
 * focus or when the search image is tapped; if a tap's lookup returns false, it opens the search
 * page instead. On focus, the entry's text is saved, so Find receives both the new text and the
 * text from before editing. A flag set on unfocus makes the next tap skip its own lookup and the
 * search page, so one edit is not looked up twice.
 */
using MinhaQualidade.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.UserControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutLookupSearch : Xamarin.Forms.ContentView
    {
        #region Campos

        /// <summary>
        /// Set by each unfocus and cleared at the end of each tap; while it is true, a tap only
        /// clears it.
        /// </summary>
        private bool _lookupDoneOnUnfocus;
        private string _currentText;
        private SOLRITRALookupViewModel _model;
        #endregion
        #region Propriedades

        /// <summary>
        /// Casts BindingContext on first read and caches it, so a later BindingContext change is
        /// not seen; a context of another type makes the cast throw.
        /// </summary>
        private SOLRITRALookupViewModel Model
        {
            get
            {
                if (this._model == null)
                {
                    this._model = (SOLRITRALookupViewModel)base.BindingContext;
                }
                return this._model;
            }
        }

        #endregion
        #region Métodos e eventos

        public LayoutLookupSearch()
        {
            InitializeComponent();
            searchEntry.imgSearch.Clicked += this.searchEntry_ImageClicked;
            searchEntry.entSearch.Unfocused += this.EntSearch_Unfocused;
            searchEntry.entSearch.Focused += this.EntSearch_Focused;
        }

        private void EntSearch_Focused(object sender, FocusEventArgs e)
        {
            // Saved as the previous value passed to Model.Find along with the current text.
            _currentText = searchEntry.entSearch.Text;
        }

        private async void EntSearch_Unfocused(object sender, FocusEventArgs e)
        {
            this._lookupDoneOnUnfocus = true;
            await FindLookup();
        }

        private async void searchEntry_ImageClicked(object sender, EventArgs e)
        {
            if (!_lookupDoneOnUnfocus)
            {
                if (!await FindLookup())
                {
                    await SearchExec(true);
                }
            }

            _lookupDoneOnUnfocus = false;
        }

        public async Task<bool> FindLookup()
        {
            // The wait page appears only when a parent page is found, and the finally block
            // removes it even if Find throws.
            var page = SOLRITRAApplication.GetParentPage(this.Parent);
            if (page != null)
                await SOLRITRAApplication.CreateWaitPage(Color.Gray, page);
            try
            {
                return await Model.Find(searchEntry.entSearch.Text, this._currentText);
            }
            finally
            {
                if (page != null)
                    SOLRITRAApplication.DestroiWaitPage(page);
            }
        }

        private async Task SearchExec(bool resetPage)
        {
            if (atvLoad.IsVisible)
            {
                // Hides and stops the loading indicator on the main thread before the search page
                // opens.
                Device.BeginInvokeOnMainThread(() => { atvLoad.IsEnabled = atvLoad.IsVisible = atvLoad.IsRunning = false; });
            }

            await Model.ShowSearchPage(resetPage);
        }
        #endregion
    }
}
