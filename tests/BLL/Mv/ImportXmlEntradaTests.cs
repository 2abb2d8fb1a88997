/*
 * Feeds a purchase NF-e XML, built from one template with placeholders, into an entry movement
 * through MovimentoBLL.XMLToMovEntrada and checks what the entry got. Each test derives its own
 * note number, supplier CNPJ and access key from MovimentoDados.codigo, so each test's supplier
 * and note are distinct. After filling the placeholders and importing, the tests act as the user
 * would: they tie lines to products and call confirmImportXmlEntrada, or they create a product
 * from a line. In the grade test, the first note's confirmation must come before the second
 * import, because the second note's lines are tied by the codes that the confirmation stored.
 */
using System;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The purchase NF-e import (EntradaUI_ImportXML): the supplier's XML read into the entry by
    /// MovimentoBLL.XMLToMovEntrada (fillXML), the duplicate check for a registered supplier, the
    /// note's CSTs and CFOPs, then the confirmation (confirmImportacao): each line tied to its
    /// product by the user takes the entry CFOP, and the product keeps the supplier's code.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ImportXmlEntradaTests
    {
        /// <summary>
        /// The template has {CHAVE}, {NUMERO} and {CNPJ} placeholders and two lines: PARAFUSO 2.5 x
        /// 10.40 = 26.00 and PORCA 4 x 2.50 = 10.00. ICMS is 17 %, giving 4.42 and 1.70, and the
        /// total of 36.00 is billed as one installment.
        /// </summary>
        const string Xml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<nfeProc xmlns=""http://www.portalfiscal.inf.br/nfe"" versao=""4.00""><NFe><infNFe Id=""NFe{CHAVE}"" versao=""4.00"">
<ide><cUF>42</cUF><natOp>VENDA</natOp><mod>55</mod><serie>3</serie><nNF>{NUMERO}</nNF><dhEmi>2024-03-05T10:00:00-03:00</dhEmi><tpNF>1</tpNF></ide>
<emit><CNPJ>{CNPJ}</CNPJ><xNome>FORNECEDOR XML LTDA</xNome><enderEmit><xLgr>RUA DAS FLORES</xLgr><nro>10</nro><xBairro>CENTRO</xBairro><xMun>JOINVILLE</xMun><UF>SC</UF><CEP>89200000</CEP></enderEmit><IE>254000111</IE><CRT>3</CRT></emit>
<det nItem=""1""><prod><cProd>FX-01</cProd><cEAN>SEM GTIN</cEAN><xProd>PARAFUSO</xProd><NCM>73181500</NCM><CFOP>5102</CFOP><uCom>UN</uCom><qCom>2.5000</qCom><vUnCom>10.4000</vUnCom><vProd>26.00</vProd><cEANTrib>SEM GTIN</cEANTrib><uTrib>UN</uTrib><qTrib>2.5000</qTrib><vUnTrib>10.4000</vUnTrib><indTot>1</indTot></prod>
<imposto><ICMS><ICMS00><orig>0</orig><CST>00</CST><modBC>3</modBC><vBC>26.00</vBC><pICMS>17.00</pICMS><vICMS>4.42</vICMS></ICMS00></ICMS></imposto></det>
<det nItem=""2""><prod><cProd>FX-02</cProd><cEAN>SEM GTIN</cEAN><xProd>PORCA</xProd><NCM>73181600</NCM><CFOP>5102</CFOP><uCom>UN</uCom><qCom>4.0000</qCom><vUnCom>2.5000</vUnCom><vProd>10.00</vProd><cEANTrib>SEM GTIN</cEANTrib><uTrib>UN</uTrib><qTrib>4.0000</qTrib><vUnTrib>2.5000</vUnTrib><indTot>1</indTot></prod>
<imposto><ICMS><ICMS00><orig>0</orig><CST>00</CST><modBC>3</modBC><vBC>10.00</vBC><pICMS>17.00</pICMS><vICMS>1.70</vICMS></ICMS00></ICMS></imposto></det>
<total><ICMSTot><vProd>36.00</vProd><vNF>36.00</vNF></ICMSTot></total>
<cobr><dup><nDup>001</nDup><dVenc>2024-04-05</dVenc><vDup>36.00</vDup></dup></cobr>
</infNFe></NFe><protNFe versao=""4.00""><infProt><chNFe>{CHAVE}</chNFe><cStat>100</cStat></infProt></protNFe></nfeProc>";

        [Fact]
        public void the_note_its_supplier_items_and_bill_are_read_into_the_entry()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            // One unique code serves as the supplier code, the note number, and the tail of both
            // the CNPJ and the key.
            int numero = MovimentoDados.codigo();
            // A 14-digit CNPJ; for example, numero 123 gives 47777777777123.
            string cnpj = "4" + numero.ToString().PadLeft(13, '7');
            // 25 fixed digits, the number padded to 9, and 10 more digits make 44 digits, the NF-e
            // key length.
            string chave = "4224031122233300018155003" + numero.ToString().PadLeft(9, '0') + "1123456789";
            // The CNPJ is stored with punctuation (47.777.777/7771-23 for the example) while the
            // XML carries bare digits, and the supplier must still be matched.
            var fornecedor = new Cli_For { Ide = Guid.NewGuid(), Codigo = numero, Nome = "FORNECEDOR XML LTDA", CNPJ = cnpj.Substring(0, 2) + "." + cnpj.Substring(2, 3) + "." + cnpj.Substring(5, 3) + "/" + cnpj.Substring(8, 4) + "-" + cnpj.Substring(12) };
            new Cli_ForDAL().save(fornecedor);
            var parafuso = MovimentoDados.produto("PARAFUSO");
            var porca = MovimentoDados.produto("PORCA");

            string xml = Xml.Replace("{CHAVE}", chave).Replace("{NUMERO}", numero.ToString()).Replace("{CNPJ}", cnpj);
            var entrada = MovimentoDados.movimento(MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA));
            // Passed by ref, so entrada is read only after the call.
            MovimentoBLL.XMLToMovEntrada(ref entrada, xml, "Codigo", false, false, false);

            Assert.Equal(numero, entrada.Nota_Entrada);
            Assert.Equal(3, entrada.Nota_Entrada_Serie);
            Assert.Equal(55, entrada.Nota_Entrada_Modelo);
            Assert.Equal(chave, entrada.Nota_Entrada_Chave_Acesso);
            // The issuer is the registered supplier, found by its CNPJ.
            Assert.Equal(fornecedor.Ide, entrada.Cli_For.Ide);
            // No entry with this model, series, number and supplier has been saved yet, so the
            // duplicate check finds none.
            Assert.False(MovimentoBLL.valExisteNotaEntrada((Movimento_NFe.MODELO)entrada.Nota_Entrada_Modelo, entrada.Nota_Entrada_Serie, entrada.Nota_Entrada, entrada.Cli_For__Ide));

            var itens = entrada.ProdutosOnlyEntradaSaida;
            // The lines keep the supplier's cProd codes, in note order.
            Assert.Equal(new[] { "FX-01", "FX-02" }, itens.Select(i => i.Produto__Codigo_XML));
            Assert.Equal(new[] { 2.5m, 4m }, itens.Select(i => i.Qtde));
            Assert.Equal(new[] { 10.4m, 2.5m }, itens.Select(i => i.Valor_Unit));
            Assert.Equal(new[] { 26m, 10m }, itens.Select(i => i.Valor_Total));
            // Before confirmation, the CFOP is still the supplier's 5102.
            Assert.Equal(new[] { 5102, 5102 }, itens.Select(i => i.CFOP));
            Assert.Equal("00", itens[0].ICMS_CST);
            Assert.Equal(4.42m, itens[0].Valor_ICMS);

            // One installment from the cobr/dup block, numbered 001, for the note total.
            var parcela = Assert.Single(entrada.Financeiro);
            Assert.Equal("001", parcela.Parcelamento_Numero);
            Assert.Equal(36m, parcela.Valor);
            Assert.Equal(new DateTime(2024, 4, 5), parcela.Vencimento);

            // The user ties each line to its product in the grid (callSearchProduto), then confirms.
            itens[0].Produto = ProdutoBLL.get(parafuso.Ide);
            itens[1].Produto = ProdutoBLL.get(porca.Ide);
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            // The CST and CFOP lists are derived from the entry (and from the XML for CFOPs) and
            // passed as the confirmation's grid contents.
            MovimentoBLL.confirmImportXmlEntrada(entrada, CstBLL.getListCstFromMovimento(entrada), CfopBLL.getListCfopFromMovimento(entrada, xml), tabela, new global::Entity.Configs.Entrada_Config());
            // After confirmation, each line's CFOP is the entry CFOP 1102, the supplier's 5102 is
            // kept as the original, and the chosen table is set.
            Assert.All(itens, i => Assert.Equal((1102, 5102, tabela.Ide), (i.CFOP, i.CFOP_Original, i.Tabela_Preco.Ide)));
            // The supplier's code FX-02 is now stored on PORCA under this supplier.
            Assert.Equal("FX-02", Produto_FornecedoresBLL.list(porca).Single(i => i.Cli_For__Ide == fornecedor.Ide).Codigo_Fornecedor);
        }

        /// <summary>
        /// A second note of a supplier whose codes were tied on the first (GX-P, GX-M to two
        /// combinations of a grade product, GX-L to a plain one, none with an additional code):
        /// its lines come tied as stored; a line of a product no code ties is tied by its EAN.
        /// </summary>
        [Fact]
        public void a_second_note_of_a_supplier_ties_its_lines_by_the_codes_stored()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            int numero = MovimentoDados.codigo();
            // This time the CNPJ is unformatted, the same digits that the XML carries.
            string cnpj = "4" + numero.ToString().PadLeft(13, '5');
            new Cli_ForDAL().save(new Cli_For { Ide = Guid.NewGuid(), Codigo = numero, Nome = "FORNECEDOR GRADE", CNPJ = cnpj });
            var classe = new ClasseImposto { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "TRIBUTADO" };
            new ClasseImpostoDAL().save(classe);
            // Local factory for products that share one tax class while their type and EAN vary.
            Produto produto(string nome, string tipo, string ean)
            {
                var p = MovimentoDados.produto(nome);
                (p.Tipo, p.ClasseImposto, p.Codigo_EAN) = (tipo, classe, ean);
                new ProdutoDAL().save(p);
                return p;
            }
            var camisa = produto("CAMISA", Produto.TIPO.GRADE.toStringDescription(), "");
            var plain = produto("MEIA", Produto.TIPO.NORMAL.toStringDescription(), "");
            // A 13-digit EAN, carried only by the fourth line's cEAN.
            string ean = "789" + numero.ToString().PadLeft(10, '0');
            var porEan = produto("BONE", Produto.TIPO.NORMAL.toStringDescription(), ean);
            // Sizes and colour as registered (the grade lookup joins them).
            var azul = CorBLL.get(3);
            // Colour 3 is reused if registered and created otherwise; an Ide of Guid.Empty means
            // not found.
            if (azul.Ide == Guid.Empty) CorBLL.save(azul = new Cor { Codigo = 3, Nome = "AZUL" });
            // Creates a CAMISA grade combination from a size (created if missing) and the blue
            // colour, generates its code, and saves it with its stock initialised.
            ProdutoGrade grade(int codigo)
            {
                var t = TamanhoBLL.get(codigo);
                if (t.Ide == Guid.Empty) TamanhoBLL.save(t = new Tamanho { Codigo = codigo, Nome = "T" + codigo });
                var g = new ProdutoGrade { Ide = Guid.NewGuid(), Filial = Login.get.Filial.Codigo, Produto__Codigo = camisa.Codigo, Produto__Ide = camisa.Ide, Tamanho = t, Cor = azul };
                g.genCodigo();
                ProdutoGradeBLL.saveComInicializacaoEstoqueTransaction(ProdutoBLL.get(camisa.Ide), g);
                return g;
            }
            var (gp, gm) = (grade(1), grade(2));
            // One det element with quantity 1 at 10.00; cean fills both EAN fields.
            string det(int n, string cod, string cean) => $@"<det nItem=""{n}""><prod><cProd>{cod}</cProd><cEAN>{cean}</cEAN><xProd>ITEM {n}</xProd><NCM>61091000</NCM><CFOP>5102</CFOP><uCom>UN</uCom><qCom>1.0000</qCom><vUnCom>10.0000</vUnCom><vProd>10.00</vProd><cEANTrib>{cean}</cEANTrib><uTrib>UN</uTrib><qTrib>1.0000</qTrib><vUnTrib>10.0000</vUnTrib><indTot>1</indTot></prod>
<imposto><ICMS><ICMS00><orig>0</orig><CST>00</CST><modBC>3</modBC><vBC>10.00</vBC><pICMS>17.00</pICMS><vICMS>1.70</vICMS></ICMS00></ICMS></imposto></det>";
            Movimento nota(int n)
            {
                var entrada = MovimentoDados.movimento(MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA));
                // Singleline lets .* span lines, and the greedy match runs from the first <det to
                // the last </det>, so both template lines are replaced by the four new ones.
                string xml = System.Text.RegularExpressions.Regex.Replace(Xml, "<det .*</det>", det(1, "GX-P", "SEM GTIN") + det(2, "GX-M", "SEM GTIN") + det(3, "GX-L", "SEM GTIN") + det(4, "GX-B", ean),
                    System.Text.RegularExpressions.RegexOptions.Singleline);
                // The key and number come from n, so each call yields a distinct note from the
                // same supplier.
                MovimentoBLL.XMLToMovEntrada(ref entrada, xml.Replace("{CHAVE}", "4224031122233300018155003" + n.ToString().PadLeft(9, '0') + "1123456789").Replace("{NUMERO}", n.ToString()).Replace("{CNPJ}", cnpj), "Codigo", false, false, false);
                return entrada;
            }

            // The first note: BONE by its EAN; the rest tied by hand (the grade picked), then confirmed.
            var primeira = nota(numero);
            var itens = primeira.ProdutosOnlyEntradaSaida;
            // BONE arrives tied by its EAN, before any supplier code is stored.
            Assert.Equal(porEan.Ide, itens[3].Produto.Ide);
            (itens[0].Produto, itens[1].Produto, itens[2].Produto) = (ProdutoBLL.get(camisa.Ide), ProdutoBLL.get(camisa.Ide), ProdutoBLL.get(plain.Ide));
            (itens[0].Produto.SelectedGrade, itens[1].Produto.SelectedGrade) = (gp, gm);
            // The CFOP list is empty here; only the line ties matter for this test.
            MovimentoBLL.confirmImportXmlEntrada(primeira, CstBLL.getListCstFromMovimento(primeira), new System.Collections.Generic.List<Cfop>(), new TabelaPreco { Ide = Guid.NewGuid() }, new global::Entity.Configs.Entrada_Config());

            // Uses the next number: the same supplier with a new note.
            var segunda = nota(numero + 1).ProdutosOnlyEntradaSaida;
            // GX-P and GX-M come back on CAMISA with their grades, GX-L on MEIA with no grade, and
            // GX-B by its EAN as before.
            Assert.Equal(new[] { (camisa.Ide, gp.Ide), (camisa.Ide, gm.Ide), (plain.Ide, Guid.Empty), (porEan.Ide, Guid.Empty) }, segunda.Select(i => (i.Produto.Ide, i.ProdutoGrade__Ide)));
        }

        /// <summary>
        /// "Cadastrar produto" on a line no product is tied to (callNewProduto): the new product the
        /// product window opens carries the tables that window offers, priced from the line's cost by
        /// the supplier's default margin and rounding.
        /// </summary>
        [Fact]
        public void a_product_made_from_a_line_takes_the_supplier_margin_and_rounding()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var custo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "CUSTO", Custo = true };
            var varejo = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            new TabelaPrecoDAL().save(custo);
            new TabelaPrecoDAL().save(varejo);
            // The config is replaced so that the cost table is its only default.
            Login.get.TabelaPrecoConfig = new global::Entity.Configs.Tabela_Preco_Config { Tabela_Padrao_Custo = custo.Ide };
            int numero = MovimentoDados.codigo();
            string cnpj = "4" + numero.ToString().PadLeft(13, '6');
            // The supplier's rounding settings, which the new product's prices follow.
            var fornecedor = new Cli_For { Ide = Guid.NewGuid(), Codigo = numero, Nome = "FORNECEDOR XML LTDA", CNPJ = cnpj, TipoArredondamento = (int)global::Util.Enumerators.TipoArredondamento.Inteligente,
                ValorArredondamento = (int)global::Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ValorArredondamentoEnumerator._9090 };
            new Cli_ForDAL().save(fornecedor);
            // VAREJO is this supplier's default table, at a 35 % margin.
            CliForTabelaPrecoPadraoBLL.save(new CliForTabelaPrecoPadrao { CliFor__Ide = fornecedor.Ide, TabelaPreco__Ide = varejo.Ide, Margem = 35m });

            var entrada = MovimentoDados.movimento(MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA));
            MovimentoBLL.XMLToMovEntrada(ref entrada, Xml.Replace("{CHAVE}", "4224031122233300018155003" + numero.ToString().PadLeft(9, '0') + "1123456789").Replace("{NUMERO}", numero.ToString()).Replace("{CNPJ}", cnpj), "Codigo", false, false, false);
            // The supplier's defaults are loaded onto the entry before the product is made from
            // it.
            entrada.Cli_For = Cli_ForBLL.fillDadosPadrao(entrada.Cli_For);
            // Built from the line that the asserts show at a cost of 10.40, which is PARAFUSO.
            var produto = ProdutoBLL.searchProdutoCreateInXml(entrada, 1, CstBLL.getListCstFromMovimento(entrada));

            // 10.40 x 1.35 = 14.04, up to ,90.
            var preco = produto.PrecosOnlyAtivo.Single(i => i.TabelaPreco.Ide == varejo.Ide);
            // The cost table holds the line cost, and VAREJO holds the rounded price with the
            // supplier's 35 % margin stored.
            Assert.Equal((10.4m, 14.9m, 35m), (produto.PrecosOnlyAtivo.Single(i => i.TabelaPreco.Ide == custo.Ide).Preco, preco.Preco, preco.Margem));
        }
    }
}
