/*
 * Wraps a response made of a result code and optional output, decoding both byte arrays as ASCII
 * and splitting the output into key/value pairs. Both public constructors fill Code and Data and
 * then build Params, so Params is ready once construction ends.
 */
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Text;

namespace Entity.Tef.Destaxa
{
    public class DestaxaResult
    {
        public string Code { get; set; }
        public string Data { get; set; }
        public SortedDictionary<string,string> Params { get; }

        private DestaxaResult()
        {
            Code = Data = string.Empty;
            Params = new SortedDictionary<string, string>();
        }

        public DestaxaResult(byte[] result, byte[] output) : this()
        {
            Code = unpack(result);
            Data = unpack(output);

            MakeParamList();
        }

        public DestaxaResult(byte[] result) : this()
        {
            Code = unpack(result);
            Data = string.Empty;
            MakeParamList();
        }

        /// <summary>
        /// Splits Data on ';' and then each field on '='. Fields without '=' and keys containing a
        /// NUL are skipped, any extra '=' stays in the value, and the first occurrence of a key
        /// wins, so "a=1;b;c=x=y;a=2" gives a=1 and c=x=y.
        /// </summary>
        private void MakeParamList()
        {
            if (Util.Extensions.StringExtension.isEmpty(Data)) return;
            var fieldsArray = Data.Split(new[] { ';' },
                StringSplitOptions.RemoveEmptyEntries);
            foreach (var field in fieldsArray)
            {
                var fieldArray = field.Split('=');
                if (fieldArray.Length.Equals(1))
                {
                    continue;
                }
                else if (fieldArray.Length != 2  && fieldArray[0].isNotEmpty() && !fieldArray[0].Contains("\0")) fieldArray[1] = string.Join("=", fieldArray, 1, fieldArray.Length - 1);
                else if (fieldArray[0].Contains("\0"))
                {
                    continue;
                }
                if (!Params.ContainsKey(fieldArray[0])) Params.Add(fieldArray[0], fieldArray[1]);
            }
        }

        private string unpack(byte[] data) => Encoding.ASCII.GetString(data, 0, data.Length);
    }
}
