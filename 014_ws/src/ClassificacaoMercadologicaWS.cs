/*
 * Serves the levels of a classification to the mobile client: classes, then subclasses, groups and
 * families, with each call taking the ids of the levels above it. It also lists products by a
 * classification and looks one up by its four ids. Every operation wraps token and client version
 * in a ParameterWS, delegates to ClassificacaoMercadologicaWsBLL and returns JSON. One service
 * instance serves all calls and keeps no fields. Exceptions become a
 * ClassificacaoMercadologicaResponseWs holding the token and message, so failures reach the client
 * as JSON rather than as faults.
 */
using ApiWs.Responses;
using BLL.WS;
using Entity;
using System;
using System.ServiceModel;

namespace ws
{
    [ServiceBehaviorAttribute(InstanceContextMode = InstanceContextMode.Single)]
    public class ClassificacaoMercadologicaWS : IClassificacaoMercadologicaWS
    {

        /// <summary>
        /// Top level: needs only the token and client version.
        /// </summary>
        public string listClasse(Guid token, string droidVersion)
        {
            try
            {
                Login.get.isWebService = true;
                var result = ClassificacaoMercadologicaWsBLL.listClasseWS(new ParameterWS(token, droidVersion));
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClassificacaoMercadologicaResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }
       
        /// <summary>
        /// Subclasses of the class idClasse; ideClassMercad is passed on unchanged to the business
        /// layer.
        /// </summary>
        public string listSubclasse(Guid token, string droidVersion, int idClasse, Guid ideClassMercad)
        {
            try
            {
                Login.get.isWebService = true;
                var result = ClassificacaoMercadologicaWsBLL.listSubclasseWS(new ParameterWS(token, droidVersion), idClasse, ideClassMercad);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClassificacaoMercadologicaResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Groups under idClasse and idSubclasse; the ids come in order from the top level down.
        /// </summary>
        public string listGrupo(Guid token, string droidVersion, int idClasse, int idSubclasse, Guid ideClassMercad)
        {
            try
            {
                Login.get.isWebService = true;
                var result = ClassificacaoMercadologicaWsBLL.listGrupoWS(new ParameterWS(token, droidVersion), idClasse, idSubclasse, ideClassMercad);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClassificacaoMercadologicaResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Deepest listed level: families under the given class, subclass and group.
        /// </summary>
        public string listFamilia(Guid token, string droidVersion, int idClasse, int idSubclasse, int idGrupo, Guid ideClassMercad)
        {
            try
            {
                Login.get.isWebService = true;
                var result = ClassificacaoMercadologicaWsBLL.listFamiliaWS(new ParameterWS(token, droidVersion), idClasse, idSubclasse, idGrupo, ideClassMercad);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClassificacaoMercadologicaResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Products attached to the classification ideClassMercad; combinado is forwarded as-is.
        /// </summary>
        public string listProdutoByClassificacaoMercadologica(Guid token, string droidVersion, Guid ideClassMercad, bool combinado)
        {
            try
            {
                Login.get.isWebService = true;
                var result = ClassificacaoMercadologicaWsBLL.listProdutoByClassificacaoMercadologicaWS(new ParameterWS(token, droidVersion), ideClassMercad, combinado);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClassificacaoMercadologicaResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

        /// <summary>
        /// Looks a classification up by its four numeric ids rather than by ideClassMercad.
        /// </summary>
        public string getClassificacaoMercadologica(Guid token, string droidVersion, int idClasse, int idSubClasse, int idGrupo, int idFamilia)
        {
            try
            {
                Login.get.isWebService = true;
                var result = ClassificacaoMercadologicaWsBLL.getClassificacaoMercadologicaWS(new ParameterWS(token, droidVersion), idClasse, idSubClasse, idGrupo, idFamilia);
                return result.ToJson();
            }
            catch (Exception e)
            {
                return new ClassificacaoMercadologicaResponseWs(token, e.getExceptionMessage()).ToJson();
            }
        }

    }
}
