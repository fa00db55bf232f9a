/*
 * Lists contract measurement periods for one company and project, fetched page by page from the
 * service and shown as a single titled group. GetItemTemplate builds each row from three bound
 * texts, and OnGetItems hands the search to FindContracts. FindContracts builds a query string of
 * fixed filters plus an optional text condition, calls SyncServiceAPI.GetPeriodsContract with the
 * base class's pageIndex, and updates hasNext. listContract is the state shared between calls: it
 * is rebuilt when pageIndex is 1 and appended to on later pages. ExecuteSearchItem lets another
 * page run a search in code and read back that same collection.
 */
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
    /// Página de busca de Medições de Contratos
    /// </summary>
    public class PeriodContractSearchPage : SOLRITRASearchPageAPI<PeriodContract>
    {
        /// <summary>
        /// Result groups returned to the base list; once a group exists, items from later pages are
        /// added to its first group.
        /// </summary>
        ObservableCollection<ListSearchItem<PeriodContract>> listContract;
        RMSQContexto appContext;

        /// <summary>
        /// Fixed at construction and written into every query string as companyId and projectId.
        /// </summary>
        int CompanyId;
        int ProjectId;

        public PeriodContractSearchPage(Dictionary<int, string> listFields, string entityName, int companyId, int projectId) : base(listFields, entityName)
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
            // The binding path is a plain string resolved at run time, so renaming that property
            // on the item breaks the text without a compile error.
            lblDescription.SetBinding(Label.TextProperty, "descriptionSearchContract");
            lblDescription.Style = (Style)Application.Current.Resources["LabelNunitoBoldGray"];

            // Label lbl
            Label lblLabelDescriptionContractPeriod = new Label();
            lblLabelDescriptionContractPeriod.FormattedText = new FormattedString();
            Span spnLabelDescriptionContractPeriod = new Span();
            // A static caption span followed by a bound span, so the label reads as "caption:
            // value" in one line of text.
            spnLabelDescriptionContractPeriod.Text = Resx.Resources.LabelPeriodo + ": ";
            spnLabelDescriptionContractPeriod.Style = (Style)Application.Current.Resources["LabelNunitoBoldBlack"];
            lblLabelDescriptionContractPeriod.FormattedText.Spans.Add(spnLabelDescriptionContractPeriod);

            Span spnContent = new Span();
            spnContent.SetBinding(Span.TextProperty, "descriptionSearchPeriod");
            spnContent.Style = (Style)Application.Current.Resources["LabelNunitoBoldGray"];
            lblLabelDescriptionContractPeriod.FormattedText.Spans.Add(spnContent);

            // Label lbl
            Label lblLabelDescriptionContractPeriodMeasuredTotal = new Label();
            lblLabelDescriptionContractPeriodMeasuredTotal.FormattedText = new FormattedString();
            Span spnLabelDescriptionContractPeriodMeasuredTotal = new Span();
            spnLabelDescriptionContractPeriodMeasuredTotal.Text = Resx.Resources.LabelTotalMedido + ": "; ;
            spnLabelDescriptionContractPeriodMeasuredTotal.Style = (Style)Application.Current.Resources["LabelNunitoBoldBlack"];
            lblLabelDescriptionContractPeriodMeasuredTotal.FormattedText.Spans.Add(spnLabelDescriptionContractPeriodMeasuredTotal);

            Span spnContentMeasuredTotal = new Span();
            spnContentMeasuredTotal.SetBinding(Span.TextProperty, "descriptionSearchPeriodMeasuredTotal");
            spnContentMeasuredTotal.Style = (Style)Application.Current.Resources["LabelNunitoBoldGray"];
            lblLabelDescriptionContractPeriodMeasuredTotal.FormattedText.Spans.Add(spnContentMeasuredTotal);

            // Exibição dos dados na celula
            StackLayout layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(7, 7, 7, 7),
                Children = { lblDescription, lblLabelDescriptionContractPeriod, lblLabelDescriptionContractPeriodMeasuredTotal }
            };

            // Margins and paddings are zeroed so the three labels sit flush in the horizontal
            // stack, and the only spacing is the layout's padding of 7.
            lblDescription.Margin = 0;
            lblDescription.Padding = 0;
            lblLabelDescriptionContractPeriod.Margin = 0;
            lblLabelDescriptionContractPeriod.Padding = 0;
            lblLabelDescriptionContractPeriodMeasuredTotal.Margin = 0;
            lblLabelDescriptionContractPeriodMeasuredTotal.Padding = 0;

            grdContent.Children.Add(layout);

            return new ViewCell { View = grdContent };
        }

        protected override async Task<System.Collections.IList> OnGetItems(SOLRITRASearchText searchText)
        {
            return await FindContracts(searchText);
        }

        private async Task<ObservableCollection<ListSearchItem<PeriodContract>>> FindContracts(SOLRITRASearchText searchText)
        {
            // Definição de valores e variaveis
            string text = searchText.Text;

            // Definindo filtros opcionais
            string filter = $"companyId={this.CompanyId}&projectId={this.ProjectId}&classification=0";
            // The $filter keeps purposes S and I, drops statuses 2, 3 and 4, and keeps rows with
            // no releaseDate and a measuredTotal above 0. Text conditions are appended with " and
            // ", so they join this same $filter.
            filter += $"&$filter=contractPurpose in (S,I)";
            filter += $" and (contractStatus ne 2) and (contractStatus ne 3) and (contractStatus ne 4)";
            filter += $" and releaseDate eq null";
            filter += $" and measuredTotal gt 0";

            // Se há requisição para busca vazia
            if (!string.IsNullOrEmpty(text) && text != "%" && text != "%%")
            {
                // Doubling single quotes keeps the text inside the quoted OData literal. For
                // example, O'Neil is sent as O''Neil. It is then URL-encoded so that &, # or + stay in it.
                text = Uri.EscapeDataString(text.Replace("'", "''"));

                // IdField picks the condition: NumeroContrato with "12" appends " and
                // contains(contractNumber,'12')". CliFor matches either clientCode or clientName.
                // Any other IdField adds nothing, so the result matches an empty search.
                if (searchText.IdField == (int)Enums.CamposPesquisaPeriodContractLookupEnum.NumeroContrato)
                    filter += $" and contains(contractNumber,'{text}')";
                else if (searchText.IdField == (int)Enums.CamposPesquisaPeriodContractLookupEnum.CliFor)
                    filter += $" and (contains(clientCode,'{text}') or contains(clientName,'{text}'))";
            }

            // API
            SOLRITRAApiListagem<PeriodContract> newItens = await SyncServiceAPI.GetPeriodsContract(filter, pageIndex);

            // Se é a primeira página, instancia nova coleção
            if (listContract == null || pageIndex == 1)
                listContract = new ObservableCollection<ListSearchItem<PeriodContract>>();

            // verifica se existem mais itens a serem exibidos
            if (newItens != null)
                hasNext = newItens.hasNext;

            // Adiciona o conjuto de resultados a lista única
            if (newItens != null && listContract != null && listContract.Count > 0)
            {
                // On later pages the new items go into the existing group: 10 items from page 1
                // plus 4 from page 2 leave one group of 14.
                foreach (PeriodContract item in newItens.items)
                    listContract[0].Add(item);
            }
            else
            {
                // First page, or no group yet: a new group titled with the results label is
                // created. If the call returned null, the group stays empty, so the header still
                // shows with no rows.
                ListSearchItem<PeriodContract> searchItens = new ListSearchItem<PeriodContract>();
                searchItens.HeaderField = Resx.Resources.LabelResultados;
                if (newItens != null)
                {
                    foreach (PeriodContract detalhe in newItens.items)
                        searchItens.Add(detalhe);
                }

                // When a group already exists but the call returned null, this path still runs and
                // adds a second, empty group.
                listContract.Add(searchItens);
            }

            // Retorna a coleção de ItensListSearch para Building da lista
            return listContract;
        }

        /// <summary>
        /// Pesquisa por valores passados de outra página usando esta página como apoiadora de busca
        /// </summary>
        /// <param name="textFind"></param>
        /// <param name="idFind"></param>
        /// <returns></returns>
        public async Task<ObservableCollection<ListSearchItem<PeriodContract>>> ExecuteSearchItem(string textFind, int idFind)
        {
            // The text and field are set through the base page before the search runs, so the
            // search reads them as if the user had typed and chosen them.
            this.TextSearch = textFind;
            this.SetFieldFind(idFind);
            // Runs the same path the search button uses, passing null for sender and event
            // arguments.
            await SearchBar_SearchButtonPressed(null, null);

            // Returns the collection filled by that search; it is null only if no search has
            // assigned it yet.
            if (listContract != null)
                return listContract;

            return null;
        }
    }
}
