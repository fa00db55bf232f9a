using MinhaQualidade.ViewModels;
using CyroTro.Qualidade.Enums;
using CyroTro.Qualidade.ViewModel;
using Xamarin.Forms;

namespace MinhaQualidade.Views
{
    /// <summary>
    /// Each template property is set from XAML; an unset one yields null for its control type.
    /// </summary>
    public class QuestionsDataTemplateSelector
        : DataTemplateSelector
    {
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

        /// <summary>
        /// Maps a question's ControlType to the matching input control template.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must derive from RMSQBaseQuestViewModel; anything else throws an invalid cast
            // here.
            var s = (RMSQBaseQuestViewModel)item;
            switch (s.ControlType)
            {
                case TipoControleEnum.YesOrNo:
                    {
                        return DataTemplateYesOrNo;
                    }
                case TipoControleEnum.Date:
                    {
                        return DataTemplateDate;
                    }
                case TipoControleEnum.Quant:
                    {
                        return DataTemplateQuant;
                    }
                case TipoControleEnum.ComboBox:
                    {
                        return DataTemplateComboBox;
                    }
                case TipoControleEnum.Radio:
                    {
                        return DataTemplateRadio;
                    }
                case TipoControleEnum.Options:
                    {
                        return DataTemplateOptions;
                    }
                case TipoControleEnum.QRCode:
                    {
                        return DataTemplateQRCode;
                    }
                case TipoControleEnum.BarCode:
                    {
                        return DataTemplateBarCode;
                    }
                case TipoControleEnum.Sign:
                    {
                        return DataTemplateSign;
                    }
                case TipoControleEnum.Text:
                    {
                        return DataTemplateText;
                    }
                // Control types not listed get an empty template, so the question shows no input
                // instead of failing.
                default:
                    {
                        return new DataTemplate();
                    }
            }
        }
    }
}
