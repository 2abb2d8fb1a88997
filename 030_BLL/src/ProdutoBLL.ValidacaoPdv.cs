using System;
using ConstantManager.Exceptions;
using Entity;
using Entity.Configs;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The product checks of the PDV's price-check totem and of its scale-label weight check.
    /// </summary>
    public partial class ProdutoBLL
    {
        /// <summary>
        /// The product read at the totem by the code typed must exist.
        /// </summary>
        public static void isValidProdutoTotem(string codigo, Produto produto)
        {
            if (produto == null || produto.Ide.isEmpty())
                throw new ExceptionFP($"Produto {codigo} não encontrado.");
        }

        /// <summary>
        /// The weight the scale reads (pesoConfirmado) must match the product's scale label: its
        /// weight, or, for a price label, its value against that weight at the table's price. The
        /// PDV's MargemErroBalanca (kg) is the difference allowed.
        /// </summary>
        public static void validConfirmacaoPeso(Produto produto, TabelaPreco tabelaPreco, Saida_Config.ETIQUETA_RETORNO tipoRetorno, decimal valorEtiqueta, decimal pesoConfirmado)
        {
            if (pesoConfirmado <= 0)
                throw new ExceptionFP(BalancaExceptionConstant.MSG_ERRO_PESO_ZERADO);

            decimal margem = Login.get.PDV?.MargemErroBalanca ?? 0;
            if (tipoRetorno == Saida_Config.ETIQUETA_RETORNO.PESO)
            {
                if (Math.Abs(pesoConfirmado - valorEtiqueta) > margem)
                    throw new ExceptionFP($"Peso da balança ({pesoConfirmado:n3}) diferente do peso da etiqueta ({valorEtiqueta:n3}).");
                return;
            }

            decimal preco = produto.getPrecoTabela(tabelaPreco);
            decimal valorPesado = (pesoConfirmado * preco).getRound(2);
            if (Math.Abs(valorPesado - valorEtiqueta) > (margem * preco).getRound(2))
                throw new ExceptionFP($"Valor do peso da balança ({valorPesado:n2}) diferente do valor da etiqueta ({valorEtiqueta:n2}).");
        }
    }
}
