/*
 * Picks the visual template for each question in a list by its control type. Each type maps to one
 * of the template properties, and any unlisted type falls back to an empty template.
 */
using MinhaQualidade.ViewModels;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    public class QuestionsDataTemplateSelector
        : DataTemplateSelector
    {
        /// <summary>
        /// Each template is assigned from outside, typically in XAML resources; a property left
        /// unset makes the selector return null for that control type.
        /// </summary>
        public DataTemplate DataTemplateYesOrNo { get; set; }
        public DataTemplate DataTemplateDate { get; set; }
        public DataTemplate DataTemplateQuant { get; set; }
        public DataTemplate DataTemplateComboBox { get; set; }
        public DataTemplate DataTemplateOptions { get; set; }
        public DataTemplate DataTemplateRadio { get; set; }
        public DataTemplate DataTemplateQRCode { get; set; }
        public DataTemplate DataTemplateBarCode { get; set; }
        public DataTemplate DataTemplateSign { get; set; }
        public DataTemplate DataTemplateText { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A direct cast, so any bound item that is not an RMSQBaseQuestViewModel throws
            // InvalidCastException instead of falling to the default.
            var questao = (RMSQBaseQuestViewModel)item;
            switch (questao.ControlType)
            {
                case TipoControleEnum.SimOuNao:
                    {
                        return DataTemplateYesOrNo;
                    }
                case TipoControleEnum.Data:
                    {
                        return DataTemplateDate;
                    }
                // Decimal-value questions use the quantity template.
                case TipoControleEnum.ValorDecimal:
                    {
                        return DataTemplateQuant;
                    }
                case TipoControleEnum.ComboBox:
                    {
                        return DataTemplateComboBox;
                    }
                // Single-choice radio questions and multiple-choice questions below use different
                // templates, Radio and Options respectively.
                case TipoControleEnum.RadioButton:
                    {
                        return DataTemplateRadio;
                    }
                case TipoControleEnum.MultiplaEscolha:
                    {
                        return DataTemplateOptions;
                    }
                case TipoControleEnum.QRCode:
                    {
                        return DataTemplateQRCode;
                    }
                case TipoControleEnum.CodigoBarras:
                    {
                        return DataTemplateBarCode;
                    }
                case TipoControleEnum.Assinatura:
                    {
                        return DataTemplateSign;
                    }
                case TipoControleEnum.Texto:
                    {
                        return DataTemplateText;
                    }
                // A fresh empty DataTemplate is returned rather than null, so an unknown control
                // type renders nothing instead of failing the list.
                default:
                    {
                        return new DataTemplate();
                    }
            }
        }
    }
}
