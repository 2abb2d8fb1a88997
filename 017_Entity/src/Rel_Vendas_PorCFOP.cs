/*
 * A serializable report row that the report query fills, one property per column. The constructor
 * only sets starting values so that no reference is null: strings are empty, Movimento_Ide is
 * Guid.Empty, the three dates use Tool.getDefaultDateTime() and Filial is a new object. Numbers,
 * flags and Valor keep their zero or false defaults.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity
{
    /// <summary>
    /// An invoiced item for the sales by CFOP report: the item's CFOP and tax situation, its invoice and the branch.
    /// </summary>
    [Serializable]
    public class Rel_Vendas_PorCFOP
    {
        public int CFOP { get; set; }
        /// <summary>
        /// IcmsCst and Csosn are held as separate strings, each starting empty.
        /// </summary>
        public string IcmsCst { get; set; }
        public string Csosn { get; set; }
        public Guid Movimento_Ide { get; set; }
        public DateTime Data { get; set; }
        public DateTime Data_Emissao { get; set; }
        public DateTime Data_Autorizacao { get; set; }
        public int Seq { get; set; }
        public string Chave_Acesso { get; set; }
        public int Numero_Nota { get; set; }
        public string Protocolo_Autorizacao { get; set; }
        /// <summary>
        /// The full Filial object is held, not just a code, and it is created in the constructor so
        /// that its members can be read before filling.
        /// </summary>
        public Filial Filial { get; set; }
        public string MovTipo { get; set; }
        public int NFeModelo { get; set; }
        /// <summary>
        /// NFeCancelado and NFeInutilizada start false, and the status and emission codes start at
        /// 0, until the query sets them.
        /// </summary>
        public bool NFeCancelado { get; set; }
        public bool NFeInutilizada { get; set; }
        public int NFeCodigo_Status { get; set; }
        public int NFeTipo_Emissao { get; set; }
        public decimal Valor { get; set; }
        public int Serie { get; set; }
        public string Descricao_Status { get; set; }

        public Rel_Vendas_PorCFOP()
        {
            IcmsCst = string.Empty;
            Csosn = string.Empty;
            Movimento_Ide = Guid.Empty;
            Data = Tool.getDefaultDateTime();
            Data_Emissao = Tool.getDefaultDateTime();
            Data_Autorizacao = Tool.getDefaultDateTime();
            Chave_Acesso = string.Empty;
            Protocolo_Autorizacao = string.Empty;
            Filial = new Filial();
            MovTipo = string.Empty;
            Descricao_Status = string.Empty;
        }
    }
}
