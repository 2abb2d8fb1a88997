/*
 * Second-level account record that holds a PlanoConta3 parent. It exposes the parent's code, id,
 * name and type initial through the PlanoConta3__ properties. These forwarders read the parent
 * without a null check. The constructor therefore creates an empty parent before anything else
 * touches it, and the assignment to PlanoConta3__Ide relies on that.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class PlanoConta2
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public int PlanoConta3__Codigo { get { return PlanoConta3.Codigo; } set { PlanoConta3.Codigo = value; } }
        public Guid PlanoConta3__Ide { get { return PlanoConta3.Ide; } set { PlanoConta3.Ide = value; } }
        public PlanoConta3 PlanoConta3 { get; set; }
        public string Nome { get; set; }
        public bool Fixo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public bool SaveWeb{ get; set; }

        public PlanoConta2() 
        {
            Ide = Guid.Empty;
            PlanoConta3 = new PlanoConta3();
            Codigo = 0;
            Nome = string.Empty;
            Fixo = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = (int)Registro.Status.NAOAPAGADO.toInt();
            SaveWeb = false;

            PlanoConta3__Ide = Guid.Empty;

        }


        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public List<Entity.PlanoConta1> Filhos { get; set; }

        public string PlanoConta3__Nome { get { return PlanoConta3.Nome; } }
        /// <summary>
        /// Takes the first character of the parent's type description: "Despesa" gives "D". An
        /// empty description would make Substring throw.
        /// </summary>
        public string PlanoConta3__getTipoShort { get { return PlanoConta3.getTipo.Substring(0, 1); } }
    }
}
