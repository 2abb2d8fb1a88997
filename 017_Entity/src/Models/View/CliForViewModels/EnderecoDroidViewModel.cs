using System;

namespace Entity.Models.View.CliForViewModels
{
    /// <summary>
    /// Address parts of a customer for the waiter app (the same fields as EntityDroid's
    /// EnderecoDroid); all start as empty strings, never null.
    /// </summary>
    [Serializable]
    public class EnderecoDroidViewModel
    {
        public string Cep { get; set; }
        public string Logradouro { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Localidade { get; set; }
        public string Numero { get; set; }
        public string Referencia { get; set; }
        public string Uf { get; set; }

        public EnderecoDroidViewModel()
        {
            this.Cep = this.Logradouro = this.Complemento = this.Bairro = this.Localidade = this.Numero = this.Referencia = this.Uf = string.Empty;
        }
    }
}
