/*
 * Holds CF-e constants and the fields of a SAT response: a return code, message, XML text and the
 * related Movimento_NFe, all set to non-null values on construction.
 */
namespace Entity
{
    public class CFe
    {
        public const string VERSAO_LAYOUT = "0.08";
        public const string CNPJ_SOFTWARE_HOUSE = "00000000000000";
    }

    public class CFeRespostaSat
    {
        public int Codigo { get; set; }
        public string Mensagem { get; set; }
        public string Xml { get; set; }
        public Movimento_NFe MovimentoNFe { get; set; }

        public CFeRespostaSat()
        {
            Codigo = 0;            
            Mensagem = string.Empty;
            Xml = string.Empty;
            // A new response already carries an empty Movimento_NFe, so callers can fill it in
            // without checking for null.
            MovimentoNFe = new Movimento_NFe();
        }       
        
    }
}
