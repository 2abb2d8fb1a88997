/*
 * Builds the two bank-account movements of one transfer: a debit on the origin account and a
 * credit on the destination. Both take the same arguments, get their own new Guid, the transfer
 * type and SaveWeb false, and each description names the other account.
 */
using System;
using Util.Extensions;

namespace Entity.Factory
{
    public static class ContaBancariaMovFactory
    {
        /// <summary>
        /// Stores valor.toNegativeValue() on the origin account. The description formats
        /// Math.Abs(valor) with two decimals, so passing 150 or -150 gives the same text naming the
        /// destination's code and name.
        /// </summary>
        public static ContaBancariaMov createTransferenciaOrigem(ContaBancaria contaOrigem, ContaBancaria contaDestino, DateTime dataTransferencia, decimal valor)
        {
            return new ContaBancariaMov()
            {
                Ide = Guid.NewGuid(),
                ContaBancaria = contaOrigem,
                Data = dataTransferencia,
                Valor = valor.toNegativeValue(),
                DataAlteracao = DateTime.Now,
                SaveWeb = false,
                Descricao = $"Transferência de R$ {Math.Abs(valor).toStringFormat(2)} para conta {contaDestino.getCodigoNome()}",
                Tipo = Enumerators.ContaBancariaMovEnumerators.TipoEnumerator.Transferencia.toInt()
            };
        }

        /// <summary>
        /// Mirror of the origin side: stores valor.toPositiveValue() on the destination account,
        /// and its description names the origin account, so the pair describes one transfer from
        /// both ends.
        /// </summary>
        public static ContaBancariaMov createTransferenciaDestino(ContaBancaria contaOrigem, ContaBancaria contaDestino, DateTime dataTransferencia, decimal valor)
        {
            return new ContaBancariaMov()
            {
                Ide = Guid.NewGuid(),
                ContaBancaria = contaDestino,
                Data = dataTransferencia,
                Valor = valor.toPositiveValue(),
                DataAlteracao = DateTime.Now,
                SaveWeb = false,
                Descricao = $"Recebimento da transferência de R$ {Math.Abs(valor).toStringFormat(2)} da conta {contaOrigem.getCodigoNome()}",
                Tipo = Enumerators.ContaBancariaMovEnumerators.TipoEnumerator.Transferencia.toInt()
            };
        }
    }
}
