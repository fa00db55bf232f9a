using CyroTro.Models;
using CyroTro.Qualidade.Models;
using CyroTro.Qualidade.Services;
using CyroTro.Qualidade.Services.ServiceClass;
using CyroTro.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyroTro.Qualidade
{
    /// <summary>
    /// Página de busca de Tarefa
    /// </summary>
    public class TaskSearchPage : SOLRITRASearchPageAPI<TaskModel>
    {
        /// <summary>
        /// Keeps the single "results" group across pages. Page 1 replaces it, and later pages
        /// append to its first group.
        /// </summary>
        ObservableCollection<ListSearchItem<TaskModel>> listTasks;
        RMSQContexto appContext;

        int CompanyId;
        int ProjectId;

        public TaskSearchPage(Dictionary<int, string> listFields, string entityName, int companyId, int projectId) : base(listFields, entityName)
        {
            appContext = RMSQApplication.GetContexto();
            this.CompanyId = companyId;
            this.ProjectId = projectId;
        }

        protected override Cell GetItemTemplate()
        {
            Grid grdContent = new Grid { VerticalOptions = LayoutOptions.Center };

            // Campos da grid
            Label lblDescription = new Label { };
            lblDescription.SetBinding(Label.TextProperty, "descriptionSearchTask");
            lblDescription.Style = (Style)Application.Current.Resources["LabelNunitoBoldGray"];

            // Exibição dos dados na celula
            StackLayout layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(7, 7, 7, 7),
                Children = { lblDescription }
            };

            grdContent.Children.Add(layout);

            return new ViewCell { View = grdContent };
        }

        protected override async Task<System.Collections.IList> OnGetItems(SOLRITRASearchText searchText)
        {
            return await FindTasks(searchText);
        }

        private async Task<ObservableCollection<ListSearchItem<TaskModel>>> FindTasks(SOLRITRASearchText searchText)
        {
            string text = searchText.Text;

            // Every request is limited to this company and project, with taskType 0 and scenarioId
            // 0.
            var filterAPI = $"companyId={this.CompanyId}&projectId={ProjectId}&taskType=0&scenarioId=0";

            // Empty text, "%" and "%%" all mean no text filter, so every task in scope is listed.
            if (!string.IsNullOrEmpty(text) && text != "%" && text != "%%")
            {
                // Only IdField 0 searches the task code. Every other value searches the name.
                var field = searchText.IdField == (int)Enums.CamposPesquisaTaskLookupEnum.Codigo ? "taskCode" : "name";
                // No $filter exists until text is given, so it is opened here with "&$filter="
                // rather than joined with " and ". Quotes are doubled to stay inside the literal;
                // for example, a'b becomes a''b. The text is URL-encoded so that &, # or + stay in it.
                filterAPI += $"&$filter=contains({field},'{Uri.EscapeDataString(text.Replace("'", "''"))}')";
            }

            SOLRITRAApiListagem<TaskModel> newItens = await SyncServiceAPI.GetTasks(filterAPI, pageIndex);

            // Se é a primeira página, instancia nova coleção
            if (listTasks == null || pageIndex == 1)
                listTasks = new ObservableCollection<ListSearchItem<TaskModel>>();

            // verifica se existem mais itens a serem exibidos
            if (newItens != null)
                hasNext = newItens.hasNext;

            // Adiciona o conjuto de resultados a lista única
            if (newItens != null && listTasks != null && listTasks.Count > 0)
            {
                // Later pages append to listTasks[0], so the screen keeps one group.
                foreach (TaskModel item in newItens.items)
                    listTasks[0].Add(item);
            }
            else
            {
                // Reached on the first page, or when the API returned null. In that case the
                // header group is added with no items.
                ListSearchItem<TaskModel> searchItens = new ListSearchItem<TaskModel>();
                searchItens.HeaderField = Resx.Resources.LabelResultados;
                if (newItens != null)
                {
                    foreach (TaskModel detalhe in newItens.items)
                        searchItens.Add(detalhe);
                }

                listTasks.Add(searchItens);
            }

            // Retorna a coleção de ItensListSearch para Building da lista
            return listTasks;
        }

        /// <summary>
        /// Pesquisa por valores passados de outra página usando esta página como apoiadora de busca
        /// </summary>
        /// <param name="textFind"></param>
        /// <param name="idFind"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<ListSearchItem<TaskModel>>> ExecuteSearchItem(string textFind, int idFind)
        {
            // Runs the same path as the search button and returns its collection, or null if none
            // was built.
            this.TextSearch = textFind;
            this.SetFieldFind(idFind);
            await SearchBar_SearchButtonPressed(null, null);

            if (listTasks != null)
                return listTasks;

            return null;
        }
    }
}
