/*
 * Records one partner of a branch: the linked person, role, capital share and amounts, entry and
 * exit dates, and the details of an attorney acting for them. The person id is read and written
 * through the Pessoa object, and the display getters turn the stored integer role and the dates
 * into text.
 */
using System;
using System.ComponentModel;
using Util;
using Util.Extensions;
using static Entity.Cli_For;
using static Entity.Enumerators.DfeEnumerators;
using static Util.Enumerators.Registro;

namespace Entity
{
    [Serializable()]
    public class FilialSocio
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Filial__Codigo { get; set; }
        public Cli_For Pessoa { get; set; }
        /// <summary>
        /// Has no storage of its own, so Pessoa must be non-null whenever this is read or set; the
        /// constructor creates Pessoa before assigning it.
        /// </summary>
        public Guid Pessoa__Ide { get => Pessoa.Ide; set => Pessoa.Ide = value; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public int TipoSocio { get; set; }
        public bool Administrador { get; set; }
        public bool ResponsavelCnpj { get; set; }
        public decimal PercentualCapital { get; set; }
        public decimal ValorCapital { get; set; }
        public decimal ValorProLabore { get; set; }
        public DateTime Entrada { get; set; }
        public DateTime Exclusao { get; set; }
        public string ProcuradorNome { get; set; }
        public int ProcuradorFisicaJuridica { get; set; }
        public string ProcuradorTipoIe { get; set; }
        public string ProcuradorCpfCnpj { get; set; }
        public string ProcuradorRgIe { get; set; }
        public string ProcuradorRgOrgaoExpeditor { get; set; }
        public string ProcuradorRgUfExpeditor { get; set; }
        public DateTime ProcuradorRgEmissao { get; set; }

        public FilialSocio()
        {
            this.Ide = Guid.Empty;
            this.Filial__Codigo = 0;
            this.Pessoa = new Cli_For();
            this.Pessoa__Ide = this.Pessoa.Ide;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = (int)Util.Enumerators.Registro.Status.status0;
            this.TipoSocio = (int)TipoDeSocio.None;
            this.Administrador = false;
            this.ResponsavelCnpj = false;
            this.PercentualCapital = 0.0M;
            this.ValorCapital = 0.0M;
            this.ValorProLabore = 0.0M;
            this.Entrada = Tool.getDefaultDateTime();
            this.Exclusao = Tool.getDefaultDateTime();
            this.ProcuradorNome = string.Empty;
            this.ProcuradorFisicaJuridica = (int)FISICA_JURIDICA.JURIDICA;
            // The attorney's person type is stored as the FISICA_JURIDICA integer, while the IE
            // type is stored as the description text of TipoIe.CONTRIBUINTE rather than as a
            // number.
            this.ProcuradorTipoIe = TipoIe.CONTRIBUINTE.toStringDescription();
            this.ProcuradorCpfCnpj = string.Empty;
            this.ProcuradorRgIe = string.Empty;
            this.ProcuradorRgOrgaoExpeditor = string.Empty;
            this.ProcuradorRgUfExpeditor = string.Empty;
            this.ProcuradorRgEmissao = Tool.getDefaultDateTime();
        }

        /// <summary>
        /// Casts the stored integer back to TipoDeSocio, so 2 reads as Diretor and 0 as an empty
        /// string.
        /// </summary>
        public string getTipoSocio => ((TipoDeSocio)this.TipoSocio).toStringDescription();
        public string getDataEntrada => this.Entrada.toStringOrEmpty();
        public string getDataExclusao => this.Exclusao.toStringOrEmpty();

        /// <summary>
        /// Nenhum is an alias of None; both are 0 with an empty description, so a partner with no
        /// role shows blank text.
        /// </summary>
        public enum TipoDeSocio
        {
            [Description("")]
            None = 0,
            [Description("Sócio")]
            Socio = 1,
            [Description("Diretor")]
            Diretor = 2,
            [Description("Presidente")]
            Presidente = 3,
            [System.ComponentModel.Description("")] Nenhum = None
        }
    } //FilialSocio
}
