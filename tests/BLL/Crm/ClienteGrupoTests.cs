/*
 * Saves a customer linked to two mailing groups, reads it back, renames it and flags one link
 * EXCLUIDO, then saves again through the same permission-checked path. The second read must show
 * the new name and only the remaining group, and the shared DbHelper must not be left active
 * afterwards.
 */
using System;
using System.Linq;
using BLL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Crm
{
    /// <summary>
    /// The customer window's "Salvar" (saveWithValidPermissionTransaction) after "Remover Grupo":
    /// the customer's changes and the group's removal are stored together.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ClienteGrupoTests
    {
        [Fact]
        public void a_customer_saved_with_a_group_removed_keeps_its_new_name_and_one_group()
        {
            // Logged in as superuser, so the permission that saveWithValidPermissionTransaction
            // checks passes.
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            // Each group gets a code from nextCodigo and is saved on its own before the customer
            // links to it by object.
            Grupo_Mala_Direta grupo(string nome)
            {
                var g = new Grupo_Mala_Direta { Codigo = Grupo_Mala_DiretaBLL.nextCodigo(), Nome = nome, Data_Alteracao = DateTime.Now };
                Grupo_Mala_DiretaBLL.saveTransaction(g);
                return g;
            }
            var a = grupo("GRUPO A");
            var b = grupo("GRUPO B");
            var cliente = new Cli_For { Codigo = Livre.codigo("Cli_For", 100000, 899999), Nome = "CLIENTE GRUPOS", Tipo = Cli_For.TIPO.CLIENTE.toStringDescription() };
            cliente.Grupos.Add(new Cli_For_Grupo_Mala_Direta { Grupo_Mala_DiretaObj = a });
            cliente.Grupos.Add(new Cli_For_Grupo_Mala_Direta { Grupo_Mala_DiretaObj = b });
            // First save, with both links.
            Cli_ForBLL.saveWithValidPermissionTransaction(cliente, Cli_For.VALIDACAO_CADASTRO_CLIENTE.ModuloVendasPos);

            // The window reads the customer, renames it and marks one group removed (btnRemoverGrupo_Click).
            var lido = Cli_ForBLL.getWithFoto(cliente.Codigo);
            lido.Nome = "CLIENTE RENOMEADO";
            // The link is found by its group code and flagged EXCLUIDO while it stays in the list;
            // the save must turn the flag into a removal.
            lido.Grupos.First(i => i.Grupo_Mala_Direta == a.Codigo).Status = (int)global::Util.Enumerators.Registro.Status.EXCLUIDO;
            Cli_ForBLL.saveWithValidPermissionTransaction(lido, Cli_For.VALIDACAO_CADASTRO_CLIENTE.ModuloVendasPos);

            var salvo = Cli_ForBLL.getWithFoto(cliente.Codigo);
            Assert.Equal("CLIENTE RENOMEADO", salvo.Nome);
            // Exactly one link, to B, is read back: A's link is gone, not just flagged.
            Assert.Equal(new[] { b.Codigo }, salvo.Grupos.Select(i => i.Grupo_Mala_Direta));
            // The shared DbHelper instance must report isActive false once both saves have
            // returned, so the tests that follow do not find it still active.
            Assert.False(DALCore.Databases.DbHelper.instance.isActive);
        }
    }
}
