/*
 * Shared constants, including relative API paths whose {0} segment is filled with string.Format
 * and then appended to the configured server URL.
 */
namespace CyroTro.Utils
{
    public class SOLRITRAConsts
    {
        public const string URL_CHANGE_PASS_TOKEN = "/api/framework/v1/users/{0}/changePasswordWithToken";
        public const string URL_RECOVERY_PASS = "/api/framework/v1/users/{0}/recoveryPassword";

        public const string LABEL_TOKEN = "<TOKEN>";
        public const string LABEL_HTTP = "http://";

        public const string APPLICATION_NAME_MINHAS_INSPECOES = "Minhas Inspeções";
    }
}
