using Entity;
using Entity.Enumerators.MenuFiscalEnumerators;
using Entity.MenuFiscal;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Util.Collections;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The reports of the fiscal menu (PAF): each builds the Entity.MenuFiscal records of the branch
    /// and writes them, one line each, to a text file in the MenuFiscal folder beside the program,
    /// whose path it returns. A line is the record type and its fields in fixed width: text to the
    /// left, filled with spaces; numbers to the right, filled with zeros and with their decimals
    /// implied; dates as yyyyMMdd.
    /// </summary>
    public class MenuFiscalBLL
    {
        /// <summary>
        /// Registros do PAF: the branch (U1), the payments of each day by means (A2), the products
        /// sold (P2), the stock of the products selected (E2) and the NFC-e of the period with
        /// their items (J1, J2).
        /// </summary>
        public static string gerarRelatorioRegistros(Filial filial, DateRangeVr periodo, int tipoEstoque, Guid classe, Guid subclasse, Guid grupo, Guid familia, Guid marca, Produto produto)
        {
            string cnpj = filial.CNPJ.filterChar();
            var linhas = new List<string> { identificacao("U1", filial) };

            var ides = MenuFiscalMovimentoBLL.listMovimentoMenuFiscal(periodo, filial.Codigo).Select(i => i.Ide).ToList();
            var movimentos = MovimentoBLL.listJoinMovimentoByIdes(ides);

            var dataMovimento = movimentos.ToDictionary(i => i.Ide, i => i.Data.Date);
            var financeiros = Movimento_FinanceiroBLL.listByMovimentos(ides).Where(i => dataMovimento.ContainsKey(i.Movimento__Ide));
            foreach (var dia in financeiros.GroupBy(i => new { Date = dataMovimento[i.Movimento__Ide], i.Tipo }))
            {
                var a2 = RegistroA2.toA2(dia.ToList(), dia.Key.Date, dia.Key.Tipo, CodigoTipoDocumentoEnumerator.Nfce.toInt());
                linhas.Add(linha(a2.Tipo, campo(a2.Data), campo(a2.MeioPagamento, 25), campo(a2.CodigoTipoDocumento, 1), campo(a2.Valor, 12, 2), campo(a2.Cnpj, 14), campo(a2.NumeroDocumento, 10)));
            }

            foreach (var item in movimentos.SelectMany(m => m.Produtos.Select(p => new { m, p })).GroupBy(i => i.p.getCodigo_PadraoFilial).Select(i => i.First()))
            {
                var p2 = RegistroP2.toP2(cnpj, item.p, item.m);
                linhas.Add(linha(p2.Tipo, campo(p2.Cnpj, 14), campo(p2.Codigo, 14), campo(p2.Cest, 7), campo(p2.Ncm, 8), campo(p2.Descricao, 50), campo(p2.Unidade, 6), campo(p2.Iat, 1),
                    campo(p2.Ippt, 1), campo(p2.SituacaoTributaria, 1), campo(p2.Aliquota, 4), campo(p2.ValorUnit, 12, 2)));
            }

            foreach (var p in MenuFiscalMovimentoBLL.listProdutosMenuFiscal(classe, subclasse, grupo, familia, marca, produto, tipoEstoque))
            {
                p.Estoque_Atual = MenuFiscalMovimentoBLL.getQtdeEstoqueSomandoGrade(filial.Codigo, p);
                var e2 = RegistroE2.toE2(cnpj, p, periodo.EndDate);
                linhas.Add(linha(e2.Tipo, campo(e2.Cnpj, 14), campo(e2.Codigo, 14), campo(e2.Cest, 7), campo(e2.Ncm, 8), campo(e2.Descricao, 50), campo(e2.Unidade, 6), campo(e2.Estoque, 1),
                    campo(e2.QtdEstoque, 9, 3), campo(e2.DataEstoque)));
            }

            foreach (var m in movimentos.Where(i => i.NFCe__Numero_Nota.isNotZero()))
            {
                var j1 = RegistroJ1.toJ1(m, cnpj);
                linhas.Add(linha(j1.Tipo, campo(j1.Cnpj, 14), campo(j1.DataEmissao), campo(j1.Valor, 14, 2), campo(j1.Desconto, 13, 2), campo(j1.TipoDesconto, 1), campo(j1.Acrescimo, 13, 2),
                    campo(j1.TipoAcrescimo, 1), campo(j1.ValorTotal, 14, 2), campo(j1.TipoEmissao, 1), campo(j1.ChaveAcesso, 44), campo(j1.NumeroNfc, 10), campo(j1.SerieNfc, 3), campo(j1.CpfCnpjCliente, 14)));
                foreach (var mp in m.Produtos)
                {
                    var j2 = RegistroJ2.toJ2(m, mp, cnpj);
                    linhas.Add(linha(j2.Tipo, campo(j2.Cnpj, 14), campo(j2.DataContingencia), campo(j2.NumeroItem, 3), campo(j2.CodigoProduto, 14), campo(j2.Descricao, 100),
                        campo(j2.Qtde, 7, j2.CasaDecimalQtde), campo(j2.Unidade, 3), campo(j2.ValorUnitario, 8, j2.CasaDecimalValor), campo(j2.ValorDesconto, 8, 2), campo(j2.ValorAcrescimo, 8, 2),
                        campo(j2.ValorTotal, 14, 2), campo(j2.CodigoTotalizador, 7), campo(j2.CasaDecimalQtde, 1), campo(j2.CasaDecimalValor, 1), campo(j2.NumeroNfc, 10), campo(j2.SerieNfc, 3), campo(j2.ChaveAcesso, 44)));
                }
            }

            return gravar("Registros", linhas);
        }

        /// <summary>
        /// Saídas identificadas pelo CPF/CNPJ: the branch (Z1), the month's NFC-e sales added up by
        /// the customer's CPF/CNPJ (Z4), only the one given when it is filled, and their count (Z9).
        /// </summary>
        public static string gerarRelatorioSaidas(Filial filial, string mes, string ano, string cpfCnpj)
        {
            var inicio = new DateTime(ano.toInt(), mes.toInt(), 1);
            var movimentos = MovimentoBLL.listJoinMovimentoByIdes(MenuFiscalMovimentoBLL.listSaidasPorMesCpfCnpj(inicio, inicio.AddMonths(1).AddSeconds(-1), cpfCnpj.isEmpty() ? null : Cli_ForBLL.getByCpfOrCnpj(cpfCnpj), cpfCnpj, filial.Codigo).Select(i => i.Ide).ToList());
            var linhas = new List<string> { identificacao("Z1", filial) };

            var z4 = movimentos.Where(m => m.Cli_For.CNPJ.filterChar().isNotEmpty() && (cpfCnpj.filterChar().isEmpty() || m.Cli_For.CNPJ.filterChar().Equals(cpfCnpj.filterChar())))
                .OrderBy(m => m.Data).GroupBy(m => m.Cli_For.CNPJ.filterChar()).Select(g => RegistroZ4.toZ4(g, g.Key)).ToList();
            foreach (var r in z4)
                linhas.Add(linha(r.Tipo, campo(r.CpfCnpj, 14), campo(r.TotalSaidasMensal, 14, 2), campo(r.DataInicial), campo(r.DataFinal), campo(r.DataRelatorio)));

            var z9 = new RegistroZ9 { Cnpj = filial.CNPJ.filterChar(), InscricaoEstadual = filial.Inscricao_Estadual.filterChar(), TotalZ4 = z4.Count };
            linhas.Add(linha(z9.Tipo, campo(z9.Cnpj, 14), campo(z9.InscricaoEstadual, 14), campo(z9.TotalZ4, 6)));
            return gravar("Saidas", linhas);
        }

        /// <summary>
        /// Requisições externas registradas: the branch (W1) and the count of the requisitions (W5);
        /// the system registers no requisition from outside programs, so no W4 line is written.
        /// </summary>
        public static string gerarRelatorioRequisicoes(Filial filial)
        {
            var w5 = new RegistroW5 { Cnpj = filial.CNPJ.filterChar(), InscricaoEstadual = filial.Inscricao_Estadual.filterChar(), TotalRegistros = 0 };
            return gravar("Requisicoes", new List<string> { identificacao("W1", filial), linha(w5.Tipo, campo(w5.Cnpj, 14), campo(w5.InscricaoEstadual, 14), campo(w5.TotalRegistros, 6)) });
        }

        /// <summary>
        /// Controle de DAV: the branch (V1), the DAVs of the period chosen by tipoDav with their
        /// date and number (V2), and the moment of the report (V4).
        /// </summary>
        public static string gerarRelatorioControleDav(Filial filial, DateRangeVr periodo, int tipoDav)
        {
            var relatorio = new RelatorioControleDav();
            relatorio.V2.AddRange(MenuFiscalMovimentoBLL.listMenuFiscalControleDav(periodo, tipoDav, filial.Codigo).Select(m => RelacaoDav.toRelacaoDav(m, "V2")));

            var linhas = new List<string> { identificacao("V1", filial) };
            linhas.AddRange(relatorio.V2.Select(r => linha(r.Tipo, campo(r.Data), campo(r.NumeroDav, 13))));
            linhas.Add(linha(relatorio.V4.Tipo, campo(relatorio.V4.Data), relatorio.V4.Data.ToString("HHmmss")));
            return gravar("ControleDav", linhas);
        }

        private static string identificacao(string tipo, Filial filial)
        {
            var u = new IdentificacaoUsuarioOuDesenvolvedora { Tipo = tipo, Cnpj = filial.CNPJ.filterChar(), InscricaoEstadual = filial.Inscricao_Estadual.filterChar(), InscricaoMunicipal = filial.Inscricao_Municipal.filterChar(), RazaoSocial = filial.Razao };
            return linha(u.Tipo, campo(u.Cnpj, 14), campo(u.InscricaoEstadual, 14), campo(u.InscricaoMunicipal, 14), campo(u.RazaoSocial, 50));
        }

        private static string linha(string tipo, params string[] campos) => tipo + string.Concat(campos);

        private static string campo(string valor, int tamanho) => (valor ?? string.Empty).removeAcentuacao().formatString(tamanho, ' ', true);

        private static string campo(long valor, int tamanho) => valor.ToString(CultureInfo.InvariantCulture).PadLeft(tamanho, '0');

        private static string campo(decimal valor, int tamanho, int decimais) =>
            decimal.Truncate(Math.Round(Math.Abs(valor), decimais, MidpointRounding.AwayFromZero) * (decimal)Math.Pow(10, decimais)).ToString(CultureInfo.InvariantCulture).PadLeft(tamanho, '0');

        private static string campo(DateTime valor) => valor.ToString("yyyyMMdd");

        private static string gravar(string relatorio, List<string> linhas)
        {
            var pasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MenuFiscal");
            Directory.CreateDirectory(pasta);
            var arquivo = Path.Combine(pasta, relatorio + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt");
            File.WriteAllLines(arquivo, linhas);
            return arquivo;
        }
    }
}
