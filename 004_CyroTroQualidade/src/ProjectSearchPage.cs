using Newtonsoft.Json.Linq;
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
    /// Página de busca de Projeto
    /// </summary>
    public class ProjectSearchPage : SOLRITRASearchPageAPI<Project>
    {
        /// <summary>
        /// Keeps the single "results" group across pages. Page 1 replaces it, and later pages
        /// append to its first group.
        /// </summary>
        ObservableCollection<ListSearchItem<Project>> listProjects;
        RMSQContexto appContext;

        public ProjectSearchPage(Dictionary<int, string> listFields, string entityName) : base(listFields, entityName)
        {
            appContext = RMSQApplication.GetContexto();
        }

        protected override Cell GetItemTemplate()
        {
            Grid grdContent = new Grid { VerticalOptions = LayoutOptions.Center };

            // Campos da grid
            Label lblDescription = new Label { };
            lblDescription.SetBinding(Label.TextProperty, "descriptionSearchProject");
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
            return await FindProjects(searchText);
        }

        private async Task<ObservableCollection<ListSearchItem<Project>>> FindProjects(SOLRITRASearchText searchText)
        {
            // Definição de valores e variaveis
            string text = searchText.Text;
            //Removendo consideração ao módulo interno
            string filterPosition = $"position ne 2 and position ne 3 and position ne 6 and position ne 7 and position ne 8 and projectType ne 1 and projectType ne 3";
            //Implantado para ser possível atribuir filtro na consulta
            string filters = $"userPermission={appContext.User}&$filter={filterPosition}";

            // Se há requisição para busca vazia
            if (!string.IsNullOrEmpty(text) && text != "%" && text != "%%")
            {
                // Only IdField 0 searches the code. Every other value searches the description.
                string field = searchText.IdField == (int)Enums.CamposPesquisaProjectLookupEnum.Codigo ? "projectCode" : "description";

                // Single quotes are doubled to stay inside the OData literal. For example, "St.
                // John's" becomes "St. John''s". The text is URL-encoded so that &, # or + stay in it.
                filters += $" and contains({field},'{Uri.EscapeDataString(text.Replace("'", "''"))}')";
            }

            SOLRITRAApiListagem<Project> newItens = await SyncServiceAPI.GetProjects(filters, pageIndex);

            // Se é a primeira página, instancia nova coleção
            if (listProjects == null || pageIndex == 1)
                listProjects = new ObservableCollection<ListSearchItem<Project>>();

            // verifica se existem mais itens a serem exibidos
            if (newItens != null)
                hasNext = newItens.hasNext;

            // Adiciona o conjuto de resultados a lista única
            if (newItens != null && listProjects != null && listProjects.Count > 0)
            {
                // Later pages append to listProjects[0], keeping a single grouped list.
                foreach (Project item in newItens.items)
                    listProjects[0].Add(item);
            }
            else
            {
                // Reached on the first page, or when the API returned null. In that case only the
                // header group, with no items, is added.
                ListSearchItem<Project> searchItens = new ListSearchItem<Project>();
                searchItens.HeaderField = Resx.Resources.LabelResultados;
                if (newItens != null)
                {
                    foreach (Project detalhe in newItens.items)
                        searchItens.Add(detalhe);
                }

                listProjects.Add(searchItens);
            }

            // Retorna a coleção de ItensListSearch para Building da lista
            return listProjects;
        }

        /// <summary>
        /// Pesquisa por valores passados de outra página usando esta página como apoiadora de busca
        /// </summary>
        /// <param name="textFind"></param>
        /// <param name="idFind"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<ListSearchItem<Project>>> ExecuteSearchItem(string textFind, int idFind)
        {
            // Reuses the button search so paging state matches a manual search. Returns null if no
            // list was built.
            this.TextSearch = textFind;
            this.SetFieldFind(idFind);
            await SearchBar_SearchButtonPressed(null, null);

            if (listProjects != null)
                return listProjects;

            return null;
        }
    }
}
