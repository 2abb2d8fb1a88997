/*
 * Maps the rows of two cash summary queries on Financeiro_Caixa: totals grouped by movement type,
 * and a list of sangrias. Each query has a build method that writes column ordinals into members
 * of the shared FinanceiroCaixaDR and a fill method that reads one row through them. The build
 * must therefore run on the reader first. The two pairs write disjoint members, so building one
 * leaves the other's ordinals unchanged.
 */
using DALCore.Databases.SqlRecords;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR
{
    public class ResumoDeMovimentosFinanceiroCaixaRelatorioDR : DALCore.Databases.DataRecord<ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel>
    {
        public Financeiro_CaixaDR FinanceiroCaixaDR = new Financeiro_CaixaDR();



        public override string PK => "Ide";

        public override string TABLE_NAME => "Financeiro_Caixa";

        /// <summary>
        /// The alias is fixed as Financeiro_CaixaCoreDR rather than built from TABLE_NAME.
        /// </summary>
        public override string TABLE_ALIAS => "Financeiro_Caixa AS Financeiro_CaixaCoreDR";

        //Totalizador

        public void buildIndexTipoMovimentacaoFinanceiroCaixaForResumo(SqlDataReader dr)
        {
            // Total_Final lives on the nested MovimentoDR, so the totals query must return both
            // the caixa movement-type column and the movimento total column.
            FinanceiroCaixaDR.Tipo_Movimentacao         = SqlFunction.getIndex(() => FinanceiroCaixaDR.Tipo_Movimentacao,         dr);
            FinanceiroCaixaDR.MovimentoDR.Total_Final   = SqlFunction.getIndex(() => FinanceiroCaixaDR.MovimentoDR.Total_Final,   dr);
        }

        public ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel fillTotalFinanceiroCaixaForResumo(SqlDataReader dr)
        {
            // Returns the type the base class is bound to. Total is the movimento total, and
            // TipoMovimentacao is the caixa type read as text.
            return new ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel()
            {
                Total               = dr.toDecimal(FinanceiroCaixaDR.MovimentoDR.Total_Final),
                TipoMovimentacao    = dr.toString(FinanceiroCaixaDR.Tipo_Movimentacao),
            };
        }


        //Lista de Sangrias

        public void buildIndexListSangriaForResumoDeMovimentosCaixa(SqlDataReader dr)
        {
            // Stores five ordinals, one for each field that
            // fillListSangriasForResumoDeMovimentosCaixa copies.
            FinanceiroCaixaDR.Filial__Codigo = SqlFunction.getIndex(() => FinanceiroCaixaDR.Filial__Codigo, dr);
            FinanceiroCaixaDR.Caixa__Codigo  = SqlFunction.getIndex(() => FinanceiroCaixaDR.Caixa__Codigo,  dr);
            FinanceiroCaixaDR.Descricao      = SqlFunction.getIndex(() => FinanceiroCaixaDR.Descricao,      dr);
            FinanceiroCaixaDR.Dinheiro       = SqlFunction.getIndex(() => FinanceiroCaixaDR.Dinheiro,       dr);
            FinanceiroCaixaDR.Data           = SqlFunction.getIndex(() => FinanceiroCaixaDR.Data,           dr);
        }

        public ResumoDeMovimentosCaixaListSangriasViewModel fillListSangriasForResumoDeMovimentosCaixa(SqlDataReader dr)
        {
            // Returns ResumoDeMovimentosCaixaListSangriasViewModel rather than the base class's
            // type, so this list is read only through this method. Valor is taken from the
            // Dinheiro column.
            return new ResumoDeMovimentosCaixaListSangriasViewModel()
            {
                CaixaCodigo         = dr.toInt(FinanceiroCaixaDR.Caixa__Codigo),
                FilialCodigo        = dr.toInt(FinanceiroCaixaDR.Filial__Codigo),
                Descricao           = dr.toString(FinanceiroCaixaDR.Descricao),
                Valor               = dr.toDecimal(FinanceiroCaixaDR.Dinheiro),
                Data                = dr.toDateTime(FinanceiroCaixaDR.Data),
            };
        }
























        public override string allInsert()
        {
            // Like every base override in this class, calling it throws NotImplementedException.
            throw new NotImplementedException();
        }

        public override string allInsertValues()
        {
            throw new NotImplementedException();
        }

        public override string allUpdateValues()
        {
            throw new NotImplementedException();
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }

        public override string allFields(string alias = null)
        {
            throw new NotImplementedException();
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }

        public override SqlParameter[] getParameters(ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel obj)
        {
            throw new NotImplementedException();
        }

        public override ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel fillJoin(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }
    }
}
