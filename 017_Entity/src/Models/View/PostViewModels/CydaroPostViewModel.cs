/*
 * Carries Ide, Titulo, Conteudo, Tipo, Categoria, Data and Versao of a post; it has no
 * constructor, so its strings start null.
 */
using System;

namespace Entity.Models.View.PostViewModels
{
    public class CydaroPostViewModel
    {
        public Guid Ide { get; set; }
        public String Titulo { get; set; }
        public String Conteudo { get; set; }
        public int Tipo { get; set; }
        public int Categoria { get; set; }
        public DateTime Data { get; set; }
        public String Versao { get; set; }
    }
}
