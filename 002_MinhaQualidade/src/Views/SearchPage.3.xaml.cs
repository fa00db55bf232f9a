using MinhaQualidade.ViewModels;
using MinhaQualidade.Web;
using CyroTro;
using CyroTro.Custom;
using CyroTro.Qualidade;
using CyroTro.Utils;
using CyroTro.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinhaQualidade.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchPage : ContentPage
	{
        public SearchPage()
		{
			InitializeComponent();
			// The status list's cells are built in code so each row can carry its own tap handler
			// bound to that row's item.
			ListStatus.ItemTemplate = new DataTemplate(CreateStatusCell);
		}

		private object CreateStatusCell()
		{
			var tapStatus = new TapGestureRecognizer();
			// Binding "." passes the whole status item as the command parameter, so StatusTapped
			// receives the tapped entry rather than its text.
			tapStatus.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			tapStatus.Tapped += StatusTapped;

			var labelDescription = new Label
			{
				Margin = new Thickness(10, 5, 0, 5),
				Padding = new Thickness(0),
				FontSize = 14,
				TextColor = Color.FromHex("#4A5C60"),
				FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular"
			};
			labelDescription.SetBinding(Label.TextProperty, new Binding("Description"));

			var stack = new StackLayout
			{
				BackgroundColor = Color.Transparent,
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0),
				Padding = new Thickness(0)
			};
			// The recognizer sits on the filling stack, not the label, so taps anywhere in the row
			// count, not only on the text.
			stack.GestureRecognizers.Add(tapStatus);
			stack.Children.Add(labelDescription);

			var content = new ContentView
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Content = stack
			};

			return new ViewCell { View = content };
		}
	}
}
