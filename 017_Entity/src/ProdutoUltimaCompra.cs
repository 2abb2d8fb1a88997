/*
 * Stores the per-unit ICMS ST and FCP ST figures of a product's last purchase for one branch.
 * setValues fills the record from a Movimento_Produto and its Movimento. It chooses retained or
 * regular ST fields by the item's CST or CSOSN and divides money values by the quantity. It marks
 * the record APAGADO when every figure is zero. areAllValuesZero and hasValues expose that same
 * zero test.
 */
using System;
using System.Linq;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    public class ProdutoUltimaCompra
    {
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }

        public Guid Produto__Ide { get; set; }

        public Guid Movimento__Ide { get; set; }

        public DateTime Data { get; set; }
        public decimal BaseStRetido { get; set; }
        public decimal ValorIcmsSubstituto { get; set; }
        public decimal ValorIcmsStRetido { get; set; }
        public decimal PercentualIcmsSt { get; set; }
        public decimal BaseFcpStRetido { get; set; }
        public decimal PercentualFcpStRetido { get; set; }
        public decimal ValorFcpStRetido { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public ProdutoUltimaCompra()
        {
            Ide = Produto__Ide = Movimento__Ide = System.Guid.Empty;
            // The branch is taken from the current login at construction; setValues overwrites it
            // with its filial argument.
            Filial__Codigo = Login.get.Filial.Codigo;
            Data = DataAlteracao = Util.Tool.getDefaultDateTime();
            ValorFcpStRetido = PercentualFcpStRetido = BaseFcpStRetido = PercentualIcmsSt = ValorIcmsStRetido = ValorIcmsSubstituto = BaseStRetido = 0;
            Status = Registro.Status.NORMAL.toInt();
            SaveWeb = false;

        }

        public void setValues(Movimento_Produto movimentoProduto, Movimento movimento, int filial)
        {
            Ide = Ide.genGuidIfEmpty();
            Filial__Codigo = filial;
            Produto__Ide = movimentoProduto.Produto__Ide;
            Movimento__Ide = movimento.Ide;
            // The entry note's issue date is preferred; if that is a default date, the movement
            // date is used instead.
            Data = movimento.Nota_Entrada_Emissao.isNotDefaultDate() ? movimento.Nota_Entrada_Emissao : movimento.Data;
            DataAlteracao = DateTime.Now;

            // When the CST or CSOSN is in listCST_ST_Ret, the retained (_Ret) fields are read;
            // otherwise the regular ST fields are read. The same test selects each of the six
            // values.
            var baseSt = ClasseImposto.listCST_ST_Ret.Contains(movimentoProduto.getCstOrCsosn) ?movimentoProduto.Base_ICMS_ST_Ret: movimentoProduto.Base_ICMS_ST;
            var valorSt = ClasseImposto.listCST_ST_Ret.Contains(movimentoProduto.getCstOrCsosn) ?movimentoProduto.Valor_ICMS_ST_Ret: movimentoProduto.Valor_ICMS_ST;
            var fcpSt = ClasseImposto.listCST_ST_Ret.Contains(movimentoProduto.getCstOrCsosn) ? movimentoProduto.vBCFCPSTRet : movimentoProduto.vBCFCPST;
            var percFcpSt = ClasseImposto.listCST_ST_Ret.Contains(movimentoProduto.getCstOrCsosn) ? movimentoProduto.pFCPSTRet : movimentoProduto.pFCPST;
            var fcpStValor = ClasseImposto.listCST_ST_Ret.Contains(movimentoProduto.getCstOrCsosn) ? movimentoProduto.vFCPSTRet : movimentoProduto.vFCPST;
            var aliStFrenteUf = ClasseImposto.listCST_ST_Ret.Contains(movimentoProduto.getCstOrCsosn) ? movimentoProduto.ICMS_Perc_ST_Ret : movimentoProduto.ICMS_Perc_ST;

            // Money values become per-unit figures rounded to two places; for example, a base of
            // 100 on Qtde 3 stores 33.33. Qtde must not be zero, because decimal division by zero
            // throws. ValorIcmsSubstituto uses the item's own Valor_ICMS whatever the CST.
            BaseStRetido = (baseSt / movimentoProduto.Qtde).getRound(2);
            ValorIcmsStRetido = (valorSt / movimentoProduto.Qtde).getRound(2);
            ValorIcmsSubstituto = (movimentoProduto.Valor_ICMS / movimentoProduto.Qtde).getRound(2);
            // Percentages are copied unchanged, not divided by the quantity.
            PercentualIcmsSt = aliStFrenteUf;
            BaseFcpStRetido = (fcpSt / movimentoProduto.Qtde).getRound(2);
            PercentualFcpStRetido = percFcpSt;
            ValorFcpStRetido = (fcpStValor / movimentoProduto.Qtde).getRound(2);
            // A record whose figures are all zero is saved as APAGADO instead of NORMAL.
            Status = areAllValuesZero()
                ? Registro.Status.APAGADO.toInt()
                : Registro.Status.NORMAL.toInt();
        }

        public bool areAllValuesZero()
        {
            return BaseStRetido.isZero() && ValorIcmsStRetido.isZero() && ValorIcmsSubstituto.isZero() &&
                   PercentualIcmsSt.isZero() && BaseFcpStRetido.isZero() && PercentualFcpStRetido.isZero() &&
                   ValorFcpStRetido.isZero();
        }

        public bool hasValues() => !areAllValuesZero();
    }
    
}
