/*
 * Serializable table link for a movement, with people count, list of associated comandas, linked
 * table Guid and a conferência flag; the constructor creates Mesa and the list.
 */
using EntityDroid.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityDroid
{
    [Serializable]
    public class MovimentoMesaDroid
    {
        public Guid Ide { get; set; }
        public MesaDroid Mesa { get; set; }
        public int Qtde_Pessoas { get; set; }
        public List<MesaWrapperDroid> ListaComandasAssocidas { get; set; }
        public Guid Mesa_Associada__Ide { get; set; }
        public bool IsConferencia { get; set; }

        public MovimentoMesaDroid()
        {
            this.Mesa = new MesaDroid();
            this.ListaComandasAssocidas = new List<MesaWrapperDroid>();
            this.Mesa_Associada__Ide = Guid.Empty;
        }

        /// <summary>
        /// True as soon as the list holds one element, and computed on each read.
        /// </summary>
        public bool HasComandasAssociadas { get => this.ListaComandasAssocidas.Any(); }
    }
}
