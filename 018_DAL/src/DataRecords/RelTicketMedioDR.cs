/*
 * Maps each row of the average ticket query onto a RelTicketMedio: a date, an operation type, one
 * received amount per payment form, a matching count for each of them, and the number of movements
 * in the day. buildIndex looks up every column ordinal once per reader and stores it in the field
 * of the same name. fill then reads the current row through those ordinals, so the two must run in
 * that order on the same reader. The join variants delegate to these, so both paths read an
 * identical layout.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using static Util.Extensions.SqlDataReaderExtension;
using Entity.Reports;

namespace DAL.DataRecords
{
    /// <summary>
    /// The average ticket report: per day and operation type, the received amounts and counts of each
    /// payment form (the sums that the BLL selects under this record's fields) and the day's movements.
    /// </summary>
    public class RelTicketMedioDR : DataRecord<RelTicketMedio>
    {
        /// <summary>
        /// Each int here is a column ordinal, not a value. buildIndex looks up every one of them on
        /// each call, so the select is expected to name a column for each, with the names taken
        /// from these fields.
        /// </summary>
        public int Data;
        public int Tipo_Operacao;
        /// <summary>
        /// These are the amount ordinals, Dinheiro through Credito_Devolucao, which fill reads as
        /// decimals.
        /// </summary>
        public int Dinheiro;
        public int Cheque;
        public int Cartao;
        public int CartaoDebito;
        public int Parcelado;
        public int Outro;
        public int Pix;
        public int Troco;
        public int Credito;
        public int ContaBancaria;
        public int Entrada_Dinheiro;
        public int ContaPagar;
        public int TrocoEntrada;
        public int Credito_Troca;
        public int ContaBancariaEntrada;
        public int Credito_Devolucao;
        /// <summary>
        /// Each Qtd field pairs by name with an amount field above and is read as an int rather
        /// than a decimal.
        /// </summary>
        public int QtdDinheiro;
        public int QtdCheque;
        public int QtdCartao;
        public int QtdCartaoDebito;
        public int QtdParcelado;
        public int QtdOutro;
        public int QtdPix;
        public int QtdTroco;
        public int QtdCredito;
        public int QtdContaBancaria;
        public int QtdEntrada_Dinheiro;
        public int QtdContaPagar;
        public int QtdTrocoEntrada;
        public int QtdCredito_Troca;
        public int QtdContaBancariaEntrada;
        public int QtdCredito_Devolucao;
        /// <summary>
        /// This is the ordinal of the day's movement count, read as an int like the other counts.
        /// </summary>
        public int QtdMovDia;
        public int iTipo__Operacao;

        public MovimentoDR MovimentoDR = new MovimentoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelTicketMedio obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// Each lookup passes the same alias. Their order does not matter, since every result goes
        /// to its own field.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            // The column is named through Tipo_Operacao, but its ordinal is kept in
            // iTipo__Operacao, which is the field fill reads.
            iTipo__Operacao = SqlFunction.getIndex(() => Tipo_Operacao, dr, alias);
            Dinheiro = SqlFunction.getIndex(() => Dinheiro, dr, alias);
            Cheque = SqlFunction.getIndex(() => Cheque, dr, alias);
            Cartao = SqlFunction.getIndex(() => Cartao, dr, alias);
            CartaoDebito = SqlFunction.getIndex(() => CartaoDebito, dr, alias);
            Parcelado = SqlFunction.getIndex(() => Parcelado, dr, alias);
            Outro = SqlFunction.getIndex(() => Outro, dr, alias);
            Pix = SqlFunction.getIndex(() => Pix, dr, alias);
            Troco = SqlFunction.getIndex(() => Troco, dr, alias);
            Credito = SqlFunction.getIndex(() => Credito, dr, alias);
            ContaBancaria = SqlFunction.getIndex(() => ContaBancaria, dr, alias);
            Entrada_Dinheiro = SqlFunction.getIndex(() => Entrada_Dinheiro, dr, alias);
            ContaPagar = SqlFunction.getIndex(() => ContaPagar, dr, alias);
            TrocoEntrada = SqlFunction.getIndex(() => TrocoEntrada, dr, alias);
            Credito_Troca = SqlFunction.getIndex(() => Credito_Troca, dr, alias);
            ContaBancariaEntrada = SqlFunction.getIndex(() => ContaBancariaEntrada, dr, alias);
            Credito_Devolucao = SqlFunction.getIndex(() => Credito_Devolucao, dr, alias);
            // The count columns follow the amounts, each named through its own Qtd field.
            QtdDinheiro = SqlFunction.getIndex(() => QtdDinheiro, dr, alias);
            QtdCheque = SqlFunction.getIndex(() => QtdCheque, dr, alias);
            QtdCartao = SqlFunction.getIndex(() => QtdCartao, dr, alias);
            QtdCartaoDebito = SqlFunction.getIndex(() => QtdCartaoDebito, dr, alias);
            QtdParcelado = SqlFunction.getIndex(() => QtdParcelado, dr, alias);
            QtdOutro = SqlFunction.getIndex(() => QtdOutro, dr, alias);
            QtdPix = SqlFunction.getIndex(() => QtdPix, dr, alias);
            QtdTroco = SqlFunction.getIndex(() => QtdTroco, dr, alias);
            QtdCredito = SqlFunction.getIndex(() => QtdCredito, dr, alias);
            QtdContaBancaria = SqlFunction.getIndex(() => QtdContaBancaria, dr, alias);
            QtdEntrada_Dinheiro = SqlFunction.getIndex(() => QtdEntrada_Dinheiro, dr, alias);
            QtdContaPagar = SqlFunction.getIndex(() => QtdContaPagar, dr, alias);
            QtdTrocoEntrada = SqlFunction.getIndex(() => QtdTrocoEntrada, dr, alias);
            QtdCredito_Troca = SqlFunction.getIndex(() => QtdCredito_Troca, dr, alias);
            QtdContaBancariaEntrada = SqlFunction.getIndex(() => QtdContaBancariaEntrada, dr, alias);
            QtdCredito_Devolucao = SqlFunction.getIndex(() => QtdCredito_Devolucao, dr, alias);
            QtdMovDia = SqlFunction.getIndex(() => QtdMovDia, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// This requires buildIndex on this reader first. The fields all start at 0, so without it
        /// every value would be read from column 0.
        /// </summary>
        public override RelTicketMedio fill(SqlDataReader dr)
        {
            var obj = new RelTicketMedio();
            obj.Data = dr.toDateTime(Data);
            // The operation type comes back as text, not as a number.
            obj.Tipo__Operacao = dr.toString(iTipo__Operacao);
            // The amounts are read as decimals, from Dinheiro down to Credito_Devolucao.
            obj.Dinheiro = dr.toDecimal(Dinheiro);
            obj.Cheque = dr.toDecimal(Cheque);
            obj.Cartao = dr.toDecimal(Cartao);
            obj.CartaoDebito = dr.toDecimal(CartaoDebito);
            obj.Parcelado = dr.toDecimal(Parcelado);
            obj.Outro = dr.toDecimal(Outro);
            obj.Pix = dr.toDecimal(Pix);
            obj.Troco = dr.toDecimal(Troco);
            obj.Credito = dr.toDecimal(Credito);
            obj.ContaBancaria = dr.toDecimal(ContaBancaria);
            obj.Entrada_Dinheiro = dr.toDecimal(Entrada_Dinheiro);
            obj.ContaPagar = dr.toDecimal(ContaPagar);
            obj.TrocoEntrada = dr.toDecimal(TrocoEntrada);
            obj.Credito_Troca = dr.toDecimal(Credito_Troca);
            obj.ContaBancariaEntrada = dr.toDecimal(ContaBancariaEntrada);
            obj.Credito_Devolucao = dr.toDecimal(Credito_Devolucao);
            // The counts are read as ints, in the same order as the amounts, ending with the day's
            // movement count.
            obj.QtdDinheiro = dr.toInt(QtdDinheiro);
            obj.QtdCheque = dr.toInt(QtdCheque);
            obj.QtdCartao = dr.toInt(QtdCartao);
            obj.QtdCartaoDebito = dr.toInt(QtdCartaoDebito);
            obj.QtdParcelado = dr.toInt(QtdParcelado);
            obj.QtdOutro = dr.toInt(QtdOutro);
            obj.QtdPix = dr.toInt(QtdPix);
            obj.QtdTroco = dr.toInt(QtdTroco);
            obj.QtdCredito = dr.toInt(QtdCredito);
            obj.QtdContaBancaria = dr.toInt(QtdContaBancaria);
            obj.QtdEntrada_Dinheiro = dr.toInt(QtdEntrada_Dinheiro);
            obj.QtdContaPagar = dr.toInt(QtdContaPagar);
            obj.QtdTrocoEntrada = dr.toInt(QtdTrocoEntrada);
            obj.QtdCredito_Troca = dr.toInt(QtdCredito_Troca);
            obj.QtdContaBancariaEntrada = dr.toInt(QtdContaBancariaEntrada);
            obj.QtdCredito_Devolucao = dr.toInt(QtdCredito_Devolucao);
            obj.QtdMovDia = dr.toInt(QtdMovDia);
            return obj;
        }

        public override RelTicketMedio fillJoin(SqlDataReader dr) => fill(dr);
    }
}
