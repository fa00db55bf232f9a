/*
 * Drives a lookup field that turns typed text into one record of four kinds: project, form, task
 * or period contract, chosen by KeyTypeSearch. Find sends the text to a per-kind method. That
 * method builds a fresh search page, runs its search and either selects the single hit directly or
 * opens the page as a popup. A choice made in the popup comes back through that page's
 * OnItemSelected handler, which calls SetLookupObj and closes the popup. SetLookupObj lets
 * OnValidateAfterSearch subscribers veto the object, stores it (which sets KeyText) and raises
 * OnAfterSearch. KeyTypeSearch must be set before any of this, because every cast and page choice
 * depends on it.
 */
using Newtonsoft.Json;
using MinhaQualidade.Repository;
using CyroTro;
using CyroTro.Qualidade;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.Models;
using CyroTro.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Enums = CyroTro.Qualidade.Enums;

namespace MinhaQualidade.ViewModels
{
    public class SOLRITRALookupViewModel : SOLRITRABaseViewModel
    {
        /// <summary>
        /// IsEnabledLookup and IsVisibleLookup both start true. This class only stores and
        /// announces them and never reads them.
        /// </summary>
        bool _isEnabledLookup = true;
        public bool IsEnabledLookup
        {
            get { return _isEnabledLookup;}
            set { _isEnabledLookup = value; OnPropertyChanged("IsEnabledLookup"); }
        }
        bool _isVisibleLookup = true;
        public bool IsVisibleLookup
        {
            get { return _isVisibleLookup;}
            set { _isVisibleLookup = value; OnPropertyChanged("IsVisibleLookup"); }
        }
        private string _captionFieldSearch;
        /// <summary>
        /// Raised by SetLookupObj after an accepted object is stored, including null when the
        /// lookup is cleared. Sender and arguments are both null, so handlers read the result from
        /// LookupObject or KeyId.
        /// </summary>
        public event EventHandler OnAfterSearch;
        /// <summary>
        /// Each subscriber receives the candidate object as sender and can set Cancel to reject it.
        /// It is never raised for null.
        /// </summary>
        public event CancelEventHandler OnValidateAfterSearch;

        public string CaptionFieldSearch
        {
            get { return _captionFieldSearch; }
            set { _captionFieldSearch = value; OnPropertyChanged("CaptionFieldSearch"); }
        }

        private int _keyTypeSearch;

        /// <summary>
        /// Holds a TipoPesquisaLookupEnum value as an int. Any value outside the four handled kinds
        /// makes Find and ShowSearchPage do nothing, makes KeyId null and leaves KeyText empty for
        /// a non-null object.
        /// </summary>
        public int KeyTypeSearch
        {
            get { return _keyTypeSearch; }
            set { _keyTypeSearch = value; OnPropertyChanged("KeyTypeSearch"); }
        }

        /// <summary>
        /// Reads the id field that matches the current kind, or returns null when no object is set.
        /// The stored object must be of the type for the current KeyTypeSearch, otherwise the cast
        /// throws an InvalidCastException.
        /// </summary>
        public int? KeyId
        {
            get
            {
                if (LookupObject != null)
                    switch (KeyTypeSearch)
                    {
                        case (int)Enums.TipoPesquisaLookupEnum.Projeto:
                            return ((Project)LookupObject).projectId;
                        case (int)Enums.TipoPesquisaLookupEnum.Formulario:
                            return ((Form)LookupObject).formId;
                        case (int)Enums.TipoPesquisaLookupEnum.Tarefa:
                            return ((TaskModel)LookupObject).taskId;
                        case (int)Enums.TipoPesquisaLookupEnum.Contrato:
                            return ((PeriodContract)LookupObject).contractId;
                        default:
                            return null;
                    }
                return null;
            }
        }

        /// <summary>
        /// CompanyId and ProjectId are read only when the task or period contract search page is
        /// created. A change after that reaches the page only once it is rebuilt by Find or by
        /// ShowSearchPage(true).
        /// </summary>
        public int CompanyId { get; set; }
        public int ProjectId { get; set; }

        private string _keyText;

        public string KeyText
        {
            get { return _keyText; }
            set { _keyText = value; OnPropertyChanged("KeyText"); }
        }

        /// <summary>
        /// Computed on every read by passing CaptionFieldSearch as the format argument of the
        /// DigiteOuPesquise resource string.
        /// </summary>
        public string PlaceholderDefault => string.Format(CyroTro.Qualidade.Resx.Resources.DigiteOuPesquise, CaptionFieldSearch);

        private object _lookupObject = null;

        public object LookupObject
        {
            get { return _lookupObject; }
            set
            {
                _lookupObject = value;
                // Null clears KeyText. Otherwise the display text comes from a kind-specific
                // field: descriptionFull for projects and tasks, title for forms,
                // descriptionSearchPeriod for contracts.
                if (_lookupObject == null)
                    KeyText = string.Empty;
                else
                {
                    switch (KeyTypeSearch)
                    {
                        case (int)Enums.TipoPesquisaLookupEnum.Projeto:
                            KeyText = ((Project)_lookupObject).descriptionFull;
                            break;
                        case (int)Enums.TipoPesquisaLookupEnum.Formulario:
                            KeyText = ((Form)_lookupObject).title;
                            break;
                        case (int)Enums.TipoPesquisaLookupEnum.Tarefa:
                            KeyText = ((TaskModel)_lookupObject).descriptionFull;
                            break;
                        case (int)Enums.TipoPesquisaLookupEnum.Contrato:
                            KeyText = ((PeriodContract)_lookupObject).descriptionSearchPeriod;
                            break;
                        default:
                            KeyText = string.Empty;
                            break;
                    }
                }
                _lookupObject = value;
            }
        }

        /// <summary>
        /// Holds one search page per kind. Find and ShowSearchPage(true) replace it with a new
        /// instance, and ShowSearchPage(false) shows whichever instance is already held.
        /// </summary>
        private FormSearchPage _lookupFormPage;
        private ProjectSearchPage _lookupProjectPage;
        private TaskSearchPage _lookupTaskPage;
        private PeriodContractSearchPage _lookupPeriodContractPage;
        public SOLRITRALookupViewModel()
        {
        }

        /// <summary>
        /// Searches only when textFind is non-empty and differs from currentText, so retyping "12"
        /// over "12" does nothing. Empty text clears the lookup through SetLookupObj(null), which
        /// still raises OnAfterSearch. The result is false whether or not anything was found.
        /// </summary>
        public async Task<bool> Find(string textFind, string currentText)
        {
            if (!string.IsNullOrEmpty(textFind) && currentText != textFind)
            {
                switch (KeyTypeSearch)
                {
                    case (int)Enums.TipoPesquisaLookupEnum.Projeto:
                        await FindProject(textFind);
                        break;
                    case (int)Enums.TipoPesquisaLookupEnum.Formulario:
                        await FindForm(textFind);
                        break;
                    case (int)Enums.TipoPesquisaLookupEnum.Tarefa:
                        await FindTask(textFind);
                        break;
                    case (int)Enums.TipoPesquisaLookupEnum.Contrato:
                        await FindPeriodContract(textFind);
                        break;
                }
            }
            if (string.IsNullOrEmpty(textFind))
                SetLookupObj(null);
            return false;
        }

        /// <summary>
        /// Passing false requires a page already built by an earlier Find or reset. Find itself
        /// calls this with false so that the popup shows the page it has just searched with.
        /// </summary>
        public async Task ShowSearchPage(bool resetPage)
        {
            switch (KeyTypeSearch)
            {
                case (int)Enums.TipoPesquisaLookupEnum.Projeto:
                    await ShowSearchProjectPage(resetPage);
                    break;
                case (int)Enums.TipoPesquisaLookupEnum.Formulario:
                    await ShowSearchFormPage(resetPage);
                    break;
                case (int)Enums.TipoPesquisaLookupEnum.Tarefa:
                    await ShowSearchTaskPage(resetPage);
                    break;
                case (int)Enums.TipoPesquisaLookupEnum.Contrato:
                    await ShowSearchPeriodContractPage(resetPage);
                    break;
            }
        }

        /// <summary>
        /// Returns true for null or when nobody subscribes. All subscribers share one
        /// CancelEventArgs, so the Cancel value left after the last of them decides the outcome.
        /// </summary>
        private bool ValidadeObjSelected(object obj)
        {
            if (obj != null && OnValidateAfterSearch != null)
            {
                var cancelEventArgs = new CancelEventArgs();
                OnValidateAfterSearch(obj, cancelEventArgs);
                return !cancelEventArgs.Cancel;
            }
            else
                return true;
        }

        /// <summary>
        /// A rejected object is not stored. LookupObject becomes null, which empties KeyText, and
        /// OnAfterSearch is not raised in that case.
        /// </summary>
        private void SetLookupObj(object obj)
        {
            if (ValidadeObjSelected(obj))
            {
                LookupObject = obj;
                OnAfterSearch?.Invoke(null, null);
            }
            else
                LookupObject = null;
        }

        /// <summary>
        /// Has the same effect as Find with empty text: LookupObject and KeyText are cleared and
        /// OnAfterSearch fires.
        /// </summary>
        public void ClearLookup()
        {
            SetLookupObj(null);
        }

        #region PROJECT

        /// <summary>
        /// Text that starts with a digit searches by Codigo, any other text by Descricao. For
        /// example, "123" searches by code and "Obra" by description.
        /// </summary>
        private async Task<bool> FindProject(string textFind)
        {
            ResetProjectPageLookup();
            var typeSearch = Enums.CamposPesquisaProjectLookupEnum.Codigo;
            if (!string.IsNullOrEmpty(textFind))
                if (!char.IsDigit(textFind[0]))
                    typeSearch = Enums.CamposPesquisaProjectLookupEnum.Descricao;

            var returnSearch = await _lookupProjectPage.ExecuteSearchItem(textFind, (int)typeSearch);
            // The result is indexed as a list of groups. A first group holding exactly one item is
            // selected with no popup. A null result, or a first group with zero or several items,
            // opens the popup for the user to choose.
            if (returnSearch == null || (returnSearch != null && returnSearch.Count > 0 && returnSearch[0].Count != 1))
            {
                await ShowSearchPage(false);
            }
            else
            {
                SetLookupObj(returnSearch[0][0]);
            }
            if (string.IsNullOrEmpty(textFind))
                SetLookupObj(null);
            return true;
        }

        /// <summary>
        /// Builds the fields the page offers, mapping each enum value to its Description() text,
        /// and creates a new page with the caption. The previous instance, along with any handler
        /// attached to it, is no longer referenced from this field.
        /// </summary>
        private void ResetProjectPageLookup()
        {
            _lookupProjectPage = null;
            var dictSearchType = new Dictionary<int, string>();
            dictSearchType.Add((int)Enums.CamposPesquisaProjectLookupEnum.Codigo, Enums.CamposPesquisaProjectLookupEnum.Codigo.Description());
            dictSearchType.Add((int)Enums.CamposPesquisaProjectLookupEnum.Descricao, Enums.CamposPesquisaProjectLookupEnum.Descricao.Description());
            _lookupProjectPage = new ProjectSearchPage(dictSearchType, CaptionFieldSearch);
        }

        /// <summary>
        /// If a popup named "ProjectSearchPage" is already open, nothing happens, so a second
        /// request never stacks another popup.
        /// </summary>
        private async Task ShowSearchProjectPage(bool resetPage)
        {
            if (!await SOLRITRAApplication.HasPopupPageOpen("ProjectSearchPage"))
            {
                if (resetPage)
                    ResetProjectPageLookup();
                _lookupProjectPage.OnItemSelected += _lookupProjectPage_OnItemSelected;
                await SOLRITRAApplication.CreatePopupPage(_lookupProjectPage);
            }
        }

        /// <summary>
        /// The popup is destroyed in finally, so it closes even if SetLookupObj throws or a
        /// validator rejects the project.
        /// </summary>
        private async void _lookupProjectPage_OnItemSelected(object sender, Project e)
        {
            try
            {
                SetLookupObj(e);
            }
            finally
            {
                await SOLRITRAApplication.DestroyPopupPage(_lookupProjectPage);
            }
        }
        #endregion

        #region FORM

        /// <summary>
        /// Form searches run the other way round from projects: a leading digit searches by
        /// Identificador and anything else by Titulo. For example, "42" looks up an identifier and
        /// "Audit" looks up a title.
        /// </summary>
        private async Task<bool> FindForm(string textFind)
        {
            ResetFormPageLookup();
            var typeSearch = Enums.CamposPesquisaFormLookupEnum.Titulo;
            if (!string.IsNullOrEmpty(textFind))
                if (char.IsDigit(textFind[0]))
                    typeSearch = Enums.CamposPesquisaFormLookupEnum.Identificador;

            var returnSearch = await _lookupFormPage.ExecuteSearchItem(textFind, (int)typeSearch);
            if (returnSearch == null || (returnSearch != null && returnSearch.Count > 0 && returnSearch[0].Count != 1))
            {
                await ShowSearchPage(false);
            }
            else
            {
                SetLookupObj(returnSearch[0][0]);
            }
            if (string.IsNullOrEmpty(textFind))
                SetLookupObj(null);
            return true;
        }

        /// <summary>
        /// Builds a new form search page offering the Titulo and Identificador fields under the
        /// current caption.
        /// </summary>
        private void ResetFormPageLookup()
        {
            _lookupFormPage = null;
            var dictSearchType = new Dictionary<int, string>();
            dictSearchType.Add((int)Enums.CamposPesquisaFormLookupEnum.Titulo, Enums.CamposPesquisaFormLookupEnum.Titulo.Description());
            dictSearchType.Add((int)Enums.CamposPesquisaFormLookupEnum.Identificador, Enums.CamposPesquisaFormLookupEnum.Identificador.Description());
            _lookupFormPage = new FormSearchPage(dictSearchType, CaptionFieldSearch);
        }

        /// <summary>
        /// Skipped while a "FormSearchPage" popup is open. Otherwise it attaches the selection
        /// handler and opens the held page.
        /// </summary>
        private async Task ShowSearchFormPage(bool resetPage)
        {
            if (!await SOLRITRAApplication.HasPopupPageOpen("FormSearchPage"))
            {
                if (resetPage)
                    ResetFormPageLookup();
                _lookupFormPage.OnItemSelected += _lookupFormPage_OnItemSelected;
                await SOLRITRAApplication.CreatePopupPage(_lookupFormPage);
            }   
        }

        /// <summary>
        /// Stores the chosen form through SetLookupObj and always closes the popup, even when the
        /// form is rejected.
        /// </summary>
        private async void _lookupFormPage_OnItemSelected(object sender, Form e)
        {
            try
            {
                SetLookupObj(e);
            }
            finally
            {
                await SOLRITRAApplication.DestroyPopupPage(_lookupFormPage);
            }
        }

        #endregion

        #region TASK

        /// <summary>
        /// A leading digit searches tasks by Codigo, any other text by Nome.
        /// </summary>
        private async Task<bool> FindTask(string textFind)
        {
            ResetTaskPageLookup();
            var typeSearch = Enums.CamposPesquisaTaskLookupEnum.Codigo;
            if (!string.IsNullOrEmpty(textFind))
                if (!char.IsDigit(textFind[0]))
                    typeSearch = Enums.CamposPesquisaTaskLookupEnum.Nome;

            var returnSearch = await _lookupTaskPage.ExecuteSearchItem(textFind, (int)typeSearch);
            if (returnSearch == null || (returnSearch != null && returnSearch.Count > 0 && returnSearch[0].Count != 1))
            {
                await ShowSearchPage(false);
            }
            else
            {
                SetLookupObj(returnSearch[0][0]);
            }
            if (string.IsNullOrEmpty(textFind))
                SetLookupObj(null);
            return true;
        }

        /// <summary>
        /// Unlike the project and form pages, the task page is also given CompanyId and ProjectId.
        /// </summary>
        private void ResetTaskPageLookup()
        {
            _lookupTaskPage = null;
            var dictSearchType = new Dictionary<int, string>();
            dictSearchType.Add((int)Enums.CamposPesquisaTaskLookupEnum.Codigo, Enums.CamposPesquisaTaskLookupEnum.Codigo.Description());
            dictSearchType.Add((int)Enums.CamposPesquisaTaskLookupEnum.Nome, Enums.CamposPesquisaTaskLookupEnum.Nome.Description());
            _lookupTaskPage = new TaskSearchPage(dictSearchType, CaptionFieldSearch, CompanyId, ProjectId);
        }

        /// <summary>
        /// Skipped while a "TaskSearchPage" popup is open.
        /// </summary>
        private async Task ShowSearchTaskPage(bool resetPage)
        {
            if (!await SOLRITRAApplication.HasPopupPageOpen("TaskSearchPage"))
            {
                if (resetPage)
                    ResetTaskPageLookup();
                _lookupTaskPage.OnItemSelected += _lookupTaskPage_OnItemSelected;
                await SOLRITRAApplication.CreatePopupPage(_lookupTaskPage);
            }
        }

        /// <summary>
        /// Validates before storing. A rejected task clears the lookup and leaves the popup open so
        /// the user can pick another one. An accepted task is validated again inside SetLookupObj,
        /// so OnValidateAfterSearch subscribers run twice for it.
        /// </summary>
        private async void _lookupTaskPage_OnItemSelected(object sender, TaskModel e)
        {
            bool pageDestroy = true;
            try
            {
                if (ValidadeObjSelected(e))
                {
                    SetLookupObj(e);
                }
                else
                {
                    pageDestroy = false;
                    ClearLookup();
                }
            }
            finally
            {
                if (pageDestroy)
                    await SOLRITRAApplication.DestroyPopupPage(_lookupTaskPage);
            }
        }

        #endregion

        #region PERIOD CONTRACT

        /// <summary>
        /// Contract searches default to the CliFor field. A leading digit switches to
        /// NumeroContrato, so "2023" searches contract numbers.
        /// </summary>
        private async Task<bool> FindPeriodContract(string textFind)
        {
            ResetPeriodContractPageLookup();
            var typeSearch = Enums.CamposPesquisaPeriodContractLookupEnum.CliFor;
            if (!string.IsNullOrEmpty(textFind))
                if (char.IsDigit(textFind[0]))
                    typeSearch = Enums.CamposPesquisaPeriodContractLookupEnum.NumeroContrato;

            var returnSearch = await _lookupPeriodContractPage.ExecuteSearchItem(textFind, (int)typeSearch);
            if (returnSearch == null || (returnSearch != null && returnSearch.Count > 0 && returnSearch[0].Count != 1))
            {
                await ShowSearchPage(false);
            }
            else
            {
                SetLookupObj(returnSearch[0][0]);
            }
            if (string.IsNullOrEmpty(textFind))
                SetLookupObj(null);
            return true;
        }

        /// <summary>
        /// Like the task page, the contract page also receives CompanyId and ProjectId.
        /// </summary>
        private void ResetPeriodContractPageLookup()
        {
            _lookupPeriodContractPage = null;
            var dictSearchType = new Dictionary<int, string>();
            dictSearchType.Add((int)Enums.CamposPesquisaPeriodContractLookupEnum.CliFor, Enums.CamposPesquisaPeriodContractLookupEnum.CliFor.Description());
            dictSearchType.Add((int)Enums.CamposPesquisaPeriodContractLookupEnum.NumeroContrato, Enums.CamposPesquisaPeriodContractLookupEnum.NumeroContrato.Description());
            _lookupPeriodContractPage = new PeriodContractSearchPage(dictSearchType, CaptionFieldSearch, CompanyId, ProjectId);
        }

        /// <summary>
        /// Skipped while a "PeriodContractSearchPage" popup is open.
        /// </summary>
        private async Task ShowSearchPeriodContractPage(bool resetPage)
        {
            if (!await SOLRITRAApplication.HasPopupPageOpen("PeriodContractSearchPage"))
            {
                if (resetPage)
                    ResetPeriodContractPageLookup();
                _lookupPeriodContractPage.OnItemSelected += _lookupPeriodContractPage_OnItemSelected;
                await SOLRITRAApplication.CreatePopupPage(_lookupPeriodContractPage);
            }
        }

        /// <summary>
        /// Stores the chosen contract through SetLookupObj and closes the popup in every case, even
        /// when the contract is rejected.
        /// </summary>
        private async void _lookupPeriodContractPage_OnItemSelected(object sender, PeriodContract e)
        {
            try
            {
                SetLookupObj(e);
            }
            finally
            {
                await SOLRITRAApplication.DestroyPopupPage(_lookupPeriodContractPage);
            }
        }

        #endregion

    }
}
