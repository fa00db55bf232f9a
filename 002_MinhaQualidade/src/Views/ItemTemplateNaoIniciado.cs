/*
 * Builds the card in code: a stack holds a shadowed frame of fixed size, and the frame holds a
 * six-row grid. From top to bottom the rows hold an icon, the title bound to description, the
 * category, a location row and a due-date row, and the start button. The location and due-date
 * rows each pair a small icon with a label. Every text comes from bindings on the card's item and
 * the button's command comes from the carousel, so the card keeps no state of its own. The
 * finished tree is assigned to Content only at the end of the constructor.
 */
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    /// <summary>
    /// HomePage's carousel card for an inspection not yet started (templateNaoIniciado); its
    /// BindingContext is the card's FormResposta.
    /// </summary>
    public class ItemTemplateNaoIniciado : ContentView
    {
        public ItemTemplateNaoIniciado()
        {
            // Star heights are shares of their sum, 0.9, so each 0.20 row gets 0.2/0.9, about 22%
            // of the grid height, and each 0.10 row about 11%. The title and button rows are
            // therefore twice as tall as the small text rows.
            RowDefinition row0 = new RowDefinition { Height = new GridLength(0.20, GridUnitType.Star) };
            RowDefinition row1 = new RowDefinition { Height = new GridLength(0.20, GridUnitType.Star) };
            RowDefinition row2 = new RowDefinition { Height = new GridLength(0.10, GridUnitType.Star) };
            RowDefinition row3 = new RowDefinition { Height = new GridLength(0.10, GridUnitType.Star) };
            RowDefinition row4 = new RowDefinition { Height = new GridLength(0.10, GridUnitType.Star) };
            RowDefinition row5 = new RowDefinition { Height = new GridLength(0.20, GridUnitType.Star) };

            StackLayout stackDesign = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            // Border and background share one opaque colour, so the border does not stand out from
            // the card, and the button's text reuses the same colour. The size request of 320 by
            // 265 keeps each card the same size whatever the length of its texts.
            Frame frameToDesign = new Frame
            {
                HasShadow = true,
                Margin = new Thickness(2),

                BorderColor = new Color(0.3450980484485626, 0.26274511218070984, 0.7843137383460999, 1),
                BackgroundColor = new Color(0.3450980484485626, 0.26274511218070984, 0.7843137383460999, 1),
                CornerRadius = 3,
                HeightRequest = 265,
                WidthRequest = 320,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // The side margins of 28 inset every row from the frame's edges, and zero row spacing
            // leaves the star heights as the only vertical layout.
            Grid gridCompleto = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(28, 0, 28, 0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                   {
                        row0,row1,row2,row3,row4,row5,

                    }
            };

            Image imageIcone = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = "icon_construction"
            };
            // Row is an attached property set on the child; a child added without it defaults to
            // row 0 and would overlap the icon.
            Grid.SetRow(imageIcone, 0);

            gridCompleto.Children.Add(imageIcone);

            // At most two lines, so a longer description is cut with an ellipsis at the end of the
            // second line. Fonts are named in file#face form, the form Android resolves from
            // bundled font files.
            Label labelTitulo = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontSize = 14,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular"
            };
            Grid.SetRow(labelTitulo, 1);

            labelTitulo.SetBinding(Label.TextProperty,
                                    new Binding("description"));


            gridCompleto.Children.Add(labelTitulo);

            // One line only; a long category is truncated at its end.
            Label labelCategoria = new Label
            {
                FontSize = 10,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular"
            };
            Grid.SetRow(labelCategoria, 2);

            labelCategoria.SetBinding(Label.TextProperty,
                                      new Binding("categoryObject"));

            gridCompleto.Children.Add(labelCategoria);

            // Two columns, icon and text, sized 0.2 and 0.8 of the grid's width, so the icon
            // column is a quarter the width of the text column.
            Grid gridCategoryEData = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                        {
                            new ColumnDefinition{ Width = new GridLength(0.2, GridUnitType.Star)},
                            new ColumnDefinition{ Width = new GridLength(0.8, GridUnitType.Star)},
                        }
            };
            Grid.SetRow(gridCategoryEData, 3);

            Image imageIconeLocal = new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Source = "icon_company_white.png"
            };
            Grid.SetColumn(imageIconeLocal, 0);
            gridCategoryEData.Children.Add(imageIconeLocal);
            // The left margin of 5 separates the text from the icon column; the text is
            // left-aligned in its column and centred vertically.
            Label labelLocal = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 10,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular"
            };
            Grid.SetColumn(labelLocal, 1);
            labelLocal.SetBinding(Label.TextProperty,
                                      new Binding("localDescription"));

            gridCategoryEData.Children.Add(labelLocal);
            gridCompleto.Children.Add(gridCategoryEData);

            // Same two-column layout as the location row, used here for the due date in row 4.
            Grid gridData = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                        {
                            new ColumnDefinition{ Width = new GridLength(0.2, GridUnitType.Star)},
                            new ColumnDefinition{ Width = new GridLength(0.8, GridUnitType.Star)},
                        }
            };
            Grid.SetRow(gridData, 4);

            Image imageIconeData = new Image
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Source = "icon_calendar_white.png"
            };
            Grid.SetColumn(imageIconeData, 0);
            gridData.Children.Add(imageIconeData);

            // No TextColor is set here: the span below supplies white and bold, and FormattedText
            // takes the place of Text, so only the span's binding fills this label.
            Label labelData = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 10,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontFamily = "NunitoSans-Regular.ttf#NunitoSans-Regular",
                HorizontalTextAlignment = TextAlignment.Start,
            };
            Grid.SetColumn(labelData, 1);

            FormattedString dataName = new FormattedString();

            Span spanPrazo = new Span
            {
                FontSize = 10,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };

            // Shows dueDate as a two-digit day, the month name abbreviated in the current culture
            // and a four-digit year, joined by comma and space.
            spanPrazo.SetBinding(Span.TextProperty,
                                      new Binding("dueDate", stringFormat: "{0:dd, MMM, yyyy}"));

            dataName.Spans.Add(spanPrazo);

            labelData.FormattedText = dataName;

            gridData.Children.Add(labelData);

            gridCompleto.Children.Add(gridData);

            // The text comes from the resource strings, and a corner radius of 22 on a height of
            // 44 gives the button fully rounded ends.
            Button botaoInspecao = new Button
            {
                StyleId = "btnIniciarInspecao",
                Margin = new Thickness(30, 10, 30, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 22,
                HeightRequest = 44,
                WidthRequest = 216,
                Text = Resx.Resources.IniciarInspencao,
                TextColor = new Color(0.3450980484485626, 0.26274511218070984, 0.7843137383460999, 1),
                BackgroundColor = Color.White,
                FontSize = 16,
                FontFamily = "NunitoSans-Bold.ttf#NunitoSans-Bold",
            };
            Grid.SetRow(botaoInspecao, 5);

            // The card's own BindingContext is the inspection item, which has no command, so
            // the command is read from the BindingContext of the carousel holding the card. The
            // binding resolves once the card is attached under that carousel.
            botaoInspecao.SetBinding(Button.CommandProperty, 
                                    new Binding(
                                                "BindingContext.IniciarInspecaoCommand", 
                                                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(CarouselView))));

            // Passes the card's own item to IniciarInspecaoCommand, so the command knows which
            // inspection to start.
            botaoInspecao.SetBinding(Button.CommandParameterProperty,
                                     new Binding ("."));

            gridCompleto.Children.Add(botaoInspecao);

            // The grid is the frame's only content, and the frame is the stack's only child.
            frameToDesign.Content = gridCompleto;
            stackDesign.Children.Add(frameToDesign);

            Content = stackDesign;
        }
    }
}
