using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// The daily closings of the registers (FechamentoDiarioDR), queried on the movements.
    /// </summary>
    public class FechamentoDiarioDAL : DbRepository<Entity.Scanntech.FechamentoDiario, DataRecords.FechamentoDiarioDR>
    {
    }
}
