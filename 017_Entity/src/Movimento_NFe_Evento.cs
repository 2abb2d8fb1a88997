/*
 * Holds one event record tied to a movement through Movimento__Ide, keeping the access key, batch,
 * protocol and the sent and received XML as strings, and nests two enums. The constructor replaces
 * every null with an empty string, zero, false or a fixed early DateTime, and sets Ambiente to 1.
 * In NOME_EVENTO each value's Description is display text, while in TIPO_EVENTO it is a six-digit
 * code string. Both enums give several names to the same value.
 */
using System;
using System.ComponentModel;

namespace Entity
{
    [Serializable]
    public class Movimento_NFe_Evento
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Movimento__Ide { get; set; }
        public DateTime Data { get; set; }
        public string Chave_Acesso { get; set; }
        public string Lote { get; set; }
        public int Ambiente { get; set; }
        public string Tipo_Evento { get; set; }
        public string Nome_Evento { get; set; }
        public int Num_Seq_Evento { get; set; }
        /// <summary>
        /// Data_Evento is a string, separate from the DateTime Data, so its format is whatever the
        /// caller stores.
        /// </summary>
        public string Data_Evento { get; set; }
        public string Protocolo { get; set; }
        public string XML_Envio { get; set; }
        public string XML_Resposta { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public Movimento_NFe_Evento()
        {
            Ide = Guid.Empty;
            Id = 0;
            Movimento__Ide = Guid.Empty;
            // Data and Data_Alteracao start at this fixed DateTime rather than DateTime.MinValue,
            // so any check for an unset date on this type has to compare against the same value.
            Data = new DateTime(1900, 1, 1);
            Chave_Acesso = string.Empty;
            Lote = string.Empty;
            Ambiente = 1;
            Tipo_Evento = string.Empty;
            Nome_Evento = string.Empty;
            Num_Seq_Evento = 0;
            Data_Evento = string.Empty;
            Protocolo = string.Empty;
            XML_Envio = string.Empty;
            XML_Resposta = string.Empty;
            Data_Alteracao = new DateTime(1900, 1, 1);
            Status = 0;
            SaveWeb = false;
        }

        /// <summary>
        /// Aliases can appear before the member they copy, because C# resolves member references
        /// regardless of order. CONFIRMACAO_OPERACAO is 0 and the next three count up:
        /// CIENCIA_OPERACAO is 1, DESCONHECIMENTO_OPERACAO is 2 and OPERACAO_NAO_REALIZADA is 3.
        /// Enum.ToString may return any of the names that share a value, so each alias repeats its
        /// target's Description. That way, reading the Description through whichever name comes
        /// back gives the same text.
        /// </summary>
        public enum NOME_EVENTO
        {
            // The names callers also use for these values.
            [Description("Ciencia da Operacao")]
            Ciência = CIENCIA_OPERACAO,
            [Description("Confirmacao da Operacao")]
            ConfirmacaoDaOperação = CONFIRMACAO_OPERACAO,
            [Description("Confirmacao da Operacao")]
            CONFIRMACAO_OPERACAO = 0,

            [Description("Ciencia da Operacao")]
            CIENCIA_OPERACAO,

            [Description("Desconhecimento da Operacao")]
            DESCONHECIMENTO_OPERACAO,

            [Description("Operacao nao Realizada")]
            OPERACAO_NAO_REALIZADA,
            [System.ComponentModel.Description("Confirmacao da Operacao")] ConfirmacaoOperacao = CONFIRMACAO_OPERACAO,
            [System.ComponentModel.Description("Ciencia da Operacao")] Ciencia = CIENCIA_OPERACAO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Ciencia da Operacao")] Ciência_da_Operação = CIENCIA_OPERACAO,
            [System.ComponentModel.Description("Confirmacao da Operacao")] Confirmada = CONFIRMACAO_OPERACAO,
            [System.ComponentModel.Description("Confirmacao da Operacao")] Confirmação_da_Operação = CONFIRMACAO_OPERACAO,
            [System.ComponentModel.Description("Desconhecimento da Operacao")] Desconhecimento = DESCONHECIMENTO_OPERACAO,
            [System.ComponentModel.Description("Desconhecimento da Operacao")] Desconhecimento_da_Operação = DESCONHECIMENTO_OPERACAO,
            [System.ComponentModel.Description("Operacao nao Realizada")] NaoRealizado = OPERACAO_NAO_REALIZADA,
            [System.ComponentModel.Description("Operacao nao Realizada")] Operação_não_Realizada = OPERACAO_NAO_REALIZADA,
        }
        /// <summary>
        /// Values count from CANCELAMENTO_NFE = 0 up to ComprovanteEntregaCte = 5. Each Description
        /// is a code string rather than display text, and every alias repeats its target's code, so
        /// the code stays the same whichever name Enum.ToString returns.
        /// </summary>
        public enum TIPO_EVENTO
        {
            // The names callers also use for these values.
            [Description("210200")]
            ConfirmacaoOperacao = CONFIRMACAO_OPERACAO,
            [Description("110111")]
            _110111 = CANCELAMENTO_NFE,
            [Description("210210")]
            ciencia = CIENCIA_OPERACAO,
            [Description("110111")]
            CANCELAMENTO_NFE = 0,

            [Description("210200")]
            CONFIRMACAO_OPERACAO,

            [Description("210210")]
            CIENCIA_OPERACAO,

            [Description("210220")]
            DESCONHECIMENTO_OPERACAO,

            [Description("210240")]
            OPERACAO_NAO_REALIZADA,

            /// <summary>
            /// ComprovanteEntregaCte has no initializer, so it takes the previous member's value
            /// plus one, which gives 5. Inserting any member directly above it would shift that
            /// value.
            /// </summary>
            [Description("610130")]
            ComprovanteEntregaCte,
            /// <summary>
            /// Aliases after ComprovanteEntregaCte name their target explicitly, so they do not
            /// disturb the implicit numbering above them.
            /// </summary>
            [System.ComponentModel.Description("210210")] Ciencia = CIENCIA_OPERACAO,
            [System.ComponentModel.Description("210210")] CienciaEmitido = CIENCIA_OPERACAO,
            [System.ComponentModel.Description("210220")] Desconhecimento = DESCONHECIMENTO_OPERACAO,
            [System.ComponentModel.Description("210240")] OperacaoNaoRealizada = OPERACAO_NAO_REALIZADA,
            [System.ComponentModel.Description("110111")] Cancelamento = CANCELAMENTO_NFE,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("210210")] Ciência_da_Emissão = CIENCIA_OPERACAO,
            [System.ComponentModel.Description("210200")] Confirmada = CONFIRMACAO_OPERACAO,
            [System.ComponentModel.Description("210200")] Confirmação_da_Operação = CONFIRMACAO_OPERACAO,
            [System.ComponentModel.Description("210220")] Desconhecimento_da_Operação = DESCONHECIMENTO_OPERACAO,
            [System.ComponentModel.Description("210240")] NaoRealizado = OPERACAO_NAO_REALIZADA,
            [System.ComponentModel.Description("210240")] Operação_não_Realizada = OPERACAO_NAO_REALIZADA,
        }
    }
}
