/*
 * Backs the header screen of a form answer. Bound properties describe the form, and one command
 * starts or continues its inspection depending on Status. The command shows a wait page, calls the
 * app's start or continue method with formResposta, and shows any exception message in an alert.
 * It then removes the wait page and every stacked HeaderDetailPage except the current one. The
 * question count is queried synchronously from the repository on each read.
 */
using MinhaQualidade.Repository;
using MinhaQualidade.Views;
using MinhaQualidade.Resx;
using CyroTro;
using CyroTro.Qualidade.Models;
using CyroTro.Services;
using CyroTro.ViewModels;
using CyroTro.Qualidade.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using CyroTro.Models;
using CyroTro.Qualidade.Services;
using System.Linq;
using Plugin.InputKit.Shared.Controls;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace MinhaQualidade.ViewModels
{
    public class HeaderDetailViewModel:SOLRITRABaseViewModel
    {
        public HeaderDetailViewModel()
        {
            // The lambda ignores the command parameter; errors are caught inside the handler, so
            // the command itself never sees them.
            this.IniciarInspecaoCommand = new Command(async () => await IniciarInspecaoCommandClicked());
        }

        private async Task IniciarInspecaoCommandClicked(object obj = null)
        {
            try
            {
                await SOLRITRAApplication.CreateWaitPage(Color.Gray, SOLRITRAApplication.GetCurrentPage());

                // Status must be set before the command runs; only NaoIniciado starts a new
                // inspection, and any other status continues one.
                if (this.Status.statusId == FormRespostaStatusEnum.NaoIniciado)
                {
                    await App.GetApp().IniciarInspecao(this.formResposta);
                }
                else
                {
                    await App.GetApp().ContinuarInspecao(this.formResposta);
                }
            }
            catch (Exception ex)
            {
                // Only the message is shown and the exception is not rethrown, so the cleanup
                // below still runs.
                await Shell.Current.DisplayAlert(Resources.MsgAtencao, ex.Message, Resources.OK);
            }
            finally
            {
                SOLRITRAApplication.DestroiWaitPage(SOLRITRAApplication.GetCurrentPage());

                // Runs after success or failure. Header pages under the current one are removed so
                // going back skips them, and a current HeaderDetailPage is kept. ToList copies the
                // stack before RemovePage changes it.
                List<Page> listToRemove = Shell.Current.Navigation.NavigationStack.Where(p => p as HeaderDetailPage != null && p != Shell.Current.CurrentPage && p != null).ToList();

                foreach (Page p in listToRemove)
                {
                    Shell.Current.Navigation.RemovePage(p);
                }
            }
        }

        /// <summary>
        /// Built without a can-execute check, so it is always enabled.
        /// </summary>
        public Command IniciarInspecaoCommand { get; }

        /// <summary>
        /// The answer handed to the start or continue call; it must be set before the command runs.
        /// </summary>
        public FormResposta formResposta { get; set; }

        private int formId;
        /// <summary>
        /// The question count filters on this value when it is read.
        /// </summary>
        public int FormId
        {
            get => formId;
            set
            {
                SetProperty(ref formId, value);
            }
        }

        private string description;
        public string Description
        {
            get => description;
            set
            {
                SetProperty(ref description, value);
            }
        }

        private string localDescription;
        public string LocalDescription
        {
            get => localDescription;
            set
            {
                SetProperty(ref localDescription, value);
            }
        }

        private string userOwner;
        public string UserOwner
        {
            get => userOwner;
            set
            {
                SetProperty(ref userOwner, value);
            }
        }

        private DateTime dueDate;
        public DateTime DueDate
        {
            get => dueDate;
            set
            {
                SetProperty(ref dueDate, value);
            }
        }

        public int NumberQuestions
        {
            get
            {
                FormQuestaoRepository formQuestoesRepository = new FormQuestaoRepository();
                // A new repository is made on each read, and .Result blocks the caller until the
                // count query finishes.
                return formQuestoesRepository.GetAllItems(x => x.formId == this.FormId).CountAsync().Result;
            }
        }

        public string DescriptionNumberQuestions
        {
            get
            {
                int numberQuestions = this.NumberQuestions;

                // e.g. a count of 3 gives "3 " plus the upper-cased plural text; 0 and 1 both take
                // the singular.
                return $"{NumberQuestions} {(numberQuestions > 1 ? Resources.Perguntas.ToUpper() : Resources.Pergunta.ToUpper())}";
            }
        }

        public string ActionText
        {
            get
            {
                // Must match the command's branch: NaoIniciado means start, and any other status
                // means continue.
                if (this.Status.statusId == FormRespostaStatusEnum.NaoIniciado)
                {
                    return Resources.IniciarInspencao;
                }
                else
                {
                    return Resources.ContinuarInspencao;
                }
            }
        }

        /// <summary>
        /// Must be set before ActionText is read or the command runs, since both read statusId.
        /// </summary>
        public FormRespostaStatus Status { get; set; }
    }
}
