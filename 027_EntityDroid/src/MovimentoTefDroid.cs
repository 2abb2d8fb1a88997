using EntityDroid.Enumerators;
using EntityDroid.Util;
using System;
using System.Collections.Generic;

namespace EntityDroid
{
    /// <summary>
    /// One record per card-terminal payment, holding the PagBank and Sitef fields side by side;
    /// only one set is filled for a given ModeloTef.
    /// </summary>
    public class MovimentoTefDroid
    {
        /// <summary>Id gerado no Catalogo</summary>       
        public Guid Ide { get; set; }

        /// <summary>Pagamento do qual o TEF foi gerado</summary>       
        public Guid Movimento_Financeiro__Ide { get; set; }

        /// <summary>TEF utilizado</summary>   
        public int ModeloTef { get; set; }

        /// <summary>
        /// <ul>
        ///     <li>A = Aguardando...</li>
        ///     <li>F = TEF finalizado com sucesso!</li>
        ///     <li>E = Erro ao finalizar TEF.</li>
        ///     <li>C = Venda cancelada com sucesso!</li>
        ///     <li>R = Cancelamento Revertido</li>
        /// </ul>
        /// Caso o tef seja cancelado com sucesso, o pagamento é removido da tabela Movimento_Financeiro.
        /// </summary>
        public string Status_TEF { get; set; }

        //POS PagBank
        public string PosIdOrder { get; set; }

        /// <summary>
        /// Receipt lines start as empty lists so callers can add to them without a null check.
        /// </summary>
        public List<string> Via_Cliente_Comprovante { get; set; } = new List<string>();

        public List<string> Via_Estabelecimento_Comprovante { get; set; } = new List<string>();

        //POS Sitef
        /// <summary>Requisição da venda, enviado ao POS.</summary>
        public string Arq_Solicitacao_Venda { get; set; }
        /// <summary> Resposta da venda, retornado do POS.</summary>
        public string Arq_Resposta_Venda { get; set; }
        /// <summary>Requisição do cancelamento, enviado ao POS.</summary>
        public string Arq_Solicitacao_Cancelamento { get; set; }
        /// <summary>Resposta do cancelamento, retornado do POS.</summary>
        public string Arq_Resposta_Cancelamento { get; set; }
        /// <summary>Quantidade de parcelas</summary>
        public int Qtd_Parcelas { get; set; }
        /// <summary>Código de autorização</summary>
        public string Codigo_Autorizacao { get; set; }
        /// <summary>Tipo de parcelamento</summary>
        public int Tipo_Parcelamento { get; set; }
        /// <summary>
        /// Tipo de Transação
        /// </summary>
        public int Tipo_Transacao { get; set; }
        /// <summary>
        /// Rede que adquiriu a venda
        /// </summary>
        public string Rede_Adquirente { get; set; }
        /// <summary>
        /// NSU (Número Sequencial Único)
        /// </summary>
        public string NSU { get; set; }
        /// <summary>
        /// Código de controle
        /// </summary>
        public string Codigo_Controle { get; set; }
        /// <summary>
        /// NSU de origem
        /// </summary>
        public string NSU_Original { get; set; }
        /// <summary>
        /// Data do comprovante devolvido pelo POS
        /// </summary>
        public DateTime Data_Comprovante { get; set; }

        public string Arq_Confirmacao_Venda { get; set; }

        public string Arq_Confirmacao_Cancelamento { get; set; }

        public MovimentoTefDroid()
        {
            // Chained assignment gives every Guid, int and string the same empty default, so
            // consumers can test with isEmpty/isZero instead of null checks.
            Ide = Movimento_Financeiro__Ide = Guid.Empty;

            Tipo_Transacao = ModeloTef = Qtd_Parcelas = Tipo_Parcelamento = 0;

            Status_TEF
                = Arq_Confirmacao_Cancelamento
                = Arq_Confirmacao_Venda
                = NSU_Original
                = Codigo_Controle
                = NSU
                = Codigo_Autorizacao
                = Rede_Adquirente
                = Arq_Resposta_Cancelamento
                = Arq_Solicitacao_Cancelamento
                = Arq_Solicitacao_Venda
                = Arq_Resposta_Venda
                = PosIdOrder
                = string.Empty;

            // 1900-01-01 is the "no date" marker that isDefaultDate() and toStringDateOrEmpty()
            // recognise.
            Data_Comprovante = Tool.getDefaultDateTime();
        }
    }
}
