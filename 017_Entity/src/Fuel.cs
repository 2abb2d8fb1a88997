/*
 * Declares plain data holders under the Fuel name: an empty Fuel class, a status entry, an online
 * reading with Bico, volume and value, and a fuller record tied to a Canal_Abastecimento and a
 * branch. Constructors fill ids with Guid.Empty, numbers with zero and strings with empty text.
 */
using Newtonsoft.Json;
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Fuel
    {
        #region Construtor

        /// <summary>
        /// The class has no members, and the constructor does nothing.
        /// </summary>
        public Fuel()
        {
          
        }

        #endregion Construtor
    }

    [Serializable]
    public class Fuel_Status
    {
        #region Construtor

        public Fuel_Status()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.Status = string.Empty;
        }

        #endregion Construtor

        #region Properties

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Status { get; set; }

        #endregion Properties
    }

    [Serializable]
    public class Fuel_Abastecimento_Online
    {
        #region Construtor

        public Fuel_Abastecimento_Online()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            // Bico is kept as text, and Volume and Valor stay at zero until a reading is stored.
            this.Bico = string.Empty;
            this.Volume = decimal.Zero;
            this.Valor = decimal.Zero;
        }

        #endregion Construtor

        #region Properties

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Bico { get; set; }
        public decimal Volume { get; set; }
        public decimal Valor { get; set; }
        #endregion Properties
    }

    [Serializable]
    public class Fuel_Abastecimento
    {
        #region Construtor

        public Fuel_Abastecimento()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            // Both dates start at a literal 1 January 1900 rather than being left at DateTime's
            // default.
            this.Data = new DateTime(1900, 1, 1);
            this.Canal_Abastecimento = new Canal_Abastecimento();
            // Canal is a separate integer with no link to Canal_Abastecimento. Only Canal__Ide
            // writes through to that object, so the two can hold values that do not match.
            this.Canal = 0;
            this.Bico = string.Empty;
            this.Volume = decimal.Zero;
            this.Valor = decimal.Zero;
            this.Filial = new Filial();
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Status = 0;
            this.Efetivado = false;
        }

        #endregion Construtor

        #region Properties

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public DateTime Data { get; set; }
        public Canal_Abastecimento Canal_Abastecimento { get; set; }
        public int Canal { get; set; }
        /// <summary>
        /// Both accessors create a Canal_Abastecimento when it is null, so the id can be read or
        /// set even after the object was cleared.
        /// </summary>
        public Guid Canal__Ide
        {
            get
            {
                if (this.Canal_Abastecimento == null) this.Canal_Abastecimento = new Canal_Abastecimento();
                return this.Canal_Abastecimento.Ide;
            }
            set
            {
                if (this.Canal_Abastecimento == null) this.Canal_Abastecimento = new Canal_Abastecimento();
                this.Canal_Abastecimento.Ide = value;
            }
        }
        public string Bico { get; set; }
        public decimal Volume { get; set; }
        public decimal Valor { get; set; }
        public Filial Filial { get; set; }
        /// <summary>
        /// The same guarded pass-through, here for the branch code on the Filial object.
        /// </summary>
        public int Filial__Codigo
        {
            get
            {
                if (this.Filial == null) this.Filial = new Filial();
                return this.Filial.Codigo;
            }
            set
            {
                if (this.Filial == null) this.Filial = new Filial();
                this.Filial.Codigo = value;
            }
        }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public bool Efetivado { get; set; }
        #endregion Properties
    }
}
