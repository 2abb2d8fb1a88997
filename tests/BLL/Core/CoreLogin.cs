using System;
using Entity;

namespace Tests.BLL.Core
{
    /// <summary>
    /// The program's connection (ArqID.txt) pointed at the SQL Server stand-in, and a logged-in
    /// user of a branch of its own, as the screens leave Login before calling the BLL.
    /// </summary>
    static class CoreLogin
    {
        public static Funcionario entrar(bool superusuario, int filial = 0)
        {
            Tests.DAL.ArqIDLocal.write();
            var grupo = new Permissao_Grupo { Ide = Guid.NewGuid(), Nome = "GRUPO TESTE", Superusuario = superusuario };
            var usuario = new Funcionario { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Funcionario", 90000, 9000), Nome = "USUARIO TESTE", Permissao_Grupo = grupo };
            Login.get.User = usuario;
            Login.get.Filial = new Filial { Codigo = filial > 0 ? filial : 900 + new Random().Next(99), Nome = "LOJA TESTE" };
            Login.get.IsSyncBridge = false;
            // A new login has no cash session open (an earlier test's would take its sales).
            Login.get.CaixaMov = new Financeiro_Caixa_Mov();
            return usuario;
        }
    }
}
