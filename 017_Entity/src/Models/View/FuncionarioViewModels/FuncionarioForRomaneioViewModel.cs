/*
 * Serializable employee Ide, code, name and inactive flag for romaneio use.
 */
using System;

namespace Entity.Models.View.FuncionarioViewModels
{
    [Serializable]
    public class FuncionarioForRomaneioViewModel
    {
        public Guid Ide { get; set; }

        public int Codigo { get; set; }

        public string Nome { get; set; }

        public bool Inativo { get; set; }
    }
}
