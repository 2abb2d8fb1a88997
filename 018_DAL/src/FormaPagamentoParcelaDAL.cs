/*
 * Repository for FormaPagamentoParcela with FormaPagamentoParcelaDR, using only the inherited
 * DbRepository members.
 */
using DAL.DataRecords;
using DALCore.Databases;
using Entity;

namespace DAL
{
    public class FormaPagamentoParcelaDAL : DbRepository<FormaPagamentoParcela, FormaPagamentoParcelaDR> { }
}
