/*
 * Declares an email-server record that adds only a parameterless constructor to
 * Servidor_EmailCoreDR.
 */
namespace DAL.DataRecords
{
    public class Servidor_EmailDR : Servidor_EmailCoreDR
    {  
        public Servidor_EmailDR() : base() { }
    }
}
