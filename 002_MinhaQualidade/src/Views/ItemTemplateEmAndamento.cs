/*
 * Builds, entirely in the constructor, a fixed-size purple card that shows an inspection's
 * progress, description, category, location and due date, plus a button to resume it. The view
 * tree is a StackLayout holding a Frame holding a seven-row Grid, and each control is bound by
 * property name to the card's BindingContext. The exception is the button's command, which comes
 * from the BindingContext of the nearest CarouselView ancestor, while its parameter is the card's
 * own context. Two controls are also registered in a name scope owned by the card, so they can be
 * found by name within that card.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MinhaQualidade.Views
{
    /// <summary>
    /// HomePage's carousel card for an inspection in progress (templateEmAndamento); its
    /// BindingContext is the card's FormResposta.
    /// </summary>
    public class ItemTemplateEmAndamento : ContentView
    {
        public ItemTemplateEmAndamento()
        {
            // One colour serves as the frame's border and background and as the button's text
            // colour, so the button text matches the card behind it.
            var purple = Color.FromRgb(88, 67, 200);

            // NameScope comes from Xamarin.Forms.Internals; the progress bar and button are
            // registered into this instance further down.
            INameScope nameScope = new NameScope();

            var rootLayout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            // Each card creates its own name scope on the root. This lets every card register
            // "progressBar" and "btnContinuarOndeParou" without clashing with other cards, because
            // RegisterName rejects a name already present in the same scope.
            NameScope.SetNameScope(rootLayout, nameScope);

            // The fixed 320 by 265 size keeps every carousel card the same size whatever its bound
            // text; longer texts are truncated by the labels below rather than growing the card.
            var cardFrame = new Frame
            {
                HasShadow = true,
                Margin = new Thickness(2),
                BorderColor = purple,
                BackgroundColor = purple,
                CornerRadius = 3,
                HeightRequest = 265,
                WidthRequest = 320,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // The 28-unit left and right margins inset every row from the frame edges.
            var cardGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(28, 0, 28, 0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            // Star heights divide the grid in proportion to their weights, which here sum to 0.99;
            // for example, the description and button rows each get 0.20/0.99, about 20% of the
            // height. The rows are: 0 progress title and percentage, 1 bar, 2 description, 3
            // category, 4 location, 5 due date, 6 button.
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.10, GridUnitType.Star) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.10, GridUnitType.Star) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.20, GridUnitType.Star) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.13, GridUnitType.Star) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.13, GridUnitType.Star) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.13, GridUnitType.Star) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.20, GridUnitType.Star) });

            // Progress title
            var progressTitleLabel = new Label
            {
                Margin = new Thickness(52, 0),
                Text = Resx.Resources.Progresso,
                FontSize = 12,
                TextColor = Color.White,
                FontFamily = "NunitoSans-Bold.ttf#NunitoSans-Bold",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            // The title and the percentage share row 0 with the same 52-unit margins; start versus
            // end text alignment puts them at opposite ends of one line.
            Grid.SetRow(progressTitleLabel, 0);
            cardGrid.Children.Add(progressTitleLabel);

            // Progress percentage
            var percentSpan = new Span();
            // The label uses a different property from the bar, because ProgressBar.Progress is
            // limited to the 0 to 1 range; the label shows its value as is, followed by the
            // literal "%" span, so a value of 45 reads "45%".
            percentSpan.SetBinding(Span.TextProperty, "percentualConcluido100");
            var percentText = new FormattedString();
            percentText.Spans.Add(percentSpan);
            percentText.Spans.Add(new Span { Text = "%" });

            var percentLabel = new Label
            {
                Margin = new Thickness(52, 0),
                TextColor = Color.White,
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular",
                FontSize = 14,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start,
                FormattedText = percentText
            };
            Grid.SetRow(percentLabel, 0);
            cardGrid.Children.Add(percentLabel);

            // Progress bar
            var progressFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(50, 0),
                HeightRequest = 8,
                CornerRadius = 8,
                VerticalOptions = LayoutOptions.Start
            };
            // The Frame gives the bar an 8-unit-high rounded container in row 1; its 50-unit
            // margin nearly matches the 52-unit margin of the row 0 labels.
            Grid.SetRow(progressFrame, 1);

            // ScaleY doubles the drawn thickness without changing layout size. InputTransparent
            // lets touches pass through the bar, and StyleId carries the same name the bar is
            // registered under.
            var progressBar = new ProgressBar
            {
                StyleId = "progressBar",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ScaleY = 2,
                BackgroundColor = Color.Transparent,
                InputTransparent = true,
                ProgressColor = Color.FromRgb(41, 182, 197)
            };
            progressBar.SetBinding(ProgressBar.ProgressProperty, "percentualConcluido");
            // A lookup by this name inside this card's tree returns this card's own bar, not
            // another card's.
            nameScope.RegisterName("progressBar", progressBar);
            progressFrame.Content = progressBar;
            cardGrid.Children.Add(progressFrame);

            // Description
            var descriptionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontSize = 14,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The description is limited to two lines, and the rest is cut off with a trailing
            // ellipsis, so row 2 never pushes the rows below.
            descriptionLabel.SetBinding(Label.TextProperty, "description");
            Grid.SetRow(descriptionLabel, 2);
            cardGrid.Children.Add(descriptionLabel);

            // Category
            var categoryLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 10,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White,
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The category is bound with no converter or string format, so the label depends
            // entirely on how the bound value becomes text.
            categoryLabel.SetBinding(Label.TextProperty, "categoryObject");
            Grid.SetRow(categoryLabel, 3);
            cardGrid.Children.Add(categoryLabel);

            // Location
            var localGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The icon column takes a fifth of the width and the text takes four fifths; the date
            // row below uses the same split, so the two icons line up.
            localGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            localGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
            Grid.SetRow(localGrid, 4);

            var localImage = new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Source = "icon_company_white.png"
            };
            Grid.SetColumn(localImage, 0);
            localGrid.Children.Add(localImage);

            var localLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 10,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White,
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular"
            };
            // The location is one truncated line at 10 points, to the right of the company icon.
            localLabel.SetBinding(Label.TextProperty, "localDescription");
            Grid.SetColumn(localLabel, 1);
            localGrid.Children.Add(localLabel);
            cardGrid.Children.Add(localGrid);

            // Due date
            var dateGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
            Grid.SetRow(dateGrid, 5);

            var dateImage = new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Source = "icon_calendar_white.png"
            };
            Grid.SetColumn(dateImage, 0);
            dateGrid.Children.Add(dateImage);

            // This span, not the label, carries the white colour and bold weight, because the
            // label sets no TextColor of its own.
            var dueDateSpan = new Span
            {
                TextColor = Color.White,
                FontSize = 10,
                FontAttributes = FontAttributes.Bold
            };
            // The format prints a two-digit day, a comma, the current culture's abbreviated month
            // name, a comma and a four-digit year; for example, the fifth day of a month prints as
            // "05".
            dueDateSpan.SetBinding(Span.TextProperty, "dueDate", stringFormat: "{0:dd, MMM, yyyy}");
            var dueDateText = new FormattedString();
            dueDateText.Spans.Add(dueDateSpan);

            var dueDateLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 10,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular",
                HorizontalTextAlignment = TextAlignment.Start,
                FormattedText = dueDateText
            };
            // The label sits in column 1, beside the calendar icon in column 0.
            Grid.SetColumn(dueDateLabel, 1);
            dateGrid.Children.Add(dueDateLabel);
            cardGrid.Children.Add(dateGrid);

            // Continue button
            var continueButton = new Button
            {
                StyleId = "btnContinuarOndeParou",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(30, 10, 30, 0),
                Padding = new Thickness(0, 0, 0, 0),
                CornerRadius = 22,
                HeightRequest = 44,
                WidthRequest = 216,
                Text = Resx.Resources.ContinuarInspencao,
                TextColor = purple,
                BackgroundColor = Color.White,
                FontFamily = "NunitoSans-Bold.ttf#NunitoSans-Bold",
                FontSize = 16
            };
            // The command is looked up on the BindingContext of the closest CarouselView ancestor
            // rather than on the card's own item, so all cards share one command; if the card
            // isn't inside a CarouselView, no source is found and the button gets no command.
            continueButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ContinuarOndeParouCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CarouselView))));
            // The path "." passes the card's whole BindingContext as the command parameter, which
            // tells the shared command which card was tapped.
            continueButton.SetBinding(Button.CommandParameterProperty, ".");
            nameScope.RegisterName("btnContinuarOndeParou", continueButton);
            // The button fills row 6, the largest row together with row 2, and its top margin of
            // 10 separates it from the due-date line.
            Grid.SetRow(continueButton, 6);
            cardGrid.Children.Add(continueButton);

            // The grid is attached only after all rows are filled. The root StackLayout carrying
            // the name scope is the card's content, not the frame.
            cardFrame.Content = cardGrid;
            // Adding the frame to the root, and then setting Content, puts the whole tree under
            // the view whose name scope holds the registered controls.
            rootLayout.Children.Add(cardFrame);
            Content = rootLayout;
        }
    }
}
