/*
 * Maps cash-register (caixa) financial rows from SQL Server readers into entity and view-model
 * objects. Each query shape has a pair of methods. A buildIndex method resolves column ordinals
 * from the reader once and stores them in this record's own fields and in those of the related
 * record helpers. The matching fill method then reads one row using those ordinals. Because the
 * ordinals sit in shared fields, a fill method is valid only after its matching buildIndex call on
 * the same reader, and any other buildIndex call overwrites them. selectDefaultForJoin and
 * joinDefault supply the column list and join clauses for the default joined query.
 */
using Entity;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using System;
using System.Data.SqlClient;
using Util.Extensions;
using Entity.Models.View.ContaBancariaViewModels;
using Util;
using Entity.Models.View.FinanceiroCaixaMovViewModels;
using System.Linq.Expressions;

namespace DAL.DataRecords
{
    public class Financeiro_CaixaDR : DALCore.DataRecords.Financeiro_CaixaCoreDR
    {
        /// <summary>
        /// Link helper whose Ide_Pai field receives an ordinal in buildIndexForContaBancariaMov. It
        /// must be assigned before that method runs, since the method writes into it.
        /// </summary>
        public Financeiro_Caixa_LinkDR FinanceiroCaixaLinkDR;

        /// <summary>
        /// Column list matching joinDefault: this record's columns, then the Filial, Caixa and
        /// Usuario_Caixa helpers' columns, joined with commas.
        /// </summary>
        public string selectDefaultForJoin()
        {
            return this.allFields() + ", " + FilialDR.allFields() + ", " + CaixaDR.allFields() + ", " + Usuario_CaixaDR.allFields();

        }

        /// <summary>
        /// Builds the join clauses for the query whose columns come from selectDefaultForJoin; each
        /// pair of lambdas names the column on this side and the matching column on the joined
        /// table.
        /// </summary>
        public string joinDefault()
        {
            // Filial and Caixa are inner joins, so a caixa row without a matching filial code or
            // caixa Ide drops out of the result. Usuario_Caixa is a left join, so rows without a
            // user still appear, with null user columns.
            return SqlJoin.join<Int32>(SqlJoin.TIPO_JOIN.INNER_JOIN, FilialDR.TABLE_ALIAS, () => this.Filial__Codigo, () => FilialDR.Codigo, TABLE_ALIAS) + @"
                      " + SqlJoin.join<Int32>(SqlJoin.TIPO_JOIN.INNER_JOIN, CaixaDR.TABLE_ALIAS, () => this.Caixa__Ide, () => CaixaDR.Ide) + @"
                      " + SqlJoin.join<Int32>(SqlJoin.TIPO_JOIN.LEFT_JOIN, Usuario_CaixaDR.TABLE_ALIAS, () => this.Usuario_Caixa__Ide, () => Usuario_CaixaDR.Ide) + @"
                    ";
        }

        /// <summary>
        /// Select Quantidade de Pessoas Atendidades
        /// </summary>
        public Financeiro_Caixa_Mov fillTotalPessoasAtendidas(SqlDataReader dr, String alias = null)
        {
            Financeiro_Caixa_Mov financeiro_caixa_mov = new Financeiro_Caixa_Mov();
            // The count is read from ordinal 0 rather than from a resolved index, so the query
            // must return it as the first column; only QtdePessoasAtendidas is set on the returned
            // object.
            financeiro_caixa_mov.QtdePessoasAtendidas = dr.toInt(0);

            return financeiro_caixa_mov;
        }

        /// <summary>
        /// Resolves ordinals for a result carrying this record's columns plus the Filial, Caixa,
        /// Usuario_Caixa and Financeiro_Caixa_Mov columns; it must run before fillJoinMovimentacao
        /// on the same reader.
        /// </summary>
        public void buildIndexJoinMovimentacao(SqlDataReader dr, String alias = null)
        {

            // Only this record's lookup receives the alias; the related helpers resolve their
            // columns without one.
            buildIndex(dr, alias);

            FilialDR.buildIndex(dr);
            CaixaDR.buildIndex(dr);
            Usuario_CaixaDR.buildIndex(dr);
            // The movement columns are not part of selectDefaultForJoin, so a query read through
            // this pair has to select them as well.
            Financeiro_Caixa_MovDR.buildIndex(dr);
        }

        public Financeiro_Caixa fillJoinMovimentacao(SqlDataReader dr)
        {
            // fill reads this record's columns with the ordinals set by buildIndex, and each
            // related object is then filled from the same row.
            Financeiro_Caixa financeiro_caixa = fill(dr);
            financeiro_caixa.Filial = FilialDR.fill(dr);
            financeiro_caixa.Caixa = CaixaDR.fill(dr);
            financeiro_caixa.Usuario_Caixa = Usuario_CaixaDR.fill(dr);
            financeiro_caixa.Caixa_Mov = Financeiro_Caixa_MovDR.fill(dr);

            return financeiro_caixa;
        }

        /// <summary>
        /// Column list read by buildIndexForWeb and fillForWeb. The three must stay in step: a
        /// column added here is ignored until it also gets an ordinal and a fill assignment.
        /// </summary>
        public string selectForWeb()
        {
            return $@"
                {SqlField.get(() => Ide)},
                {SqlField.get(() => Movimento__Ide)},
                {SqlField.get(() => Filial__Codigo)},
                {SqlField.get(() => Caixa__Codigo)},
                {SqlField.get(() => Usuario_Caixa__Codigo)},
                {SqlField.get(() => Usuario_Caixa__Ide)},
                {SqlField.get(() => Tipo_Movimentacao)},
                {SqlField.get(() => Data)},
                {SqlField.get(() => Descricao)},
                {SqlField.get(() => Dinheiro)},
                {SqlField.get(() => Cheque)},
                {SqlField.get(() => Cartao)},
                {SqlField.get(() => Parcelamento_Boleto)},
                {SqlField.get(() => Parcelamento_Carne)},
                {SqlField.get(() => Parcelamento_Carteira)},
                {SqlField.get(() => Outros)},
                {SqlField.get(() => Troco)},
                {SqlField.get(() => Data_Alteracao)},
                {SqlField.get(() => Caixa_MovIde)},
                {SqlField.get(() => Machine_Name)},
                {SqlField.get(() => Versao)},
                {SqlField.get(() => Machine_Name_Alteracao)},
                {SqlField.get(() => Cartao_Credito)},
                {SqlField.get(() => Cartao_Debito)},
                {SqlField.get(() => TokenBridge)},
                {SqlField.get(() => Pix)},
                {SqlField.get(() => SaveWeb)},
                {SqlField.get(() => Caixa__Ide)}
                ";
        }

        /// <summary>
        /// Stores each column's ordinal in the same-named field. For example, if the reader reports
        /// Ide at ordinal 0, Ide becomes 0, and fillForWeb later reads dr.toGuid(0).
        /// </summary>
        public void buildIndexForWeb(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex<Int32>(() => Ide, dr);
            Movimento__Ide = SqlFunction.getIndex<Int32>(() => Movimento__Ide, dr);
            Filial__Codigo = SqlFunction.getIndex<Int32>(() => Filial__Codigo, dr);
            Caixa__Codigo = SqlFunction.getIndex<Int32>(() => Caixa__Codigo, dr);
            Usuario_Caixa__Codigo = SqlFunction.getIndex<Int32>(() => Usuario_Caixa__Codigo, dr);
            Usuario_Caixa__Ide = SqlFunction.getIndex<Int32>(() => Usuario_Caixa__Ide, dr);
            Tipo_Movimentacao = SqlFunction.getIndex<Int32>(() => Tipo_Movimentacao, dr);
            Data = SqlFunction.getIndex<Int32>(() => Data, dr);
            Descricao = SqlFunction.getIndex<Int32>(() => Descricao, dr);
            Dinheiro = SqlFunction.getIndex<Int32>(() => Dinheiro, dr);
            Cheque = SqlFunction.getIndex<Int32>(() => Cheque, dr);
            Cartao = SqlFunction.getIndex<Int32>(() => Cartao, dr);
            Parcelamento_Boleto = SqlFunction.getIndex<Int32>(() => Parcelamento_Boleto, dr);
            Parcelamento_Carne = SqlFunction.getIndex<Int32>(() => Parcelamento_Carne, dr);
            Parcelamento_Carteira = SqlFunction.getIndex<Int32>(() => Parcelamento_Carteira, dr);
            Outros = SqlFunction.getIndex<Int32>(() => Outros, dr);
            Troco = SqlFunction.getIndex<Int32>(() => Troco, dr);
            Data_Alteracao = SqlFunction.getIndex<Int32>(() => Data_Alteracao, dr);
            Caixa_MovIde = SqlFunction.getIndex<Int32>(() => Caixa_MovIde, dr);
            Machine_Name = SqlFunction.getIndex<Int32>(() => Machine_Name, dr);
            Versao = SqlFunction.getIndex<Int32>(() => Versao, dr);
            Machine_Name_Alteracao = SqlFunction.getIndex<Int32>(() => Machine_Name_Alteracao, dr);
            Cartao_Credito = SqlFunction.getIndex<Int32>(() => Cartao_Credito, dr);
            Cartao_Debito = SqlFunction.getIndex<Int32>(() => Cartao_Debito, dr);
            TokenBridge = SqlFunction.getIndex<Int32>(() => TokenBridge, dr);
            Pix = SqlFunction.getIndex<Int32>(() => Pix, dr);
            SaveWeb = SqlFunction.getIndex<Int32>(() => SaveWeb, dr);
            Caixa__Ide = SqlFunction.getIndex<Int32>(() => Caixa__Ide, dr);
        }

        /// <summary>
        /// Builds a new Financeiro_Caixa from the current row using the ordinals from
        /// buildIndexForWeb. Each value is converted according to its kind: Guid identifiers, int
        /// codes, strings, DateTime stamps, decimal payment amounts and a bool SaveWeb flag.
        /// </summary>
        public Financeiro_Caixa fillForWeb(SqlDataReader dr)
        {
            Financeiro_Caixa financeiro_caixa = new Financeiro_Caixa();
            financeiro_caixa.Ide = dr.toGuid(Ide);
            financeiro_caixa.Movimento__Ide = dr.toGuid(Movimento__Ide);
            financeiro_caixa.Filial__Codigo = dr.toInt(Filial__Codigo);
            financeiro_caixa.Caixa__Codigo = dr.toInt(Caixa__Codigo);
            financeiro_caixa.Usuario_Caixa__Codigo = dr.toInt(Usuario_Caixa__Codigo);
            financeiro_caixa.Usuario_Caixa__Ide = dr.toGuid(Usuario_Caixa__Ide);
            financeiro_caixa.Tipo_Movimentacao = dr.toString(Tipo_Movimentacao);
            financeiro_caixa.Data = dr.toDateTime(Data);
            financeiro_caixa.Descricao = dr.toString(Descricao);
            financeiro_caixa.Dinheiro = dr.toDecimal(Dinheiro);
            financeiro_caixa.Cheque = dr.toDecimal(Cheque);
            financeiro_caixa.Cartao = dr.toDecimal(Cartao);
            financeiro_caixa.Parcelamento_Boleto = dr.toDecimal(Parcelamento_Boleto);
            financeiro_caixa.Parcelamento_Carne = dr.toDecimal(Parcelamento_Carne);
            financeiro_caixa.Parcelamento_Carteira = dr.toDecimal(Parcelamento_Carteira);
            financeiro_caixa.Outros = dr.toDecimal(Outros);
            financeiro_caixa.Troco = dr.toDecimal(Troco);
            financeiro_caixa.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            financeiro_caixa.Caixa_MovIde = dr.toGuid(Caixa_MovIde);
            financeiro_caixa.Machine_Name = dr.toString(Machine_Name);
            financeiro_caixa.Versao = dr.toString(Versao);
            financeiro_caixa.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
            financeiro_caixa.Cartao_Credito = dr.toDecimal(Cartao_Credito);
            financeiro_caixa.Cartao_Debito = dr.toDecimal(Cartao_Debito);
            financeiro_caixa.TokenBridge = dr.toGuid(TokenBridge);
            financeiro_caixa.Pix = dr.toDecimal(Pix);
            financeiro_caixa.SaveWeb = dr.toBool(SaveWeb);
            financeiro_caixa.Caixa__Ide = dr.toGuid(Caixa__Ide);

            return financeiro_caixa;
        }

        /// <summary>
        /// Resolves ordinals for the bank-account-movement view. It writes into
        /// FinanceiroCaixaLinkDR as well as this record, so that field must be non-null first or a
        /// NullReferenceException is thrown. Cartao and Troco are not resolved here.
        /// </summary>
        public void buildIndexForContaBancariaMov(SqlDataReader dr)
        {
            FinanceiroCaixaLinkDR.Ide_Pai = SqlFunction.getIndex<Int32>(() => FinanceiroCaixaLinkDR.Ide_Pai, dr);
            Ide = SqlFunction.getIndex<Int32>(() => Ide, dr);
            Filial__Codigo = SqlFunction.getIndex<Int32>(() => Filial__Codigo, dr);
            Caixa__Codigo = SqlFunction.getIndex<Int32>(() => Caixa__Codigo, dr);
            CaixaDR.Nome = SqlFunction.getIndex<Int32>(() => CaixaDR.Nome, dr);
            Descricao = SqlFunction.getIndex<Int32>(() => Descricao, dr);
            Dinheiro = SqlFunction.getIndex<Int32>(() => Dinheiro, dr);
            Cheque = SqlFunction.getIndex<Int32>(() => Cheque, dr);
            Cartao_Credito = SqlFunction.getIndex<Int32>(() => Cartao_Credito, dr);
            Cartao_Debito = SqlFunction.getIndex<Int32>(() => Cartao_Debito, dr);
            Parcelamento_Boleto = SqlFunction.getIndex<Int32>(() => Parcelamento_Boleto, dr);
            Parcelamento_Carne = SqlFunction.getIndex<Int32>(() => Parcelamento_Carne, dr);
            Parcelamento_Carteira = SqlFunction.getIndex<Int32>(() => Parcelamento_Carteira, dr);
            Outros = SqlFunction.getIndex<Int32>(() => Outros, dr);
            Pix = SqlFunction.getIndex<Int32>(() => Pix, dr);
        }

        public FinanceiroCaixaForContaBancariaMovViewModel fillForContaBancariaMov(SqlDataReader dr)
        {
            var model = new FinanceiroCaixaForContaBancariaMovViewModel();
            // ContaBancariaMov__Ide comes from the link record's Ide_Pai ordinal, not from a
            // column of this record.
            model.ContaBancariaMov__Ide = dr.toGuid(FinanceiroCaixaLinkDR.Ide_Pai);
            model.Ide = dr.toGuid(Ide);
            model.Filial__Codigo = dr.toInt(Filial__Codigo);
            model.Caixa__Codigo = dr.toInt(Caixa__Codigo);
            // CaixaNome is read through the Caixa helper's ordinal, so the query must include the
            // caixa name column.
            model.CaixaNome = dr.toString(CaixaDR.Nome);
            model.Descricao = dr.toString(Descricao);
            model.Dinheiro = dr.toDecimal(Dinheiro);
            model.Cheque = dr.toDecimal(Cheque);
            model.CartaoCredito = dr.toDecimal(Cartao_Credito);
            model.CartaoDebito = dr.toDecimal(Cartao_Debito);
            model.ParcelamentoBoleto = dr.toDecimal(Parcelamento_Boleto);
            model.ParcelamentoCarne = dr.toDecimal(Parcelamento_Carne);
            model.ParcelamentoCarteira = dr.toDecimal(Parcelamento_Carteira);
            model.Outros = dr.toDecimal(Outros);
            model.Pix = dr.toDecimal(Pix);
            return model;
        }

        /// <summary>
        /// Resolves ordinals for a balance row that carries CartaoVoucher and ContaBancaria besides
        /// the payment columns; selectForWeb does not list these two, so the balance query must
        /// supply them itself.
        /// </summary>
        public void buildIndexForSaldoFinalCaixaMov(SqlDataReader dr)
        {
            Dinheiro = SqlFunction.getIndex<Int32>(() => Dinheiro, dr);
            Cheque = SqlFunction.getIndex<Int32>(() => Cheque, dr);
            Cartao = SqlFunction.getIndex<Int32>(() => Cartao, dr);
            Cartao_Debito = SqlFunction.getIndex<Int32>(() => Cartao_Debito, dr);
            Cartao_Credito = SqlFunction.getIndex<Int32>(() => Cartao_Credito, dr);
            Parcelamento_Boleto = SqlFunction.getIndex<Int32>(() => Parcelamento_Boleto, dr);
            Parcelamento_Carne = SqlFunction.getIndex<Int32>(() => Parcelamento_Carne, dr);
            Parcelamento_Carteira = SqlFunction.getIndex<Int32>(() => Parcelamento_Carteira, dr);
            Outros = SqlFunction.getIndex<Int32>(() => Outros, dr);
            Troco = SqlFunction.getIndex<Int32>(() => Troco, dr);
            Pix = SqlFunction.getIndex<Int32>(() => Pix, dr);
            CartaoVoucher = SqlFunction.getIndex<Int32>(() => CartaoVoucher, dr);
            ContaBancaria = SqlFunction.getIndex<Int32>(() => ContaBancaria, dr);
        }

        /// <summary>
        /// Copies each resolved amount into the view model as a decimal, exactly as the row holds
        /// it; no totalling or netting against Troco happens here.
        /// </summary>
        public SaldoFinalCaixaMovViewModel fillForSaldoFinalCaixaMov(SqlDataReader dr)
        {
            var model = new SaldoFinalCaixaMovViewModel();
            model.Dinheiro = dr.toDecimal(Dinheiro);
            model.Cheque = dr.toDecimal(Cheque);
            model.Cartao = dr.toDecimal(Cartao);
            model.Cartao_Credito = dr.toDecimal(Cartao_Credito);
            model.Cartao_Debito = dr.toDecimal(Cartao_Debito);
            model.Parcelamento_Boleto = dr.toDecimal(Parcelamento_Boleto);
            model.Parcelamento_Carne = dr.toDecimal(Parcelamento_Carne);
            model.Parcelamento_Carteira = dr.toDecimal(Parcelamento_Carteira);
            model.Outros = dr.toDecimal(Outros);
            model.Troco = dr.toDecimal(Troco);
            model.Pix = dr.toDecimal(Pix);
            model.CartaoVoucher = dr.toDecimal(CartaoVoucher);
            model.ContaBancaria = dr.toDecimal(ContaBancaria);
            return model;
        }
    }
}
