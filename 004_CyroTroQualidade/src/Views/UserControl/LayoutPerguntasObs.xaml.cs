/*
 * Shows the observation editor for a question, focusing it whenever it becomes visible, and
 * switches to a compact layout once a compact-question view model is bound.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CyroTro.Qualidade.ViewModel;
using CyroTro.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade.Views.UserControl {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class LayoutPerguntasObs : ContentView {
		/// <summary>
		/// Set after the compact layout is applied, so later property changes leave it untouched.
		/// </summary>
		bool IsSetCoordinates = false;
		public LayoutPerguntasObs ()
		{
			InitializeComponent ();
		}

		void editorObs_PropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Moves focus into the editor each time it is shown.
			if (e.PropertyName == "IsVisible" && editorObs.IsVisible) {
				editorObs.Focus ();
			}
		}

		protected override void OnPropertyChanged ([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged (propertyName);
			if (BindingContext != null && !IsSetCoordinates && (this.BindingContext as RMSQBaseQuestViewModel).IsCompactQuestion) {
				lblTitulo.IsVisible = true;
				pcvPanel.Margin = new Thickness (10, 0, 10, 0);
				lblAsterisco.IsVisible = false;
				// The compact asterisk replaces the regular one and appears only when the current
				// question requires an observation.
				lblAsteriscoCompact.IsVisible = (this.BindingContext as RMSQBaseQuestViewModel).QuestaoAtual.observationMandatory;
				IsSetCoordinates = true;
			}
		}
	}
}
