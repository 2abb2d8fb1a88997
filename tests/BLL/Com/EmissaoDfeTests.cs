using System;
using System.Linq;
using BLL;
using BLL.NFe.XML;
using Entity;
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

        /// <summary>
        /// An NF-e typed on the MDF-e screen's loose notes (addNFeAvulsaInMDFe: key, weight, total
        /// and unloading city), saved and opened again (getMDFe): its loose-notes grid
        /// (fillNotasAvulsas, the active rows of kind NFE) lists it with its total.
        /// </summary>
        [Fact]
        public void a_loose_nfe_of_an_mdfe_is_listed_again_among_its_loose_notes()
        {
            var loja = new ComercialLoja();
            var mdfe = new Movimento();
            mdfe.startMDFeMovimento();
            string chave = "42260112345678000195550010000012341000012345";
            mdfe.addMDFeNotaAvulsa(chave, 120m, 830.50m, loja.Filial.Cidades);
            MovimentoBLL.saveMDFeTransaction(mdfe);

            var nota = Assert.Single(MovimentoBLL.getMDFe(mdfe.Ide).MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.NFE)));
            Assert.Equal((chave, 830.50m), (nota.ChaveNFe, nota.ValorCarga));
        }
    }
}
