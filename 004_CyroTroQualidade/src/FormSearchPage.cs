using Newtonsoft.Json;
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
    /// Página de busca de Formulários
    /// </summary>
    public class FormSearchPage : SOLRITRASearchPageAPI<Form>
    {
        /// <summary>
        /// Holds the single "results" group. Later pages are appended to its first group, so this
        /// must live across page loads of the same search.
        /// </summary>
        ObservableCollection<ListSearchItem<Form>> listForms;
        RMSQContexto appContext;

        public FormSearchPage(Dictionary<int, string> listFields, string entityName) : base(listFields, entityName)
        {
            appContext = RMSQApplication.GetContexto();
        }

        protected override Cell GetItemTemplate()
        {
            Grid grdContent = new Grid { VerticalOptions = LayoutOptions.Center };

            // Campos da grid
            Label lblDescription = new Label { };
            lblDescription.SetBinding(Label.TextProperty, "descriptionSearchForm");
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
            return await FindForms(searchText);
        }

        private async Task<ObservableCollection<ListSearchItem<Form>>> FindForms(SOLRITRASearchText searchText)
        {
            #region "N/A" "json Params"

            // Se busca vazia
            string text = searchText.Text;

            #endregion

            #region "Montagem objeto de Envio"

            // Bags de processos disponíveis
            FormParamsApiClass paramsApi = new FormParamsApiClass
            {
                UserCodeSync = string.Empty,
                SystemCode = appContext.CodSistema,
                AppId = appContext.IdAplicativo
            };

            // Se há requisição para busca vazia
            if (!string.IsNullOrEmpty(text) && text != "%" && text != "%%")
            {
                // IdField 1 searches by title and IdField 0 by formId. Each value is set together
                // with its field name, so the API gets matching pairs. Any other IdField leaves
                // all four empty.
                paramsApi.Description = (searchText.IdField == (int)Enums.CamposPesquisaFormLookupEnum.Titulo) ? text : string.Empty;
                paramsApi.FieldFindText = (searchText.IdField == (int)Enums.CamposPesquisaFormLookupEnum.Titulo) ? "title" : string.Empty;
                paramsApi.Id = (searchText.IdField == (int)Enums.CamposPesquisaFormLookupEnum.Identificador) ? text : string.Empty;
                paramsApi.FieldFindId = (searchText.IdField == (int)Enums.CamposPesquisaFormLookupEnum.Identificador) ? "formId" : string.Empty;
            }
            #endregion

            #region "Chamada para API"

            // API errors are shown in an alert, and the current list is returned as it stands. If
            // the first page failed, that list may still be null.
            try
            {
                // Envia os parametros para o serviço Api e trás os bags de processos
                SOLRITRAApiListagem<Form> newItens = await SyncServiceAPI.GetForms(paramsApi, null, pageIndex, 10);

                // Page 1 always starts a new collection, so a new search never appends to the
                // results of the previous one.
                if (listForms == null || pageIndex == 1)
                    listForms = new ObservableCollection<ListSearchItem<Form>>();

                // verifica se existem mais itens a serem exibidos
                if (newItens != null)
                    hasNext = newItens.hasNext;

                // Se a lista está vazia popula com os itens do serviço
                // Adiciona o conjuto de resultados a lista única
                if (newItens != null && listForms != null && listForms.Count > 0)
                {
                    // Once the group exists, later pages add their items to listForms[0] instead
                    // of new groups, so the screen keeps one grouped list.
                    foreach (Form item in newItens.items)
                        listForms[0].Add(item);
                }
                else
                {
                    // Reached on the first page, or when the API returned null. In that case the
                    // group is created with only its header and no items.
                    ListSearchItem<Form> searchItens = new ListSearchItem<Form>();
                    searchItens.HeaderField = Resx.Resources.LabelResultados;
                    if (newItens != null)
                    {
                        foreach (Form detalhe in newItens.items)
                            searchItens.Add(detalhe);
                    }

                    listForms.Add(searchItens);
                }
            }
            catch (Exception ex)
            {
                // Excessão considerando erros de comunicação com o serviço Api
                await Shell.Current.DisplayAlert(Resx.Resources.Atencao, ex.Message, Resx.Resources.OK);
            }

            #endregion

            // Retorna a coleção de ItensListSearch para Building da lista
            return listForms;
        }

        /// <summary>
        /// Pesquisa por valores passados de outra página usando esta página como apoiadora de busca
        /// </summary>
        /// <param name="textFind"></param>
        /// <param name="idFind"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<ListSearchItem<Form>>> ExecuteSearchItem(string textFind, int idFind)
        {
            // Sets the text and field, then runs the same path as the search button, so the paging
            // state matches a manual search. Returns null if no list was ever built.
            this.TextSearch = textFind;
            this.SetFieldFind(idFind);
            await SearchBar_SearchButtonPressed(null, null);

            if (listForms != null)
                return listForms;

            return null;
        }
    }
}
