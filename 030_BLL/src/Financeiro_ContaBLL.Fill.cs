/*
 * Reads the records an account points to and attaches them to the account objects in place. fill
 * wraps one account in a list and hands it to fillList. fillList first builds one dictionary per
 * kind of record, then makes one pass over the list and assigns the matches. Some kinds are read
 * in a single batch call by their Ides; others take one get per distinct code; employees are read
 * on demand through a local cache. A key that finds no record leaves the account's current object
 * as it is, and the same list instance is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using Util.Extensions;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// The account with the records it points to read in full: branch, register, customer,
        /// account plan, cost centre, sellers, card administrator, cheque bank, bank portfolio, the
        /// fiscal document's CFOP (CfopDfe) and
        /// the employees who changed, settled and reversed it. The row only carries their keys
        /// (Ide, or the code where the row has no Ide); a key with no record leaves the key-only
        /// object. Links (Link) are not read: the screens that show them load them.
        /// </summary>
        public static Financeiro_Conta fill(Financeiro_Conta obj)
        {
            // A null account returns null and an account with an empty Ide comes back untouched,
            // so neither triggers any query.
            if (obj == null || obj.Ide.isEmpty()) return obj;
            fillList(new List<Financeiro_Conta> { obj });
            return obj;
        }

        /// <summary>
        /// fill for a page of accounts: each kind of related record is read once for the whole
        /// page (by its distinct keys) and handed to every account that points to it.
        /// </summary>
        public static List<Financeiro_Conta> fillList(List<Financeiro_Conta> list)
        {
            // A null or empty list is returned as it is, before any query runs.
            if (list == null || list.Count == 0) return list;

            var filiais = new Dictionary<int, Filial>();
            // One get per distinct nonzero branch code. A result is kept only when its Codigo is
            // nonzero, so a get that returns an empty object leaves the account's key-only branch
            // in place.
            foreach (var codigo in list.Select(i => i.Filial__Codigo).Where(c => c.isNotZero()).Distinct())
            {
                var f = FilialBLL.get(codigo);
                if (f != null && f.Codigo.isNotZero()) filiais[codigo] = f;
            }

            // GroupBy followed by First keeps the first record for each Ide. ToDictionary
            // therefore cannot throw if the batch returns the same Ide twice.
            var caixas = CaixaBLL.listCaixaByIdes(list.Select(i => i.Caixa__Ide).Where(g => g.isNotEmpty()).Distinct().ToList())
                                 .GroupBy(c => c.Ide).ToDictionary(g => g.Key, g => g.First());
            var caixasPorCodigo = new Dictionary<int, Caixa>();
            // The code lookup runs only for rows with no register Ide. A result counts only when
            // it carries an Ide.
            foreach (var codigo in list.Where(i => i.Caixa__Ide.isEmpty() && i.Caixa__Codigo.isNotZero()).Select(i => i.Caixa__Codigo).Distinct())
            {
                var c = CaixaBLL.get(codigo);
                if (c != null && c.Ide.isNotEmpty()) caixasPorCodigo[codigo] = c;
            }

            var clientes = Cli_ForBLL.listCliForByIdes(list.Select(i => i.Cli_For__Ide).Where(g => g.isNotEmpty()).Distinct().ToList())
                                     .GroupBy(c => c.Ide).ToDictionary(g => g.Key, g => g.First());
            var clientesPorCodigo = new Dictionary<long, Cli_For>();
            // The customer code is a long, and only codes greater than zero are looked up, so
            // negative codes are skipped as well as zero.
            foreach (var codigo in list.Where(i => i.Cli_For__Ide.isEmpty() && i.Cliente__Codigo > 0).Select(i => i.Cliente__Codigo).Distinct())
            {
                var c = Cli_ForBLL.get(codigo);
                if (c != null && c.Ide.isNotEmpty()) clientesPorCodigo[codigo] = c;
            }

            var planos = new Dictionary<int, PlanoConta1>();
            foreach (var codigo in list.Select(i => i.Plano_Conta__Codigo).Where(c => c.isNotZero()).Distinct())
            {
                var p = PlanoConta1BLL.get(codigo);
                if (p != null && p.Ide.isNotEmpty()) planos[codigo] = p;
            }

            var centros = CentroCustoBLL.listCentroCustoByIdes(list.Select(i => i.Centro_Custo__Ide).Where(g => g.isNotEmpty()).Distinct().ToList())
                                        .GroupBy(c => c.Ide).ToDictionary(g => g.Key, g => g.First());
            var administradoras = AdministradoraCartaoBLL.listAdministradoraCartaoByIdes(list.Select(i => i.AdministradoraCartao__Ide).Where(g => g.isNotEmpty()).Distinct().ToList())
                                                         .GroupBy(c => c.Ide).ToDictionary(g => g.Key, g => g.First());
            var carteiras = ContaBancariaCarteiraBLL.listContaBancariaCarteiraByIdes(list.Select(i => i.Conta_Corrente_Carteira__Ide).Where(g => g.isNotEmpty()).Distinct().ToList())
                                                    .GroupBy(c => c.Ide).ToDictionary(g => g.Key, g => g.First());

            var bancos = new Dictionary<int, Banco>();
            foreach (var codigo in list.Select(i => i.Cheque_Banco__Codigo).Where(c => c.isNotZero()).Distinct())
            {
                var b = BancoBLL.get(codigo);
                if (b != null && b.Codigo.isNotZero()) bancos[codigo] = b;
            }

            var cfops = new Dictionary<int, Cfop>();
            foreach (var codigo in list.Select(i => i.CfopDfe).Where(c => c.isNotZero()).Distinct())
            {
                var c = CfopBLL.get(codigo);
                if (c != null && c.Codigo.isNotZero()) cfops[codigo] = c;
            }

            var funcionarios = new Dictionary<Guid, Funcionario>();
            // Memoizes by Ide, including misses, which are stored as null. For example, three
            // accounts settled by the same employee cause one FuncionarioBLL.get, and an Ide with
            // no record is also read only once per call.
            Funcionario funcionario(Guid ide)
            {
                if (ide.isEmpty()) return null;
                if (!funcionarios.TryGetValue(ide, out var f))
                {
                    f = FuncionarioBLL.get(ide);
                    funcionarios[ide] = f != null && f.Ide.isNotEmpty() ? f : null;
                }
                return funcionarios[ide];
            }
            var vendedoresPorCodigo = new Dictionary<int, Funcionario>();
            // The second sellers are read in one call without Distinct. Each account then picks
            // its own with FirstOrDefault by Ide.
            var vendedores2 = FuncionarioBLL.listVendedorForComissao(list.Select(i => i.Vendedor2__Ide).Where(g => g.isNotEmpty()).ToList());

            foreach (var obj in list)
            {
                // Zero codes never enter the code dictionaries, so an account with code 0 keeps
                // its current object.
                if (filiais.TryGetValue(obj.Filial__Codigo, out var filial)) obj.Filial = filial;

                // The Ide takes priority. A row with a register Ide whose record is missing does
                // not fall back to its code.
                if (obj.Caixa__Ide.isNotEmpty() && caixas.TryGetValue(obj.Caixa__Ide, out var caixa)) obj.Caixa = caixa;
                else if (obj.Caixa__Ide.isEmpty() && caixasPorCodigo.TryGetValue(obj.Caixa__Codigo, out var caixaCodigo)) obj.Caixa = caixaCodigo;

                if (obj.Cli_For__Ide.isNotEmpty() && clientes.TryGetValue(obj.Cli_For__Ide, out var cliente)) obj.Cliente = cliente;
                else if (obj.Cli_For__Ide.isEmpty() && clientesPorCodigo.TryGetValue(obj.Cliente__Codigo, out var clienteCodigo)) obj.Cliente = clienteCodigo;

                if (planos.TryGetValue(obj.Plano_Conta__Codigo, out var plano)) obj.Plano_Conta = plano;
                if (centros.TryGetValue(obj.Centro_Custo__Ide, out var centro)) obj.Centro_Custo = centro;
                if (administradoras.TryGetValue(obj.AdministradoraCartao__Ide, out var administradora)) obj.AdministradoraCartao = administradora;
                if (carteiras.TryGetValue(obj.Conta_Corrente_Carteira__Ide, out var carteira)) obj.ContaCorrenteCarteira = carteira;
                if (bancos.TryGetValue(obj.Cheque_Banco__Codigo, out var banco)) obj.Cheque_Banco = banco;
                if (cfops.TryGetValue(obj.CfopDfe, out var cfop)) obj.Cfop = cfop;

                // The seller is looked up by Ide first. The code is tried only when the Ide is
                // empty. Results are cached per code, misses included, and a record without an Ide
                // counts as a miss.
                var vendedor = funcionario(obj.Vendedor__Ide);
                if (vendedor == null && obj.Vendedor__Ide.isEmpty() && obj.Vendedor__Codigo.isNotZero())
                {
                    if (!vendedoresPorCodigo.TryGetValue(obj.Vendedor__Codigo, out vendedor))
                    {
                        vendedor = FuncionarioBLL.get(obj.Vendedor__Codigo);
                        if (vendedor != null && vendedor.Ide.isEmpty()) vendedor = null;
                        vendedoresPorCodigo[obj.Vendedor__Codigo] = vendedor;
                    }
                }
                if (vendedor != null) obj.Vendedor = vendedor;
                // The ?? keeps the current Vendedor2 when no record matches the account's Ide.
                obj.Vendedor2 = vendedores2.FirstOrDefault(i => i.Ide.Equals(obj.Vendedor2__Ide)) ?? obj.Vendedor2;

                // Each of the three employee fields is replaced only when its lookup finds a
                // record.
                var alteracao = funcionario(obj.Funcionario_Alteracao__Ide);
                if (alteracao != null) obj.Funcionario_AlteracaoObj = alteracao;
                var quitacao = funcionario(obj.FuncionarioQuitacao__Ide);
                if (quitacao != null) obj.FuncionarioQuitacao = quitacao;
                var estorno = funcionario(obj.FuncionarioEstorno__Ide);
                if (estorno != null) obj.FuncionarioEstorno = estorno;
            }

            return list;
        }
    }
}
