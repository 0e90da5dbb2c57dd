/*
 * String helpers and a Triple-DES wrapper used by the licence code. The substring helpers find a
 * search string by its first or last occurrence and return the whole input when Substring throws.
 * InBetween chains LeftOfRev and then RightOf. Both cipher methods reverse the key through
 * ScrambleKey, hash it with MD5 into the cipher key and use ECB mode, so text encrypted with a
 * given key decrypts with the same key. Failures inside the cipher methods return an empty string
 * instead of throwing.
 */
using System;
using Microsoft.VisualBasic;

namespace galrania.cls_Extenders
{
    public sealed class modString
    {
        internal static string ToProper(string text)
        {
            // Locale 0 means the default locale is used; each word gets an upper-case first letter
            // and lower-case remaining letters.
            return Strings.StrConv(text, VbStrConv.ProperCase, 0);
        }

        internal static string Left(string Text, int Length)
        {
            // Length must not exceed Text.Length, or Substring throws ArgumentOutOfRangeException
            // to the caller.
            return Text.Substring(0, Length);
        }
        internal static string Right(string Text, int Length)
        {
            return Text.Substring(Text.Length - Length);
        }
        /// <summary>
        /// Case-insensitive matching lower-cases both strings before searching. Example:
        /// LeftOf("key=val", "=") gives "key".
        /// </summary>
        internal static string LeftOf(string Text, string Search, bool CaseSensitive = true)
        {
            string ret = "";
            try
            {
                int iPos = 0;
                if (CaseSensitive)
                    iPos = Text.IndexOf(Search);
                else
                    iPos = Text.ToLower().IndexOf(Search.ToLower());

                // When Search is absent, iPos is -1 and Substring throws; the catch then returns
                // the whole Text.
                ret = Text.Substring(0, iPos);
            }
            catch (Exception ex)
            {
                ret = Text;
            }
            return ret;
        }

        internal static string RightOf(string Text, string Search, bool CaseSensitive = true)
        {
            string ret = "";
            try
            {
                int iPos = 0;
                if (CaseSensitive)
                    iPos = Text.IndexOf(Search);
                else
                    iPos = Text.ToLower().IndexOf(Search.ToLower());

                // Takes everything after the first match. Example: RightOf("a=b", "=") gives iPos
                // 1 and Substring(2, 1), which is "b".
                ret = Text.Substring(iPos + Search.Length, Text.Length - iPos - Search.Length);
            }
            catch (Exception ex)
            {
                ret = Text;
            }
            return ret;
        }

        internal static string LeftOfRev(string Text, string Search, bool CaseSensitive = true)
        {
            string ret = "";
            try
            {
                int iPos = 0;
                if (CaseSensitive)
                    iPos = Text.LastIndexOf(Search);
                else
                    iPos = Text.ToLower().LastIndexOf(Search.ToLower());

                // Splits at the last match. Example: LeftOfRev("a.b.c", ".") gives "a.b".
                ret = Text.Substring(0, iPos);
            }
            catch (Exception ex)
            {
                ret = Text;
            }
            return ret;
        }

        internal static string RightOfRev(string Text, string Search, bool CaseSensitive = true)
        {
            string ret = "";
            try
            {
                int iPos = 0;
                if (CaseSensitive)
                    iPos = Text.LastIndexOf(Search);
                else
                    iPos = Text.ToLower().LastIndexOf(Search.ToLower());

                ret = Text.Substring(iPos + Search.Length, Text.Length - iPos - Search.Length);
            }
            catch (Exception ex)
            {
                ret = Text;
            }
            return ret;
        }
        /// <summary>
        /// Trims at the last SearchRight first, then after the first SearchLeft remaining. Example:
        /// InBetween("x[ab]y", "[", "]") becomes "x[ab" and then "ab".
        /// </summary>
        internal static string InBetween(string Text, string SearchLeft, string SearchRight, bool CaseSensitive = true)
        {
            string ret = Text;
            ret = LeftOfRev(ret, SearchRight, CaseSensitive);
            ret = RightOf(ret, SearchLeft, CaseSensitive);
            return ret;
        }

        internal static int ToInteger(string s)
        {
            int i = 0;
            // A failed parse, including an out-of-range or null input, leaves i at 0, so 0 is
            // returned.
            int.TryParse(s, out i);
            return i;
        }

        internal static bool IsInteger(string s)
        {
            // Accepts an optional leading minus and digits only; no plus sign or spaces. Digit
            // runs longer than int can hold still match, so a true result does not guarantee
            // ToInteger returns the same number.
            System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex("^-[0-9]+$|^[0-9]+$");
            return regEx.Match(s).Success;
        }
        internal static string EncryptTripleDES(string sIn, string sKey, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(false)] ref bool bStatus)
        {
            System.Security.Cryptography.TripleDESCryptoServiceProvider csp = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            var hashmd5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            string result;

            try
            {
                sKey = ScrambleKey(sKey);
                // The MD5 digest is 16 bytes, which TripleDES accepts as a two-part key. The key
                // text is the reversed key, encoded as UTF-7.
                csp.Key = hashmd5.ComputeHash(System.Text.Encoding.UTF7.GetBytes(sKey));
                csp.Mode = System.Security.Cryptography.CipherMode.ECB;
                var crypt = csp.CreateEncryptor();
                var plainByteArr = System.Text.Encoding.UTF7.GetBytes(sIn);
                // Output is Base64, so it survives being stored as text. Any exception yields "".
                result = Convert.ToBase64String(crypt.TransformFinalBlock(plainByteArr, 0, plainByteArr.Length));
            }
            catch (Exception ex)
            {
                result = "";
            }
            return result;
        }
        internal static string DecryptTripleDES(string sOut, string sKey, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(false)] ref bool bStatus)
        {
            string result;
            System.Security.Cryptography.TripleDESCryptoServiceProvider csp = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            var hashmd5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            try
            {
                // bStatus turns true only after a decryption succeeds; it stays false when both
                // attempts fail.
                bStatus = false;
                sKey = ScrambleKey(sKey);
                csp.Key = hashmd5.ComputeHash(System.Text.Encoding.UTF7.GetBytes(sKey));
                csp.Mode = System.Security.Cryptography.CipherMode.ECB;
                var crypt = csp.CreateDecryptor();
                var plainByteArr = Convert.FromBase64String(sOut);
                result = System.Text.Encoding.UTF7.GetString(crypt.TransformFinalBlock(plainByteArr, 0, plainByteArr.Length));
                bStatus = true;
            }
            catch (Exception ex)
            {
                result = "";

                try
                {
                    // The second attempt uses ASCII for both the key bytes and the decoded text.
                    // sKey was already reversed at the top of the try, so the same reversed key is
                    // reused.
                    csp.Key = hashmd5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(sKey));
                    csp.Mode = System.Security.Cryptography.CipherMode.ECB;
                    var crypt = csp.CreateDecryptor();
                    var plainByteArr = Convert.FromBase64String(sOut);
                    result = System.Text.Encoding.ASCII.GetString(crypt.TransformFinalBlock(plainByteArr, 0, plainByteArr.Length));
                    bStatus = true;
                }
                catch (Exception exx)
                {
                    // Both attempts failed, so the caller gets "" with bStatus false.
                    result = "";
                }
            }
            return result;
        }
        private static string ScrambleKey(string v_strKey)
        {
            var v_strScrambledKey = new System.Text.StringBuilder();
            int i;
            string reClean;
            int index = v_strKey.Length;

            // Mid is 1-based, so walking n from the end down to 1 reverses the string. Example:
            // "abc" yields "c", "b", "a", giving "cba"; an empty key gives "".
            for (i = 1; i <= index; i++)
            {
                int n = v_strKey.Length - i + 1;
                v_strScrambledKey.Append(Strings.Mid(v_strKey, n, 1));
            }

            reClean = v_strScrambledKey.ToString();

            return v_strScrambledKey.ToString();
        }
    }
}
