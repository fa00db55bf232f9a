/*
 * Builds a popup, entirely in code, for searching TItem records. The constructor lays out a close
 * icon, a row of radio buttons for picking the field to search, a search entry and button, a
 * grouped results list with a "see more" footer, and a loading indicator. Subclasses supply the
 * row cell through GetItemTemplate and the fetch through OnGetItems. A search stores the entry
 * text and the checked field in searchText, resets pageIndex and calls FindItemsByFilter, which
 * advances pageIndex, fetches, and then replaces or extends listItems. Tapping a row raises
 * OnItemSelected with that TItem.
 */
using Plugin.InputKit.Shared.Controls;
using CyroTro.Custom;
using CyroTro.Models;
using CyroTro.Resx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract class SOLRITRASearchPageAPI<TItem> : Rg.Plugins.Popup.Pages.PopupPage where TItem : IRMSBaseModel, new()
    {
        /// <summary>
        /// This class only reads this flag. It decides whether the "see more" footer shows after a
        /// fetch and whether scrolling to the end loads another page.
        /// </summary>
        protected bool hasNext = false;
        /// <summary>
        /// Number of the last page fetched for the current searchText. It is 0 before any fetch,
        /// and FindItemsByFilter raises it before each fetch, so a subclass reading it inside
        /// OnGetItems sees 1 for the first page, then 2, 3 and so on.
        /// </summary>
        protected int pageIndex = 0;
        /// <summary>
        /// Its only child is the RadioButtonGroupView built in the constructor, which IdFieldSearch
        /// and SetFieldFind reach as Children[0].
        /// </summary>
        private FlexLayout flFields;

        /// <summary>
        /// Filter from the latest search. "See more" and scroll loading reuse it unchanged, so
        /// later pages keep the same text and field even after the entry is edited.
        /// </summary>
        private SOLRITRASearchText searchText;
        /// <summary>
        /// The list's DataTemplate factory calls this, so it runs once for each cell the list
        /// creates.
        /// </summary>
        protected abstract Cell GetItemTemplate();
        /// <summary>
        /// Because grouping is enabled, the returned list is treated as groups: each element needs
        /// a HeaderField property for its header and must enumerate its own rows.
        /// </summary>
        protected abstract Task<IList> OnGetItems(SOLRITRASearchText searchText);

        /// <summary>
        /// Raised with the tapped row. Nothing here closes the popup on a tap, so closing is up to
        /// the subscriber.
        /// </summary>
        public event EventHandler<TItem> OnItemSelected;

        protected string TextSearch
        {
            get { return this.searchEntry.entSearch.Text; }
            set { this.searchEntry.entSearch.Text = value; }
        }

        /// <summary>
        /// Returns the Value of the first checked radio button, or -1 when none is checked. With
        /// fields {1: Name, 2: Code} and Code checked, it returns 2.
        /// </summary>
        private int IdFieldSearch
        {
            get
            {
                RadioButtonGroupView rb = (RadioButtonGroupView)this.flFields.Children[0];
                foreach (Plugin.InputKit.Shared.Controls.RadioButton rbChild in rb.Children)
                {
                    if (rbChild.IsChecked)
                    {
                        return (int)rbChild.Value;
                    }
                }

                return -1;
            }
        }

        protected SOLRITRACustomSearchEntry searchEntry { get; set; }
        protected SOLRITRACustomListView listViewResult { get; set; }
        protected StackLayout slMore { get; set; }
        private ActivityIndicator atvLoad { get; set; }
        /// <summary>
        /// Results currently shown in listViewResult. The first page replaces it, later pages
        /// append to it, and SearchBar_TextChanged sets it to null.
        /// </summary>
        public IList listItems { get; set; }

        /// <summary>
        /// listFields maps each searchable field's id to its label, and each entry becomes a radio
        /// button whose Value is the key. entityName fills the placeholder in the localized title.
        /// </summary>
        public SOLRITRASearchPageAPI(Dictionary<int, string> listFields, string entityName)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            Frame frBase = new Frame();
            frBase.HorizontalOptions = LayoutOptions.Center;
            // The size is taken once from the main page's size at construction: on a 400 by 800
            // page the frame is 320 by 720.
            frBase.WidthRequest = Application.Current.MainPage.Width * 0.8;
            frBase.HeightRequest = Application.Current.MainPage.Height * 0.9;
            frBase.VerticalOptions = LayoutOptions.Center;
            frBase.BackgroundColor = Color.White;
            frBase.HasShadow = true;
            frBase.CornerRadius = 10.0f;
            frBase.Margin = 0;
            frBase.Padding = new Thickness(20, 3, 20, 30);

            StackLayout slBase = new StackLayout();
            slBase.Orientation = StackOrientation.Vertical;
            slBase.VerticalOptions = LayoutOptions.Start;
            slBase.HorizontalOptions = LayoutOptions.FillAndExpand;
            slBase.Margin = 0;
            slBase.Padding = 0;

            StackLayout slSearchLabel = new StackLayout();
            slSearchLabel.Orientation = StackOrientation.Horizontal;
            slSearchLabel.Margin = new Thickness(0, 0, 0, 20);
            slSearchLabel.Padding = 0;

            Label lbSearchBy = new Label();
            lbSearchBy.Text = string.Format(CyroTro.Resx.Resources.LabelPesquisarItemPor, entityName);
            lbSearchBy.Style = (Style)Xamarin.Forms.Application.Current.Resources["LabelNunitoBoldBlue"];
            slSearchLabel.Children.Add(lbSearchBy);

            flFields = new FlexLayout();
            flFields.Wrap = FlexWrap.Wrap;
            flFields.JustifyContent = FlexJustify.Start;
            flFields.HorizontalOptions = LayoutOptions.StartAndExpand;

            RadioButtonGroupView rbGvFields = new RadioButtonGroupView();
            rbGvFields.SelectedItem = null;
            rbGvFields.IsClippedToBounds = true;
            rbGvFields.BackgroundColor = Color.Transparent;
            rbGvFields.Orientation = StackOrientation.Horizontal;
            rbGvFields.Spacing = 30;
            rbGvFields.HorizontalOptions = LayoutOptions.StartAndExpand;
            rbGvFields.IsRequired = false;

            foreach (var itemField in listFields)
            {
                var rbField = new Plugin.InputKit.Shared.Controls.RadioButton
                {
                    AutomationId = string.Format("btn{0}", itemField.Key),
                    Value = itemField.Key,
                    Text = itemField.Value,
                    CircleColor = Color.FromHex("#0C9ABE"),
                    Color = Color.FromHex("#0C9ABE"),
                    TextColor = Color.FromHex("#4a5c60"),
                    TextFontSize = 16,
                    Padding = 0,
                    Margin = 0
                };

                rbGvFields.Children.Add(rbField);
            }

            // Preselects the first radio button added, so a search started without picking a field
            // uses that field's key.
            rbGvFields.SelectedIndex = 0;

            flFields.Children.Add(rbGvFields);

            searchEntry = new SOLRITRACustomSearchEntry();
            searchEntry.Margin = 0;
            searchEntry.Padding = 0;
            searchEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchEntry.VerticalOptions = LayoutOptions.Center;
            searchEntry.SourceImage = "iconePesquisaGray.png";
            searchEntry.entSearch.ReturnType = ReturnType.Search;
            searchEntry.HeightRequestFrame = 40;
            searchEntry.entSearch.ReturnType = ReturnType.Search;
            searchEntry.StyleEntry = (Style)Xamarin.Forms.Application.Current.Resources["EntryNunitoBoldGray"];
            searchEntry.imgSearch.Clicked += ImgSearch_Clicked;
            searchEntry.entSearch.Completed += EntSearch_Completed;
            searchEntry.entSearch.HeightRequest = 40;
            searchEntry.ShowImage = false;
            searchEntry.PlaceHolder = CyroTro.Resx.Resources.LabelDigiteAquiPesquisar;

            slMore = new StackLayout();
            slMore.Orientation = StackOrientation.Horizontal; ;
            slMore.HorizontalOptions = LayoutOptions.Center;
            slMore.VerticalOptions = LayoutOptions.Start;
            slMore.IsVisible = false;
            slMore.Margin = new Thickness(0, 3, 0, 3);
            slMore.Padding = 0;
            Label lbVerMais = new Label();
            lbVerMais.Text = CyroTro.Resx.Resources.LabelVerMais;
            lbVerMais.Style = (Style)Xamarin.Forms.Application.Current.Resources["LabelNunitoRegularBlue"];
            lbVerMais.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // Passing null sender and args works because SeeMore_Clicked ignores them and
                    // reuses the stored searchText.
                    this.SeeMore_Clicked(null, null);
                })
            });

            slMore.Children.Add(lbVerMais);

            listViewResult = new SOLRITRACustomListView();
            listViewResult.HorizontalOptions = LayoutOptions.FillAndExpand;
            listViewResult.VerticalOptions = LayoutOptions.FillAndExpand;
            listViewResult.ItemTemplate = new DataTemplate(() =>
            {
                return this.GetItemTemplate();
            });
            listViewResult.ItemTapped += ListViewResult_ItemTapped;
            listViewResult.VerticalScrollBarVisibility = ScrollBarVisibility.Default;
            // A RowHeight of -1 combined with HasUnevenRows lets each row size itself to its cell
            // content.
            listViewResult.RowHeight = -1;
            listViewResult.HasUnevenRows = true;
            // With grouping on, the ListView treats every element of listItems as a group, whose
            // header comes from GroupHeaderTemplate.
            listViewResult.IsGroupingEnabled = true;
            listViewResult.SeparatorVisibility = SeparatorVisibility.Default;
            listViewResult.SeparatorColor = Color.LightGray;
            listViewResult.GroupHeaderTemplate = new DataTemplate(() =>
            {
                return GroupHeaderTemplate();
            });
            // The "see more" label sits after the last row. FindItemsByFilter shows or hides it
            // according to hasNext.
            listViewResult.Footer = slMore;

            StackLayout slClose = new StackLayout();
            slClose.Orientation = StackOrientation.Horizontal;
            slClose.HorizontalOptions = LayoutOptions.End;
            slClose.VerticalOptions = LayoutOptions.Start;
            slClose.Margin = 0;
            slClose.Padding = 0;
            SOLRITRACustomImage imgClose = new SOLRITRACustomImage();
            imgClose.HeightRequest = 35;
            imgClose.WidthRequest = 35;
            imgClose.Source = "iconeCloseBlue.png";
            imgClose.AutomationId = "imgClose";
            imgClose.Clicked += ImgClose_Clicked;
            imgClose.Margin = new Thickness(0, 10, 0, 0);

            slClose.Children.Add(imgClose);

            Frame frButtonSerch = new Frame();
            frButtonSerch.Padding = 0;
            frButtonSerch.VerticalOptions = LayoutOptions.Start;
            frButtonSerch.HorizontalOptions = LayoutOptions.FillAndExpand;

            frButtonSerch.BorderColor = Color.FromHex("#B6BDBF");
            frButtonSerch.CornerRadius = 22.0f;
            frButtonSerch.HeightRequest = 44;
            frButtonSerch.HasShadow = true;
            frButtonSerch.Margin = new Thickness(0, 10, 0, 0);

            Button btnSearch = new Button();
            btnSearch.Text = CyroTro.Resx.Resources.LabelPesquisar;
            btnSearch.VerticalOptions = LayoutOptions.Start;
            btnSearch.HorizontalOptions = LayoutOptions.Fill;
            btnSearch.HeightRequest = 44;
            btnSearch.Margin = 0;
            btnSearch.Padding = 0;
            btnSearch.BackgroundColor = Color.FromHex("#0C9ABE");
            btnSearch.TextColor = Color.White;
            btnSearch.Clicked += BtnSearch_Clicked;

            frButtonSerch.Content = btnSearch;


            atvLoad = new ActivityIndicator();
            atvLoad.IsRunning = false;
            atvLoad.IsEnabled = false;
            atvLoad.IsVisible = false;
            atvLoad.BackgroundColor = Color.Transparent;
            atvLoad.HorizontalOptions = LayoutOptions.CenterAndExpand;
            atvLoad.HeightRequest = 40;

            slBase.Children.Add(slClose);
            slBase.Children.Add(slSearchLabel);
            slBase.Children.Add(flFields);
            slBase.Children.Add(searchEntry);
            slBase.Children.Add(frButtonSerch);
            slBase.Children.Add(listViewResult);
            slBase.Children.Add(atvLoad);
            frBase.Content = slBase;

            this.Content = frBase;
        }

        /// <summary>
        /// Resets paging before searching. SearchBar_SearchButtonPressed resets it again, so either
        /// path starts at page 1.
        /// </summary>
        private async void BtnSearch_Clicked(object sender, EventArgs e)
        {
            this.pageIndex = 0;
            await SearchBar_SearchButtonPressed(null, null);
        }

        /// <summary>
        /// Fetches the next page for the stored searchText. pageIndex is not reset here, so the
        /// results are appended to the list.
        /// </summary>
        private async void SeeMore_Clicked(object sender, EventArgs e)
        {
            await FindItemsByFilter(this.searchText);
        }

        /// <summary>
        /// Resets paging so the stored search runs again from page 1 and replaces the list. The
        /// fetch runs on a background task and is not awaited.
        /// </summary>
        private void ListViewResult_Refreshing(object sender, EventArgs e)
        {
            this.pageIndex = 0;
            ListView listView = (ListView)sender;
            listView.IsRefreshing = true;
            Task.Run(async () =>
            {
                await this.FindItemsByFilter(this.searchText);
            });
            listView.IsRefreshing = false;
        }

        /// <summary>
        /// Loads the next page when the last element of listItems comes into view, but only when
        /// hasNext is set and at least one page was fetched. IsRefreshing serves as a guard, so
        /// appearance events during the fetch return early.
        /// </summary>
        private async void ListViewResult_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (this.listViewResult.IsRefreshing || this.listItems.Count == 0)
                return;

            if (e.Item == this.listItems[this.listItems.Count - 1])
            {
                if (hasNext && pageIndex > 0)
                {
                    this.listViewResult.IsRefreshing = true;
                    await this.FindItemsByFilter(this.searchText);
                    this.listViewResult.IsRefreshing = false;
                }
            }
        }

        /// <summary>
        /// Closes the popup through the application helper. OnBackgroundClicked stops background
        /// taps from closing it.
        /// </summary>
        private async void ImgClose_Clicked(object sender, EventArgs e)
        {
            await SOLRITRAApplication.DestroyPopupPage(this);
        }


        /// <summary>
        /// Builds the header cell for each group, bound to the group's HeaderField property.
        /// </summary>
        private Cell GroupHeaderTemplate()
        {
            Label lbHeader = new Label();
            lbHeader.FontSize = 18;
            lbHeader.HeightRequest = 30;
            lbHeader.SetBinding(Label.TextProperty, "HeaderField");
            lbHeader.Style = (Style)Xamarin.Forms.Application.Current.Resources["LabelNunitoBoldBlue"];

            StackLayout stlBase = new StackLayout();

            stlBase.Orientation = StackOrientation.Vertical;
            stlBase.HorizontalOptions = LayoutOptions.FillAndExpand;
            stlBase.VerticalOptions = LayoutOptions.EndAndExpand;
            stlBase.Padding = new Thickness(8);
            stlBase.Children.Add(lbHeader);

            ViewCell vcBase = new ViewCell();
            vcBase.View = stlBase;

            return vcBase;
        }

        /// <summary>
        /// Starts the search without awaiting it. The entry's Return key is set to Search, which
        /// fires this handler.
        /// </summary>
        private void EntSearch_Completed(object sender, EventArgs e)
        {
            this.SearchBar_SearchButtonPressed(null, null);
        }

        private void ImgSearch_Clicked(object sender, EventArgs e)
        {
            this.SearchBar_SearchButtonPressed(null, null);
        }

        /// <summary>
        /// Clears the results on the main thread whenever the text changes. While listItems is
        /// null, appends from later pages are skipped until a new search fetches page 1 again.
        /// </summary>
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.listItems = null;

                this.listViewResult.BeginRefresh();
                this.listViewResult.ItemsSource = null;
                this.listViewResult.EndRefresh();
            });
        }

        /// <summary>
        /// Casts the tapped row straight to TItem. When nothing is subscribed, the tap is ignored.
        /// </summary>
        private void ListViewResult_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            TItem item = (TItem)e.Item;
            if (this.OnItemSelected != null)
            {
                this.OnItemSelected(this, item);
            }
        }

        /// <summary>
        /// Every search captures the current text and field into a fresh SOLRITRASearchText, which later
        /// "see more" calls reuse. Resetting pageIndex guarantees the fetch replaces the list
        /// rather than appending.
        /// </summary>
        public async Task SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            searchText = new SOLRITRASearchText();
            searchText.Text = this.TextSearch;
            searchText.IdField = this.IdFieldSearch;
            pageIndex = 0;
            await FindItemsByFilter(searchText);
        }

        /// <summary>
        /// Shows the loading indicator, fetches one page and merges it into listItems. The finally
        /// block hides the indicator even when OnGetItems throws, and the exception still reaches
        /// the caller.
        /// </summary>
        private async Task FindItemsByFilter(SOLRITRASearchText searchItem)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.atvLoad.IsVisible = this.atvLoad.IsRunning = true;
                this.atvLoad.IsEnabled = true;
            });

            // Waits 100 ms after queuing the indicator update on the main thread, then starts the
            // fetch.
            await Task.Delay(100);

            try
            {
                // Incremented before the fetch. A new search moves 0 to 1 and replaces the list;
                // each later call moves to 2, 3 and so on and appends.
                this.pageIndex++;

                IList list = await this.GetItemsAsync(searchItem);

                if (this.pageIndex == 1)
                {
                    // Page 1 keeps the returned list object itself, so later pages add into that
                    // same instance.
                    this.listItems = list;
                }
                else
                {
                    foreach (var item in list)
                    {
                        // Skips elements already present according to IList.Contains, which uses
                        // the elements' own equality. When listItems is null, for example after
                        // the text changed, nothing is added.
                        if (this.listItems != null && !this.listItems.Contains(item))
                            this.listItems.Add(item);
                    }
                }

                this.listViewResult.ItemsSource = this.listItems;

                // The footer stays visible only while hasNext is true after this fetch.
                this.slMore.IsVisible = hasNext;
            }
            finally
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.atvLoad.IsVisible = this.atvLoad.IsRunning = false;
                    this.atvLoad.IsEnabled = false;
                });
            }
        }

        /// <summary>
        /// Checks the radio button whose Value equals idFind and stops at the first match. An id
        /// with no match leaves the current choice unchanged. Values come from the listFields keys,
        /// so the int cast holds.
        /// </summary>
        public void SetFieldFind(int idFind)
        {
            RadioButtonGroupView rb = (RadioButtonGroupView)this.flFields.Children[0];

            foreach (Plugin.InputKit.Shared.Controls.RadioButton rbChild in rb.Children)
            {
                if ((int)rbChild.Value == idFind)
                {
                    rbChild.IsChecked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Runs the subclass fetch directly, without touching pageIndex, listItems or the list
        /// view.
        /// </summary>
        public async Task<IList> GetItemsAsync(SOLRITRASearchText searchText)
        {
            return await OnGetItems(searchText);
        }

        /// <summary>
        /// Pushes the page as a modal onto the given navigation stack. The method is async void, so
        /// callers cannot await the push.
        /// </summary>
        public async void OpenPage(INavigation navigation)
        {
            await navigation.PushModalAsync(this);
        }

        /// <summary>
        /// Returning false keeps the popup open when the area outside the frame is tapped. It
        /// closes through the close icon instead.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return false;
        }
    }
}
