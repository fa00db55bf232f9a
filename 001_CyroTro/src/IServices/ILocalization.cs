using System.Globalization;

namespace CyroTro.IServices
{
    /// <summary>
    /// Interfaz para obtener la cultura del dispositivo
    /// </summary>
    public interface ILocalization
    {
        /// <summary>
        /// Obtiene la cultura configurada del dispositivo
        /// </summary>
        CultureInfo GetCurrentCultureInfo();

        /// <summary>
        /// Setea la cultura para la app
        /// </summary>
        void SetLocale(CultureInfo ci);
    }
}
