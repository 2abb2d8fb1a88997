/*
 * Carries a movement Guid, a CodigoCatraca string and a StatusMesa integer, with no behavior or
 * defaults.
 */
using System;

namespace Entity.Models.View.CatracaViewModels
{
    public class MovimentoValidaCatracaViewModel
    {
        public Guid MovimentoIde { get; set; }
        public String CodigoCatraca { get; set; }
        public int StatusMesa { get; set; }
    }
}
