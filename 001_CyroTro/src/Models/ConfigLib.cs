using Newtonsoft.Json;

namespace CyroTro.Models
{
    /// <summary>
    /// The app's configuration, kept in the app's data folder. UltimoUsuario is not kept in it: it
    /// is read from the stored users by UltimoLogin.
    /// </summary>
    public class ConfigLib
    {
        public string UrlServidor { get; set; }

        public string UltimoLogin { get; set; }

        public bool IsBaseExemplo { get; set; }

        [JsonIgnore]
        public SOLRITRAUserLoginModel UltimoUsuario { get; set; }
    }
}
