/*
 * Adds nothing to Grupo_Mala_DiretaCoreDR beyond a public parameterless constructor.
 */
namespace DAL.DataRecords
{
    public class Grupo_Mala_DiretaDR : DALCore.DataRecords.Grupo_Mala_DiretaCoreDR
    {
        public Grupo_Mala_DiretaDR() { }
    }
}
