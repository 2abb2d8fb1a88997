/*
 * Links a client or supplier, held both as a number and as a Guid, to a mailing-list group. The
 * group code is not stored as its own field but lives in the nested Grupo_Mala_DiretaObj.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Util;
using Util.Extensions;

namespace Entity
{
	[Serializable]
	public class Cli_For_Grupo_Mala_Direta
	{
		[Key]
		public Guid Ide { get; set; }
		public long Cli_For { get; set; }
		public Guid Cli_For__Ide { get; set; }
		public DateTime DataAlteracao { get; set; }
		/// <summary>
		/// The getter reads straight from Grupo_Mala_DiretaObj, so that object must be non-null.
		/// The setter creates it when missing before storing the code.
		/// </summary>
		public int Grupo_Mala_Direta
		{
			get
			{
				return Grupo_Mala_DiretaObj.Codigo;
			}
			set
			{
				if (Grupo_Mala_DiretaObj == null)
					Grupo_Mala_DiretaObj = new Grupo_Mala_Direta();
				Grupo_Mala_DiretaObj.Codigo = value;
			}
		}
		public Grupo_Mala_Direta Grupo_Mala_DiretaObj { get; set; }
		public int Status { get; set; }

		public Cli_For_Grupo_Mala_Direta()
		{
			Ide = Guid.Empty;
			Cli_For = 0;
			Cli_For__Ide = Guid.Empty;
			// The object is created before Grupo_Mala_Direta is set to 0, so the setter writes
			// into this new instance.
			Grupo_Mala_DiretaObj = new Grupo_Mala_Direta();
			Grupo_Mala_Direta = 0;
			Status = ((Util.Enumerators.Registro.Status)0).toInt();
			DataAlteracao = default(DateTime);
		}
	}
}
