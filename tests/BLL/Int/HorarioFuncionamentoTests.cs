/*
 * Saves one opening-hours row for the iFood module on today's weekday and checks that only that
 * module reads as open. It then deletes the row, checks the module reads as empty, and checks that
 * saving a blank row throws ExceptionFP.
 */
using System;
using BLL;
using Entity;
using Entity.Enumerators;
using Tests.BLL.Core;
using Util;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// The Bridge's opening hours as its window keeps them (HorarioFuncionamentoUI), read back by
    /// the order modules' check, on the SQL Server stand-in.
    /// </summary>
    public class HorarioFuncionamentoTests
    {
        [Fact]
        public void HorarioSalvo_AbreSoOModuloEODia_EApagadoFecha()
        {
            CoreLogin.entrar(superusuario: true);
            // Opening at today's midnight and closing 1439 minutes later (23:59) makes the window
            // cover whatever time today the test runs.
            var horario = new HorarioFuncionamento
            {
                DiaSemana = Tool.getFlagNow_WeekDay(),
                Modulo = ModuloBridge.IFood.toInt(),
                HorarioAbertura = DateTime.Today,
                HorarioFechamento = DateTime.Today.AddMinutes(1439)
            };
            HorarioFuncionamentoBLL.save(horario);

            Assert.True(HorarioFuncionamentoBLL.verificarHorarioFuncionamento(ModuloBridge.IFood));
            // TelriBex has no row for today, so the check reports it closed.
            Assert.False(HorarioFuncionamentoBLL.verificarHorarioFuncionamento(ModuloBridge.TelriBex));
            Assert.Single(HorarioFuncionamentoBLL.list());

            HorarioFuncionamentoBLL.del(horario);
            Assert.True(HorarioFuncionamentoBLL.horarioFuncionamentoVazio(ModuloBridge.IFood));
            Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => HorarioFuncionamentoBLL.save(new HorarioFuncionamento()));
        }
    }
}
