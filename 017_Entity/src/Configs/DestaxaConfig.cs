/*
 * Collects transaction parameters as key/value pairs and renders them as one string. Callers add
 * each parameter through an AddParam method and then read getInputConfigs.
 */
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Configs
{
    public class DestaxaConfig
    {
        public Dictionary<string, string> Inputs { get; set; }

        public DestaxaConfig()
        {
            Inputs = new Dictionary<string, string>();
        }

        /// <summary>
        /// Joins each pair as key=value with semicolons, so {a:1, b:2} gives "a=1;b=2". An empty
        /// dictionary gives an empty string.
        /// </summary>
        public string getInputConfigs()
        {
            List<string> pairs = new List<string>();

            foreach (var pair in Inputs)
                pairs.Add(pair.Key + "=" + pair.Value);
            
            return string.Join(";", pairs);
        }

        public void AddParamTransacaoPagamento(string transacaoPagamento)
        {
            // Dictionary.Add throws if the key is already present, so each parameter can be added
            // only once per instance.
            Inputs.Add("transacao_pagamento", transacaoPagamento);
        }

        public void AddParamTransacaoTipoCartao(string tipoCartao)
        {
            Inputs.Add("transacao_tipo_cartao", tipoCartao);
        }

        public void AddParamTransacaoValor(decimal valor)
        {
            Inputs.Add("transacao_valor", valor.toNFeDecimal());
        }

        public void AddParamNsu(Entity.Movimento_TEF tef)
        {
            Inputs.Add("transacao_nsu", tef.NSU.formatString(6, '0', false, true));
        }

        public void AddParamDataTransacao(Entity.Movimento_TEF tef)
        {
            Inputs.Add("transacao_data", tef.Data_Comprovante.toStringFormat());
        }

        public void addParamTransacaoQtdeParcelas(int parcelas)
        {
            Inputs.Add("transacao_parcela", parcelas.ToString());
        }

        public void AddParamNsu(string nsu)
        {
            Inputs.Add("transacao_nsu", nsu.formatString(6, '0', false, true));
        }

        public void AddParamDataTransacao(string data)
        {
            // Inserts slashes after the 2nd and 4th characters: "abcdef" becomes "ab/cd/ef". A
            // string shorter than 4 characters makes Substring throw.
            Inputs.Add("transacao_data", data.Substring(0, 2) + "/" + data.Substring(2, 2) + "/" + data.Substring(4));
        }

        public void addParamColetaPinpadFormato()
        {
            Inputs.Add("coleta_pinpad_formato", "1");
        }
    }
}
