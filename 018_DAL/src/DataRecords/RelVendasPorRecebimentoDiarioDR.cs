/*
 * Maps rows of the payment-form query onto RelVendasPorRecebimentoDiario. buildIndex resolves, for
 * one reader, the ordinals of the register code and name, the operation type, the day and each
 * payment-form sum, and keeps them in the int fields. fill then converts every row through those
 * ordinals, so it depends on buildIndex having run on the same reader. buildIndexJoin and fillJoin
 * only forward to these two.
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
    /// The sales by payment form report: per register, day and operation type, the amount of each
    /// payment form (the sums that the BLL selects under this record's fields).
    /// </summary>
    public class RelVendasPorRecebimentoDiarioDR : DataRecord<RelVendasPorRecebimentoDiario>
    {
        /// <summary>
        /// Every field here is a column ordinal, not an amount; each stays 0 until buildIndex runs.
        /// </summary>
        public int Data;
        public int Dinheiro;
        public int Cheque;
        public int Cartao;
        public int CartaoDebito;
        public int Parcelado;
        public int Outro;
        public int Troco;
        public int Credito;
        public int ContaBancaria;
        public int Entrada_Dinheiro;
        public int ContaPagar;
        public int TrocoEntrada;
        public int Credito_Troca;
        public int ContaBancariaEntrada;
        public int Credito_Devolucao;
        public int Pix;
        /// <summary>
        /// The i-prefixed fields keep the ordinals of columns named after other records' members,
        /// while the fields above are looked up under their own names.
        /// </summary>
        public int iCaixaCodigo;
        public int iCaixaNome;
        public int iTipo__Operacao;

        public CaixaDR CaixaDR = new CaixaDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendasPorRecebimentoDiario obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The register code, register name and operation type are found under CaixaDR's and
            // MovimentoDR's member names, with the same alias passed as for the sums.
            iCaixaCodigo = SqlFunction.getIndex(() => CaixaDR.Codigo, dr, alias);
            iCaixaNome = SqlFunction.getIndex(() => CaixaDR.Nome, dr, alias);
            iTipo__Operacao = SqlFunction.getIndex(() => MovimentoDR.Tipo_Operacao, dr, alias);
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Dinheiro = SqlFunction.getIndex(() => Dinheiro, dr, alias);
            Cheque = SqlFunction.getIndex(() => Cheque, dr, alias);
            Cartao = SqlFunction.getIndex(() => Cartao, dr, alias);
            CartaoDebito = SqlFunction.getIndex(() => CartaoDebito, dr, alias);
            Parcelado = SqlFunction.getIndex(() => Parcelado, dr, alias);
            Outro = SqlFunction.getIndex(() => Outro, dr, alias);
            Troco = SqlFunction.getIndex(() => Troco, dr, alias);
            Credito = SqlFunction.getIndex(() => Credito, dr, alias);
            ContaBancaria = SqlFunction.getIndex(() => ContaBancaria, dr, alias);
            Entrada_Dinheiro = SqlFunction.getIndex(() => Entrada_Dinheiro, dr, alias);
            ContaPagar = SqlFunction.getIndex(() => ContaPagar, dr, alias);
            TrocoEntrada = SqlFunction.getIndex(() => TrocoEntrada, dr, alias);
            Credito_Troca = SqlFunction.getIndex(() => Credito_Troca, dr, alias);
            ContaBancariaEntrada = SqlFunction.getIndex(() => ContaBancariaEntrada, dr, alias);
            Credito_Devolucao = SqlFunction.getIndex(() => Credito_Devolucao, dr, alias);
            Pix = SqlFunction.getIndex(() => Pix, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendasPorRecebimentoDiario fill(SqlDataReader dr)
        {
            var obj = new RelVendasPorRecebimentoDiario();
            // Caixa is written into without being created here, so RelVendasPorRecebimentoDiario
            // must already hold a non-null Caixa.
            obj.Caixa.Codigo = dr.toInt(iCaixaCodigo);
            obj.Caixa.Nome = dr.toString(iCaixaNome);
            // The operation type is read as a string and the register code as int; the day comes
            // back as DateTime.
            obj.Tipo__Operacao = dr.toString(iTipo__Operacao);
            obj.Data = dr.toDateTime(Data);
            // Every payment-form value, the change and credit columns included, is read as
            // decimal; fill does no arithmetic between them, so any balance between Troco and the
            // payments is left to whoever reads the object.
            obj.Dinheiro = dr.toDecimal(Dinheiro);
            obj.Cheque = dr.toDecimal(Cheque);
            obj.Cartao = dr.toDecimal(Cartao);
            obj.CartaoDebito = dr.toDecimal(CartaoDebito);
            obj.Parcelado = dr.toDecimal(Parcelado);
            obj.Outro = dr.toDecimal(Outro);
            obj.Troco = dr.toDecimal(Troco);
            obj.Credito = dr.toDecimal(Credito);
            obj.ContaBancaria = dr.toDecimal(ContaBancaria);
            obj.Entrada_Dinheiro = dr.toDecimal(Entrada_Dinheiro);
            obj.ContaPagar = dr.toDecimal(ContaPagar);
            obj.TrocoEntrada = dr.toDecimal(TrocoEntrada);
            obj.Credito_Troca = dr.toDecimal(Credito_Troca);
            obj.ContaBancariaEntrada = dr.toDecimal(ContaBancariaEntrada);
            obj.Credito_Devolucao = dr.toDecimal(Credito_Devolucao);
            obj.Pix = dr.toDecimal(Pix);
            return obj;
        }

        public override RelVendasPorRecebimentoDiario fillJoin(SqlDataReader dr) => fill(dr);
    }
}
