/*
 * Counts how many times a screen is viewed, per branch, bridge token and calendar month.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    public class Analytics
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Filial__Codigo { get; set; }
        public Guid TokenBridge { get; set; }
        public int Tela { get; set; }
        public DateTime Data { get; set; }
        public int Views { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public Analytics()
        {
            // An instance built here has status Default, while CreateRegistroMensal marks its
            // records Atual.
            Ide = TokenBridge = Guid.Empty;
            Views = Tela = Filial__Codigo = Id = 0;
            Data = DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Default.toInt();
        }

        /// <summary>
        /// Data is cut to the first day of the current month, so all views within that month share
        /// one date, and a new record starts at 1 view. The branch comes from the current login, so
        /// the login must already hold a branch.
        /// </summary>
        public static Analytics CreateRegistroMensal(Guid tokenBridge, int tela)
        {
            return new Analytics
            {
                Ide = Guid.NewGuid(),
                Filial__Codigo = Login.get.Filial.Codigo,
                TokenBridge = tokenBridge,
                Tela = tela,
                Data = DateTime.Now.startOfMonth(),
                DataAlteracao = DateTime.Now,
                Status = (int)Registro.Status.Atual,
                Views = 1
            };
        }
    }
}
