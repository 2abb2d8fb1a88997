/*
 * Route and query names for walking a four-level product classification: classe, subclasse, grupo,
 * familia. Each list template adds the id of the level above it. listSubclasse takes idClasse.
 * listGrupo also takes idSubclasse. listFamilia also takes idGrupo. getClassificacaoMercadologica
 * sends all four ids to resolve a classification. listProdutoByClassificacaoMercadologica then
 * lists products for one ideClassMercad.
 */
namespace ConstantManager.Requests.Ws
{
    public class ClassificacaoMercadologicaWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/ClassificacaoMercadologicaWS.svc/";

        public const string FunctionListClasse        = "listClasse";
        public const string FunctionListClasseRequest = "/ClassificacaoMercadologicaWS.svc/listClasse";

        public const string FunctionListSubclasse        = "listSubclasse";
        public const string FunctionListSubclasseRequest = "/ClassificacaoMercadologicaWS.svc/listSubclasse";

        public const string FunctionListGrupo        = "listGrupo";
        public const string FunctionListGrupoRequest = "/ClassificacaoMercadologicaWS.svc/listGrupo";

        public const string FunctionListFamilia        = "listFamilia";
        public const string FunctionListFamiliaRequest = "/ClassificacaoMercadologicaWS.svc/listFamilia";

        /// <summary>
        /// The constant is named FunctionListProduto, but the service path it names is the longer
        /// listProdutoByClassificacaoMercadologica.
        /// </summary>
        public const string FunctionListProduto        = "listProdutoByClassificacaoMercadologica";
        public const string FunctionListProdutoRequest = "/ClassificacaoMercadologicaWS.svc/listProdutoByClassificacaoMercadologica";

        public const string FunctionGetClassMercad        = "getClassificacaoMercadologica";
        public const string FunctionGetClassMercadRequest = "/ClassificacaoMercadologicaWS.svc/getClassificacaoMercadologica";

        /// <summary>
        /// The top level needs no parent id, so only token and droidVersion are sent.
        /// </summary>
        public const string ListClasseUriTemplate      = "listClasse?token={token}&droidVersion={droidVersion}";
        public const string ListSubclasseUriTemplate   = "listSubclasse?token={token}&droidVersion={droidVersion}&idClasse={idClasse}&ideClassMercad={ideClassMercad}";
        /// <summary>
        /// For example, listing groups under classe 3 and subclasse 7 fills idClasse=3 and
        /// idSubclasse=7, alongside ideClassMercad.
        /// </summary>
        public const string ListGrupoUriTemplate       = "listGrupo?token={token}&droidVersion={droidVersion}&idClasse={idClasse}&idSubclasse={idSubclasse}&ideClassMercad={ideClassMercad}";
        public const string ListFamiliaUriTemplate     = "listFamilia?token={token}&droidVersion={droidVersion}&idClasse={idClasse}&idSubclasse={idSubclasse}&idGrupo={idGrupo}&ideClassMercad={ideClassMercad}";
        public const string ListProdutoUriTemplate     = "listProdutoByClassificacaoMercadologica?token={token}&droidVersion={droidVersion}&ideClassMercad={ideClassMercad}&combinado={combinado}";
        /// <summary>
        /// Unlike the list templates, this one takes idFamilia and no ideClassMercad.
        /// </summary>
        public const string GetClassMercadUriTemplate  = "getClassificacaoMercadologica?token={token}&droidVersion={droidVersion}&idClasse={idClasse}&idSubclasse={idSubclasse}&idGrupo={idGrupo}&idFamilia={idFamilia}";

        public const string IdClasseParameter   = "idClasse";
        public const string IdSubclasseParameter = "idSubclasse";
        public const string IdGrupoParameter   = "idGrupo";
        public const string IdFamiliaParameter  = "idFamilia";
        /// <summary>
        /// The placeholder key is the short ideClassMercad, not the constant's long name.
        /// </summary>
        public const string IdeClassificacaoMercadologicaParameter = "ideClassMercad";

        /// <summary>
        /// Fills {combinado} in ListProdutoUriTemplate. It has the same value as
        /// CombinadoWsRequestConstant.Combinado.
        /// </summary>
        public const string Combinado = "combinado";
    }
}
