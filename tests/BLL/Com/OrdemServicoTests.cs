using System;
using BLL;
using DAL;
using Entity;
using Entity.Parameter;
using Util.Exceptions;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Com
{
    /// <summary>
    /// A service order saved from the sale screen (SaidaUI.saveForm: the OS fields, then
    /// MovimentoBLL.saveTransaction) under an operation that opens service orders: its OS record
    /// is checked, numbered and found by number and in the customer's OS history; reopened
    /// (MovimentoBLL.get), edited and closed, it stays the same OS.
    /// </summary>
    [Collection("ArqID.txt")]
    public class OrdemServicoTests
    {
        [Fact]
        public void a_new_service_order_is_checked_numbered_found_by_its_number_and_reopens_edits_and_closes_as_itself()
        {
            var loja = new ComercialLoja();
            var operacao = new Operacao { Ide = Guid.NewGuid(), Codigo = loja.Venda.Codigo + 100, Nome = "ORDEM DE SERVICO", Entrada_Saida = "S",
                Tipo = Operacao.TIPO.VENDA.toStringDescription(), Permite_Abertura_OS = true };
            new OperacaoDAL().save(operacao);
            var tipo = new OS_Tipo { Nome = "CONSERTO" };
            OS_TipoBLL.save(tipo);
            var situacao = new OS_Situacao { Nome = "ABERTA", Cor = "#FFFF0000" };
            OS_SituacaoBLL.save(situacao);
            var os = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (loja.produto("TROCA DE TELA"), 1m, 150m));
            os.Cli_For = loja.Cliente;
            var campos = new CamposOrdemServicoParaSalvarParameter { Prioridade = Movimento_OS.PRIORIDADE.NORMAL.toInt(), OsTipo = tipo, OsSituacao = situacao, DataCadastro = DateTime.Now };

            os.Movimento_OS.fillCamposOrdemServicoParaSalvar(campos);
            Assert.Equal("Problema relatado é obrigatório.", Assert.Throws<ExceptionFP>(() => MovimentoBLL.saveTransaction(os, true, false, true, Movimento.LIBERAR_MOVIMENTO.none, false, false, true)).Message);

            campos.ProblemaRelatado = "TELA QUEBRADA";
            // DadosOSConfigUI's Campo 1 named KM of kind "Número inteiro" (the 2 its cbTipo stores): a text typed in it is refused.
            global::BLL.Configs.DadosOSConfigBLL.saveCampo(new CampoConfigOs { CampoNome = "KM", Tipo = CampoConfigOs.CAMPO_TIPO.INT.toInt().ToString() }, 1);
            try
            {
                campos.Campo1 = "DOZE";
                os.Movimento_OS.fillCamposOrdemServicoParaSalvar(campos);
                Assert.Equal("O tipo do campo personalizado está inválido.", Assert.Throws<ExceptionFP>(() => MovimentoBLL.saveTransaction(os, true, false, true, Movimento.LIBERAR_MOVIMENTO.none, false, false, true)).Message);
                campos.Campo1 = "12";
                os.Movimento_OS.fillCamposOrdemServicoParaSalvar(campos);
                MovimentoBLL.saveTransaction(os, true, false, true, Movimento.LIBERAR_MOVIMENTO.none, false, false, true);
            }
            finally { global::BLL.Configs.DadosOSConfigBLL.saveCampo(new CampoConfigOs(), 1); }

            Assert.True(os.Movimento_OS.Codigo_OS > 0);
            Assert.Equal(os.Ide, MovimentoBLL.getByNumeroOS(os.Movimento_OS.Codigo_OS).Ide);
            Assert.Equal(os.Ide, Assert.Single(Movimento_OSBLL.listHistoricoSQL("", 0, 10, loja.Cliente.Ide)).Ide);

            // Reopened as the OS screen loads it, edited and saved again, then closed.
            var aberta = MovimentoBLL.get(os.Ide);
            Assert.Equal(os.Movimento_OS.Codigo_OS, aberta.Movimento_OS.Codigo_OS);
            campos.ProblemaRelatado = "TELA E BATERIA";
            aberta.Movimento_OS.fillCamposOrdemServicoParaSalvar(campos);
            MovimentoBLL.saveTransaction(aberta, true, false, true, Movimento.LIBERAR_MOVIMENTO.none, false, false, true);
            Assert.Equal(os.Movimento_OS.Ide, aberta.Movimento_OS.Ide);
            Movimento_OSBLL.fechar(aberta, situacao.Ide, DateTime.Now, false);
            var fechada = MovimentoBLL.get(os.Ide);
            Assert.True(fechada.Movimento_OS.Fechada);
            Assert.Equal("TELA E BATERIA", fechada.Movimento_OS.Problema_Relatado);
            Assert.Equal(os.Movimento_OS.Codigo_OS, fechada.Movimento_OS.Codigo_OS);
        }

        /// <summary>
        /// A posted OS with a part (80.00), a service (120.00) and its payment, to the sale of its
        /// products and the order of its services (OrdemServicoUI's callGerarNfProdutos and
        /// callGerarNfServicos, both under the screen's NF operation).
        /// </summary>
        [Fact]
        public void a_posted_service_order_with_its_payment_makes_the_sale_of_its_products_and_the_order_of_its_services()
        {
            var (loja, os) = osPostada();
            Assert.Equal(80m, MovimentoBLL.gerarMovimentoParaNF_OS(os, loja.Venda.Codigo, true).Total_Final);
            Assert.Equal(120m, MovimentoBLL.gerarMovimentoParaNF_OS(os, loja.Venda.Codigo, false).Total_Final);
        }

        /// <summary>
        /// The notes of its products' and its services' movements (SaidaUI, in that order), the
        /// services' NFS-e (nº 77, status 100) made first, then the products' NF-e: OrdemServicoUI
        /// (carregarMovimentoFilho, fillDocFiscais) reads no products' note while only the NFS-e
        /// exists, then the NF-e as its products' note and the NFS-e as its services' one.
        /// </summary>
        [Fact]
        public void the_service_order_reads_its_products_nfe_and_its_services_nfse_each_as_its_own()
        {
            var (loja, os) = osPostada();
            // Each note's movement as SaidaUI saves it.
            Movimento filho(bool produtos) => MovimentoBLL.get(MovimentoBLL.saveTransaction(MovimentoBLL.gerarMovimentoParaNF_OS(os, loja.Venda.Codigo, produtos), validarEstoque: false).Ide);
            var produtos = filho(true);
            var servicos = filho(false);
            servicos.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFSe;
            servicos.Dados_NFe.Ide = Guid.NewGuid();
            servicos.NFSeIdentificador = servicos.Dados_NFe.Ide;
            servicos.Dados_NFe.Numero_Nota = 77;
            servicos.Dados_NFe.Codigo_Status = 100;
            MovimentoBLL.saveNfeTransaction(servicos);
            Assert.Equal(Guid.Empty, MovimentoBLL.getDadosNFParaMovRelacionado(os.Ide).NFe.Ide);

            produtos.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
            MovimentoBLL.saveNfeTransaction(produtos, false);
            // What fillDocFiscais shows of them (fillNfe, fillNfs; its colours need WPF).
            var (filhoProduto, filhoServico) = (MovimentoBLL.getDadosNFParaMovRelacionado(os.Ide), MovimentoBLL.getDadosNFParaMovServicoRelacionado(os.Ide));
            Assert.Equal((produtos.NFe.Ide, produtos.NFe.Numero_Nota, 77, "A"), (filhoProduto.NFe_Identificador, filhoProduto.NFe.Numero_Nota, filhoServico.NFSe.Numero_Nota, filhoServico.NFSe.NFe_Situacao));
        }

        /// <summary>
        /// Its products' movement with a CF-e (nº 123456, authorized), then an NF-e and
        /// an NFC-e: OrdemServicoUI (fillDocFiscais: fillCfe, fillNfe, fillNfce) reads each of the
        /// three under its own kind with its number and situation (was one of them, under NF-e).
        /// </summary>
        [Fact]
        public void the_service_order_reads_each_note_of_its_products_under_its_own_kind()
        {
            var (loja, os) = osPostada();
            var produtos = MovimentoBLL.get(MovimentoBLL.saveTransaction(MovimentoBLL.gerarMovimentoParaNF_OS(os, loja.Venda.Codigo, true), validarEstoque: false).Ide);
            foreach (var modelo in new[] { Movimento_NFe.MODELO.CFe, Movimento_NFe.MODELO.NFe, Movimento_NFe.MODELO.NFCe })
            {
                produtos.setTipo_NFe_Emissao = modelo;
                // A CF-e takes its number and status from the SAT (6000, authorized).
                if (modelo == Movimento_NFe.MODELO.CFe) (produtos.CFe.Numero_Nota, produtos.CFe.Codigo_Status) = (123456, 6000);
                else produtos.Dados_NFe.Codigo_Status = 100;
                MovimentoBLL.saveNfeTransaction(produtos);
            }

            var filho = MovimentoBLL.getDadosNFParaMovRelacionado(os.Ide);
            Assert.Equal((produtos.CFeIdentificador, 123456, "A"), (filho.CFeIdentificador, filho.CFe.Numero_Nota, filho.CFe.NFe_Situacao));
            Assert.Equal((produtos.NFe.Numero_Nota, "A"), (filho.NFe.Numero_Nota, filho.NFe.NFe_Situacao));
            Assert.Equal((produtos.NFCe.Numero_Nota, "A"), (filho.NFCe.Numero_Nota, filho.NFCe.NFe_Situacao));
        }

        /// <summary>A posted OS with a part (80.00), a service (120.00) and its payment.</summary>
        static (ComercialLoja, Movimento) osPostada()
        {
            var loja = new ComercialLoja();
            var operacao = new Operacao { Ide = Guid.NewGuid(), Codigo = loja.Venda.Codigo + 200, Nome = "ORDEM DE SERVICO", Entrada_Saida = "S",
                Tipo = Operacao.TIPO.VENDA.toStringDescription(), Permite_Abertura_OS = true };
            new OperacaoDAL().save(operacao);
            var servico = loja.produto("MAO DE OBRA");
            servico.Tipo = Produto.TIPO.SERVICO.toStringDescription();
            new ProdutoDAL().save(servico);
            var os = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (loja.produto("BATERIA"), 1m, 80m), (servico, 1m, 120m));
            var tipo = new OS_Tipo { Nome = "CONSERTO" };
            OS_TipoBLL.save(tipo);
            var situacao = new OS_Situacao { Nome = "ABERTA", Cor = "#FFFF0000" };
            OS_SituacaoBLL.save(situacao);
            os.Movimento_OS.fillCamposOrdemServicoParaSalvar(new CamposOrdemServicoParaSalvarParameter { Prioridade = Movimento_OS.PRIORIDADE.NORMAL.toInt(), OsTipo = tipo, OsSituacao = situacao,
                DataCadastro = DateTime.Now, ProblemaRelatado = "NAO LIGA" });
            MovimentoBLL.saveTransaction(os, true, false, true, Movimento.LIBERAR_MOVIMENTO.none, false, false, true);
            Movimento_FinanceiroBLL.saveAndAdd(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = os.Ide, Tipo = "D", Linha = 1, Total_Linhas = 1,
                Vencimento = DateTime.Today, Valor = 200m, Forma_Pagamento = new FormaPagamento { Ide = Guid.NewGuid(), Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt() } }, os, true);
            return (loja, MovimentoBLL.efetivarSaidaTransaction(os, Movimento_Financeiro.TIPO.TROCO, false));
        }
    }
}
