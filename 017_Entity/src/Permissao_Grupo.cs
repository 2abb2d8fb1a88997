/*
 * Defines a permission group: superuser, all-branches and default flags, plus lists of
 * permissions, branches, operations and allowed price tables. The helper methods drop entries
 * whose Status counts as deleted (apagado) and use the remaining price tables to decide whether a
 * user in the group may use a given table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Permissao_Grupo
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public Boolean Superusuario { get; set; }
        public Boolean Acessa_Todas_Filiais { get; set; }
        public Boolean Padrao { get; set; }
        public List<Permissao> Permissoes { get; set; }
        public List<Permissao_Grupo_Filial> Filiais { get; set; }
        public List<Permissao_Grupo_Operacao> Operacoes { get; set; }
        public System.DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public List<PermissaoGrupoTabelaPreco> TabelaPrecoPermitida { get; set; }
        public Boolean SaveWeb { get; set; }

        public Permissao_Grupo()
        {
            this.Ide = System.Guid.Empty;
            this.Id = 0;
            this.Codigo = 0;
            this.Nome = System.String.Empty;
            this.Superusuario = false;
            this.Acessa_Todas_Filiais = false;
            this.Padrao = false;
            this.Permissoes = new List<Permissao>();
            this.Filiais = new List<Permissao_Grupo_Filial>();
            this.Operacoes = new List<Permissao_Grupo_Operacao>();
            this.Data_Alteracao = Util.Tool.getDefaultDateTime();
            this.Status =
                Util.Enumerators.Registro.Status.Ativo.toInt();
            SaveWeb = false;

            this.TabelaPrecoPermitida = new List<PermissaoGrupoTabelaPreco>();
        }

        /// <summary>
        /// Builds a new filtered list on each call; the stored Operacoes list is not changed.
        /// </summary>
        public List<Permissao_Grupo_Operacao> OperacaoOnlyAtivo() => Operacoes
                .Where(i => i.Status.isNotApagado())
                .ToList();

        public List<PermissaoGrupoTabelaPreco> TabelaOnlyAtivo() => TabelaPrecoPermitida
                .Where(i => i.Status.isNotApagado())
                .ToList();

        /// <summary>
        /// Re-filters TabelaPrecoPermitida on each call instead of caching the result.
        /// </summary>
        public List<Guid> TabelasIdeOnlyAtivo() => TabelaOnlyAtivo()
                .Select(i => i.TabelaPreco__Ide)
                .ToList();

        /// <summary>
        /// A table is allowed for a superuser, when no active restriction exists, or when its Ide
        /// is among the active tables. With A active and B deleted, A is allowed and B is not. With
        /// only B present, the active list is empty, so every table is allowed.
        /// </summary>
        public Boolean isValidTabelaPrecoUsuario(Guid tabelaPrecoIde) => 
            this.Superusuario 
            || this.TabelaOnlyAtivo().isEmpty()
            || this.TabelasIdeOnlyAtivo().Contains(tabelaPrecoIde);

        public Boolean isNotValidTabelaPrecoUsuario(Guid tabelaPrecoIde) => !this.isValidTabelaPrecoUsuario(tabelaPrecoIde);
    }
}
