/*
 * Holds a country record with numeric and text codes, and gives the code and name the Nfe
 * accessors return, falling back to the Brazil constants when the record has no Ide.
 */
using System;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Pais
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Codigo__Pais { get; set; }
        public string Nome { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        //Errors
        public const string EXCEPTION_PAIS_CODIGO = "Código do país é obrigatório.";
        public const string EXCEPTION_PAIS_NOME = "Nome do país é obrigatório.";
        public const string EXCEPTION_CODIGO = "Código é obrigatório.";
        public const string getCodigoBrasil = "1058";
        public const string getNomeBrasil = "BRASIL";

        public Pais()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.Codigo = 0;
            this.Codigo__Pais = 
            this.Nome = string.Empty;
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Status = (int)Registro.Status.ATIVO;
            this.SaveWeb = false;
        }

        /// <summary>
        /// The fallback depends on Ide alone: a record with an empty Ide gives "1058", while one
        /// with an Ide returns Codigo__Pais as stored, even if empty; the int Codigo is not used
        /// here.
        /// </summary>
        public string getCodigoPaisNfe() => this.Ide.isEmpty() ? getCodigoBrasil : this.Codigo__Pais;
        /// <summary>
        /// Same Ide test, returning "BRASIL" for a record with an empty Ide.
        /// </summary>
        public string getNomeNfe() => this.Ide.isEmpty() ? getNomeBrasil : this.Nome;
    }
}
