/*
 * Top-level account record whose type is stored as an int in Tipo and interpreted through the TIPO
 * enum. getTipo casts Tipo back to TIPO to read its description. isDespesa and isReceita compare
 * Tipo with the values 1 and 2. Filhos is left null until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class PlanoConta3
    {
       
        /// <summary>
        /// TIPO has only three underlying values, 0, 1 and 2; every other name is an alias of one
        /// of them. Each alias of 1 carries "Despesa", each alias of 2 "Receita", and each alias of
        /// 0 "None". Descriptions are therefore consistent per value, but ToString on a cast int
        /// may return any of the names that share that value.
        /// </summary>
        public enum TIPO
        {
            // The names callers also use for these values.
            [Description("Despesa")]
            PAGAR = DESPESA,
            [Description("Receita")]
            RECEBIVEL = RECEITA,
            [Description("None")]
            NONE = 0,
            [Description("Despesa")]
            DESPESA = 1,
            [Description("Receita")]
            RECEITA = 2,
            [System.ComponentModel.Description("None")] Todos = NONE,
            [Description("Despesa")]
            PAGAMENTO = DESPESA,
            [Description("Receita")]
            RECEBIMENTO = RECEITA,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Despesa")] Despesa = DESPESA,
            [System.ComponentModel.Description("None")] TODOS = NONE,
            [System.ComponentModel.Description("Despesa")] Debito = DESPESA,
            [System.ComponentModel.Description("Despesa")] SAIDA = DESPESA,
            [System.ComponentModel.Description("Despesa")] Subconta = DESPESA,
            [System.ComponentModel.Description("Despesa")] QUATRO = DESPESA,
            [System.ComponentModel.Description("Despesa")] PLANO = DESPESA,
            [System.ComponentModel.Description("Despesa")] ANALISE = DESPESA,
            [System.ComponentModel.Description("Despesa")] n_2_DETALHES = DESPESA,
            [System.ComponentModel.Description("Receita")] ENTRADA_R = RECEITA,
            [System.ComponentModel.Description("Receita")] BAIXA = RECEITA,
            [System.ComponentModel.Description("Receita")] ContabilAnalitico = RECEITA
        }

        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Stored as a plain int. Values other than 0, 1 or 2 cast to TIPO without matching any
        /// named member.
        /// </summary>
        public int Tipo { get; set; }
        public bool Fixo { get; set; }        
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public bool SaveWeb { get; set; }

        public PlanoConta3()
        {
            Ide = Guid.Empty;
            Codigo = 0;
            Nome = string.Empty;
            // NONE is 0, so a new account has no type, and both isDespesa and isReceita return
            // false.
            Tipo = (int)TIPO.NONE;
            Fixo = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = (int)Registro.Status.NAOAPAGADO.toInt();
            SaveWeb = false;
        }

        public List<Entity.PlanoConta2> Filhos { get; set; }

        /// <summary>
        /// Every alias of a value carries the same description, so the result does not depend on
        /// which alias name the cast resolves to.
        /// </summary>
        public string getTipo { get { return ((PlanoConta3.TIPO)Tipo).toStringDescription(); } }
        /// <summary>
        /// Compares the int directly: only 1 counts as expense and only 2 as income.
        /// </summary>
        public bool isDespesa() { return Tipo.Equals(PlanoConta3.TIPO.DESPESA.toInt()); }
        public bool isReceita() { return Tipo.Equals(PlanoConta3.TIPO.RECEITA.toInt()); }

    }
}
