using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BLL.Sped;
using Entity;
using Entity.Enumerators.SintegraSpedEnumerators;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Sped
{
    /// <summary>
    /// The SPED EFD ICMS/IPI job as the SPED program runs it: gerarSPED over the month of
    /// SpedSintegraDados on the SQL Server stand-in.
    /// </summary>
    public class SpedIcmsIpiTests
    {
        static string[] gerar(SpedSintegraDados d, bool blocoK = false)
        {
            Login.get.Filial = global::BLL.FilialBLL.get(d.Filial.Codigo);
            Login.get.FiltroEntradasSpedSintegra = Movimento.FiltroDataEntradaSpedSintegraEnumerator.Gravacao;
            Login.get.FiltroSaidasSpedSintegra = FiltroDataSaidaSpedSintegraEnumerator.Gravacao;
            var pasta = Path.Combine(Path.GetTempPath(), "sped" + Guid.NewGuid().ToString("N"));
            SpedBLL.errorHistory.Clear();

            SpedBLL.gerarSPED(pasta, new DateRangeVr(SpedSintegraDados.Inicio, SpedSintegraDados.Fim), (int)SpedBLL.MODELO_SPED.EFD_ICMS_IPI, false, SpedSintegraDados.Fim, 1,
                new BackgroundWorker { WorkerReportsProgress = true }, blocoK);

            Assert.Empty(SpedBLL.errorHistory);
            // The program writes caminho + "\SPED_ICMS_IPI_...": beside the folder, under Mono.
            var arquivo = Directory.GetFiles(pasta, "SPED_ICMS_IPI_*").Concat(Directory.GetFiles(Path.GetDirectoryName(pasta), Path.GetFileName(pasta) + "\\SPED_ICMS_IPI_*")).Single();
            return File.ReadAllLines(arquivo, System.Text.Encoding.Default);
        }

        /// <summary>The month with SpedSintegraDados.maisNotas, generated once for the cases below.</summary>
        static readonly Lazy<string[]> mes = new Lazy<string[]>(() => gerar(new SpedSintegraDados().maisNotas()));

        /// <summary>The records reg of note numero: its C100 or the children under it.</summary>
        static string[] registro(string reg, int numero)
        {
            var c100 = mes.Value.SkipWhile(l => !(l.StartsWith("|C100|") && l.Split('|')[8] == numero.ToString())).ToList();
            return c100.Take(1).Concat(c100.Skip(1).TakeWhile(l => !l.StartsWith("|C100|"))).Where(l => l.StartsWith(reg)).ToArray();
        }

        /// <summary>
        /// "Gerar Bloco K" with NF-e 401 of BOLO x 3 of 2 CANETA per unit,
        /// multiplying: K230 of 3 and K235 of the 6 CANETA the posting took.
        /// </summary>
        [Fact]
        public void k235_of_a_multiplying_composition_is_its_input_per_unit_times_the_quantity()
        {
            var d = new SpedSintegraDados();
            d.bolo(ProdutoComposicao.TIPO_BAIXA.MULTIPLICA_QUANTIDADE);
            var k = gerar(d, true).SkipWhile(l => !l.Contains("|M401.1|")).Take(2).Select(l => l.Split('|')).ToArray();
            Assert.Equal((3m, 6m), (decimal.Parse(k[0][6]), decimal.Parse(k[1][4])));
        }

        /// <summary>
        /// A CEST code new to the store, saved as the iMendes return saves it,
        /// leaves the CEST row of the empty key: the purchase 555 of CANETA, which has no CEST, keeps its C170.
        /// </summary>
        [Fact]
        public void a_product_without_a_cest_keeps_its_c170_after_a_new_cest_is_saved()
        {
            var d = new SpedSintegraDados();
            global::BLL.Imendes.ImendesBLL.createCEST("1700100", d.Caneta.NCM);
            Assert.Single(gerar(d), l => l.StartsWith("|C170|"));
        }

        [Fact]
        public void c190_operation_value_is_its_items_final_value_which_carries_freight_st_and_ipi()
        {
            // 202: 30.00 - 3.00 discount + 5.00 freight; 556: 50.00 + 3.40 ST + 5.00 IPI (was 66.80).
            Assert.Equal("32,00", registro("|C190|", 202).Single().Split('|')[5]);
            Assert.Equal("|C190|010|1403|17,00|58,40|50,00|8,50|70,00|3,40|0,00|5,00||", registro("|C190|", 556).Single());
        }

        [Fact]
        public void each_notes_c170_items_add_up_to_its_c100_merchandise_value()
        {
            // 556: 50.00 of products (its 3.40 ST and 5.00 IPI are no part of VL_ITEM).
            Assert.Equal(new[] { "50,00" }, registro("|C170|", 556).Select(l => l.Split('|')[7]));
            Assert.All(mes.Value.Where(l => l.StartsWith("|C100|") && registro("|C170|", int.Parse(l.Split('|')[8])).Any()), c100 =>
                Assert.Equal(decimal.Parse(c100.Split('|')[16]), registro("|C170|", int.Parse(c100.Split('|')[8])).Sum(l => decimal.Parse(l.Split('|')[7]))));
        }

        [Fact]
        public void a_cancelled_note_keeps_only_its_identification()
        {
            Assert.Equal("|C100|1|0||55|02|1|203|42240112345678000195550010000002031123456789" + new string('|', 21), registro("|C100|", 203).Single());
        }

        [Fact]
        public void c100_payment_indicator_comes_from_the_payments_and_e210_flags_st_movement()
        {
            // NFC-e 301 paid 10.00 cash and 20.00 card: "1" (a card amount).
            Assert.Equal("1", registro("|C100|", 301).Single().Split('|')[13]);
            // Purchase 556 of CST 10 ("010" in C190).
            Assert.StartsWith("|E210|1|", mes.Value.Single(l => l.StartsWith("|E210|")));
        }

        [Fact]
        public void the_file_of_a_month_with_two_sales_and_a_purchase_holds_blocks_0_and_C_and_block_9_counts_its_lines()
        {
            var d = new SpedSintegraDados();
            var linhas = gerar(d);
            string part(Cli_For c) => (c.Codigo).ToString();

            // Block 0: the informant (layout 018 of 2024, profile A, other activity), its
            // accountant, and only what the rest of the file refers to: the own NF-e keep no items
            // (C170), so the sold notebook, the sale operation and their references go.
            Assert.Equal(new[]
            {
                "|0000|018|0|01012024|31012024|LOJA TESTE LTDA|12345678000195||SC|251234567|4205407|||A|1|",
                "|0001|0|",
                "|0005|LOJA|88000000|RUA A|100|SALA 1|CENTRO|4833334444||loja@teste.com|",
                "|0100|MARIA CONTADORA|12345678909|SC012345||88000100|RUA C|1||CENTRO|4833330000||maria@contab.com|4205407|",
                "|0150|" + part(d.Cliente1) + "|CLIENTE UM LTDA|01058|98765432000110||254000111|4205407||RUA B|5||CENTRO|",
                "|0150|" + part(d.Cliente2) + "|CLIENTE DOIS|01058||11144477735||4205407||RUA B|5||CENTRO|",
                "|0150|" + part(d.Fornecedor) + "|FORNECEDOR SA|01058|11222333000181||253999888|4205407||RUA B|5||CENTRO|",
                "|0190|UN|UNIDADE|",
                "|0200|" + d.Caneta.Codigo + "|CANETA AZUL|||UN|00|96081000||96||||",
                "|0400|" + d.Compra.Operacao__Codigo + "|COMPRA|",
            }, linhas.Take(10).ToArray());
            // The sales carry no observation and no approximate taxes: no complementary text (0450).
            Assert.DoesNotContain(linhas, l => l.StartsWith("|0450|"));
            Assert.Equal("|0990|11|", linhas[10]);

            // Block C: the sales are exits (1) of own issue (0), the purchase an entry (0) of a third
            // party (1); each note has one C190 per CST, CFOP and rate.
            var blocoC = linhas.SkipWhile(l => !l.StartsWith("|C001|")).TakeWhile(l => !l.StartsWith("|D001|")).ToList();
            Assert.Equal(new[]
            {
                "|C001|0|",
                "|C100|1|0|" + part(d.Cliente1) + "|55|00|1|101|42240112345678000195550010000001011123456789|10012024|10012024|50,00|2|0,00|0,00|50,00|9|0,00|0,00|0,00|50,00|8,50|0,00|0,00|0,00|0,00|0,00|0,00|0,00|",
                "|C190|000|5102|17,00|50,00|50,00|8,50|0,00|0,00|0,00|0,00||",
                "|C100|1|0|" + part(d.Cliente2) + "|55|00|1|102|42240112345678000195550010000001021123456789|15012024|15012024|10,00|2|0,00|0,00|10,00|9|0,00|0,00|0,00|10,00|1,70|0,00|0,00|0,00|0,00|0,00|0,00|0,00|",
                "|C190|000|5102|17,00|10,00|10,00|1,70|0,00|0,00|0,00|0,00||",
                "|C100|0|1|" + part(d.Fornecedor) + "|55|00|1|555|42240111222333000181550010000005551123456789|05012024|05012024|50,00|2|0,00|0,00|50,00|9|0,00|0,00|0,00|50,00|8,50|0,00|0,00|0,00|0,00|0,00|0,00|0,00|",
                "|C170|1|" + d.Caneta.Codigo + "||10,00000|UN|50,00|0,00|0|000|1102|" + d.Compra.Operacao__Codigo + "|50,00|17,00|8,50|0,00|0,00|0,00|0|||0,00|0,00|0,00|01|0,00|0,0000|||0,00|01|0,00|0,0000|||0,00||0,00|",
                "|C190|000|1102|17,00|50,00|50,00|8,50|0,00|0,00|0,00|0,00||",
                "|C990|9|",
            }, blocoC.Select(l => l.StartsWith("|C110|") ? l.Substring(0, 8) : l));

            // Block 9: one 9900 per record type with its number of lines, then the lines of block
            // 9 and of the whole file.
            var bloco9 = linhas.SkipWhile(l => !l.StartsWith("|9001|")).ToList();
            Assert.Equal("|9001|0|", bloco9.First());
            var declarados = bloco9.Where(l => l.StartsWith("|9900|")).Select(l => l.Split('|')).ToDictionary(c => c[2], c => int.Parse(c[3]));
            var existentes = linhas.GroupBy(l => l.Split('|')[1]).ToDictionary(g => g.Key, g => g.Count());
            Assert.Equal(existentes.OrderBy(i => i.Key), declarados.OrderBy(i => i.Key));
            Assert.Equal(3, declarados["C100"]);
            Assert.Equal(1, declarados["C170"]);
            Assert.Equal("|9990|" + bloco9.Count + "|", bloco9[bloco9.Count - 2]);
            Assert.Equal("|9999|" + linhas.Length + "|", linhas.Last());
        }

        /// <summary>A note to a customer saved without a city (Cli_ForBLL.cs:95 asks for none) is read, and its 0150 takes the branch's city.</summary>
        [Fact]
        public void a_note_to_a_customer_without_a_city_is_read_and_its_0150_takes_the_branchs_city()
        {
            var d = new SpedSintegraDados();
            DALCore.Databases.DataWorker.db.executeNonQuery($"UPDATE Cli_For SET Cidade = '' WHERE Ide = '{d.Cliente2.Ide}'");
            var linhas = gerar(d);
            Assert.Contains(linhas, l => l.StartsWith("|C100|") && l.Split('|')[8] == "102");
            Assert.Equal("4205407", linhas.Single(l => l.StartsWith("|0150|" + d.Cliente2.Codigo + "|")).Split('|')[8]);
        }

        /// <summary>
        /// Register 0000's IND_ATIV (0 industrial or equivalent, 1 others) for a branch whose
        /// activity FilialUI set from EFD Contribuições' codes: industrial 0, commerce 1 (it wrote 2).
        /// </summary>
        [Fact]
        public void register_0000_writes_0_for_an_industrial_branch_and_1_for_commerce()
        {
            Tests.DAL.ArqIDLocal.write();
            int indAtiv(Filial.INDICADOR_ATIVIDADE_SPED atividade)
            {
                Login.get.Filial = new Filial { Nome = "LOJA", UF = "SC", Ind_Atividade = atividade.toInt() };
                var sped = new global::Entity.Sped.EFD_ICMS_IPI.SpedEFD();
                global::BLL.Sped.EFD_ICMS_IPI.Bloco0BLL.loadBloco0(sped, new DateRangeVr(SpedSintegraDados.Inicio, SpedSintegraDados.Fim), new(), new(), new(), new());
                return sped.Bloco0.b0000.IND_ATIV_015;
            }
            Assert.Equal((0, 1), (indAtiv(Filial.INDICADOR_ATIVIDADE_SPED.INDUSTRIAL), indAtiv(Filial.INDICADOR_ATIVIDADE_SPED.ATIVIDADE_COMERCIO)));
        }

        /// <summary>The purchase's item with IPI base 50.00 and value 5.00, read for C170 (fillForSped): rate 10.</summary>
        [Fact]
        public void a_purchase_items_ipi_rate_is_worked_out_from_its_base_and_value_for_c170()
        {
            Tests.DAL.ArqIDLocal.write();
            var d = new SpedSintegraDados();
            var db = new global::DAL.Movimento_ProdutoDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Movimento__Ide);
            db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, d.Compra.Ide));
            var item = db.get();
            item.Base_IPI = 50; item.Valor_IPI = 5;
            new global::DAL.Movimento_ProdutoDAL().update(item);

            var lidos = global::BLL.Movimento_ProdutoBLL.fillMovimentoProdutoJoinInMovimentoForSped(new System.Collections.Generic.List<global::Entity.Sped.ViewModel.MovimentoSpedViewModel> { new global::Entity.Sped.ViewModel.MovimentoSpedViewModel { Ide = d.Compra.Ide } });
            Assert.Equal(10m, lidos.Single().Produtos.Single().Perc_IPI);
        }
    }
}
