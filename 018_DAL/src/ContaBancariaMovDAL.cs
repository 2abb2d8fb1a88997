using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ContaBancariaMov: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ContaBancariaMovDAL : DbRepository<Entity.ContaBancariaMov, DataRecords.ContaBancariaMovDR>
    {
    }
}
