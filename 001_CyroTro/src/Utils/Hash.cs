/*
 * Builds and checks eight-letter password codes. GeneratePassword takes a key from the time of
 * day, writes it as four letters, and appends four letters computed from that key and the
 * password. CheckPassword splits a stored code into these two halves, recomputes the second half
 * from the first half and a candidate password, and compares the results. KeyToStr and StrToKey
 * convert between a number and four base-52 letters, and Encrypt mixes the password into the key.
 */
using System;

namespace CyroTro.Utils
{
    internal class Hash
    {
        #region Public
        public Hash() { }

        #endregion Public

        #region Private

        /// <summary>
        /// Fraction of the day elapsed, scaled to the range 0 up to just under 1,000,000,000. At
        /// noon TimeOfDay is half a day of ticks, which gives 500,000,000.
        /// </summary>
        private int TimeKey()
        {
            const double DAY_MILISECONDOS = 86400000.0 * 10000.0;
            return (int)(DateTime.Now.TimeOfDay.Ticks / DAY_MILISECONDOS * 1000000000);
        }

        /// <summary>
        /// Writes the four lowest base-52 digits of binarykey as letters, least significant first
        /// (0–25 → A–Z, 26–51 → a–z). Characters of str past index 3 are kept. For example, 53 has
        /// digits 1, 1, 0, 0, so it becomes "BBAA".
        /// </summary>
        private void KeyToStr(ref string str, int binarykey)
        {
            int i;
            char[] alphakey = new char[8];

            for (i = 0; i < str.Length; i++)
            {
                alphakey[i] = (char)str[i];
            }

            for (i = 0; i <= 3; i++)
            {
                int rest = binarykey % 52;
                alphakey[i] = (char)(rest > 25 ? 'a' + rest - 26 : 'A' + rest);
                binarykey = binarykey / 52;
            }
            str = "";
            for (i = 0; alphakey[i] != (char)0; i++)
            {
                str = str + alphakey[i].ToString();
            }
        }

        /// <summary>
        /// Reads four letters back with the first as most significant, so "BBAA" gives
        /// ((1×52+1)×52+0)×52+0 = 143,312. This order is the reverse of KeyToStr, and
        /// GeneratePassword uses this value as the key.
        /// </summary>
        private int StrToKey(string alphakey)
        {
            int binarykey = 0;

            for (int i = 0; i <= 3; i++)
            {
                char c = (char)alphakey[i];
                binarykey *= 52;
                binarykey += (byte)c;
                // 'A' is 65 and 'a' is 97, so this maps A–Z to 0–25 and a–z to 26–51.
                binarykey += c > 'Z' ? -71 : -65;
            }

            return binarykey;
        }

        /// <summary>
        /// Folds each password character code into the key in base 52, then combines the result
        /// with the key through two remainders. The low base-52 digits are written as four letters
        /// into secret.
        /// </summary>
        private void Encrypt(ref string secret, string password, int key)
        {
            // A zero key is raised to 1 so that binarykey % key never divides by zero.
            if (key == 0)
            {
                key = 1;
            }

            int binarykey = key;
            char c;

            for (int i = 0; i < password.Length; i++)
            {
                c = password[i];
                binarykey *= 52;
                binarykey += (byte)c;
            }

            binarykey = (binarykey % key) + (key % binarykey);

            KeyToStr(ref secret, binarykey);
        }

        #endregion Private

        #region Public

        /// <summary>
        /// Returns false if either string is null. The stored code must have at least eight
        /// characters: the first four give the key and the next four the expected letters.
        /// </summary>
        public bool CheckPassword(string correctpswd, string passwdstr)
        {
            if (correctpswd == null || passwdstr == null)
            {
                return false;
            }

            int i;
            int key;
            char[] secret = new char[8];
            char[] result = new char[8];
            char[] alphakey = new char[8];
            string Psecret = "";
            string Presult = "";
            string Pkey = "";

            for (i = 0; i <= 3; i++)
            {
                alphakey[i] = correctpswd[i];
            }
            for (i = 4; i <= 7; i++)
            {
                result[i - 4] = correctpswd[i];
                Presult = Presult + correctpswd[i].ToString();
            }

            for (i = 0; alphakey[i] != (char)0; i++)
            {
                Pkey = Pkey + alphakey[i].ToString();
            }
            key = StrToKey(Pkey);

            for (i = 0; secret[i] != (char)0; i++)
            {
                Psecret = Psecret + secret[i].ToString();
            }
            Encrypt(ref Psecret, passwdstr, key);

            return Psecret == Presult;
        }

        private string GetPasswdEncrypted(string correctpswd, string passwdstr)
        {
            if (CheckPassword(correctpswd, passwdstr))
            {
                return correctpswd;
            }
            return "";
        }

        public void GeneratePassword(string inppswd, ref string outpswd)
        {
            int key;

            string str = "";
            string pswd = "";

            key = TimeKey(); // create a key

            KeyToStr(ref str, key); // convert binary key to alpha key

            key = StrToKey(str); // convert alpha key to binary key
            Encrypt(ref pswd, inppswd, key); // encrypt

            // Four key letters followed by four password letters, eight in all.
            outpswd = str + pswd;
        }

        #endregion Public
    }
}
