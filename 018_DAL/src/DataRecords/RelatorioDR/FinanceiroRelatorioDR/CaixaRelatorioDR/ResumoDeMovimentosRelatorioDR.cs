/*
 * Turns the result sets of a cash-register movement summary into view models: single sales, totals
 * per salesperson, totals per register, overall totals, totals per payment type, and received
 * payments. Each result set has a buildIndex method that stores column positions in the nested
 * MovimentoDR holders, and a matching fill method that reads the current row through those
 * positions. Several build methods write the same holders, such as Filial__Codigo, Caixa__Codigo,
 * Total_Final, Cli_ForDR.Nome and the Movimento_FinanceiroDR fields. For that reason, a reader's
 * own build must run after any other build and before its fill calls. The generic DataRecord
 * overrides all throw NotImplementedException.
 */
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Security.Cryptography;
using DALCore;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using Util.Extensions;
using DALCore.Databases;

namespace DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR
{
    public class ResumoDeMovimentosRelatorioDR : DataRecord<ResumoDeMovimentosVendasViewModel>
    {
        /// <summary>
        /// These three are the only inherited members with real values here; the alias string
        /// carries the table name together with its alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "Movimento";
        public override string TABLE_ALIAS { get; } = "Movimento AS MovimentoCoreDR";
        public override string PK => "Ide";
        /// <summary>
        /// MovimentoDR and its nested holders (Cli_ForDR, VendedorDR, CaixaDR, the note holders,
        /// Movimento_ProdutoDR and Movimento_FinanceiroDR) keep every column position that the fill
        /// methods below read.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Financeiro_CaixaDR FinanceiroCaixaDR = new Financeiro_CaixaDR();
        public ResumoDeMovimentoGraficoTrezeMesesRelatorioDR ResumoDeMovimentoGraficoTrezeMesesViewModelDR = new ResumoDeMovimentoGraficoTrezeMesesRelatorioDR();

        /// <summary>
        /// These are position slots for grouped salesperson columns that have no member on
        /// MovimentoDR. buildIndexJoinTotalizadorVendedorForResumo sets the discount and count
        /// slots, and fillJoinTotalizadorVendedorForResumoMovimento reads them.
        /// </summary>
        public int TotalVendasAgrupadoVendedor;
        public int TotalDescontoAgrupadoVendedor;
        public int QuantidadeVendasAgrupadoVendedor;
        public int PercentualDescontoVendasPorVendedor;

        /// <summary>
        /// Prepares positions for fillJoinMovimentoForResumo, which maps one row per sale. The
        /// client and salesperson names are looked up through their nested holders, and the note
        /// numbers through three separate note holders.
        /// </summary>
        public void buildIndexJoinMovimentoForResumo(SqlDataReader dr)
        {
            MovimentoDR.Ide = SqlFunction.getIndex(() => MovimentoDR.Ide, dr);
            MovimentoDR.Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr);
            MovimentoDR.Total_Final = SqlFunction.getIndex(() => MovimentoDR.Total_Final, dr);
            MovimentoDR.Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr);
            MovimentoDR.Efetivado_Data = SqlFunction.getIndex(() => MovimentoDR.Efetivado_Data, dr);

            MovimentoDR.Cli_ForDR.Nome = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Nome, dr);
            MovimentoDR.VendedorDR.Nome = SqlFunction.getIndex(() => MovimentoDR.VendedorDR.Nome, dr);

            MovimentoDR.Caixa__Codigo = SqlFunction.getIndex(() => MovimentoDR.Caixa__Codigo, dr);
            MovimentoDR.Total_Desconto = SqlFunction.getIndex(() => MovimentoDR.Total_Desconto, dr);
            MovimentoDR.Total_Final = SqlFunction.getIndex(() => MovimentoDR.Total_Final, dr);

            // Unlike the NFe lookup, the NFCe and CFe lookups pass an extra string to getIndex.
            // The fill method reads the NFCe and NFe numbers as ints.
            MovimentoDR.NFCeDR.Numero_Nota = SqlFunction.getIndex(() => MovimentoDR.NFCeDR.Numero_Nota, dr, "NFCe");
            MovimentoDR.NFeDR.Numero_Nota = SqlFunction.getIndex(() => MovimentoDR.NFeDR.Numero_Nota, dr);
            MovimentoDR.CFeDR.Numero_Nota = SqlFunction.getIndex(() => MovimentoDR.CFeDR.Numero_Nota, dr, "Cfe");
            MovimentoDR.Valor_Outro = SqlFunction.getIndex(() => MovimentoDR.Valor_Outro, dr);
        }

        /// <summary>
        /// Prepares positions for the per-salesperson totals. The summed sale value reuses the
        /// Total_Final slot, while the discount sum and sale count use this record's own fields
        /// rather than MovimentoDR.
        /// </summary>
        public void buildIndexJoinTotalizadorVendedorForResumo(SqlDataReader dr)
        {
            MovimentoDR.VendedorDR.Ide = SqlFunction.getIndex(() => MovimentoDR.VendedorDR.Ide, dr);
            MovimentoDR.VendedorDR.Nome = SqlFunction.getIndex(() => MovimentoDR.VendedorDR.Nome, dr);
            MovimentoDR.Total_Final = SqlFunction.getIndex(() => MovimentoDR.Total_Final, dr);
            TotalDescontoAgrupadoVendedor = SqlFunction.getIndex(() => TotalDescontoAgrupadoVendedor, dr);
            QuantidadeVendasAgrupadoVendedor = SqlFunction.getIndex(() => QuantidadeVendasAgrupadoVendedor, dr);
        }

        /// <summary>
        /// The per-register totals need only the register code, name and Total_Final. Running this
        /// replaces the Total_Final position left by any other build.
        /// </summary>
        public void buildIndexJoinTotalizadorCaixasForResumo(SqlDataReader dr)
        {
            MovimentoDR.CaixaDR.Codigo = SqlFunction.getIndex(() => MovimentoDR.CaixaDR.Codigo, dr);
            MovimentoDR.CaixaDR.Nome = SqlFunction.getIndex(() => MovimentoDR.CaixaDR.Nome, dr);
            MovimentoDR.Total_Final = SqlFunction.getIndex(() => MovimentoDR.Total_Final, dr);
        }

        /// <summary>
        /// For the overall totals, fillJoinTotalizadoresForResumoMovimento reads the Ide position
        /// as an int for QuantidadeVendas, so that column must hold a number. The other sums come
        /// from Movimento_ProdutoDR columns.
        /// </summary>
        public void buildIndexJoinTotalizadoresForResumo(SqlDataReader dr)
        {
            MovimentoDR.Ide = SqlFunction.getIndex(() => MovimentoDR.Ide, dr);

            // Movimento_ProdutoDR
            MovimentoDR.Movimento_ProdutoDR.Valor_Final = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.Valor_Final, dr);
            MovimentoDR.Movimento_ProdutoDR.Desc_Valor = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.Desc_Valor, dr);
            MovimentoDR.Movimento_ProdutoDR.Total_Custo = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.Total_Custo, dr);
            MovimentoDR.Movimento_ProdutoDR.Valor_Outro = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.Valor_Outro, dr);
        }

        // MOVIMENTO-FINANCEIRO
        public void buildIndexForResumoMovimentoFormaPagamentoTotal(SqlDataReader dr)
        {
            // Totals per payment type need only the amount and the type. This overwrites the same
            // two positions that the received-payments build sets.
            MovimentoDR.Movimento_FinanceiroDR.Valor = SqlFunction.getIndex(() => MovimentoDR.Movimento_FinanceiroDR.Valor, dr);
            MovimentoDR.Movimento_FinanceiroDR.Tipo = SqlFunction.getIndex(() => MovimentoDR.Movimento_FinanceiroDR.Tipo, dr);
        }

        /// <summary>
        /// Sets positions for received payments per register. It shares Filial__Codigo,
        /// Caixa__Codigo and Cli_ForDR.Nome with the sales build, so running it replaces those
        /// positions.
        /// </summary>
        public void buildIndexJoinRecebimentoFinanceiroForResumoMovimentoCaixa(SqlDataReader dr)
        {
            MovimentoDR.Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr);

            MovimentoDR.Caixa__Codigo = SqlFunction.getIndex(() => MovimentoDR.Caixa__Codigo, dr);
            MovimentoDR.Tipo = SqlFunction.getIndex(() => MovimentoDR.Tipo, dr);

            MovimentoDR.EfetivadoFinanceiroData = SqlFunction.getIndex(() => MovimentoDR.EfetivadoFinanceiroData, dr);
            MovimentoDR.Movimento_FinanceiroDR.Tipo = SqlFunction.getIndex(() => MovimentoDR.Movimento_FinanceiroDR.Tipo, dr);
            MovimentoDR.Cli_ForDR.Nome = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Nome, dr);
            MovimentoDR.Movimento_FinanceiroDR.Valor = SqlFunction.getIndex(() => MovimentoDR.Movimento_FinanceiroDR.Valor, dr);

        }

        /// <summary>
        /// Maps one sale: Total_Final becomes ValorVenda, Valor_Outro becomes Acrescimo and
        /// Total_Desconto becomes Desconto.
        /// </summary>
        public ResumoDeMovimentosVendasViewModel fillJoinMovimentoForResumo(SqlDataReader dr)
        {
            return new ResumoDeMovimentosVendasViewModel()
            {
                IdeVenda = dr.toGuid(MovimentoDR.Ide),
                Sequencia = dr.toInt(MovimentoDR.Sequencia),
                DataMovimento = dr.toDateTime(MovimentoDR.Efetivado_Data),
                ClienteNome = dr.toString(MovimentoDR.Cli_ForDR.Nome),
                FilialCodigo = dr.toInt(MovimentoDR.Filial__Codigo),
                ValorVenda = dr.toDecimal(MovimentoDR.Total_Final),
                NfceNumero = dr.toInt(MovimentoDR.NFCeDR.Numero_Nota),
                NfeNumero = dr.toInt(MovimentoDR.NFeDR.Numero_Nota),
                VendedorNome = dr.toString(MovimentoDR.VendedorDR.Nome),
                CaixaCodigo = dr.toInt(MovimentoDR.Caixa__Codigo),
                Acrescimo = dr.toDecimal(MovimentoDR.Valor_Outro),
                Desconto = dr.toDecimal(MovimentoDR.Total_Desconto)
            };
        }

        /// <summary>
        /// QuantidadeVendas and TotalDesconto are read through this record's own slot fields.
        /// TotalVendas is read through the Total_Final slot, which must be the one set by
        /// buildIndexJoinTotalizadorVendedorForResumo.
        /// </summary>
        public ResumoDeMovimentosVendedoresViewModel fillJoinTotalizadorVendedorForResumoMovimento(SqlDataReader dr)
        {
            return new ResumoDeMovimentosVendedoresViewModel()
            {
                IdeVendedor = dr.toGuid(MovimentoDR.VendedorDR.Ide),
                VendedorNome = dr.toString(MovimentoDR.VendedorDR.Nome),
                QuantidadeVendas = dr.toInt(QuantidadeVendasAgrupadoVendedor),
                TotalVendas = dr.toDecimal(MovimentoDR.Total_Final),
                TotalDesconto = dr.toDecimal(TotalDescontoAgrupadoVendedor)
            };
        }

        /// <summary>
        /// Reads register code, name and the summed Total_Final set by
        /// buildIndexJoinTotalizadorCaixasForResumo.
        /// </summary>
        public ResumoDeMovimentosTotalizadoresCaixaViewModel fillTotalizadorJoinCaixaForResumoMovimento(SqlDataReader dr)
        {
            return new ResumoDeMovimentosTotalizadoresCaixaViewModel()
            {
                CaixaCodigo = dr.toInt(MovimentoDR.CaixaDR.Codigo),
                CaixaNome = dr.toString(MovimentoDR.CaixaDR.Nome),
                ValorTotal = dr.toDecimal(MovimentoDR.Total_Final)
            };
        }

        /// <summary>
        /// Maps one totals row, with every value taken from the positions set in
        /// buildIndexJoinTotalizadoresForResumo.
        /// </summary>
        public ResumoDeMovimentosTotalizadoresViewModel fillJoinTotalizadoresForResumoMovimento(SqlDataReader dr)
        {
            return new ResumoDeMovimentosTotalizadoresViewModel()
            {
                QuantidadeVendas = dr.toInt(MovimentoDR.Ide),
                ValorTotalDeVendas = dr.toDecimal(MovimentoDR.Movimento_ProdutoDR.Valor_Final),
                TotalDesconto = dr.toDecimal(MovimentoDR.Movimento_ProdutoDR.Desc_Valor),
                CustoTotalVendas = dr.toDecimal(MovimentoDR.Movimento_ProdutoDR.Total_Custo),
                TotalAcrescimos = dr.toDecimal(MovimentoDR.Movimento_ProdutoDR.Valor_Outro)
            };
        }

        /// <summary>
        /// Returns the Movimento_Financeiro entity rather than a view model, and sets only Valor
        /// and Tipo.
        /// </summary>
        public Movimento_Financeiro fillFormaPagamentoTotalForResumoDeMovimento(SqlDataReader dr)
        {
            return new Movimento_Financeiro()
            {
                Valor = dr.toDecimal(MovimentoDR.Movimento_FinanceiroDR.Valor),
                Tipo = dr.toString(MovimentoDR.Movimento_FinanceiroDR.Tipo)
            };
        }

        /// <summary>
        /// The date here comes from EfetivadoFinanceiroData, not from Efetivado_Data as in the
        /// sales fill.
        /// </summary>
        public ResumoDeMovimentosCaixaRecebimentoViewModel fillJoinRecebimentoFinanceiroForResumoMovimentoCaixa(SqlDataReader dr)
        {
            return new ResumoDeMovimentosCaixaRecebimentoViewModel()
            {
                FilialCodigo = dr.toInt(MovimentoDR.Filial__Codigo),
                CaixaCodigo = dr.toInt(MovimentoDR.Caixa__Codigo),
                TipoMovimentacao = dr.toString(MovimentoDR.Tipo),
                Data = dr.toDateTime(MovimentoDR.EfetivadoFinanceiroData),
                TipoRecebimento = dr.toString(MovimentoDR.Movimento_FinanceiroDR.Tipo),
                Cliente = dr.toString(MovimentoDR.Cli_ForDR.Nome),
                Valor = dr.toDecimal(MovimentoDR.Movimento_FinanceiroDR.Valor)
            };
        }





        /// <summary>
        /// None of the generic DataRecord operations is available for this view model, and each
        /// override throws.
        /// </summary>
        public override SqlParameter[] getParameters(ResumoDeMovimentosVendasViewModel obj)
        {
            throw new NotImplementedException();
        }

        public override string allInsert()
        {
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

        public override ResumoDeMovimentosVendasViewModel fillJoin(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override ResumoDeMovimentosVendasViewModel fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }
    }
}
