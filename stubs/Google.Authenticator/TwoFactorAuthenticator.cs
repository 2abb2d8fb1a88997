// Stand-in for Google.Authenticator (TwoFactorAuthenticator): the six-digit time-based one-time
// code of RFC 6238 (HMAC-SHA1, 30-second steps from the Unix epoch, RFC 4226 truncation), keyed
// with the UTF-8 bytes of the account secret.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Google.Authenticator
{
    public class TwoFactorAuthenticator
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Length of a time step in seconds.
        /// </summary>
        public int TimeStepSeconds { get; set; } = 30;

        /// <summary>
        /// The code for the time step that holds now. A time of unspecified kind is read as UTC.
        /// </summary>
        public string GetCurrentPIN(string accountSecretKey, DateTime now)
        {
            DateTime utc = now.Kind == DateTimeKind.Local ? now.ToUniversalTime() : DateTime.SpecifyKind(now, DateTimeKind.Utc);
            long counter = (long)Math.Floor((utc - Epoch).TotalSeconds / TimeStepSeconds);
            return GeneratePINAtInterval(Encoding.UTF8.GetBytes(accountSecretKey ?? string.Empty), counter);
        }

        /// <summary>
        /// The code for the current time.
        /// </summary>
        public string GetCurrentPIN(string accountSecretKey) => GetCurrentPIN(accountSecretKey, DateTime.UtcNow);

        /// <summary>
        /// RFC 4226 HOTP value of counter under key, six digits.
        /// </summary>
        public static string GeneratePINAtInterval(byte[] key, long counter, int digits = 6)
        {
            byte[] msg = BitConverter.GetBytes(counter);
            if (BitConverter.IsLittleEndian) Array.Reverse(msg);
            byte[] hash;
            using (var hmac = new HMACSHA1(key)) hash = hmac.ComputeHash(msg);
            int offset = hash[hash.Length - 1] & 0x0f;
            int binary = ((hash[offset] & 0x7f) << 24) | (hash[offset + 1] << 16) | (hash[offset + 2] << 8) | hash[offset + 3];
            int mod = 1;
            for (int i = 0; i < digits; i++) mod *= 10;
            return (binary % mod).ToString(new string('0', digits));
        }
    }
}
