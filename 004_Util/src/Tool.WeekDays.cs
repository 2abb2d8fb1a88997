using System;
using System.Collections.Generic;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// The week days a promotion runs on are kept as flags, one bit a day in the order of SQL
        /// Server's weekday (Sunday first): Sunday 1, Monday 2, ... Saturday 64.
        /// </summary>
        private static int flagOf(DiasSemanaSql dia) => 1 << (dia.toInt() - 1);

        /// <summary>
        /// The names of the days the flags hold, or "Todos" when they hold every day.
        /// </summary>
        public static string Dia_Semana(int diasSemana)
        {
            var dias = Enum.GetValues(typeof(DiasSemanaSql)).Cast<DiasSemanaSql>().Where(i => i != DiasSemanaSql.todos).ToList();
            if (dias.All(i => (diasSemana & flagOf(i)) != 0))
                return DiasSemanaSql.todos.toStringDescription();
            return string.Join(", ", dias.Where(i => (diasSemana & flagOf(i)) != 0).Select(i => i.toStringDescription()));
        }

        public static int getFlagDia_Semana(bool todos, bool segunda, bool terca, bool quarta, bool quinta, bool sexta, bool sabado, bool domingo)
        {
            var marcados = new Dictionary<DiasSemanaSql, bool>
            {
                { DiasSemanaSql.Domingo, domingo }, { DiasSemanaSql.Segunda, segunda }, { DiasSemanaSql.Terca, terca },
                { DiasSemanaSql.Quarta, quarta }, { DiasSemanaSql.Quinta, quinta }, { DiasSemanaSql.Sexta, sexta }, { DiasSemanaSql.Sabado, sabado }
            };
            return marcados.Where(i => todos || i.Value).Sum(i => flagOf(i.Key));
        }

        /// <summary>
        /// The flag of today.
        /// </summary>
        public static int getFlagNow_WeekDay() => 1 << (int)DateTime.Now.DayOfWeek;
    }
}
