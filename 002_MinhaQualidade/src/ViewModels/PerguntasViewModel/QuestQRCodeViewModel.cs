/*
 * QR-code question view model. Moving on follows the app context's question order and ends on the
 * finish page. The read command opens a QR-code page constructed with this view model.
 */
using System;
using System.Threading.Tasks;
using CyroTro.Models;
using CyroTro.Qualidade.ViewModel;
using MinhaQualidade.Views;
using Xamarin.Forms;

namespace MinhaQualidade.ViewModels.PerguntasViewModel
{
	public class QuestQRCodeViewModel : RMSQQuestQRCodeViewModel
    {
		public QuestQRCodeViewModel()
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

		/// <summary>
		/// The override returns void like the base, so callers cannot await the navigation. The
		/// page receives this instance as its constructor argument.
		/// </summary>
		protected override async void LeituraQRCodeCommand(object obj)
		{
			var page = new QRCodeControlPage(this);

			await Shell.Current.Navigation.PushAsync(page, true);
		}

		public override async void OnVisualizarAnexo(AttachFileModel model)
		{
			base.OnVisualizarAnexo(model);

			
		}

		#endregion
	}
}
