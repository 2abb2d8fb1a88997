/*
 * Calculates a cash register's closing balance by loading Financeiro_Caixa rows through a DAL and
 * adding up each payment-method amount. Both getSaldoFinal variants set up the query with
 * createDalForSaldoFinal and pass the rows to sumAllFinanceiroCaixaForSaldoFinal. The continuous
 * variant also keeps only rows whose Caixa_MovIde is the empty GUID. The obsolete opening routine
 * uses the older balance lookup to carry the last balance into a new "Abertura do caixa" entry
 * dated just before the given time.
 */
using DALCore.Databases.SqlRecords;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Extensions;
using DAL;
using DAL.Repositorys;
using Entity;

namespace BLL {
    public partial class Financeiro_CaixaBLL {

        /// <summary>
        /// Soma todos os valores e preenche apenas o saldo final do caixa
        /// </summary>
        /// <param name="lfc"></param>
        static private Financeiro_Caixa sumAllFinanceiroCaixaForSaldoFinal(List<Financeiro_Caixa> lfc) {
            // Groups the rows by Caixa__Codigo and sums each amount field, but only the first
            // group is returned. For example, two rows for register 3 with Dinheiro 10 and 5 give
            // Dinheiro 15. The result only has the amount fields set, not the branch, register or
            // date. An empty list produces no group, so a new default Financeiro_Caixa is
            // returned.
            return (from m in lfc
                    group m by new {
                        m.Caixa__Codigo,
                    } into gp
                    let Dinheiro = gp.Sum(i => i.Dinheiro)
                    let Cheque = gp.Sum(i => i.Cheque)
                    let Cartao = gp.Sum(i => i.Cartao)
                    let Cartao_Credito = gp.Sum(i => i.Cartao_Credito)
                    let Cartao_Debito = gp.Sum(i => i.Cartao_Debito)
                    let CartaoVoucher = gp.Sum(i => i.CartaoVoucher)
                    let Parcelamento_Boleto = gp.Sum(i => i.Parcelamento_Boleto)
                    let Parcelamento_Carne = gp.Sum(i => i.Parcelamento_Carne)
                    let Parcelamento_Carteira = gp.Sum(i => i.Parcelamento_Carteira)
                    let Outros = gp.Sum(i => i.Outros)
                    let Troco = gp.Sum(i => i.Troco)
                    let Pix = gp.Sum(i => i.Pix)
                    let ContaBancaria = gp.Sum(i => i.ContaBancaria)

                    select new Financeiro_Caixa {
                        Dinheiro = (Dinheiro),
                        Cheque = (Cheque),
                        Cartao = (Cartao),
                        Cartao_Credito = (Cartao_Credito),
                        Cartao_Debito = (Cartao_Debito),
                        CartaoVoucher = (CartaoVoucher),
                        Parcelamento_Boleto = (Parcelamento_Boleto),
                        Parcelamento_Carne = (Parcelamento_Carne),
                        Parcelamento_Carteira = (Parcelamento_Carteira),
                        Outros = (Outros),
                        Troco = (Troco),
                        Pix = (Pix),
                        ContaBancaria = (ContaBancaria),
                    }).FirstOrDefault() ?? new Financeiro_Caixa();
        }

        /// <summary>
        /// Preenche o último objeto de Financeiro_Caixa com o saldo do caixa no último movimento.
        /// - Caso retorne vazio, significa que não teve o último movimento de venda
        /// </summary>
        public static Financeiro_Caixa getSaldoFinalCaixaContinuo(int filial, int caixa, DateTime data, string tipo = "") {
            Financeiro_CaixaDAL db = new Financeiro_CaixaDAL();

            createDalForSaldoFinal(db, filial, caixa, data, tipo);

            // Adds an equality condition on Caixa_MovIde on top of the filters from
            // createDalForSaldoFinal. The parameter added on the next line binds it to Guid.Empty.
            db.@where += " AND " + SqlFilter.equal(() => db.tbl.Caixa_MovIde);
            // The parameter name comes from the same column expression used in the condition
            // above, so the placeholder and the parameter match.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa_MovIde), SqlDbType.UniqueIdentifier, Guid.Empty));

            // The rows are summed in memory, not in SQL.
            return sumAllFinanceiroCaixaForSaldoFinal(db.list());
        }

        public static Financeiro_Caixa getSaldoFinal(int filial, int caixa, DateTime data, string tipo = "") {
            Financeiro_CaixaDAL db = new Financeiro_CaixaDAL();

            createDalForSaldoFinal(db, filial, caixa, data, tipo);

            // Same query as the continuous variant, but without the Caixa_MovIde filter, so every
            // row matched by createDalForSaldoFinal is summed.
            return sumAllFinanceiroCaixaForSaldoFinal(db.list());
        }

        /// <summary>
        /// Método para criar movimentação inicial do caixa quando há um lançamento futuro em qualquer página ou extensions.
        /// Atualmente os campos que são passados por parâmetros estão sendo utilizados para inserir o caixa em movimentos futuros.
        /// Precisa refatorar esse método para identar os métodos em que é referenciado.
        /// </summary>
        [Obsolete("Método substituído pelo setInicializarCaixa(). Necessita refatorar as referências com UnitOfWork.")]
        public static void old_setInicializarCaixa(int filial, Caixa caixa, DateTime data, Funcionario usuario_caixa, UnitOfWork unitOfWork = null) {
            // A return value of 1900-01-01 is treated as "no earlier movement". In that case
            // lastFinanceiroCaixa keeps its default amounts.
            DateTime DataLastCaixa = old_getLastDataMovimentoCaixa(filial, caixa.Codigo, data, unitOfWork);
            Financeiro_Caixa lastFinanceiroCaixa = new Financeiro_Caixa();

            // The two branches differ only in whether the UnitOfWork is passed to
            // old_getSaldoFinal.
            if (unitOfWork == null) {

                if (DataLastCaixa != new DateTime(1900, 1, 1)) lastFinanceiroCaixa = old_getSaldoFinal(filial, caixa.Codigo, DataLastCaixa);

            } else {

                if (DataLastCaixa != new DateTime(1900, 1, 1))
                    lastFinanceiroCaixa = old_getSaldoFinal(filial, caixa.Codigo, DataLastCaixa, unitOfWork);

            }
            var c = new Financeiro_Caixa();
            c.Filial.Codigo = filial;
            c.Caixa.Codigo = caixa.Codigo;
            c.Caixa.Ide = caixa.Ide;
            c.Usuario_Caixa = usuario_caixa;
            c.Movimento_Filial = 0;
            c.Movimento_Sequencia = 0;
            c.Tipo_Movimentacao = Entity.Financeiro_Caixa.TIPO_MOVIMENTACAO.CAIXA_ABERTO.toStringDescription();

            // The opening entry is dated one second before the requested moment. For example,
            // 08:00:00 becomes 07:59:59.
            c.Data = data.AddSeconds(-1);
            c.Data_Alteracao = DateTime.Now;
            // The machine, token and version audit fields are copied from the current Login
            // session.
            c.Machine_Name = Login.@get.Machine_Name;
            c.Save_Machine_Mac = Login.@get.Machine_Mac;
            c.TokenBridge = Login.@get.TokenBridge;
            c.Machine_Name_Alteracao = Login.@get.Machine_Name;
            c.Machine_Mac_Alteracao = Login.@get.Machine_Mac;
            c.Versao = Login.@get.AppVersion;
            c.Descricao = "Abertura do caixa";
            // Only cash, cheque, card, voucher and Pix balances carry over from the previous
            // closing. Installment, change, other and bank-account amounts start at zero.
            c.Dinheiro = lastFinanceiroCaixa.Dinheiro;
            c.Cheque = lastFinanceiroCaixa.Cheque;
            c.Cartao = lastFinanceiroCaixa.Cartao;
            c.Cartao_Credito = lastFinanceiroCaixa.Cartao_Credito;
            c.Cartao_Debito = lastFinanceiroCaixa.Cartao_Debito;
            c.CartaoVoucher = lastFinanceiroCaixa.CartaoVoucher;
            c.Pix = lastFinanceiroCaixa.Pix;
            c.Parcelamento_Boleto = 0;
            c.Parcelamento_Carne = 0;
            c.Parcelamento_Carteira = 0;
            c.Troco = 0;
            c.Outros = 0;
            c.ContaBancaria = 0;

            // Without a UnitOfWork the entry is saved with save; otherwise it goes through
            // old_save inside the given UnitOfWork.
            if (unitOfWork == null) {
                save(c);
            } else {
                old_save(c, unitOfWork);
            }
        }
    }

}
