using DevExpress.Xpf.Editors;
using System;

namespace ProgramaBackup.Util
{
    public static class ToolProgramaBackup
    {
        /// <summary>
        /// Weekday mask: Monday is 0x1, doubling through Sunday at 0x40. todos sets every day.
        /// </summary>
        public static int getFlagDiaSemanaForBackup(bool todos, bool segunda, bool terca, bool quarta, bool quinta, bool sexta, bool sabado, bool domingo)
        {
            var dias = new[] { segunda, terca, quarta, quinta, sexta, sabado, domingo };
            int flag = 0;
            for (int i = 0; i < dias.Length; i++)
                if (todos || dias[i])
                    flag |= 1 << i;
            return flag;
        }

        public static bool isEmptyForBackup(this string valor) => string.IsNullOrWhiteSpace(valor);

        /// <summary>
        /// Text that is not a whole number gives 0.
        /// </summary>
        public static int toIntForBackup(this string valor) => int.TryParse(valor, out var numero) ? numero : 0;

        /// <summary>
        /// The editor's value as a date and time; text that is not one gives DateTime.MinValue.
        /// </summary>
        public static DateTime getDateTimeValueForBackup(this TextEdit edit)
        {
            if (edit.EditValue is DateTime data)
                return data;
            return DateTime.TryParse(edit.DisplayText, out data) ? data : DateTime.MinValue;
        }

        /// <summary>
        /// The message of the innermost exception.
        /// </summary>
        public static string getExceptionMessageForBackup(this Exception ex)
        {
            if (ex.InnerException == null)
                return ex.Message;

            return getExceptionMessageForBackup(ex.InnerException);
        }
    }
}
