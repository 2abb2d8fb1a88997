/*
 * Adds nothing to Cli_For_ContatoCoreDR; the base supplies all behaviour.
 */
namespace DAL.DataRecords {    
    public class Cli_For_ContatoDR : DALCore.DataRecords.Cli_For_ContatoCoreDR {
    }
}
