/*
 * Hashes text with MD5 over its UTF-7 bytes and returns the digest as 32 uppercase hex characters,
 * two per byte.
 */
namespace galrania
{
    public partial class cls_mainLic
    {
        private string ReturnKey(string sText)
        {
            var hashmd5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            var sKey = new System.Text.StringBuilder();
            foreach (byte b in hashmd5.ComputeHash(System.Text.Encoding.UTF7.GetBytes(sText)))
                sKey.Append(b.ToString("X2"));
            return sKey.ToString();
        }
    }
}
