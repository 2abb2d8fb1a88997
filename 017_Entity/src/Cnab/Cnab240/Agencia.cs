namespace Entity.Cnab.Cnab240
{
    /// <summary>
    /// A bank branch of a CNAB 240 account: its number and check digit.
    /// </summary>
    public class Agencia
    {
        public int Codigo { get; set; }
        public string Dv { get; set; }

        public Agencia()
        {
            Codigo = 0;
            Dv = string.Empty;
        }
    }
}
