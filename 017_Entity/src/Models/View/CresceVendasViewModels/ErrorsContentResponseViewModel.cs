/*
 * One error entry. getConcatMessageCode joins its message and code into a single line, so message
 * X with code Y gives "mensagem: X | código:Y".
 */
namespace Entity.Models.View.CresceVendasViewModels
{
    public class ErrorsContentResponseViewModel
    {
        public string message { get; set; }
        public string code { get; set; }

        public string getConcatMessageCode() => "mensagem: " + message + " | código:" + code;
    }
}
