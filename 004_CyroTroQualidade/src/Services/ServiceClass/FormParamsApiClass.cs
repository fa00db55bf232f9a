/*
 * Carries the query filters taken by IQualityAPIService.GetForms and GetFormAnswers. Every
 * reference or nullable property starts as null except the two field-name strings.
 */
using System;
using CyroTro.Qualidade.Enums;

namespace CyroTro.Qualidade.Services.ServiceClass
{
    public class FormParamsApiClass
    {
        public string UserCodeSync { get; set; } = null;
        public string SystemCode { get; set; } = null;
        public int AppId { get; set; }
        public DateTime? InitialDate { get; set; } = null;
        public DateTime? FinalDate { get; set; } = null;
        public TimeSpan? Offset { get; set; } = null;
        public string FieldFindDate { get; set; } = "recModifiedOn";
        public string Id { get; set; } = null;
        public string Code { get; set; } = null;
        public string Description { get; set; } = null;
        /// <summary>
        /// Nullable, so null means no status was given. IgnoreStatus is a separate flag.
        /// </summary>
        public FormRespostaStatusEnum? Status { get; set; } = null;
        public bool IgnoreStatus { get; set; } = false;
        public string FieldFindText { get; set; } = "description";
        public string FieldFindId { get; set; } = null;
        public string FieldFindCode { get; set; } = null;
        public string ExtraFilter { get; set; } = null;
        public string CustomFilter { get; set; } = null;
    }
}
