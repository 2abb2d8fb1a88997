using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The opening hours of the logged-in branch for the Bridge's order modules: each row holds
    /// the week days and modules it is for as bit sets, and an opening and a closing time.
    /// </summary>
    public class HorarioFuncionamentoBLL
    {
        static List<HorarioFuncionamento> listByModulo(ModuloBridge modulo)
        {
            HorarioFuncionamentoDAL db = new HorarioFuncionamentoDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.list().Where(i => i.Modulo.containsBitwise(modulo.toInt())).ToList();
        }

        /// <summary>
        /// True when a row of the module covers today and the current time; a closing time before
        /// the opening one runs past midnight.
        /// </summary>
        public static bool verificarHorarioFuncionamento(ModuloBridge modulo)
        {
            TimeSpan agora = DateTime.Now.TimeOfDay;
            return listByModulo(modulo).Any(i => i.DiaSemana.containsBitwise(Tool.getFlagNow_WeekDay()) &&
                (i.HorarioAbertura.TimeOfDay <= i.HorarioFechamento.TimeOfDay
                    ? agora >= i.HorarioAbertura.TimeOfDay && agora <= i.HorarioFechamento.TimeOfDay
                    : agora >= i.HorarioAbertura.TimeOfDay || agora <= i.HorarioFechamento.TimeOfDay));
        }

        /// <summary>
        /// True when the module has no opening hours at all.
        /// </summary>
        public static bool horarioFuncionamentoVazio(ModuloBridge modulo) => !listByModulo(modulo).Any();

        /// <summary>
        /// The branch's opening hours of every module (the Bridge's opening hours window).
        /// </summary>
        public static List<HorarioFuncionamento> list() => listByModulo(ModuloBridge.ALL);

        /// <summary>
        /// Saves a row of the logged-in branch; a new row gets its Ide here.
        /// </summary>
        public static void save(HorarioFuncionamento obj)
        {
            if (obj.DiaSemana.isZero() || obj.Modulo.isZero())
                throw new Util.Exceptions.ExceptionFP("Informe os dias da semana e os módulos do horário de funcionamento.");

            if (obj.Ide.isEmpty()) obj.Ide = Guid.NewGuid();
            obj.Filial__Codigo = Login.get.Filial.Codigo;
            obj.DataAlteracao = DateTime.Now;
            new HorarioFuncionamentoDAL().save(obj);
        }

        /// <summary>
        /// The row stays, marked deleted, so the lists skip it.
        /// </summary>
        public static void del(HorarioFuncionamento obj)
        {
            obj.Status = Registro.Status.Apagado.toInt();
            save(obj);
        }
    }
}
