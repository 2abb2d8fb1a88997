/*
 * Serves the device's drill-down through the merchandise classification tree: classes, then
 * subclasses, groups and families, and finally products, each step keyed by the ids already
 * chosen. Each endpoint checks the device token first, then runs a validator. The validators call
 * one another as a chain, so a deeper level also rechecks every level above it.
 * Price-table-dependent calls read the default table and the price-visibility flag from the shared
 * Login.get.Gourmet settings, and each response returns the request token.
 */
using ApiWs.Responses;
using Entity;
using Util.Extensions;
using Util.Exceptions;
using System;

namespace BLL.WS
{
    public class ClassificacaoMercadologicaWsBLL
    {
        /// <summary>
        /// The Gourmet null check must come first because the second check dereferences Gourmet;
        /// both failures throw ExceptionFP.
        /// </summary>
        private static void validTabelaPadrao()
        {
            if (Login.get.Gourmet == null) throw new ExceptionFP("Não foi possível identificar as configurações do Gourmet.");
            if (Login.get.Gourmet.TabelaPadrao.isEmpty()) throw new ExceptionFP("Não foi possível definir a tabela de preço padrão.");
        }

        /// <summary>
        /// Base of the chain: the Gourmet settings and a nonzero class id.
        /// </summary>
        private static void validListSubClasse(int idClasse, Guid ideClassMercad)
        {
            validTabelaPadrao();
            if (idClasse.isZero()) throw new ExceptionFP("Não foi possível identificar a classe selecionada");
        }

        /// <summary>
        /// Adds a nonzero subclass id to the subclass checks, so a request with idClasse 0 fails on
        /// the class message before the subclass is examined.
        /// </summary>
        private static void validListGrupo(int idClasse, int idSubclasse, Guid ideClassMercad)
        {
            validListSubClasse(idClasse, ideClassMercad);
            if (idSubclasse.isZero()) throw new ExceptionFP("Não foi possível identificar a subclasse selecionada");
        }

        /// <summary>
        /// Deepest link: rechecks the settings, class and subclass through validListGrupo, then
        /// requires a nonzero group id.
        /// </summary>
        private static void validListFamilia(int idClasse, int idSubclasse, int idGrupo, Guid ideClassMercad)
        {
            validListGrupo(idClasse, idSubclasse, ideClassMercad);
            if (idGrupo.isZero()) throw new ExceptionFP("Não foi possível identificar o grupo selecionado");
        }

        /// <summary>
        /// The product level depends only on the settings and a non-empty classification Guid, not
        /// on the numeric ids.
        /// </summary>
        private static void validListProduto(Guid ideClassMercad)
        {
            validTabelaPadrao();
            if (ideClassMercad.isEmpty()) throw new ExceptionFP("Não foi possível identificar a classificação mercadológica selecionada");
        }

        /// <summary>
        /// Top level: lists classes limited to the Gourmet sectors, in the Gourmet's ordering,
        /// priced by the default table.
        /// </summary>
        public static ClassificacaoMercadologicaResponseWs listClasseWS(ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            validTabelaPadrao();

            ClassificacaoMercadologicaResponseWs response = new ClassificacaoMercadologicaResponseWs(paramWS.Token);
            response.Wrapper = Classificacao_MercadologicaBLL.listByClasse(Login.get.Gourmet.Setores, Login.get.Gourmet.GetOrdem, Login.get.Gourmet.TabelaPadrao);
            response.PermiteVisualizarPreco = Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles;

            return response;
        }

        public static ClassificacaoMercadologicaResponseWs listSubclasseWS(ParameterWS paramWS, int idClasse, Guid ideClassMercad)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            validListSubClasse(idClasse, ideClassMercad);

            ClassificacaoMercadologicaResponseWs response = new ClassificacaoMercadologicaResponseWs(paramWS.Token);
            response.Wrapper = Classificacao_MercadologicaBLL.listBySubClasse(idClasse, ideClassMercad, false);
            response.PermiteVisualizarPreco = Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles;

            return response;
        }

        public static ClassificacaoMercadologicaResponseWs listGrupoWS(ParameterWS paramWS, int idClasse, int idSubclasse, Guid ideClassMercad)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            validListGrupo(idClasse, idSubclasse, ideClassMercad);

            ClassificacaoMercadologicaResponseWs response = new ClassificacaoMercadologicaResponseWs(paramWS.Token);
            response.Wrapper = Classificacao_MercadologicaBLL.listByGrupo(idClasse, idSubclasse, ideClassMercad, false);
            response.PermiteVisualizarPreco = Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles;

            return response;
        }

        public static ClassificacaoMercadologicaResponseWs listFamiliaWS(ParameterWS paramWS, int idClasse, int idSubclasse, int idGrupo, Guid ideClassMercad)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            validListFamilia(idClasse, idSubclasse, idGrupo, ideClassMercad);

            ClassificacaoMercadologicaResponseWs response = new ClassificacaoMercadologicaResponseWs(paramWS.Token);
            response.Wrapper = Classificacao_MercadologicaBLL.listByFamilia(idClasse, idSubclasse, idGrupo, ideClassMercad, false);
            response.PermiteVisualizarPreco = Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles;

            return response;
        }

        /// <summary>
        /// combinado is passed through to the product listing together with the default price
        /// table.
        /// </summary>
        public static ClassificacaoMercadologicaResponseWs listProdutoByClassificacaoMercadologicaWS(ParameterWS paramWS, Guid ideClassMercad, bool combinado)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            validListProduto(ideClassMercad);

            ClassificacaoMercadologicaResponseWs response = new ClassificacaoMercadologicaResponseWs(paramWS.Token);
            response.Wrapper = Classificacao_MercadologicaBLL.listByProduto(ideClassMercad, Login.get.Gourmet.TabelaPadrao, combinado);
            response.PermiteVisualizarPreco = Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles;

            return response;
        }

        /// <summary>
        /// Only the token is validated here; the four ids go straight to
        /// Classificacao_MercadologicaBLL.get together with the fixed flags true and false.
        /// </summary>
        public static ClassificacaoMercadologicaResponseWs getClassificacaoMercadologicaWS(ParameterWS paramWS, int idClasse, int idSubClasse, int idGrupo, int idFamilia)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            ClassificacaoMercadologicaResponseWs response = new ClassificacaoMercadologicaResponseWs(paramWS.Token);
            response.ClassificacaoMercadologica = Classificacao_MercadologicaBLL.get(idClasse, idSubClasse, idGrupo, idFamilia, true, false);
            response.PermiteVisualizarPreco = Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles;

            return response;
        }
    }
}
