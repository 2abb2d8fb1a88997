using EntityDroid;
using System;

namespace ApiDroid.Requests
{
    /// <summary>
    /// The Id fields are int codes and IdeClassMercad is a Guid. The factories fill only the fields
    /// their call needs, and the rest stay 0, Guid.Empty or false.
    /// </summary>
    public class ClassificacaoMercadologicaRequest : BaseEntity
    {
        public int IdSubclasse { get; set; }
        public int IdGrupo { get; set; }
        public int IdFamilia { get; set; }
        public int IdClasse { get; set; }
        public Guid IdeClassMercad { get; set; }
        public bool Combinado { get; set; }

        /// <summary>
        /// Utilizado na chamada da funcao GetClassificacaoMercadologica
        /// </summary>
        /// <param name="classe"></param>
        /// <param name="subclasse"></param>
        /// <param name="grupo"></param>
        /// <param name="familia"></param>
        /// <returns></returns>
        public static ClassificacaoMercadologicaRequest fillForGetClassificacaoMercadologica(ClasseDroid classe, SubclasseDroid subclasse = null, GrupoDroid grupo = null, FamiliaDroid familia = null) => new ClassificacaoMercadologicaRequest()
        {
            IdClasse = classe.Codigo,
            IdSubclasse = subclasse != null ? subclasse.Codigo : 0,
            IdGrupo = grupo != null ? grupo.Codigo : 0,
            IdFamilia = familia != null ? familia.Codigo : 0
        };

        /// <summary>
        /// Utilizado na chamada da funcao ListSubClasse
        /// </summary>
        /// <param name="idClasse"></param>
        /// <param name="ideClasseMercad"></param>
        /// <returns></returns>
        public static ClassificacaoMercadologicaRequest fillForListSubClasse(int idClasse, Guid ideClasseMercad) => new ClassificacaoMercadologicaRequest()
        {
            IdClasse = idClasse,
            IdeClassMercad = ideClasseMercad
        };

        /// <summary>
        /// Utilizado na chamada da funcao ListGrupo
        /// </summary>
        /// <param name="idClasse"></param>
        /// <param name="idSubClasse"></param>
        /// <param name="ideClasseMercad"></param>
        /// <returns></returns>
        public static ClassificacaoMercadologicaRequest fillForListGrupo(int idClasse, int idSubClasse, Guid ideClasseMercad) => new ClassificacaoMercadologicaRequest()
        {
            IdClasse = idClasse,
            IdSubclasse = idSubClasse,
            IdeClassMercad = ideClasseMercad
        };


        /// <summary>
        /// Utilizado na chamada da funcao ListFamilia
        /// </summary>
        /// <param name="idClasse"></param>
        /// <param name="idSubClasse"></param>
        /// <param name="idGrupo"></param>
        /// <param name="ideClasseMercad"></param>
        /// <returns></returns>
        public static ClassificacaoMercadologicaRequest fillForListFamilia(int idClasse, int idSubClasse, int idGrupo, Guid ideClasseMercad) => new ClassificacaoMercadologicaRequest()
        {
            IdClasse = idClasse,
            IdSubclasse = idSubClasse,
            IdGrupo = idGrupo,
            IdeClassMercad = ideClasseMercad
        };

        /// <summary>
        /// Utilizado na chamada da funcao ListProdutos
        /// </summary>
        /// <param name="ideClasseMercad"></param>
        /// <param name="combinado"></param>
        /// <returns></returns>
        public static ClassificacaoMercadologicaRequest fillForListProduto(Guid ideClasseMercad, bool combinado) => new ClassificacaoMercadologicaRequest()
        {
            IdeClassMercad = ideClasseMercad,
            Combinado = combinado
        };
    }
}
