/*
 * Builds a device identifier by reading the Android secure ID, hashing its UTF-8 bytes with MD5
 * and returning the result as hex.
 */
using System.Text;
using System.Security.Cryptography;
using Android.Provider;

namespace ZalsaRia.Android.Helpers
{
    public class Hash
    {
        public static string getHash()
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Settings.Secure.GetString(Xamarin.Forms.Forms.Context.ContentResolver, Settings.Secure.AndroidId)));

                var builder = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // The "x2" format gives two lowercase hex digits per byte, so the 16-byte
                    // digest becomes 32 characters.
                    builder.Append(hash[i].ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
