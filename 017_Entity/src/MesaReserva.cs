/*
 * Holds one reservation of a Mesa, linked by Mesa__Ide, with its party size, note and date, and
 * who blocked or unblocked it and when. The constructor gives identifiers Guid.Empty, dates
 * Tool.getDefaultDateTime() and the status active. Id and Mesa__Ide are not set there, so they
 * keep the language defaults 0 and Guid.Empty. MesaWrapper reads QtdePessoa, Obs and Data from it
 * for reserved tables.
 */
using System;
using Util.Enumerators;
using Util.Extensions;
using Util;

namespace Entity
{
    [Serializable]
    public class MesaReserva
    {
        #region Construct
        public MesaReserva()
        {
            this.Ide = Guid.Empty;
            this.QtdePessoa = 0;
            this.Obs = String.Empty;
            this.Data = Tool.getDefaultDateTime();
            this.UsuarioBloqueou__Ide = Guid.Empty;
            this.DataBloqueio = Tool.getDefaultDateTime();
            this.UsuarioDesbloqueou__Ide = Guid.Empty;
            this.DataDesbloqueou = Tool.getDefaultDateTime();
            this.PreBloqueio = 0;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = Registro.Status.A.toInt();
            this.SaveWeb = false;
        }
        #endregion
        #region Propertys

        public int QtdePessoa { get; set; }
        public System.String Obs { get; set; }
        public System.DateTime Data { get; set; }
        public System.Guid Ide { get; set; }
        public int Id { get; set; }
        public System.Guid Mesa__Ide { get; set; }
        public System.Guid UsuarioBloqueou__Ide { get; set; }
        public System.DateTime DataBloqueio { get; set; }
        public System.Guid UsuarioDesbloqueou__Ide { get; set; }
        public System.DateTime DataDesbloqueou { get; set; }
        public int PreBloqueio { get; set; }
        public System.DateTime DataAlteracao { get; set; }
        public System.Int32 Status { get; set; }

        public bool SaveWeb { get; set; }

        #endregion
    }
}
