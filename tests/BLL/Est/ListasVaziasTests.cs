using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BLL;
using DAL;
using Entity;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// Jobs that meet an empty list: labels deleted from GerenciarEtiquetasUI once already gone,
    /// and an NF-e with no items read by the XML import (EntradaUI_ImportXML).
    /// </summary>
    [Collection("ArqID.txt")]
    public class ListasVaziasTests
    {
        [Fact]
        public void selected_labels_already_deleted_are_deleted_again_as_nothing()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            EtiquetaBLL.agendarImpressoes(new List<Produto> { Tests.BLL.Mv.MovimentoDados.produto("ETIQUETA") }, 1);
            var ides = EtiquetaBLL.listByFuncionarioIde(Login.get.User.Ide).Result.Select(i => i.Ide).ToList();

            // callApagarSelecionados, from two screens showing the same rows.
            EtiquetaBLL.delList(EtiquetaBLL.listParaImpressaoByIdeWithPrecos(ides));
            EtiquetaBLL.delList(EtiquetaBLL.listParaImpressaoByIdeWithPrecos(ides));
            Assert.Empty(EtiquetaBLL.listByFuncionarioIde(Login.get.User.Ide).Result);
        }

        [Fact]
        public void an_nfe_without_items_imports_no_lines()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var doc = new XmlDocument();
            doc.LoadXml("<nfeProc><NFe><infNFe><emit><enderEmit><UF>SP</UF></enderEmit></emit></infNFe></NFe></nfeProc>");
            var entrada = new Movimento { Ide = Guid.NewGuid(), Cli_For = new Cli_For { Ide = Guid.NewGuid() } };
            var config = global::BLL.Configs.Entrada_ConfigBLL.get();

            Assert.Empty(Movimento_ProdutoBLL.XMLToMov_Prod(doc, config.Codigo_Padrao, entrada, Movimento_Produto.TIPO.ENTRADA_DESEMISSAO_CUPOM,
                config.IgnorarDescontoCusto, config.AdicionarDifalAntecipacaoIcmsCusto, config.NaoIntegraIpiBcDifal));
        }
    }
}
