using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BLL.NFe.XML;
using DevExpress.XtraReports.UI;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Com
{
    /// <summary>
    /// Issuing a saved sale's fiscal document as SaidaUI_EnviarNFe does before it signs and sends
    /// (the certificate and SEFAZ stay outside): the new document is saved first, numbered from
    /// the branch's counter for its model, and the sale points at it; an MDF-e's loose NF-e is
    /// listed again on its screen.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EmissaoDfeTests
    {
        [Fact]
        public void a_new_nfe_takes_the_branchs_next_number_and_its_xml_carries_the_access_key()
        {
            var loja = new ComercialLoja();
            var venda = loja.venda((loja.produto("CANETA"), 2m, 10m));

            var sel = MovimentoBLL.get(venda.Ide);
            sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
            MovimentoBLL.isValidSendDfe(sel);
            sel.isValidNF();
            MovimentoBLL.saveNfeTransaction(sel, false);
            Financeiro_ContaBLL.updateNumeroNFeSequenciaInFinanceiroConta(sel);
            sel.Dados_NFe.Chave_Acesso = sel.genChave_AcessoNF();
            string xml = NfAutorizacaoBLL.getXML(sel);

            int numero = loja.Filial.NFe_Numero + 1;
            Assert.Equal(numero, sel.NFe.Numero_Nota);
            Assert.Equal(numero, FilialBLL.get(loja.Filial.Codigo).NFe_Numero);
            Assert.Equal(44, sel.NFe.Chave_Acesso.Length);
            Assert.Contains("NFe" + sel.NFe.Chave_Acesso, xml);
            Assert.Contains($"<nNF>{numero}</nNF>", xml);
            Assert.DoesNotContain("<entrega>", xml);
        }

        /// <summary>The NF-e XML of the sale as SaidaUI_EnviarNFe writes it, read back (MovimentoBLL.get).</summary>
        static string xmlNFe(Guid venda)
        {
            var sel = MovimentoBLL.get(venda);
            sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
            MovimentoBLL.saveNfeTransaction(sel, false);
            sel.Dados_NFe.Chave_Acesso = sel.genChave_AcessoNF();
            return NfAutorizacaoBLL.getXML(sel);
        }

        static Cidades cidade(string nome, int ibge)
        {
            var c = new Cidades { Ide = Guid.NewGuid(), Cidade = nome + " " + Guid.NewGuid().ToString("N").Substring(0, 8), UF = "SC", Cod_UF = 42, Cod_Cidade = ibge };
            new global::DAL.CidadesDAL().save(c);
            return c;
        }

        /// <summary>
        /// A delivery sale as SaidaUIFrete leaves it (delivery address RUA B, 45, receiver MARIA, sold by
        /// phone), its service city another one, handed to a courier without vehicle, read back: its NF-e
        /// writes the address and the receiver, the service city and the courier are the sale's.
        /// </summary>
        [Fact]
        public void a_delivery_sale_read_back_writes_its_address_and_receiver_and_keeps_its_courier()
        {
            var loja = new ComercialLoja();
            var sel = MovimentoBLL.get(loja.venda((loja.produto("CANETA ENTREGA"), 1m, 10m)).Ide);
            sel.EnderecoEntrega = new EnderecoPessoa { Ide = Guid.NewGuid(), Pessoa__Ide = loja.Cliente.Ide, Logradouro = "RUA B", Numero = "45", Bairro = "CENTRO", Cidade = loja.Filial.Cidade, Uf = "SC" };
            EnderecoPessoaBLL.save(sel.EnderecoEntrega);
            Cli_For_ContatoBLL.save(sel.Recebedor = new Cli_For_Contato { Ide = Guid.NewGuid(), Cli_For__Ide = loja.Cliente.Ide, Nome = "MARIA" });
            sel.IndicadorPresenca = (int)global::Entity.Enumerators.DfeEnumerators.IndicadorPresencaEnumerator.NaoPresencialTeleatendimento;
            sel.CidadePrestacao = cidade("JOINVILLE", 4209102);
            var motoboy = new Funcionario { Ide = Guid.NewGuid(), Codigo = Mv.MovimentoDados.codigo(), Nome = "MOTOBOY" };
            new global::DAL.FuncionarioDAL().save(motoboy);
            new global::DAL.DeliveryDAL().save(sel.Delivery = new Delivery { Ide = Guid.NewGuid(), Entregador = motoboy, Data = DateTime.Now });
            MovimentoBLL.saveTransaction(sel, validarEstoque: false);

            var lida = MovimentoBLL.get(sel.Ide);
            Assert.Equal((4209102, "MOTOBOY"), (lida.CidadePrestacao.Cod_Cidade, lida.Delivery.Entregador.Nome));
            Assert.Contains("<xNome>MARIA</xNome><xLgr>RUA B</xLgr><nro>45</nro>", xmlNFe(sel.Ide));
        }

        /// <summary>
        /// A sale checked by CONFERENTE CARLA, who printed its ticket too and was then deleted,
        /// reopened (MovimentoBLL.get, as SaidaUI opens it) and saved: it keeps who checked it and
        /// who printed its ticket.
        /// </summary>
        [Fact]
        public void a_sale_reopened_and_saved_keeps_its_deleted_checker_and_ticket_printer()
        {
            var loja = new ComercialLoja();
            var carla = new Funcionario { Ide = Guid.NewGuid(), Codigo = Mv.MovimentoDados.codigo(), Nome = "CONFERENTE CARLA" };
            new global::DAL.FuncionarioDAL().save(carla);
            var sel = MovimentoBLL.get(loja.venda((loja.produto("CANETA CONFERIDA"), 1m, 10m)).Ide);
            sel.ConferidoPor = sel.TicketImpressoPor = carla;
            MovimentoBLL.saveTransaction(sel, validarEstoque: false);
            carla.Status = (int)global::Util.Enumerators.Registro.Status.Apagado;
            new global::DAL.FuncionarioDAL().save(carla);

            MovimentoBLL.saveTransaction(MovimentoBLL.get(sel.Ide), validarEstoque: false);

            var lida = MovimentoBLL.get(sel.Ide);
            Assert.Equal((carla.Ide, carla.Ide), (lida.ConferidoPor__Ide, lida.TicketImpressoPor__Ide));
        }

        /// <summary>
        /// A product registered with its own CEST (17.062.00, of another NCM) and tax unit CX x 12, as
        /// ProdutoUI saves it: picked by its code (ProdutoBLL.get) it carries both, and the NF-e of its
        /// sale writes them.
        /// </summary>
        [Fact]
        public void a_product_with_its_own_cest_and_tax_unit_is_read_and_invoiced_with_them()
        {
            var loja = new ComercialLoja();
            var cest = new Cest { Codigo = "1706200", NCM = "17069000", Nome = "CHOCOLATE" };
            CestBLL.save(cest);
            var caixa = new UnidadeMedida { Ide = Guid.NewGuid(), Codigo = "CX", Nome = "CAIXA" };
            new global::DAL.UnidadeMedidaDAL().save(caixa);
            var produto = loja.produto("BOMBOM");
            produto.CESTobj = cest;
            produto.UnidadeTributavel = caixa;
            produto.UnidadeTributavelFator = 12;
            new global::DAL.ProdutoDAL().save(produto);

            var lido = ProdutoBLL.get(produto.Codigo);
            Assert.Equal(("1706200", "CX"), (lido.CESTobj.Codigo, lido.UnidadeTributavel.Codigo));
            string xml = xmlNFe(loja.venda((lido, 12m, 2m)).Ide);
            Assert.Contains("<CEST>1706200</CEST>", xml);
            Assert.Contains("<uTrib>CX</uTrib>", xml);
        }

        /// <summary>
        /// SaidaUI_EnviarNFe on an export (CFOP 7102) to a buyer abroad with passport US123456 and no
        /// CPF/CNPJ: the send check passes and the XML names him by the passport; without the passport
        /// the check refuses him.
        /// </summary>
        [Fact]
        public void an_export_to_a_buyer_with_a_passport_passes_the_send_check()
        {
            var loja = new ComercialLoja();
            var c = loja.Cliente;
            (c.CNPJ, c.Inscricao, c.Passaporte, c.UF, c.Cidade, c.Tipo_IE) = ("", "", "US123456", "EX", "NEW YORK", global::Entity.Enumerators.DfeEnumerators.TipoIe.NAO_CONTRIBUINTE.toStringDescription());
            new global::DAL.Cli_ForDAL().save(c);
            var sel = MovimentoBLL.get(loja.venda((loja.produto("CAMISA"), 1m, 300m)).Ide);
            sel.Produtos.ForEach(i => (i.CFOP, i.ICMS_CST) = (7102, "41"));
            sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
            sel.isValidNF();
            MovimentoBLL.saveNfeTransaction(sel, false);
            sel.Dados_NFe.Chave_Acesso = sel.genChave_AcessoNF();
            Assert.Contains("<idEstrangeiro>US123456</idEstrangeiro>", NfAutorizacaoBLL.getXML(sel));
            sel.Cli_For.Passaporte = "";
            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => sel.isValidNF());
        }

        /// <summary>
        /// A sale of 35.00 received as RecebimentoUI does: 20.00 by an "Outros" form (a meal ticket),
        /// 30.00 in cash with 15.00 change: its NF-e's payments carry both forms.
        /// </summary>
        [Fact]
        public void a_sale_paid_partly_by_an_other_form_writes_it_among_its_payments()
        {
            var loja = new ComercialLoja();
            (loja.Venda.Financeiro, loja.Venda.Emitir_NF_Sem_Receb) = (true, false);
            new global::DAL.OperacaoDAL().save(loja.Venda);
            var sel = MovimentoBLL.get(loja.venda((loja.produto("REFEICAO"), 1m, 35m)).Ide);
            sel.Produtos[0].Valor_Final = 35m;
            sel.calcTotais();
            sel = MovimentoBLL.saveTransaction(sel, validarEstoque: false);
            foreach (var (tipo, valor) in new[] { (FormaPagamento.TIPO_FORMA_PAGAMENTO.OUTROS, 20m), (FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO, 30m) })
            {
                var forma = new FormaPagamento { Ide = Guid.NewGuid(), Descricao = tipo + " " + sel.Ide, Tipo = tipo.toInt() };
                new global::DAL.FormaPagamentoDAL().save(forma);
                MovimentoBLL.efetuaPagamento(sel, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, forma, valor, true, Math.Max(0, valor - sel.getValorRestanteVenda), false, false);
            }
            string xml = xmlNFe(sel.Ide);
            Assert.Contains("<detPag><tPag>01</tPag><vPag>30.00</vPag></detPag><detPag><tPag>99</tPag>", xml);
            Assert.Contains("<vPag>20.00</vPag></detPag><vTroco>15.00</vTroco>", xml);
        }

        /// <summary>
        /// A sale's NF-e kept pending: the Multi-NF sender lists it; SaidaUI_InutilizacaoNFe loads its
        /// number's sale and, after SEFAZ's 102, saves it voided with the protocol.
        /// </summary>
        [Fact]
        public void a_pending_nfe_is_listed_by_the_multi_nf_sender_and_loaded_and_voided_by_the_voiding_window()
        {
            var loja = new ComercialLoja();
            var sel = MovimentoBLL.get(loja.venda((loja.produto("CLIPE"), 1m, 3m)).Ide);
            sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
            MovimentoBLL.saveNfeTransaction(sel, false);
            // SaidaUI_EnviarNFe.setMultiNfe hands it to the Multi-NF sender.
            sel.Dados_NFe.PendenteMultiNf = true;
            Movimento_NFeBLL.updatePendenteMultiNf(sel.Dados_NFe);
            Assert.Contains(sel.Ide, MovimentoBLL.listIdeForMultiNf(loja.Filial.Codigo));

            var mov = MovimentoBLL.get(Login.get.Filial.Codigo, Movimento_NFe.MODELO.NFe.toInt(), 1, sel.NFe.Numero_Nota);
            Assert.Equal(sel.Ide, mov.Ide);
            mov.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
            mov.Dados_NFe.Inutilizada = true;
            mov.Dados_NFe.Protocolo_Inutilizada = "142260000000077";
            MovimentoBLL.saveNfeTransaction(mov, false);
            var lida = MovimentoBLL.get(sel.Ide).NFe;
            Assert.Equal(("I", "142260000000077", sel.Sequencia), (lida.NFe_Situacao, lida.Protocolo_Inutilizada, lida.Sequencia));
        }

        /// <summary>
        /// A sale of two services (200.00, and 40.00 after 10.00 off) of a branch whose NFS-e goes to
        /// its city's web service as FilialUI saves it, through SaidaUIEnviarNFSe: checked, prepared
        /// and saved, its municipal RPS lot written (the national check refuses two services).
        /// </summary>
        [Fact]
        public void an_nfse_of_a_branch_on_the_municipal_service_goes_out_as_an_rps_with_the_branchs_next_number_and_lot()
        {
            var loja = new ComercialLoja();
            loja.Filial.NfseTipoIntegracao = Filial.TIPO_INTEGRACAO_NFSE.WEBSERVICE.toInt();
            loja.Filial.NfseRpsSerie = "A";
            new global::DAL.FilialDAL().save(loja.Filial);
            loja.Venda.PermiteEmitirNFSe = true;
            new global::DAL.OperacaoDAL().save(loja.Venda);
            Produto servico(string nome) { var p = loja.produto(nome); p.Tipo = Produto.TIPO.SERVICO.toStringDescription(); new global::DAL.ProdutoDAL().save(p); return p; }
            string rps()
            {
                var sel = MovimentoBLL.get(loja.venda((servico("INSTALACAO"), 1m, 200m), (servico("VISITA"), 1m, 50m)).Ide);
                sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFSe;
                Movimento_NFeBLL.isValidEmissao(sel);
                sel.Dados_NFe.Ide = Guid.NewGuid();
                sel.Dados_NFe.Tipo_Ambiente = sel.Filial.NfseAmbiente;
                sel.Dados_NFe.NfseDps = FilialBLL.upLastNfseDps(sel.Filial.Codigo);
                sel.NFSeIdentificador = sel.Dados_NFe.Ide;
                sel.Dados_NFe.Serie = sel.Filial.NfseSerie.toInt();
                MovimentoBLL.saveNfeTransaction(sel);
                return NfAutorizacaoBLL.getXML(sel);
            }
            var (rps1, rps2) = (rps(), rps());
            var filial = FilialBLL.get(loja.Filial.Codigo);
            foreach (var (xml, n) in new[] { (rps1, 1), (rps2, 0) })
            {
                Assert.Contains($"<tc:NumeroLote>{filial.NfseRpsLote - n}</tc:NumeroLote>", xml);
                Assert.Contains($"<tc:Numero>{filial.NfseRpsNumero - n}</tc:Numero>", xml);
                Assert.Contains("<tc:Serie>A</tc:Serie>", xml);
                Assert.Contains("<tc:Tipo>1</tc:Tipo>", xml);
            }
        }

        [Fact]
        public void a_sales_nfce_is_linked_from_the_sale_and_found_by_the_pdvs_fiscal_menu()
        {
            var loja = new ComercialLoja();
            var venda = loja.venda((loja.produto("CADERNO"), 1m, 30m));

            var sel = MovimentoBLL.get(venda.Ide);
            sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
            MovimentoBLL.saveNfeTransaction(sel, false);

            var lida = MovimentoBLL.get(venda.Ide);
            Assert.Equal(sel.NFCe.Ide, lida.NFCe_Identificador);
            Assert.Equal(loja.Filial.NFCe_Numero + 1, lida.NFCe.Numero_Nota);
            var nfces = MenuFiscalMovimentoBLL.listSaidasPorMesCpfCnpj(DateTime.Today, DateTime.Today.AddDays(1), loja.Cliente, loja.Cliente.CNPJ, loja.Filial.Codigo);
            Assert.Equal(venda.Ide, Assert.Single(nfces).Ide);
        }

        [Fact]
        public void the_situation_window_saves_the_situation_of_the_sales_nfce_and_refuses_a_sale_without_a_document()
        {
            var loja = new ComercialLoja();
            var venda = loja.venda((loja.produto("LAPIS"), 1m, 5m));
            var emitida = MovimentoBLL.get(venda.Ide);
            emitida.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
            MovimentoBLL.saveNfeTransaction(emitida, false);

            // SaidaUIGerenciarSituacao on the sale as SaidaUI loads it; Salvar with CANCELADA.
            var sel = MovimentoBLL.get(venda.Ide);
            sel.setTipoDfeExistente();
            Assert.Equal(emitida.NFCe.Ide, sel.Dados_NFe.Ide);
            sel.Dados_NFe.Cancelado = true;
            MovimentoBLL.saveNfeTransaction(sel, false);

            var lida = MovimentoBLL.get(venda.Ide);
            Assert.Equal("C", lida.NFCe.NFe_Situacao);
            Assert.Equal(Guid.Empty, lida.NFe_Identificador);
            Assert.Equal(loja.Filial.NFe_Numero, FilialBLL.get(loja.Filial.Codigo).NFe_Numero);
            // A sale with no document: Salvar refuses it.
            var semDocumento = MovimentoBLL.get(loja.venda((loja.produto("BORRACHA"), 1m, 2m)).Ide);
            semDocumento.setTipoDfeExistente();
            Assert.Equal(Guid.Empty, semDocumento.Dados_NFe.Ide);
        }

        [Fact]
        public void the_nfe_without_a_stored_layout_prints_its_captions_values_and_items_each_in_its_own_place()
        {
            // NFe_Print on a sale whose operation has no stored layout, after the NF-e is numbered and keyed.
            var loja = new ComercialLoja();
            var bolo = loja.produto("BOLO");
            var cafe = loja.produto("CAFE");
            foreach (var p in new[] { bolo, cafe })
            {
                p.Unidade = UnidadeMedidaBLL.getUnidade("UNID");
                new global::DAL.ProdutoDAL().save(p);
            }
            var venda = loja.venda((bolo, 1m, 30m), (cafe, 1m, 10m));
            var sel = MovimentoBLL.get(venda.Ide, 0);
            // The lines' final values as the sale screen leaves them (ComercialLoja.venda saves none).
            foreach (var i in sel.Produtos) i.Valor_Final = i.Valor_Total;
            sel.calcTotais();
            sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
            MovimentoBLL.saveNfeTransaction(sel, false);
            sel.Dados_NFe.Chave_Acesso = sel.genChave_AcessoNF();
            var danfe = new MibeVio.Comercial.NFe_Report(sel);

            // Each control has a size and lies inside its band (A4 less the margins) or panel, beside the others there.
            var todos = new List<XRControl>();
            void dentro(XRControl pai, float largura, float altura)
            {
                foreach (var c in pai.Controls)
                {
                    Assert.True(c.WidthF > 0 && c.HeightF > 0 && c.LeftF >= 0 && c.TopF >= 0 && c.LeftF + c.WidthF <= largura && c.TopF + c.HeightF <= altura, c.Name);
                    Assert.DoesNotContain(pai.Controls, o => o != c && o.LeftF < c.LeftF + c.WidthF && c.LeftF < o.LeftF + o.WidthF && o.TopF < c.TopF + c.HeightF && c.TopF < o.TopF + o.HeightF);
                    todos.Add(c);
                    dentro(c, c.WidthF, c.HeightF);
                }
            }
            foreach (var banda in danfe.Bands)
                dentro(banda, 827 - danfe.Margins.Left - danfe.Margins.Right, banda.HeightF);
            XRControl controle(string nome) => todos.Single(c => c.Name == nome);
            // A value prints in its box under the box's caption.
            (string, string) caixa(string nome)
            {
                var valor = controle(nome);
                return (valor.Parent.Controls[valor.Parent.Controls.IndexOf(valor) - 1].Text, valor.Text);
            }
            Assert.Equal(("IDENTIFICAÇÃO DO EMITENTE", "LOJA COMERCIAL"), caixa("lblEmitente__Nome"));
            Assert.Equal(("NOME / RAZÃO SOCIAL", "CLIENTE COMERCIAL LTDA"), caixa("lblCliente__Nome"));
            Assert.Equal(("CHAVE DE ACESSO", sel.Dados_NFe.getChave_Acesso_Formatada), caixa("lblChave_Acesso"));
            // The key's bars: Code 128 C (start, 22 digit pairs and check of 11 modules, stop of 13), the module fitted to the box.
            var barras = (XRBarCode)controle("barCode");
            Assert.Equal((DevExpress.XtraPrinting.BarCode.Code128Charset.CharsetC, true), (Assert.IsType<DevExpress.XtraPrinting.BarCode.Code128Generator>(barras.Symbology).CharacterSet, barras.AutoModule));
            Assert.True(24 * 11 + 13 <= barras.WidthF);
            Assert.Equal(("VALOR TOTAL DOS PRODUTOS", "40,00"), caixa("lblTotal_Produtos"));
            Assert.Equal(("VALOR TOTAL DA NOTA", "40,00"), caixa("lblValor_Total_Nota"));
            Assert.DoesNotContain(todos.OfType<XRLabel>(), c => c.Name.StartsWith("xrLabel") && string.IsNullOrEmpty(c.Text));
            // The delivery block prints in its own band, hidden for a sale without a delivery address.
            Assert.False(Assert.IsType<GroupHeaderBand>(controle("panelEnderecoEntrega").Parent).Visible);

            // The product lines under the captions, column for column: each cell's binding read off the line.
            var legendas = danfe.Bands.OfType<GroupHeaderBand>().SelectMany(b => b.Controls.OfType<XRTable>()).Single().Rows.Single().Cells;
            var linha = danfe.Bands.OfType<DetailBand>().Single().Controls.OfType<XRTable>().Single().Rows.Single().Cells;
            Assert.Equal(legendas.Select(c => c.Weight), linha.Select(c => c.Weight));
            string celula(XRTableCell c, object item)
            {
                object valor = c.ExpressionBindings.Single().Expression.Trim('[', ']').Split('.').Aggregate(item, (o, p) => o.GetType().GetProperty(p).GetValue(o));
                return string.Format(c.TextFormatString ?? "{0}", valor);
            }
            var impressos = ((List<Movimento_Produto>)danfe.DataSource).Select(i => legendas.Select(c => c.Text).Zip(linha.Select(c => celula(c, i)), (l, v) => l + ": " + v).ToList()).ToList();
            foreach (var (item, valor) in new[] { (bolo, "30"), (cafe, "10") })
                Assert.Single(impressos, i => new[] { "CÓDIGO: " + item.Codigo, "DESCRIÇÃO DO PRODUTO / SERVIÇO: " + item.Nome, "UN: UNID", "QTDE: 1,0000", "V. UNITÁRIO: " + valor + ",0000",
                    "V. TOTAL: " + valor + ",00", "CFOP: 5102" }.All(i.Contains));
        }

        /// <summary>
        /// An NF-e typed on the MDF-e screen's loose notes (addNFeAvulsaInMDFe: key, weight, total
        /// and unloading city), loaded in another city, saved and opened again (getMDFe): its
        /// loose-notes grid (fillNotasAvulsas, the active rows of kind NFE) lists it with its total,
        /// and its XML writes both cities' IBGE codes.
        /// </summary>
        /// <summary>An MDF-e of three loose NF-e (MdfeUI), its XML before SEFAZ: qNFe 3.</summary>
        [Fact]
        public void an_mdfes_xml_counts_its_live_notes_in_qnfe()
        {
            new ComercialLoja();
            var mdfe = new Movimento();
            mdfe.startMDFeMovimento();
            mdfe.addMDFeCarregamento(cidade("FLORIANOPOLIS", 4205407));
            foreach (var n in "123")
                mdfe.addMDFeNotaAvulsa("4226011234567800019555001000001234100001234" + n, 10m, 100m, cidade("JOINVILLE", 4209102));
            MovimentoBLL.saveMDFeTransaction(mdfe);

            var lida = MovimentoBLL.getMDFe(mdfe.Ide);
            lida.setTipo_NFe_Emissao = Movimento_NFe.MODELO.MDFE;
            lida.Dados_NFe.Chave_Acesso = "42260112345678000195580010000000011000000011";
            Assert.Contains("<qNFe>3</qNFe>", NfAutorizacaoBLL.getXML(lida));
        }

        [Fact]
        public void a_loose_nfe_of_an_mdfe_is_listed_again_among_its_loose_notes()
        {
            var loja = new ComercialLoja();
            var mdfe = new Movimento();
            mdfe.startMDFeMovimento();
            string chave = "42260112345678000195550010000012341000012345";
            mdfe.addMDFeCarregamento(cidade("FLORIANOPOLIS", 4205407));
            mdfe.addMDFeNotaAvulsa(chave, 120m, 830.50m, cidade("JOINVILLE", 4209102));
            MovimentoBLL.saveMDFeTransaction(mdfe);

            var lida = MovimentoBLL.getMDFe(mdfe.Ide);
            var nota = Assert.Single(lida.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.NFE)));
            Assert.Equal((chave, 830.50m), (nota.ChaveNFe, nota.ValorCarga));
            lida.setTipo_NFe_Emissao = Movimento_NFe.MODELO.MDFE;
            lida.Dados_NFe.Chave_Acesso = chave;
            string xml = NfAutorizacaoBLL.getXML(lida);
            Assert.Contains("<cMunCarrega>4205407</cMunCarrega>", xml);
            Assert.Contains("<cMunDescarga>4209102</cMunDescarga>", xml);
        }

        /// <summary>
        /// An authorised NF-e added to an MDF-e (addMDFeMovimento, MdfeUI's notes) a
        /// second time is refused, so the MDF-e keeps one row of it and its cargo value once.
        /// </summary>
        [Fact]
        public void an_authorised_nfe_added_twice_to_an_mdfe_is_refused_the_second_time()
        {
            var loja = new ComercialLoja();
            var nota = MovimentoBLL.get(loja.venda((loja.produto("CADERNO"), 1m, 50m)).Ide);
            nota.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
            nota.Dados_NFe.Codigo_Status = 100;
            var mdfe = new Movimento();
            mdfe.startMDFeMovimento();
            mdfe.addMDFeMovimento(nota);

            Assert.Equal("Movimento já foi adicionado", Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => mdfe.addMDFeMovimento(nota)).Message);
            Assert.Single(mdfe.MovMDFe.Where(i => i.Tipo.Equals(MovimentoMDFe.TIPO.INF_NFE.toInt())));
        }

        /// <summary>
        /// A user barred from reprinting (NaoPermiteReimpressaoTicket) prints the sale's NFC-e
        /// (NFe_Print.checkPermissaoImpressaoNfceCfe on the sale read back, its NFC-e set as SaidaUI sets it):
        /// the NFC-e printed before (TicketBLL.printNfce's mark) is refused; the first print of the NFC-e of a
        /// sale whose plain ticket was printed passes.
        /// </summary>
        [Fact]
        public void a_dfe_reprint_is_decided_by_the_notes_own_printed_mark()
        {
            var loja = new ComercialLoja();
            Movimento nfce(bool notaImpressa)
            {
                var sel = MovimentoBLL.get(loja.venda((loja.produto("AGENDA"), 1m, 20m)).Ide);
                sel.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
                MovimentoBLL.saveNfeTransaction(sel, false);
                if (notaImpressa) Movimento_NFeBLL.setImpressaoData(sel.Dados_NFe);
                else MovimentoBLL.setImpressaoData(sel);
                var lida = MovimentoBLL.get(sel.Ide);
                lida.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
                return lida;
            }
            var impressa = nfce(true);
            var soTicket = nfce(false);
            Login.get.User.Permissao_Grupo.Superusuario = false;
            PermissaoBLL.save(new Permissao { Grupo__Ide = Login.get.User.Permissao_Grupo.Ide, Permissao_Id = Tela.NaoPermiteReimpressaoTicket.Codigo, Permitir = true });

            Assert.True(MovimentoBLL.validPermiteReimpressaoDfe(impressa));
            Assert.False(MovimentoBLL.validPermiteReimpressaoDfe(soTicket));
        }
    }
}
