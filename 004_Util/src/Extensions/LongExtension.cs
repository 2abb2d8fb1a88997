/*
 * Helpers for long values, mainly byte counts shown in binary units where each step is 1024, plus
 * Portuguese messages for SqlException numbers and TimeSpan truncation and elapsed-time text. The
 * byte methods share one rule: the magnitude is the whole part of log base 1024 of the value. It
 * serves both as an index into the suffix table and as the power of 1024 that divides the value,
 * and a caller may pass mag to force a unit.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Util.Extensions
{
    public static class LongExtension
    {
        public static bool isZero(this long value)
        {
            return value.Equals(0);
        }

        public static bool isNotZero(this long value)
        {
            return !value.isZero();
        }

        public static string emptyIfZero(this long value)
        {
            return value.isZero() ? string.Empty : value.ToString();
        }

        public static bool isGreaterThanZero(this long value)
        {
            return value > 0;
        }

        public static bool isLessThanZero(this long value)
        {
            return value < 0;
        }

        public static string bytesBestSuffix(this long value, int mag = -1)
        {
            string[] Scale = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

            if (value.isLessThanZero())
                return bytesBestSuffix(-value, mag);

            if (value.isZero())
                return "bytes";

            // For 1536 bytes, log base 1024 is about 1.06, so mag is 1 and the suffix is KB.
            if (mag == -1)
                mag = (int)Math.Log(value, 1024);

            return Scale[mag];
        }

        public static int bytesToBestSizeMag(this long value)
        {
            // Like the other methods, zero gives magnitude 0 and negatives use the magnitude of
            // the absolute value.
            if (value.isZero())
                return 0;

            return (int)Math.Log(Math.Abs((double)value), 1024);
        }

        public static decimal bytesToBestSize(this long value, int mag = -1)
        {
            if (value.isLessThanZero())
                return -bytesToBestSize(-value, mag);

            if (value.isZero())
                return decimal.Zero;

            if (mag == -1)
                mag = (int)Math.Log(value, 1024);

            // 1L << (mag*10) equals 1024 to the power mag, so 1536 / 1024 = 1.5.
            decimal adaptiveSize = (decimal)value / (1L << (mag * 10));

            return adaptiveSize;
        }

        public static string bytesToBestSizeSuffix(this long value, int mag = -1)
        {
            string[] Scale = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

            if (value.isLessThanZero())
                return string.Format("-{0}", bytesToBestSizeSuffix(-value, mag));

            if (value.isZero())
                return "0.0 bytes";

            if (mag == -1)
                mag = (int)Math.Log(value, 1024);

            decimal adaptiveSize = (decimal)value / (1L << (mag * 10));

            // N formats with the current culture's separators and two decimals, with no space
            // before the unit, as in 1.50KB; zero instead returns the fixed text "0.0 bytes".
            return string.Format("{0:N}{1}", adaptiveSize, Scale[mag]);
        }

        public static bool isNotEquals(this long value, long compareValue)
        {
            return !value.Equals(compareValue);
        }
    }

    public static class SqlExceptionExtension
    {
        public static string getError(this SqlException ex)
        {
            var mapaMensagens = new Dictionary<int, string>
            {
                    { 53, "Não foi possível conectar ao servidor de banco de dados. Verifique a rede ou o nome do servidor." },
                    { -1, "Servidor de banco de dados não está respondendo. Verifique as informações e tente novamente em instantes." },
                    { 4060, "Banco de dados indisponível ou inexistente." },
                    { 18456, "Falha na autenticação com o banco de dados. Verifique usuário/senha." },
                    { 547, "A operação violou uma restrição de integridade (FK, CHECK, etc.). Verifique os dados relacionados." },
                    { 2627, "Já existe um registro com essa chave (violação de chave única)." },
                    { 2601, "Já existe um registro com esse valor (índice único)." }
            };

            // Error numbers missing from the map fall back to the exception's own message.
            return mapaMensagens.ContainsKey(ex.Number) ? mapaMensagens[ex.Number] : ex.Message;
        }
    }

    public static class TimeSpanExtension
    {
        public static TimeSpan truncaMilissegundos(this TimeSpan value)
        {
            // Integer division by 10,000,000 ticks (one second) drops the fraction, so 12.7
            // seconds becomes 12.
            return new TimeSpan(value.Ticks / 10000000L * 10000000L);
        }

        public static string toStringIntervaloTempoFormat(this TimeSpan value)
        {
            // One or more whole days shows only the day count in singular or plural, such as "1
            // dia" or "3 dias"; shorter spans show hours and minutes, such as "3:07h".
            if (Math.Truncate(value.TotalDays) > 0)
                return string.Format("{0:%d} {1}", value, Math.Truncate(value.TotalDays).Equals(1) ? "dia" : "dias");

            return string.Format("{0:%h}:{0:mm}h", value);
        }
    }
}
