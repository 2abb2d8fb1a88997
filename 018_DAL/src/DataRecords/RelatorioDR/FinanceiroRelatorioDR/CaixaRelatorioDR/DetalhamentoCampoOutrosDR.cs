/*
 * Maps the rows of three report queries into DetalhamentoCampoOutrosViewModel items: Vendas,
 * Recebimentos Conta Bancaria and Recebimentos Credito. Each query has a pair of methods. A
 * buildIndexJoin* method stores column ordinals from the reader into int members of the nested DR
 * objects, and the matching fill* method reads one row through those ordinals. The ordinals live
 * on this instance, so each fill must follow the build of its own pair on the same reader.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR
{
    public class DetalhamentoCampoOutrosDR : DALCore.Databases.DataRecord<DetalhamentoCampoOutrosViewModel>
    {
        /// <summary>
        /// These nested records hold column positions. The buildIndexJoin* methods overwrite their
        /// members, and the matching fill* method reads them back.
        /// </summary>
        public Financeiro_CaixaDR FinanceiroCaixaDR = new Financeiro_CaixaDR();
        public Financeiro_ContaDR FinanceiroContaDR = new Financeiro_ContaDR();
        public ContaBancariaMovDR ContaBancariaMovDR = new ContaBancariaMovDR();

        public override string TABLE_NAME => "Financeiro_Caixa_Mov";
        /// <summary>
        /// Evaluates to "Financeiro_Caixa_Mov as Financeiro_Caixa_MovDR".
        /// </summary>
        public override string TABLE_ALIAS => $"{TABLE_NAME} as {TABLE_NAME}DR";
        public override string PK => "Ide";

        //#Vendas

        public void buildIndexJoinVendas(SqlDataReader dr)
        {
            // Each member is replaced by the ordinal that SqlFunction.getIndex returns for that
            // same member on this reader. From then on the member is used as a column position.
            FinanceiroCaixaDR.MovimentoDR.Tipo_Operacao                       = SqlFunction.getIndex(() => FinanceiroCaixaDR.MovimentoDR.Tipo_Operacao, dr);
            FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Tipo         = SqlFunction.getIndex(() => FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Tipo, dr);
            FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Valor        = SqlFunction.getIndex(() => FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Valor, dr);
        }

        public DetalhamentoCampoOutrosViewModel fillVendas(SqlDataReader dr)
        {
            // Reads one row through the three ordinals that buildIndexJoinVendas stored on the
            // same reader.
            return new DetalhamentoCampoOutrosViewModel()
            {
                Tipo            = dr.toString(FinanceiroCaixaDR.MovimentoDR.Tipo_Operacao),
                TipoRecebimento = dr.toString(FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Tipo),
                Valor           = dr.toDecimal(FinanceiroCaixaDR.MovimentoDR.Movimento_FinanceiroDR.Valor)
            };
        }



        //#Recebimentos Conta Bancaria

        public void buildIndexJoinRecebimentosContaBancaria(SqlDataReader dr)
        {
            // Only the value column is located here, because fillRecebimentosContaBancaria takes
            // its two descriptive fields from enum descriptions rather than from the row.
            ContaBancariaMovDR.Valor = SqlFunction.getIndex(() => ContaBancariaMovDR.Valor, dr);
        }

        public DetalhamentoCampoOutrosViewModel fillRecebimentosContaBancaria(SqlDataReader dr)
        {
            // Every row yields the same Tipo and TipoRecebimento, the descriptions of
            // TIPO_MOVIMENTACAO.RECEBIMENTO and TIPO.BANCARIO. Only Valor varies per row.
            return new DetalhamentoCampoOutrosViewModel()
            {
                Tipo            = Financeiro_Caixa.TIPO_MOVIMENTACAO.RECEBIMENTO.toStringDescription(),
                TipoRecebimento = Financeiro_Conta.TIPO.BANCARIO.toStringDescription(),
                Valor           = dr.toDecimal(ContaBancariaMovDR.Valor)
            };
        }



        //#Recebimentos Credito

        public void buildIndexJoinRecebimentosCredito(SqlDataReader dr)
        {
            // Tipo_Movimentacao sits on FinanceiroCaixaDR itself, not on its MovimentoDR, so this
            // build leaves the ordinals written by buildIndexJoinVendas untouched.
            FinanceiroCaixaDR.Tipo_Movimentacao = SqlFunction.getIndex(() => FinanceiroCaixaDR.Tipo_Movimentacao, dr);
            FinanceiroContaDR.Tipo_Recebimento  = SqlFunction.getIndex(() => FinanceiroContaDR.Tipo_Recebimento, dr);
            FinanceiroContaDR.Valor_Quitado     = SqlFunction.getIndex(() => FinanceiroContaDR.Valor_Quitado, dr);
        }

        public DetalhamentoCampoOutrosViewModel fillRecebimentosCredito(SqlDataReader dr)
        {
            // Valor is the Valor_Quitado column passed through inverterPositivoNegativo before it
            // is stored.
            return new DetalhamentoCampoOutrosViewModel()
            {
                Tipo            = dr.toString(FinanceiroCaixaDR.Tipo_Movimentacao),
                TipoRecebimento = dr.toString(FinanceiroContaDR.Tipo_Recebimento),
                Valor           = dr.toDecimal(FinanceiroContaDR.Valor_Quitado).inverterPositivoNegativo()
            };
        }



        //#Sem uso
        public override string allFields(string alias = null) { throw new NotImplementedException(); }

        /// <summary>
        /// Like allFields above, this and the other base overrides throw NotImplementedException.
        /// Reads go only through the three pairs.
        /// </summary>
        public override string allInsert() { throw new NotImplementedException(); }

        public override string allInsertValues() { throw new NotImplementedException(); }

        public override string allUpdateValues() { throw new NotImplementedException(); }

        public override void buildIndex(SqlDataReader dr, string alias = null) { throw new NotImplementedException(); }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) { throw new NotImplementedException(); }

        public override DetalhamentoCampoOutrosViewModel fill(SqlDataReader dr) { throw new NotImplementedException(); }

        public override DetalhamentoCampoOutrosViewModel fillJoin(SqlDataReader dr) { throw new NotImplementedException(); }

        public override SqlParameter[] getParameters(DetalhamentoCampoOutrosViewModel obj) { throw new NotImplementedException(); }
    }
}
