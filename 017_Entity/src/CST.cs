/*
 * Holds a tax situation code (CST or CSOSN) with its description, kind and linked tax class,
 * starting from empty or default values. The kind is kept as the int of the nested TIPO_CST enum,
 * and the is-methods compare Tipo against those ints, with isIcmsOrCsosn combining two of them.
 */
using System;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    public class Cst
    {
        public const string EXCEPTION_IDE_NAO_INFORMADO = "Informe uma Ide";
        public const string EXCEPTION_CODIGO_NAO_INFORMADO = "Informe o código da CST ou CSOSN";
        public const string EXCEPTION_TIPO_CST_NAO_INFORMADO = "Informe um tipo de CST válido";

        public Guid Ide { get; set; }

        public string Codigo { get; set; }

        public string Descricao { get; set; }

        public int Tipo { get; set; }

        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public ClasseImposto ClasseImposto { get; set; }
        /// <summary>
        /// Reads and writes straight through to ClasseImposto.Ide, so both accessors need
        /// ClasseImposto to be non-null; the constructor creates one, but assigning null to
        /// ClasseImposto later makes them throw.
        /// </summary>
        public Guid ClasseImposto__Ide // PROPRIEDADE CRIADA APENAS PARA BINDING BIDIRECIONAL NAS TELAS
        {
            get
            {
                return ClasseImposto.Ide;
            }

            set
            {
                ClasseImposto.Ide = value;
            }
        }

        public string CstMov { get; set; } = string.Empty;
        public bool SaveWeb { get; set; } = false;

        public Cst()
        {
            this.Ide = Guid.Empty;
            this.Codigo = string.Empty;
            this.Descricao = string.Empty;
            this.Tipo = TIPO_CST.NENHUM.toInt();
            this.ClasseImposto = new ClasseImposto();
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
            this.Status = Registro.Status.ATIVO.toInt();
            this.CstMov = string.Empty;
        }

        #region IsTipoCST
        public bool isIcms()
        {
            return this.Tipo.Equals(TIPO_CST.ICMS.toInt());
        }
        public bool isCsosn()
        {
            return this.Tipo.Equals(TIPO_CST.CSOSN.toInt());
        }
        public bool isIcmsOrCsosn()
        {
            return this.isIcms() || this.isCsosn();
        }
        public bool isPis()
        {
            return this.Tipo.Equals(TIPO_CST.PIS.toInt());
        }
        public bool isCofins()
        {
            return this.Tipo.Equals(TIPO_CST.COFINS.toInt());
        }
        public bool isIpi()
        {
            return this.Tipo.Equals(TIPO_CST.IPI.toInt());
        }
        #endregion

        /// <summary>
        /// The ints stored in Tipo follow declaration order: NENHUM 0, COFINS 1, CSOSN 2, ICMS 3
        /// and so on, so a Tipo of 3 makes isIcms true. Reordering or inserting members changes
        /// what saved values mean. nenhum is an alias of NENHUM and shares 0.
        /// </summary>
        public enum TIPO_CST
        {
            NENHUM,
            COFINS,
            CSOSN,
            ICMS,
            IPI,
            ISS,
            PIS,
            MONOFASICO,
            nenhum = NENHUM
        }
    }
}
