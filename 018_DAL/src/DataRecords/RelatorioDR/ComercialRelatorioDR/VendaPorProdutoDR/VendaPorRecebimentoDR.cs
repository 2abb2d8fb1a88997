/*
 * Maps rows of a sales-by-payment-type report into two result shapes. buildIndex looks up the date
 * column through MovimentoDR, one column for each of Dinheiro, Cheque, Cartao, CartaoDebito,
 * Parcelado, Troco, ContaBancaria, Outro, Pix and Credito, and the movTotalFinal column. fill
 * turns a row into RelVendasPorRecebimentoDiario using those indexes.
 * buildIndexNfeEmitidaComTipoDePagamento adds the branch, seller, sequence, NF-e and
 * operation-type columns to that layout. fillNfeEmitdaComTipoDePagamentoRelatorio reads the
 * combined layout into NfeEmitidaComTipoDePagamentoRelatorio. The join overrides delegate to the
 * plain methods.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using Entity.Reports.ComercialRelatorio.DfeRelatorio;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaPorProdutoDR
{
    public class VendaPorRecebimentoDR : DataRecord<RelVendasPorRecebimentoDiario>
    {
        /// <summary>
        /// Each int field is a column index for the matching report value, set by the buildIndex
        /// methods. The date index is stored in MovimentoDR.Data, not in this record's Data field.
        /// </summary>
        public int Data;
        public int Data_Emissao;
        public int Dinheiro;
        public int Cheque;
        public int Cartao;
        public int Parcelado;
        public int Troco;
        public int Outro;
        public int Credito;
        public int Entrada_Dinheiro;
        public int Credito_Troca;
        public int Credito_Devolucao;
        public int CartaoDebito;
        public int ContaBancaria;
        public int ContaBancariaEntrada;
        public int TrocoEntrada;
        public int ContaPagar;
        public int Tipo__Operacao;
        public int movTotalFinal;
        public int Pix;

        public MovimentoDR MovimentoDR = new MovimentoDR();

        public override string TABLE_NAME => throw new System.NotImplementedException();

        public override string TABLE_ALIAS => throw new System.NotImplementedException();

        public override string PK => throw new System.NotImplementedException();

        public override SqlParameter[] getParameters(RelVendasPorRecebimentoDiario obj)
        {
            throw new System.NotImplementedException();
        }

        public override string allInsert()
        {
            throw new System.NotImplementedException();
        }

        public override string allInsertValues()
        {
            throw new System.NotImplementedException();
        }

        public override string allUpdateValues()
        {
            throw new System.NotImplementedException();
        }

        public override string allFields(string alias = null)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Assumes buildIndex ran on this reader. The date is read as a DateTime through
        /// MovimentoDR.Data, and every payment amount and the total are read as decimals. It reads
        /// none of the NF-e or movement fields, so it works after either index method.
        /// </summary>
        public override RelVendasPorRecebimentoDiario fill(SqlDataReader dr)
        {
            var entity = new RelVendasPorRecebimentoDiario();

            entity.Data = dr.toDateTime(this.MovimentoDR.Data);
            entity.Dinheiro = dr.toDecimal(Dinheiro);
            entity.Cheque = dr.toDecimal(Cheque);
            entity.Cartao = dr.toDecimal(Cartao);
            entity.CartaoDebito = dr.toDecimal(CartaoDebito);
            entity.Parcelado = dr.toDecimal(Parcelado);
            entity.Troco = dr.toDecimal(Troco);
            entity.ContaBancaria = dr.toDecimal(ContaBancaria);
            entity.Outro = dr.toDecimal(Outro);
            entity.movTotalFinal = dr.toDecimal(movTotalFinal);
            entity.Pix = dr.toDecimal(Pix);
            entity.Credito = dr.toDecimal(Credito);

            return entity;
        }

        /// <summary>
        /// Calls buildIndex first so the payment and total columns are resolved, then adds the
        /// extra columns. Neither step passes an alias. The extra indexes are written into the
        /// fields of MovimentoDR and its NFeDR, which is where
        /// fillNfeEmitdaComTipoDePagamentoRelatorio reads them.
        /// </summary>
        public void buildIndexNfeEmitidaComTipoDePagamento(SqlDataReader dr)
        {
            this.buildIndex(dr);
            this.MovimentoDR.Filial__Codigo = SqlFunction.getIndex<int>(() => this.MovimentoDR.Filial__Codigo, dr);
            this.MovimentoDR.Vendedor__Codigo = SqlFunction.getIndex<int>(() => this.MovimentoDR.Vendedor__Codigo, dr);
            this.MovimentoDR.Sequencia = SqlFunction.getIndex<int>(() => this.MovimentoDR.Sequencia, dr);
            this.MovimentoDR.NFeDR.Serie = SqlFunction.getIndex<int>(() => this.MovimentoDR.NFeDR.Serie, dr);
            this.MovimentoDR.NFeDR.Numero_Nota = SqlFunction.getIndex<int>(() => this.MovimentoDR.NFeDR.Numero_Nota, dr);
            this.MovimentoDR.NFeDR.Cancelado = SqlFunction.getIndex<int>(() => this.MovimentoDR.NFeDR.Cancelado, dr);
            this.MovimentoDR.NFeDR.Inutilizada = SqlFunction.getIndex<int>(() => this.MovimentoDR.NFeDR.Inutilizada, dr);
            this.MovimentoDR.NFeDR.Codigo_Status = SqlFunction.getIndex<int>(() => this.MovimentoDR.NFeDR.Codigo_Status, dr);
            this.MovimentoDR.NFeDR.Tipo_Emissao = SqlFunction.getIndex<int>(() => this.MovimentoDR.NFeDR.Tipo_Emissao, dr);
            this.MovimentoDR.Tipo_Operacao = SqlFunction.getIndex<int>(() => this.MovimentoDR.Tipo_Operacao, dr);
        }

        /// <summary>
        /// Sets MovimentoDR.Data, not Data; both fill methods read the date from MovimentoDR.Data.
        /// Each payment column is found through this record's own field of the same name. The given
        /// alias is applied to all twelve lookups.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.MovimentoDR.Data = SqlFunction.getIndex<int>(() => this.MovimentoDR.Data, dr, alias);
            this.Dinheiro = SqlFunction.getIndex<int>(() => this.Dinheiro, dr, alias);
            this.Cheque = SqlFunction.getIndex<int>(() => this.Cheque, dr, alias);
            this.Cartao = SqlFunction.getIndex<int>(() => this.Cartao, dr, alias);
            this.CartaoDebito = SqlFunction.getIndex<int>(() => this.CartaoDebito, dr, alias);
            this.Parcelado = SqlFunction.getIndex<int>(() => this.Parcelado, dr, alias);
            this.Troco = SqlFunction.getIndex<int>(() => this.Troco, dr, alias);
            this.ContaBancaria = SqlFunction.getIndex<int>(() => this.ContaBancaria, dr, alias);
            this.Outro = SqlFunction.getIndex<int>(() => this.Outro, dr, alias);
            this.Pix = SqlFunction.getIndex<int>(() => this.Pix, dr, alias);
            this.Credito = SqlFunction.getIndex<int>(() => this.Credito, dr, alias);
            this.movTotalFinal = SqlFunction.getIndex<int>(() => this.movTotalFinal, dr, alias);
        }

        /// <summary>
        /// Joined reads use the same layout and the same alias handling as buildIndex.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Needs buildIndexNfeEmitidaComTipoDePagamento beforehand, because it reads both the
        /// payment indexes and the NF-e indexes. Cancelado and Inutilizada become bools and
        /// Tipo_Operacao becomes a string. Filial, Vendedor, Sequencia, Serie, NumeroNota,
        /// NfeCodigoStatus and NfeTipoEmissao are read as int.
        /// </summary>
        public NfeEmitidaComTipoDePagamentoRelatorio fillNfeEmitdaComTipoDePagamentoRelatorio(SqlDataReader dr)
        {
            var entity = new NfeEmitidaComTipoDePagamentoRelatorio();

            entity.Data = dr.toDateTime(this.MovimentoDR.Data);
            entity.Dinheiro = dr.toDecimal(Dinheiro);
            entity.Cheque = dr.toDecimal(Cheque);            
            entity.Cartao = dr.toDecimal(Cartao);
            entity.CartaoDebito = dr.toDecimal(CartaoDebito);
            entity.Parcelado = dr.toDecimal(Parcelado);
            entity.Troco = dr.toDecimal(Troco);
            entity.ContaBancaria = dr.toDecimal(ContaBancaria);
            entity.Outro = dr.toDecimal(Outro);
            entity.movTotalFinal = dr.toDecimal(movTotalFinal);
            entity.Pix = dr.toDecimal(Pix);
            entity.Credito = dr.toDecimal(Credito);

            entity.Filial = dr.toInt(this.MovimentoDR.Filial__Codigo);
            entity.Vendedor = dr.toInt(this.MovimentoDR.Vendedor__Codigo);
            entity.Sequencia = dr.toInt(this.MovimentoDR.Sequencia);
            entity.Serie = dr.toInt(this.MovimentoDR.NFeDR.Serie);
            entity.NumeroNota = dr.toInt(this.MovimentoDR.NFeDR.Numero_Nota);
            entity.NfeCancelado = dr.toBool(this.MovimentoDR.NFeDR.Cancelado);
            entity.NfeInutilizada = dr.toBool(this.MovimentoDR.NFeDR.Inutilizada);
            entity.NfeCodigoStatus = dr.toInt(this.MovimentoDR.NFeDR.Codigo_Status);
            entity.NfeTipoEmissao = dr.toInt(this.MovimentoDR.NFeDR.Tipo_Emissao);
            entity.Tipo__Operacao = dr.toString(this.MovimentoDR.Tipo_Operacao);

            return entity;
        }

        /// <summary>
        /// Joined rows map exactly like plain rows.
        /// </summary>
        public override RelVendasPorRecebimentoDiario fillJoin(SqlDataReader dr) => fill(dr);
    }
}
