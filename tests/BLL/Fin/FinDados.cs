using System;
using BLL;
using DAL;
using Entity;
using Util.Extensions;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// Records of a Financeiro test of its own on the SQL Server stand-in: a superuser logged in
    /// at a branch of its own, a register opened with its change fund, a supplier or customer.
    /// </summary>
    static class FinDados
    {
        static readonly Random sorteio = new Random();

        public static int codigo() => 100000 + sorteio.Next(800000);

        public static Financeiro_Caixa_Mov abrirCaixa(decimal fundo)
        {
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 7000 + sorteio.Next(999));
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var caixa = new Caixa { Ide = Guid.NewGuid(), Codigo = 100 + sorteio.Next(800), Nome = "CAIXA FIN" };
            new CaixaDAL().save(caixa);
            var sessao = new Financeiro_Caixa_Mov { Filial = Login.get.Filial.Codigo, CaixaObj = caixa, Abertura_UsuarioObj = usuario };
            Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(false, sessao, fundo, "abertura");
            return sessao;
        }

        public static Cli_For pessoa(string nome, Cli_For.TIPO tipo)
        {
            var c = new Cli_For { Ide = Guid.NewGuid(), Codigo = codigo(), Nome = nome, Tipo = tipo.toStringDescription() };
            new Cli_ForDAL().save(c);
            return c;
        }
    }
}
