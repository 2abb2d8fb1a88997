using System;

namespace EntityDroid
{
    public class SetorDroid
    {
        /// <summary>
        /// Ide gerado no Catálogo
        /// </summary>
        public Guid Ide { get; set; }

        /// <summary>
        /// Código do Setor
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// Nome do Setor
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// Data de Alteração do Registro Droid
        /// </summary>
        public DateTime Data_Alteracao { get; set; }

        /// <summary>
        /// Tipo de Ordenação para a "Lista de Mesas" no aplicativo
        /// </summary>
        public string Ordem { get; set; }

        public SetorDroid()
        {
            Nome = string.Empty;

            // 1900-01-01 is the shared "no date" value tested by isDefaultDate().
            Data_Alteracao = new DateTime(1900, 1, 1);
            Ordem = string.Empty;
        }
    }
}
