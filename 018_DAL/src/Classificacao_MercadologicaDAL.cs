using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Classificacao_Mercadologica: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Classificacao_MercadologicaDAL : DbRepository<Entity.Classificacao_Mercadologica, DataRecords.Classificacao_MercadologicaDR>
    {
    }
}
