using System;
using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Financeiro_Conta: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Financeiro_ContaDAL : DbRepository<Entity.Financeiro_Conta, DataRecords.Financeiro_ContaDR>
    {
        public List<Financeiro_Conta> listJoinClienteOrderBy() => listJoinOrderBy(dr => tbl.buildIndexJoinCliente(dr), tbl.fillJoinCliente);

        public List<Financeiro_ContaWrapper> listJoinRetiradaCaixa() => listJoinOrderBy(dr => tbl.buildIndexJoinRetiradaCartao(dr), tbl.fillJoinRetiradaCaixa);

        public List<Financeiro_Conta> listJoinForSpedSintegra() => listJoin(dr => tbl.buildIndexJoinSpedSintegra(dr), tbl.fillJoinSpedSintegra);

        /// <summary>
        /// Only the accounts' Ide (the field the BLL gives), through the join.
        /// </summary>
        public List<Financeiro_Conta> listJoinOnlyIdes()
        {
            select = field;
            return listJoin(dr => tbl.buildIndexIde(dr), tbl.fillIde);
        }

        /// <summary>
        /// The sum that the BLL selects over the accounts.
        /// </summary>
        public decimal calcTotalValorLiquidoRecebiveis()
        {
            var total = db.executeScalar($"SELECT {select} FROM {tbl.TABLE_ALIAS} WHERE {where}", param.ToArray());
            return total == null || total is DBNull ? 0 : Convert.ToDecimal(total);
        }

        /// <summary>
        /// Receivables with their customer, branch and bank wallet (with its account), a page of
        /// them in the caller's order.
        /// </summary>
        public List<Financeiro_Conta> ListJoinRecebiveisFull() => listJoinOrderByPagination(
            dr =>
            {
                tbl.buildIndex(dr);
                tbl.ClienteDR.buildIndex(dr);
                tbl.FilialDR.buildIndex(dr);
                tbl.ContaBancariaCarteiraDR.buildIndexJoin(dr);
            },
            dr =>
            {
                var obj = tbl.fill(dr);
                obj.Cliente = tbl.ClienteDR.fill(dr);
                obj.Filial = tbl.FilialDR.fill(dr);
                obj.ContaCorrenteCarteira = tbl.ContaBancariaCarteiraDR.fillJoin(dr);
                return obj;
            });

        public List<Financeiro_Conta> listJoinHistoricoClienteCartao() => listJoin(dr => tbl.buildIndex(dr), tbl.fill);

        public List<Financeiro_Conta> listForMercos() => listJoin(dr => tbl.buildIndexFinanceiroContaForMercos(dr), tbl.fillFinanceiroContaForMercos);
    }
}
