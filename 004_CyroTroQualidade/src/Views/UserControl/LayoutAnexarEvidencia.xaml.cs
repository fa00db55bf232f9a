/*
 * Adjusts the evidence-attachment view for compact questions once a view model is bound,
 * tightening the panel margin and showing the compact asterisk only when the current question
 * requires an evidence image.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.UserControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutAnexarEvidencia : ContentView
    {
        /// <summary>
        /// Set after the first compact adjustment, so later property changes never reapply it.
        /// </summary>
        bool IsSetCoordinates;
        public LayoutAnexarEvidencia()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);


            // Runs on every property change. Any non-null BindingContext must be an
            // RMSQBaseQuestViewModel, or the cast throws.
            if (BindingContext != null && !IsSetCoordinates && ((ViewModel.RMSQBaseQuestViewModel)BindingContext).IsCompactQuestion)
            {
                pcvPanel.Margin = new Thickness(10, 0, 10, 0);
                lblAsterisco.IsVisible = false;
                lblAsteriscoCompact.IsVisible = ((ViewModel.RMSQBaseQuestViewModel)BindingContext).QuestaoAtual.evidenceImageMandatory;
                IsSetCoordinates = true;
            }
        }

    }
}
