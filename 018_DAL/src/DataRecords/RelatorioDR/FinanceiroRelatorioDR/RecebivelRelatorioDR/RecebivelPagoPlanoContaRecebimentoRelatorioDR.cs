/*
 * Turns each reader row into a RecebivelPagoPlanoContaRecebimentoRelatorio. The row gives a date
 * from the financial account's Quitacao column, the account's plan code and name, and ten amounts
 * from the cash-register columns (Dinheiro, Troco, Cheque, the two card kinds, three Parcelamento
 * kinds, Pix and Outros). The int fields hold column positions. buildIndexJoin fills them from the
 * reader once, and fillJoin then reads every row through them, so the two must be called in that
 * order on the same reader. The query must return the columns named by the FinanceiroContaDR and
 * FinanceiroCaixaDR members used in the lookups.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports.FinanceiroRelatorios.RecebivelRelatorio;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.RecebivelRelatorioDR
{
    public class RecebivelPagoPlanoContaRecebimentoRelatorioDR : DataRecord<RecebivelPagoPlanoContaRecebimentoRelatorio>
    {

        /// <summary>
        /// Column positions, not values; each one stays 0 until buildIndexJoin runs, so a fillJoin
        /// call before it would read every value from the first column.
        /// </summary>
        public int Data;
        public int PlanoConta__Codigo;
        public int PlanoConta__Nome;

        public int Dinheiro;
        public int Troco;
        public int Cheque;
        public int CartaoCredito;
        public int CartaoDebito;        
        public int ParceladoBoleto;
        public int ParceladoCarne;
        public int ParceladoCarteira;
        
        public int Pix;
        public int Outro;

        /// <summary>
        /// Data comes from the account's Quitacao, and the plan name from the nested PlanoConta1DR
        /// record; the same alias is passed to every lookup.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            Data = SqlFunction.getIndex(() => FinanceiroContaDR.Quitacao, dr, alias);
            PlanoConta__Codigo = SqlFunction.getIndex(() => FinanceiroContaDR.Plano_Conta__Codigo, dr, alias);
            PlanoConta__Nome = SqlFunction.getIndex(() => FinanceiroContaDR.PlanoConta1DR.Nome, dr, alias);

            Dinheiro = SqlFunction.getIndex(() => FinanceiroCaixaDR.Dinheiro, dr, alias);
            Troco = SqlFunction.getIndex(() => FinanceiroCaixaDR.Troco, dr, alias);
            Cheque = SqlFunction.getIndex(() => FinanceiroCaixaDR.Cheque, dr, alias);
            CartaoCredito = SqlFunction.getIndex(() => FinanceiroCaixaDR.Cartao_Credito, dr, alias);
            CartaoDebito = SqlFunction.getIndex(() => FinanceiroCaixaDR.Cartao_Debito, dr, alias);            
            ParceladoBoleto = SqlFunction.getIndex(() => FinanceiroCaixaDR.Parcelamento_Boleto, dr, alias);
            ParceladoCarne = SqlFunction.getIndex(() => FinanceiroCaixaDR.Parcelamento_Carne, dr, alias);
            ParceladoCarteira = SqlFunction.getIndex(() => FinanceiroCaixaDR.Parcelamento_Carteira, dr, alias);                        
            
            Pix = SqlFunction.getIndex(() => FinanceiroCaixaDR.Pix, dr, alias);
            Outro = SqlFunction.getIndex(() => FinanceiroCaixaDR.Outros, dr, alias);
        }

        /// <summary>
        /// Each value is converted by its type, and every payment amount, Troco included, is read
        /// as its own decimal without being combined with the others.
        /// </summary>
        public override RecebivelPagoPlanoContaRecebimentoRelatorio fillJoin(SqlDataReader dr)
        {
            var retorno = new RecebivelPagoPlanoContaRecebimentoRelatorio();
            retorno.Data = dr.toDateTime(Data);
            retorno.PlanoConta__Codigo = dr.toInt(PlanoConta__Codigo);
            retorno.PlanoConta__Nome = dr.toString(PlanoConta__Nome);
            retorno.Dinheiro = dr.toDecimal(Dinheiro);
            retorno.Troco = dr.toDecimal(Troco);
            retorno.Cheque = dr.toDecimal(Cheque);
            retorno.CartaoCredito = dr.toDecimal(CartaoCredito);
            retorno.CartaoDebito = dr.toDecimal(CartaoDebito);
            retorno.ParceladoBoleto = dr.toDecimal(ParceladoBoleto);
            retorno.ParceladoCarne = dr.toDecimal(ParceladoCarne);
            retorno.ParceladoCarteira = dr.toDecimal(ParceladoCarteira);
            retorno.Pix = dr.toDecimal(Pix);
            retorno.Outro = dr.toDecimal(Outro);
            return retorno;
        }

        public override string TABLE_NAME => "RecebivelPagoPlanoContaRecebimentoRelatorio";

        /// <summary>
        /// Yields "RecebivelPagoPlanoContaRecebimentoRelatorio AS
        /// RecebivelPagoPlanoContaRecebimentoRelatorioDR", a table name and alias built from
        /// TABLE_NAME.
        /// </summary>
        public override string TABLE_ALIAS => TABLE_NAME + " AS " + TABLE_NAME + "DR";

        public override string PK => throw new NotImplementedException();

        public override SqlParameter[] getParameters(RecebivelPagoPlanoContaRecebimentoRelatorio obj) => throw new NotImplementedException();

        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override RecebivelPagoPlanoContaRecebimentoRelatorio fill(SqlDataReader dr) => throw new NotImplementedException();
        public override void buildIndex(SqlDataReader dr, string alias = null) => throw new NotImplementedException();
        /// <summary>
        /// These two records supply the cash-register and account members that buildIndexJoin looks
        /// up.
        /// </summary>
        public Financeiro_CaixaDR FinanceiroCaixaDR = new Financeiro_CaixaDR();
        public Financeiro_ContaDR FinanceiroContaDR = new Financeiro_ContaDR();

        public override string allFields(string alias = null) => throw new NotImplementedException();
    }
}
