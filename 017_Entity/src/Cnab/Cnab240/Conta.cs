namespace Entity.Cnab.Cnab240
{
    /// <summary>
    /// An account number of a CNAB 240 account and its check digit.
    /// </summary>
    public class Conta
    {
        public int Numero { get; set; }
        public string Dv { get; set; }

        public Conta()
        {
            Numero = 0;
            Dv = string.Empty;
        }
    }
}
