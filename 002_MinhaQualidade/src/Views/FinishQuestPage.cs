/*
 * Page over the base finish-quest view that hides the Shell tab bar and binds a new
 * FinishQuestViewModel when built.
 */
using MinhaQualidade.Models;
using MinhaQualidade.ViewModels;
using CyroTro.Qualidade.Views;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class FinishQuestPage : CyroTro.Qualidade.Views.RMSQFinishQuest
	{
		public FinishQuestPage()
		{		
			Shell.SetTabBarIsVisible(this, false);
			BindingContext = new FinishQuestViewModel();
		}
	}
}
