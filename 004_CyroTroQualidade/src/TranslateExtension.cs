using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyroTro.Qualidade
{ 
    /// <summary>
    /// Essa classe traduz o markup ("Teste") de acordo com a cultura e 
    /// o arquivo de resource do Visual Studio
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// Lazy, so the resource manager is built once, on first use, and shared by all instances.
        /// </summary>
        private static readonly Lazy<ResourceManager> ResMgr =
            new Lazy<ResourceManager>(() => new ResourceManager(ResourceId,
                typeof(TranslateExtension).GetTypeInfo().Assembly));

        private readonly CultureInfo ci;
        private const string ResourceId = "CyroTro.Qualidade.Resx.Resources";

        /// <summary>
        /// Construtor
        /// </summary>
        public TranslateExtension()
        {
            // On other platforms ci stays null and GetString uses the current UI culture, which
            // the error message below then names.
            if(Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
                ci = new System.Globalization.CultureInfo("pt-BR");
        }

        /// <summary>
        /// Propriedade com o token para ser traduzido
        /// (arquivo + chave no xaml: <Label Title="{resources:Translate ValidarSenhaConfirmacao}"/>)
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Método invocado pelo xaml ao utilizar essa extensão
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null) return string.Empty;

            var translation = ResMgr.Value.GetString(Text, ci);
         
            // A missing key throws rather than showing blank text, so bad keys surface when the
            // XAML loads.
            if (translation == null)
            {
                throw new ArgumentException(
                    string.Format("A chave '{0}' não foi encontrada nos recursos '{1}' da cultura '{2}'.",
                        Text, ResourceId, (ci ?? CultureInfo.CurrentUICulture).Name), "Text");
            }

            return translation;
        }
    }
}
