/*
 * Signature question view model whose single override moves to the next question page through the
 * app context or, when advancing returns false, to the finish page.
 */
using System;
using System.Threading.Tasks;
using CyroTro.Qualidade.ViewModel;
using MinhaQualidade.Views;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels.PerguntasViewModel
{
	public class QuestSignViewModel : RMSQQuestSignViewModel
    {
		public QuestSignViewModel()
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
				await Shell.Current.Navigation.PushAsync(new FinishQuestPage(), true);
			}

		}

		#endregion
	}
}
