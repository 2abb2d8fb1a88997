/*
 * Runs the EFD Contribuições generation end to end over the fixture month and checks the text
 * lines it writes. gerar points the global Login at the fixture's branch with recording-date
 * filters for entries and exits, clears SpedBLL's shared error list, calls gerarSPED into a fresh
 * temp path and reads back the one file it finds. Most cases share a single generation of the
 * fuller month through the Lazy mes, while cases needing other data build their own
 * SpedSintegraDados and call gerar again. Lines are split on '|', so index 1 is the record name
 * and index 2 its first field.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BLL.Sped;
using Entity;
using Entity.Enumerators.SintegraSpedEnumerators;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Sped
{
    /// <summary>
    /// The SPED EFD Contribuições job as the SPED program runs it: gerarSPED over the month of
    /// SpedSintegraDados on the SQL Server stand-in.
    /// </summary>
    public class SpedContribuicoesTests
    {
        static string[] gerar(SpedSintegraDados d)
        {
            // Login.get is global and shared by every test, so each call sets the branch and both
            // date filters again before generating; SpedBLL.errorHistory is static and is cleared
            // for the same reason.
            Login.get.Filial = d.Filial;
            Login.get.FiltroEntradasSpedSintegra = Movimento.FiltroDataEntradaSpedSintegraEnumerator.Gravacao;
            Login.get.FiltroSaidasSpedSintegra = FiltroDataSaidaSpedSintegraEnumerator.Gravacao;
            // A new Guid per call keeps one run from finding another run's file, which the Single
            // lookup below would reject.
            var pasta = Path.Combine(Path.GetTempPath(), "spedpc" + Guid.NewGuid().ToString("N"));
            SpedBLL.errorHistory.Clear();

            // The model argument picks the Contribuições layout over the January period; the last
            // argument is false here, while the ICMS/IPI tests pass true only when they want block
            // K.
            SpedBLL.gerarSPED(pasta, new DateRangeVr(SpedSintegraDados.Inicio, SpedSintegraDados.Fim), (int)SpedBLL.MODELO_SPED.EFD_CONTRIBUICOES, false, SpedSintegraDados.Fim, 1,
                new BackgroundWorker { WorkerReportsProgress = true }, false);

            // The program writes caminho + "\SPED_Contribuicoes_...": beside the folder, under Mono.
            var arquivo = Directory.GetFiles(Path.GetDirectoryName(pasta), Path.GetFileName(pasta) + "\\SPED_Contribuicoes_*").Single();
            // ReadAllLines drops the line endings, so each string is one whole record that starts
            // and ends with '|'.
            return File.ReadAllLines(arquivo, System.Text.Encoding.Default);
        }

        /// <summary>The month with SpedSintegraDados.maisNotas (a non-cumulative branch), generated once for the cases below.</summary>
        static readonly Lazy<(SpedSintegraDados d, string[] linhas)> mes = new Lazy<(SpedSintegraDados, string[])>(() =>
        {
            // Lazy runs this once, on first use, so every case reading mes sees the same file and
            // the same saved rows.
            var d = new SpedSintegraDados().maisNotas();
            return (d, gerar(d));
        });

        /// <summary>
        /// Split index 8 of a C100 holds the note number, as in |C100|1|0||55|02|1|203|...; Single
        /// throws if the number is in no C100 or in two.
        /// </summary>
        static string c100(int numero) => mes.Value.linhas.Single(l => l.StartsWith("|C100|") && l.Split('|')[8] == numero.ToString());

        [Fact]
        public void record_0100_holds_the_accountants_phone_as_typed_and_an_empty_fax()
        {
            // The phone is saved as plain digits and reaches 0100 unchanged, while the punctuated
            // CPF and CEP come out as digits (123.456.789-09 as 12345678909, 88000-100 as
            // 88000100).
            Assert.Equal("|0100|MARIA CONTADORA|12345678909|SC012345||88000100|RUA C|1||CENTRO|4833330000||maria@contab.com|4205407|",
                gerar(new SpedSintegraDados()).Single(l => l.StartsWith("|0100|")));
        }

        [Fact]
        public void block_0_names_the_branch_by_its_business_name_and_keeps_only_the_participants_and_texts_block_c_refers_to()
        {
            var (d, linhas) = mes.Value;
            // Both 0000 and 0140 carry the branch's Razao, not its Nome ("LOJA TESTE") or Fantasia
            // ("LOJA").
            Assert.Equal("LOJA TESTE LTDA", linhas.Single(l => l.StartsWith("|0000|")).Split('|')[8]);
            Assert.Equal("LOJA TESTE LTDA", linhas.Single(l => l.StartsWith("|0140|")).Split('|')[3]);
            // Not the cancelled note's customer (Cliente3) nor its text; the country code in 5 digits.
            Assert.Equal(new[] { d.Cliente1, d.Cliente2, d.Fornecedor }.Select(c => c.Codigo + "|01058"),
                linhas.Where(l => l.StartsWith("|0150|")).Select(l => l.Split('|')[2] + "|" + l.Split('|')[4]));
            // Compares the C110 and 0450 codes as ordered sequences, so block 0 must list the
            // texts in the order block C refers to them, one per C110 line.
            Assert.Equal(linhas.Where(l => l.StartsWith("|C110|")).Select(l => l.Split('|')[2]), linhas.Where(l => l.StartsWith("|0450|")).Select(l => l.Split('|')[2]));
        }

        [Fact]
        public void c100_merchandise_value_is_the_products_total_and_a_cancelled_note_keeps_only_its_identification()
        {
            // Index 16 is the merchandise value: 202 is 3 x 10.00 = 30.00 before its 3.00 discount
            // and 5.00 freight, and 556 is 10 x 5.00 = 50.00 without its ST and IPI.
            Assert.Equal("30,00", c100(202).Split('|')[16]);
            Assert.Equal("50,00", c100(556).Split('|')[16]);
            // After the access key come 21 pipes: the first closes the key and the other 20 close
            // empty fields.
            Assert.Equal("|C100|1|0||55|02|1|203|42240112345678000195550010000002031123456789" + new string('|', 21), c100(203));
        }

        [Fact]
        public void each_notes_c170_items_add_up_to_its_merchandise_value_and_block_0_keeps_only_the_items_and_units_they_name()
        {
            var linhas = mes.Value.linhas;
            var c170 = linhas.Where(l => l.StartsWith("|C170|")).Select(l => l.Split('|')).ToList();
            foreach (var n in new[] { 202, 556 })
            {
                // Takes the lines after this note's C100 up to the next C100, so the last note's
                // group runs to the end of the file before the C170 filter.
                var itens = linhas.SkipWhile(l => l != c100(n)).Skip(1).TakeWhile(l => !l.StartsWith("|C100|")).Where(l => l.StartsWith("|C170|"));
                // C170 index 7 is the item value; for 202 its one item gives 30.00, matching C100
                // index 16.
                Assert.Equal(decimal.Parse(c100(n).Split('|')[16]), itens.Sum(l => decimal.Parse(l.Split('|')[7])));
            }
            // Not the product nor the unit of the cancelled NF-e 203, which no C170 names.
            var r0200 = linhas.Where(l => l.StartsWith("|0200|")).Select(l => l.Split('|')).ToList();
            // C170 index 3 and 0200 index 2 are the product code; Distinct lets a product sold on
            // several notes need one 0200.
            Assert.Equal(c170.Select(c => c[3]).Distinct().OrderBy(c => c), r0200.Select(c => c[2]).OrderBy(c => c));
            // Each 0190 unit must be named by a C170 (index 6) or by a 0200 (index 6).
            Assert.All(linhas.Where(l => l.StartsWith("|0190|")), l => Assert.Contains(l.Split('|')[2], c170.Select(c => c[6]).Concat(r0200.Select(c => c[6]))));
        }

        [Fact]
        public void m200_of_a_non_cumulative_branch_takes_m210s_contribution_less_m100s_credit_as_m600_does()
        {
            var linhas = mes.Value.linhas;
            // PIS 1,61 matches the sales' stored 0,66 (201), 0,45 (202) and 0,50 (NFC-e 301), and
            // less the 1,16 credit it leaves 0,45; COFINS likewise 3,04 + 2,05 + 2,28 = 7,37, less
            // 5,32, leaves 2,05.
            Assert.Equal("|M200|1,61|1,16|0,00|0,45|0,00|0,00|0,45|0,00|0,00|0,00|0,00|0,45|", linhas.Single(l => l.StartsWith("|M200|")));
            Assert.Equal("|M600|7,37|5,32|0,00|2,05|0,00|0,00|2,05|0,00|0,00|0,00|0,00|2,05|", linhas.Single(l => l.StartsWith("|M600|")));
        }

        /// <summary>
        /// M800 (COFINS not taxed) picks sales by their COFINS code and rate, not their PIS ones.
        /// </summary>
        [Fact]
        public void a_sale_taxed_for_cofins_whose_pis_is_cst_05_at_a_zero_rate_is_in_m610_and_not_in_m800()
        {
            var d = new SpedSintegraDados();
            d.pisCst05();
            var linhas = gerar(d);
            // Index 11 of M610 is 0,76, COFINS at 7.6 % on the 10.00 of NF-e 501.
            Assert.Equal("0,76", linhas.Single(l => l.StartsWith("|M610|")).Split('|')[11]);
            Assert.DoesNotContain(linhas, l => l.StartsWith("|M800|"));
        }

        /// <summary>
        /// M210 rounds each sale's PIS half up, as the sale stores it (C100).
        /// </summary>
        [Fact]
        public void m210_takes_a_sales_pis_of_half_a_cent_rounded_half_up_as_its_c100_shows_it()
        {
            var d = new SpedSintegraDados();
            d.pisMeioCentavo();
            var linhas = gerar(d);
            // Index 26 of note 601's C100 holds the 0,17 that pisMeioCentavo stores.
            Assert.Equal("0,17", linhas.Single(l => l.StartsWith("|C100|") && l.Split('|')[8] == "601").Split('|')[26]);
            // M210 must show the same stored 0,17 rather than a value worked out again from the
            // base.
            Assert.Equal("0,17", linhas.Single(l => l.StartsWith("|M210|")).Split('|')[11]);
        }

        [Fact]
        public void blocks_a_d_i_and_p_are_opened_without_data_and_closed_in_their_place_and_counted_in_9900()
        {
            var linhas = mes.Value.linhas;
            // Takes each line's second character; Distinct keeps first-appearance order, so this
            // checks both which blocks exist and the order they come in.
            Assert.Equal(new[] { "0", "A", "C", "D", "F", "I", "M", "P", "1", "9" }, linhas.Select(l => l.Substring(1, 1)).Distinct());
            foreach (var bloco in new[] { "A", "D", "I", "P" })
            {
                // An empty block is exactly its opening record with indicator 1 and its closing
                // record counting its 2 lines.
                Assert.Equal(new[] { "|" + bloco + "001|1|", "|" + bloco + "990|2|" }, linhas.Where(l => l.StartsWith("|" + bloco)));
                Assert.Contains("|9900|" + bloco + "001|1|", linhas);
                Assert.Contains("|9900|" + bloco + "990|1|", linhas);
            }
            // The last line, 9999, carries the file's total line count, itself included.
            Assert.Equal("|9999|" + linhas.Length + "|", linhas.Last());
        }
    }
}
