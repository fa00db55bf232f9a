/*
 * Navigation for an options question. Advancing through the app context either yields the next
 * question's page to push or, when it returns false, leads to the finish page.
 */
using System;
using System.Threading.Tasks;
using CyroTro.Models;
using CyroTro.Qualidade.ViewModel;
using MinhaQualidade.Views;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels.PerguntasViewModel
{
	public class QuestOptionsViewModel : RMSQQuestOptionsViewModel
    {
		public QuestOptionsViewModel() : base()
		{

		}

		#region Commands
		public override async Task OnProximo_ClickedAsync()
		{
			if (await App.GetContexto().AvancarProximaQuestao())
			{
				var page = await App.GetContexto().GetPageQuestaoAsync();
				await Shell.Current.Navigation.PushAsync(page, true);
			}
			else
			{
				// A new FinishQuestPage instance is created on every call.
				await Shell.Current.Navigation.PushAsync(new FinishQuestPage(), true);
			}

		}

		public override async void OnVisualizarAnexo(AttachFileModel model)
		{
			base.OnVisualizarAnexo(model);

			
		}

		#endregion

	}
}
