using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BLL;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Sped
{
    /// <summary>
    /// The SINTEGRA job as the Sintegra program runs it: its settings saved, then gerarSintegra over
    /// the month of SpedSintegraDados on the SQL Server stand-in.
    /// </summary>
    public class SintegraTests
    {
        static string[] gerar(SpedSintegraDados d, bool gerarRegistroIpi = false)
        {
            Login.get.Filial = d.Filial;
            var pasta = Path.Combine(Path.GetTempPath(), "sintegra" + d.Filial.Codigo);
            Sintegra_ConfigBLL.save(new Sintegra_Config
            {
                CaminhoPadrao = pasta, NaturezaOperacao = global::Entity.Sintegra.Sintegra.TIPO_NATUREZA_OPERACAO.TODAS_OPERACOES.toInt(), OperacaoPadrao = d.Venda1.Operacao__Codigo,
                Uf = "SC", FiltroDataEntrada = Movimento.FiltroDataEntradaSpedSintegraEnumerator.Gravacao.toInt(), FiltroDataSaida = Movimento.FiltroDataEntradaSpedSintegraEnumerator.Gravacao.toInt()
            });

            SintegraBLL.gerarSintegra(new DateRangeVr(SpedSintegraDados.Inicio, SpedSintegraDados.Fim), new BackgroundWorker { WorkerReportsProgress = true }, false, SpedSintegraDados.Fim, gerarRegistroIpi, 1, false);
            return File.ReadAllLines(SintegraBLL.nomeArquivo);
        }

        [Fact]
        public void record_50_puts_icms_st_and_cst_60_lines_under_outras_and_record_51_the_ipi_exempt_value_under_isenta()
        {
            var linhas = gerar(new SpedSintegraDados().maisNotas(), true);
            // Record 50 from the note's number and CFOP: total, base, ICMS, isenta, outras (13 digits each).
            string r50(string nota, int cfop) => linhas.Single(l => l.StartsWith("50") && l.Substring(45, 10) == nota + cfop).Substring(56, 65);
            // 201's CST 60 line (20.00): neither base nor ICMS, its value under outras.
            Assert.Equal("0000000002000" + "0000000000000" + "0000000000000" + "0000000000000" + "0000000002000", r50("000201", 5405));
            // 556 (58.40: 50.00 + 3.40 ST + 5.00 IPI): its ST and IPI under outras, not isenta (base + isenta + outras = total).
            Assert.Equal("0000000005840" + "0000000005000" + "0000000000850" + "0000000000000" + "0000000000840", r50("000556", 1403));
            // Record 51 (total, IPI, isenta, outras): 556 bears IPI, 557 none (its value exempt).
            string r51(string nota) => linhas.Single(l => l.StartsWith("51") && l.Substring(43, 6) == nota).Substring(53, 52);
            Assert.Equal("0000000005000" + "0000000000500" + "0000000000000" + "0000000000000", r51("000556"));
            Assert.Equal("0000000002000" + "0000000000000" + "0000000002000" + "0000000000000", r51("000557"));
        }

        /// <summary>
        /// A supplier's payable with its note (record 50 from the accounts) takes the supplier's UF
        /// when it is in Brazil, or has no country; EX only abroad.
        /// </summary>
        [Fact]
        public void a_supplier_in_brazil_keeps_its_uf_and_one_abroad_is_ex()
        {
            var c = new Cli_For { UF = "sc" };
            Assert.Equal("SC", c.getUfForSintegra);
            c.Pais = new Pais { Ide = Guid.NewGuid(), Codigo__Pais = "1058" };
            Assert.Equal("SC", c.getUfForSintegra);
            c.Pais = new Pais { Ide = Guid.NewGuid(), Codigo__Pais = "2496" };
            Assert.Equal("EX", c.getUfForSintegra);
        }

        [Fact]
        public void the_file_of_a_month_with_two_sales_and_a_purchase_holds_their_records_10_11_50_54_and_90()
        {
            var d = new SpedSintegraDados();
            var linhas = gerar(d);
            Assert.All(linhas, l => Assert.Equal(126, l.Length));
            string cnpj(Cli_For c) => c.CNPJ.filterChar().PadLeft(14, '0');
            string item(Cli_For c, string nota, int cfop, int n, Produto p, string qtde, string valor) =>
                "54" + cnpj(c) + "55" + "1  " + nota + cfop + "000" + n.ToString("000") + p.Codigo.PadRight(14) + qtde + valor + "000000000000" + valor + "000000000000" + "000000000000" + "1700";

            Assert.Equal(new[]
            {
                "10" + "12345678000195" + "251234567".PadRight(14) + "LOJA TESTE LTDA".PadRight(35) + d.Filial.Cidade.PadRight(30) + "SC" + "4833334444" + "20240101" + "20240131" + "3" + "3" + "1",
                "11" + "RUA A".PadRight(34) + "00100" + "SALA 1".PadRight(22) + "CENTRO".PadRight(15) + "88000000" + "JOAO".PadRight(28) + "004833334444",
                // Own sales are issued (P) and normal (N); values in cents, 13 digits; rate 17.00.
                "50" + "98765432000110" + "254000111".PadRight(14) + "20240110" + "SC" + "55" + "1  " + "000101" + "5102" + "P" + "0000000005000" + "0000000005000" + "0000000000850" + "0000000000000" + "0000000000000" + "1700" + "N",
                // A person has no IE: ISENTO, and the CPF fills the CNPJ field with zeros in front.
                "50" + "00011144477735" + "ISENTO".PadRight(14) + "20240115" + "SC" + "55" + "1  " + "000102" + "5102" + "P" + "0000000001000" + "0000000001000" + "0000000000170" + "0000000000000" + "0000000000000" + "1700" + "N",
                // The purchase is a third party's (T) note, dated by the movement.
                "50" + "11222333000181" + "253999888".PadRight(14) + "20240105" + "SC" + "55" + "1  " + "000555" + "1102" + "T" + "0000000005000" + "0000000005000" + "0000000000850" + "0000000000000" + "0000000000000" + "1700" + "N",
                item(d.Cliente1, "000101", 5102, 1, d.Caneta, "00000002000", "000000002000"),
                item(d.Cliente1, "000101", 5102, 2, d.Caderno, "00000001000", "000000003000"),
                item(d.Cliente2, "000102", 5102, 1, d.Caneta, "00000001000", "000000001000"),
                item(d.Fornecedor, "000555", 1102, 1, d.Caneta, "00000010000", "000000005000"),
            }, linhas.Take(5).Concat(linhas.Skip(5).Take(4).OrderBy(l => l.Substring(21, 6) + l.Substring(34, 3))).ToArray()); // 54s in the reader's order

            // One 75 per product of the 54s, then the totals: 3 50s, 4 54s, 2 75s, 12 records in
            // all (10, 11 and the 90 included), in one 90.
            Assert.Equal(new[] { "75", "75" }, linhas.Skip(9).Take(2).Select(l => l.Substring(0, 2)));
            Assert.Equal(12, linhas.Length);
            Assert.Equal("90" + "12345678000195" + "251234567".PadRight(14) + ("50" + "00000003" + "54" + "00000004" + "75" + "00000002" + "99" + "00000012").PadRight(95) + "1", linhas.Last());
        }
    }
}
