using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MinhaQualidade.Resx;

namespace MinhaQualidade
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        readonly CultureInfo ci;
        const string ResourceId = "MinhaQualidade.Resx.Resources";

        public TranslateExtension()
        {
            if(Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                ci = new CultureInfo("pt-BR");            
            }
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;

            var translation = ResMgr.Value.GetString(Text, ci);

            if (translation == null)
            {
#if DEBUG
                throw new ArgumentException(
                    string.Format("A chave '{0}' não foi encontrada nos recursos '{1}' da cultura '{2}'.",
                                  Text, ResourceId, ci.Name),
                    "Text");
#else 
                translation = Text; // retorna apenas a chave
#endif
            }

            return translation;
        }

        static readonly Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager>(() 
            => new ResourceManager(ResourceId, IntrospectionExtensions.GetTypeInfo(typeof(TranslateExtension)).Assembly));
    }
    
}
