/*
 * Wraps a Criptografia encryptor and a Hash helper behind fixed keys. Encrypt and Decrypt(s) use
 * the default key, while EncryptStringConn and EncryptCorporeLogin each use their own key. The
 * overloads that take a key pass it straight through. Password generation and checking are
 * delegated to Hash.
 */
using Xamarin.Forms;

namespace CyroTro.Utils
{
    public class SOLRITRACriptografia
    {
        private const string chaveCriptografia = "<ENCRYPTION_KEY>";

        private static readonly string LOGINKEY = "<LOGIN_KEY>";

        private static readonly string SECRETKEY = "<SECRET_KEY>";

        Criptografia Cripto = new Criptografia();

        Hash HashPwd = new Hash();

        public string EncryptCorporeLogin(string s)
        {
            return Cripto.Encrypt(s, SECRETKEY);

        }

        public string EncryptStringConn(string s)
        {
            return Cripto.Encrypt(s, LOGINKEY);

        }


        public string Decrypt(string s, string key)
        {
            return Cripto.Decrypt(s, key);

        }

        public string Decrypt(string s)
        {
            return Cripto.Decrypt(s, chaveCriptografia);

        }


        public string Encrypt(string s)
        {
            return Cripto.Encrypt(s, chaveCriptografia);

        }

        public string GeneratePassword(string s)
        {
            string hash = "";

            // Hash returns the generated value through the ref parameter rather than as a return
            // value.
            HashPwd.GeneratePassword(s, ref hash);


            return hash;

        }
        public bool CheckPassword(string correctpwd, string pwdstr)
        {
            return HashPwd.CheckPassword(correctpwd, pwdstr);

        }

        /// <summary>
        /// Same as Encrypt(s), but uses a key chosen by the caller.
        /// </summary>
        public string Encripty(string s, string key)
        {
            return Cripto.Encrypt(s, key);

        }



    }
}
