/*
 * Fills the four receipt copies of a TEF movement from the JSON response stored on it. The
 * cancellation response is read when present, otherwise the sale response; with neither, the
 * movement is left untouched. Each response is deserialized into a list of Param entries. Each
 * copy comes from the first entry whose PwInfo matches and is split into lines.
 */
using Entity;
using Muxx.Lib.ValueObjects.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Tef.Paygo
{
    public class ArquivoRetornoPaygoBLL
    {
        /// <summary>
        /// Carrega no movimento informado as vias dos comprovantes do TEF
        /// </summary>
        /// <param name="tef">movimento TEF com o arquivo de resposta</param>
        public static void carregarComprovantesTefApi(Movimento_TEF tef)
        {
            List<Muxx.Lib.Entities.Param> resposta;

            // Any exception here is absorbed, including one from a null tef, malformed JSON, or a
            // JSON null that leaves resposta null so that Where throws. Copies assigned before the
            // failure keep their new values, and the rest keep their previous ones.
            try
            {
                // Cancelamento
                if (tef.Arq_Resposta_Cancelamento.isNotEmpty())
                {
                    // Cancellation wins over sale: if both responses are filled, only this one is
                    // read. A missing entry or a null Value yields an empty list rather than null.
                    // For example, on Windows the Value "LINHA1\r\n\r\nLINHA2" is split on "\r\n",
                    // and with empty entries removed it gives ["LINHA1", "LINHA2"].
                    resposta = JsonConvert.DeserializeObject<List<Muxx.Lib.Entities.Param>>(tef.Arq_Resposta_Cancelamento);
                    // Via única
                    tef.Via_Unica_Comprovante = resposta
                        .Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.CUPOM_VIA_UNICA))?.FirstOrDefault()?.Value?.ToString()?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
                    // Via reduzida
                    tef.Via_Reduzida_Comprovante = resposta
                        .Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.CUPOM_VIAREDUZIDA))?.FirstOrDefault()?.Value?.ToString()?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
                    // Via cliente
                    tef.Via_Cliente_Comprovante = resposta
                        .Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.CUPOM_VIA_CLIENTE))?.FirstOrDefault()?.Value?.ToString()?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
                    // Via Estabelecimento
                    tef.Via_Estabelecimento_Comprovante = resposta
                        .Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.CUPOM_VIA_ESTABELECIMENTO))?.FirstOrDefault()?.Value?.ToString()?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
                }
                else if (tef.Arq_Resposta_Venda.isNotEmpty())
                {
                    // Same extraction as the cancellation branch. It is reached only when
                    // isNotEmpty rejects the cancellation response.
                    resposta = JsonConvert.DeserializeObject<List<Muxx.Lib.Entities.Param>>(tef.Arq_Resposta_Venda);
                    // Via única
                    tef.Via_Unica_Comprovante = resposta
                        .Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.CUPOM_VIA_UNICA))?.FirstOrDefault()?.Value?.ToString()?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
                    // Via reduzida
                    tef.Via_Reduzida_Comprovante = resposta
                        .Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.CUPOM_VIAREDUZIDA))?.FirstOrDefault()?.Value?.ToString()?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
                    // Via cliente
                    tef.Via_Cliente_Comprovante = resposta
                        .Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.CUPOM_VIA_CLIENTE))?.FirstOrDefault()?.Value?.ToString()?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
                    // Via Estabelecimento
                    tef.Via_Estabelecimento_Comprovante = resposta
                        .Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.CUPOM_VIA_ESTABELECIMENTO))?.FirstOrDefault()?.Value?.ToString()?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)?.ToList() ?? new List<string>();
                }
            }
            catch (Exception)
            {
                // The method returns normally after a failure, so the caller can tell only from
                // the contents of the copies.
                resposta = new List<Muxx.Lib.Entities.Param>();
            }
        }
    }
}
