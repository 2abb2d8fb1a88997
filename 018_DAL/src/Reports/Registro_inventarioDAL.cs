/*
 * Declares a class with no base type and only an empty parameterless constructor.
 */
namespace DAL.Reports
{
    public class Registro_inventarioDAL
    {
        public Registro_inventarioDAL() { }
    }
}
