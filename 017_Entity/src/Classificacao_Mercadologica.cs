/*
 * Holds one mercadological classification: a path of up to four levels (Classe, Subclasse, Grupo,
 * Familia), plus a Setor, a branch, a status and a list of Adicional entries. From the names and
 * codes of those nested objects it derives display names, a handle and the depth (TIPO). The Id
 * and __Ide properties read and write straight through to the nested objects, so those objects
 * must exist before any of them is touched. The Adicional members share one rule: entries marked
 * EXCLUIDO stay in the list with Ordem 0, and the rest are numbered 1, 2, 3 in list order. The
 * static filter helpers build lists from the current Login session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Util.Enumerators;
using Util.Extensions;
using static Util.Enumerators.Registro;

namespace Entity {
    /// <summary>
    /// With [DataContract], a DataContractSerializer writes only members marked [DataMember], which
    /// in this class is only Ide.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Classificacao_Mercadologica {

        [DataMember]
        public Guid Ide {
            get; set;
        }

        public int Filial {
            get; set;
        }

        public DateTime DataAlteracao {
            get; set;
        }

        public Classe Classe {
            get; set;
        }

        /// <summary>
        /// Passes through to Classe.Codigo, so if Classe is set to null both accessors throw
        /// NullReferenceException; the same holds for every other Id and __Ide property here.
        /// </summary>
        public int ClasseId {
            get => Classe.Codigo;
            set => Classe.Codigo = value;
        }

        public Guid Classe__Ide {
            get => Classe.Ide;
            set => Classe.Ide = value;
        }

        public Subclasse Subclasse {
            get; set;
        }

        public int SubclasseId {
            get => Subclasse.Codigo;
            set => Subclasse.Codigo = value;
        }

        public Guid Subclasse__Ide {
            get => Subclasse.Ide;
            set => Subclasse.Ide = value;
        }

        public Grupo Grupo {
            get; set;
        }

        public Familia Familia {
            get; set;
        }

        public List<Adicional> Adicionais {
            get; set;
        }

        public int Status {
            get; set;
        }

        public int GrupoId {
            get => Grupo.Codigo;
            set => Grupo.Codigo = value;
        }

        public Guid Grupo__Ide {
            get => Grupo.Ide;
            set => Grupo.Ide = value;
        }

        public int FamiliaId {
            get => Familia.Codigo;
            set => Familia.Codigo = value;
        }

        public Guid Familia__Ide {
            get => Familia.Ide;
            set => Familia.Ide = value;
        }

        public Guid IdIfood {
            get; set;
        }

        public Int64 IdNuvemShop {
            get; set;
        }

        public bool SaveWeb {
            get; set;
        }

        public Setor Setor {
            get; set;
        }

        public Guid Setor__Ide {
            get => Setor.Ide;
            set => Setor.Ide = value;
        }

        /// <summary>
        /// Produto and SECAO are aliases of PRODUTO, so all three are the value 4 and compare
        /// equal; a default TIPO is CLASSE (0).
        /// </summary>
        public enum TIPO {
            CLASSE = 0,
            SUBCLASSE = 1,
            GRUPO = 2,
            FAMILIA = 3,
            PRODUTO = 4,
            FAVORITO = 5,
            Produto = PRODUTO,
            SECAO = PRODUTO,
            // The names the Gourmet's callers use
            ITEM_KIT = 6,
            MOVIMENTO_PRODUTO = 7
        }
        public Classificacao_Mercadologica() {
            this.Ide = Guid.Empty;
            this.Filial = 0;
            this.Classe = new Classe();
            this.Subclasse = new Subclasse();
            this.Grupo = new Grupo();
            this.Familia = new Familia();
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
            this.Adicionais = new List<Adicional>();
            this.Status = (int)Registro.Status.ATIVO;
            this.IdIfood = Guid.Empty;
            this.IdNuvemShop = 0;
            // These writes go through to the nested objects created above, so they must stay after
            // those constructors; moved earlier they would dereference null.
            this.Classe__Ide = Guid.Empty;
            this.Subclasse__Ide = Guid.Empty;
            this.Grupo__Ide = Guid.Empty;
            this.Familia__Ide = Guid.Empty;
            SaveWeb = false;
            this.Setor = new Entity.Setor();
        }

        /// <summary>
        /// Joins names with " &gt; " and stops at the first empty name, dropping deeper levels even
        /// if they are filled; e.g. Classe "A", Subclasse "", Grupo "C" yields "A".
        /// </summary>
        public String getNome {
            get {
                String ret = Classe.Nome;
                if (String.IsNullOrEmpty(Subclasse.Nome)) return ret;
                ret += " > " + Subclasse.Nome;
                if (String.IsNullOrEmpty(Grupo.Nome)) return ret;
                ret += " > " + Grupo.Nome;
                if (String.IsNullOrEmpty(Familia.Nome)) return ret;
                ret += " > " + Familia.Nome;
                return ret;
            }
        }
        /// <summary>
        /// Follows the same chain as getNome, but stops on a Codigo that isZero accepts instead of
        /// on an empty name, so a level with a code but no name still adds " &gt; ".
        /// </summary>
        public String getNomeForIfood {
            get {
                String ret = Classe.Nome;
                if (Subclasse.Codigo.isZero()) return ret;
                ret += " > " + Subclasse.Nome;
                if (Grupo.Codigo.isZero()) return ret;
                ret += " > " + Grupo.Nome;
                if (Familia.Codigo.isZero()) return ret;
                ret += " > " + Familia.Nome;
                return ret;
            }
        }



        /// <summary>
        /// Returns the deepest level reached before the first name that is empty or exactly "Não
        /// especificado"; e.g. a named Subclasse, Grupo "Não especificado" and a named Familia give
        /// SUBCLASSE.
        /// </summary>
        public TIPO getTipo {
            get {
                TIPO ret = TIPO.CLASSE;
                if (String.IsNullOrEmpty(Subclasse.Nome) || Subclasse.Nome.Equals("Não especificado")) return ret;
                ret = TIPO.SUBCLASSE;
                if (String.IsNullOrEmpty(Grupo.Nome) || Grupo.Nome.Equals("Não especificado")) return ret;
                ret = TIPO.GRUPO;
                if (String.IsNullOrEmpty(Familia.Nome) || Familia.Nome.Equals("Não especificado")) return ret;
                ret = TIPO.FAMILIA;
                return ret;
            }
        }

        public String getFilialCodigo {
            get => this.Filial.emptyIfZero();
        }

        /// <summary>
        /// Returns 0 plus the logged-in Filial code; with no Filial in the session, both entries
        /// are 0.
        /// </summary>
        public static List<int> getFiltroFilial() {
            return new List<int>() {
                0, Login.get.Filial?.Codigo ?? 0
            };
        }

        /// <summary>
        /// Returns a new list copied from the Gourmet session's Setores, or an empty list when the
        /// session is not Gourmet or has none.
        /// </summary>
        public static List<Guid> getFiltroSetor() {
            List<Guid> setores = new List<Guid>();
            if (Login.get.isGourmet() && Login.get.Gourmet.Setores.isNotEmpty()) {
                foreach (Guid ide in Login.get.Gourmet.Setores)
                    setores.Add(ide);
            }
            return setores;
        }

        /// <summary>
        /// Counts only the entries AdicionaisNaoApagados keeps, then adds one; with three visible
        /// entries the next Ordem is 4.
        /// </summary>
        public int getNextOrdemParaAdicional() => AdicionaisNaoApagados.Count() + 1;

        /// <summary>
        /// Recalcula a ordem, pois, temos varios itens na lista que não aparecem na grid, porém, estão marcados como deletados.
        /// Percorrendo a lsita e recalculando, os itens deletados deverão estar sem ordem (ordem=0)
        /// </summary>
        public void recalculeOrdemAdicionais() {
            // Entries with an empty Adicional__Codigo still get a number here, unlike in
            // AdicionaisNaoApagados; e.g. statuses ATIVO, EXCLUIDO, ATIVO give Ordem 1, 0, 2.
            int ordem = 0;
            foreach(Adicional ad in this.Adicionais) {
                if (ad.Status.Equals((int)Registro.Status.EXCLUIDO)) 
                    ad.Ordem = 0;
                else {
                    ordem++;
                    ad.Ordem = ordem;
                }
            }
        }

        public int QtdeMin {
            get; set;
        }
        public int QtdeMax {
            get; set;
        }
        public decimal Valor {
            get; set;
        }
        public int Ordem {
            get; set;
        }

        /// <summary>
        /// Adicionais que estão na Grid
        /// </summary>
        public List<Adicional> AdicionaisNaoApagados {
            // Builds a new list on every access, in the order of Adicionais.
            get => Adicionais.Where(i => i.Adicional__Codigo.isNotEmpty()).Where(i => !i.Status.Equals((int)Registro.Status.EXCLUIDO)).ToList();
            
        }

        /// <summary>
        /// Marca adicionais da lista como excluídos e recalcula a ordem dos restantes
        /// </summary>
        /// <param name="ordem">Caso seja 0: irá remover TODOS os adicionais da lista. Caso diferente de 0, irá remover o adicional que corresponde a esta ordem</param>
        public void removeAdicionais(int ordem) {
            // An ordem above the visible count does nothing, not even renumbering; ordem 0 marks
            // every entry, hidden ones included, as EXCLUIDO.
            if (!(ordem > AdicionaisNaoApagados.Count())) {
                if (ordem.isZero()) {
                    foreach (Adicional ad in this.Adicionais) {
                        ad.Status = (int)Registro.Status.EXCLUIDO;
                    }
                } else {
                    // First throws InvalidOperationException when no entry has that Ordem; after a
                    // match the renumbering closes the gap, so removing 2 from 1, 2, 3 leaves 1,
                    // 2.
                    Adicional co = this.Adicionais.Where(i => i.Ordem.Equals(ordem)).First();
                    co.Status = (int)Registro.Status.EXCLUIDO;
                }
                recalculeOrdemAdicionais();
            }
        }

        public bool AlreadySyncedNuvemShop {
            get; set;
        }

        /// <summary>
        /// Joins the names down to the given level with "-" without skipping empty names, e.g.
        /// GRUPO with "A", "", "C" gives "A--C"; any other TIPO gives an empty string.
        /// </summary>
        public String getHandle(TIPO tipo) {
            if (tipo == TIPO.CLASSE)
                return this.Classe.Nome;
            else if (tipo == TIPO.SUBCLASSE)
                return this.Classe.Nome
                    + "-"
                    + this.Subclasse.Nome;
            else if (tipo == TIPO.GRUPO)
                return this.Classe.Nome
                   + "-"
                    + this.Subclasse.Nome
                    + "-"
                    + this.Grupo.Nome;
            else if (tipo == TIPO.FAMILIA)
                return this.Classe.Nome
                    + "-"
                    + this.Subclasse.Nome
                    + "-"
                    + this.Grupo.Nome
                    + "-"
                    + this.Familia.Nome;
            else return string.Empty;

        }

        /// <summary>
        /// The classification as the screens show it: class > subclass > group > family, down to
        /// the last level filled in.
        /// </summary>
        public string Nome =>
            string.IsNullOrEmpty(Subclasse.Nome) ? Classe.Nome :
            string.IsNullOrEmpty(Grupo.Nome) ? Classe.Nome + " > " + Subclasse.Nome :
            string.IsNullOrEmpty(Familia.Nome) ? Classe.Nome + " > " + Subclasse.Nome + " > " + Grupo.Nome :
            Classe.Nome + " > " + Subclasse.Nome + " > " + Grupo.Nome + " > " + Familia.Nome;
    }
}
