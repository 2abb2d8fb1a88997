/*
 * Wraps a Permissao_Grupo with its own Ide, Codigo and an employee count. The three list
 * properties read and write the wrapped group's lists directly, so changes through the wrapper
 * change the group itself.
 */
using System;
using System.Collections.Generic;

namespace Entity
{
    [Serializable]
    public class Permissao_GrupoWrapper
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public Permissao_Grupo Permissao_Grupo { get; set; }
        /// <summary>
        /// Pass-through to Permissao_Grupo.Filiais; reading or writing throws if Permissao_Grupo is
        /// null.
        /// </summary>
        public List<Permissao_Grupo_Filial> Permissao_Grupo_Filiais { get { return this.Permissao_Grupo.Filiais; } set { this.Permissao_Grupo.Filiais = value; } }
        public List<Permissao_Grupo_Operacao> Permissao_Grupo_Operacao { get { return this.Permissao_Grupo.Operacoes; } set { this.Permissao_Grupo.Operacoes = value; } }
        public List<Permissao> Permissoes { get { return this.Permissao_Grupo.Permissoes; } set { this.Permissao_Grupo.Permissoes = value; } }
        public int Total_Funcionarios { get; set; }

        public Permissao_GrupoWrapper()
        {
            this.Ide = System.Guid.Empty;
            this.Codigo = 0;
            // Must come before the next three lines, because their setters write into this group.
            // They replace its lists with new empty ones.
            this.Permissao_Grupo = new Permissao_Grupo();            
            this.Permissao_Grupo_Filiais = new List<Permissao_Grupo_Filial>();
            this.Permissao_Grupo_Operacao = new List<Permissao_Grupo_Operacao>();
            this.Permissoes = new List<Permissao>();
        }
    }
}
