/*
 * Builds the queries for the classification requests from a ClassificacaoMercadologicaRequest.
 * Each list method sends the tree ids above its own level in the order idClasse, idSubclasse,
 * idGrupo, and then ideClassMercad. The product list sends only ideClassMercad and combinado. The
 * single lookup sends all four tree ids and no ideClassMercad. Every method needs that request
 * class, because the as cast yields null for any other entity and the first property read then
 * throws.
 */
using System.Text;
using ApiDroid.Requests;

namespace ApiDroid.Providers.Parameters
{
    public class ClassificacaoMercadologicaProviderParameter
    {
        /// <summary>
        /// Subclasses are listed under idClasse alone. For example, IdClasse 2 and IdeClassMercad
        /// 10 pass idClasse 2 and then ideClassMercad 10.
        /// </summary>
        public static void addListSubclasseParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ClassificacaoMercadologicaRequest request = entity as ClassificacaoMercadologicaRequest;
            Api.addUriParameter(requestUri, "idClasse", request.IdClasse.ToString());
            Api.addUriParameter(requestUri, "ideClassMercad", request.IdeClassMercad.ToString());
        }

        /// <summary>
        /// This is the subclass query with idSubclasse added between idClasse and ideClassMercad.
        /// </summary>
        public static void addListGrupoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ClassificacaoMercadologicaRequest request = entity as ClassificacaoMercadologicaRequest;
            Api.addUriParameter(requestUri, "idClasse", request.IdClasse.ToString());
            Api.addUriParameter(requestUri, "idSubclasse", request.IdSubclasse.ToString());
            Api.addUriParameter(requestUri, "ideClassMercad", request.IdeClassMercad.ToString());
        }

        /// <summary>
        /// Adds idGrupo as the third tree id. IdFamilia is not sent here; only
        /// addGetClassificacaoMercadologicaParameters sends it.
        /// </summary>
        public static void addListFamiliaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ClassificacaoMercadologicaRequest request = entity as ClassificacaoMercadologicaRequest;
            Api.addUriParameter(requestUri, "idClasse", request.IdClasse.ToString());
            Api.addUriParameter(requestUri, "idSubclasse", request.IdSubclasse.ToString());
            Api.addUriParameter(requestUri, "idGrupo", request.IdGrupo.ToString());
            Api.addUriParameter(requestUri, "ideClassMercad", request.IdeClassMercad.ToString());
        }

        /// <summary>
        /// The product list uses the resolved classification id and the combinado flag. None of the
        /// tree ids are sent.
        /// </summary>
        public static void addListProdutoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ClassificacaoMercadologicaRequest request = entity as ClassificacaoMercadologicaRequest;
            Api.addUriParameter(requestUri, "ideClassMercad", request.IdeClassMercad.ToString());
            Api.addUriParameter(requestUri, "combinado", request.Combinado.ToString());
        }

        /// <summary>
        /// Sends the four tree ids from idClasse down to idFamilia. Unlike every list method in
        /// this class, it leaves out ideClassMercad.
        /// </summary>
        public static void addGetClassificacaoMercadologicaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            ClassificacaoMercadologicaRequest request = entity as ClassificacaoMercadologicaRequest;
            Api.addUriParameter(requestUri, "idClasse", request.IdClasse.ToString());
            Api.addUriParameter(requestUri, "idSubclasse", request.IdSubclasse.ToString());
            Api.addUriParameter(requestUri, "idGrupo", request.IdGrupo.ToString());
            Api.addUriParameter(requestUri, "idFamilia", request.IdFamilia.ToString());
        }
    }
}
