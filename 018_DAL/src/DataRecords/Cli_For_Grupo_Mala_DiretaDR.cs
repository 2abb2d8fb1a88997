/*
 * Adds nothing to Cli_For_Grupo_Mala_DiretaCoreDR; the base supplies all behaviour.
 */
namespace DAL.DataRecords {    
    public class Cli_For_Grupo_Mala_DiretaDR : DALCore.DataRecords.Cli_For_Grupo_Mala_DiretaCoreDR {
    }
}
