/*
 * Builds a list cell: a gray-bordered PancakeView around a grid that holds a padded vertical stack
 * with one label. The label shows QuestaoAtual.question from the cell's binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace MinhaQualidade.Views.PerguntasPage
{
    public class QuestionsCompactClass
    {
        /// <summary>
        /// Each call builds a fresh view tree, so no controls are shared between cells.
        /// </summary>
        public Cell GetTemplate()
        {
            Grid globalGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
            };

            // The label shows the question of the item's view model.
            var questionLabel = new Label();
            questionLabel.SetBinding(Label.TextProperty, "QuestaoAtual.question");

            var questionStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(7),
                Children = { questionLabel }
            };

            globalGrid.Children.Add(questionStackLayout);

            // The border is 3 units thick; the stack's padding of 7 keeps the label text clear of
            // it.
            PancakeView pancakeViewBorder = new PancakeView
            {
                Border = new Border
                {
                    Color = Color.Gray,
                    Thickness = 3,
                },
            };

            pancakeViewBorder.Content = globalGrid;
            return new ViewCell { View = pancakeViewBorder };
        }
    }
}
