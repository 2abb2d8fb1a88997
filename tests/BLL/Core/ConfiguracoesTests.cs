using System;
using System.Linq;
using BLL;
using BLL.Configs;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Configs;
using Util.Exceptions;
using Util.Extensions;
using Xunit;
using static Entity.Keys;

namespace Tests.BLL.Core
{
    /// <summary>
    /// MibeVio's session check and its Configurações and Outros pages, through the BLL calls their
    /// windows make, on the SQL Server stand-in.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ConfiguracoesTests
    {
        public ConfiguracoesTests() => CoreLogin.entrar(superusuario: true);

        [Fact]
        public void the_session_principal_registers_passes_the_windows_check_until_it_is_disconnected()
        {
            Usuarios_AtivosBLL.insertCurrent(TIPO.rede);
            Usuarios_AtivosBLL.valCurrentLogin(TIPO.BOTH);

            Usuarios_AtivosBLL.delCurrentFilialLogada(TIPO.rede);
            Assert.Throws<ExceptionFP>(() => Usuarios_AtivosBLL.valCurrentLogin(TIPO.BOTH));
        }
    }
}
