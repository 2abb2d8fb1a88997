using ApiGalnoVia.InputModel;
using System.Collections.Generic;
using Util.CustomClasses;

namespace ApiGalnoVia.Model
{
    /// <summary>
    /// One page of the values of a pending field (ListValuesUpdateTable), or, with no values, the
    /// request that clears that pending field on the service.
    /// </summary>
    public class UpdateTableWebInputModel : BaseWebInputModel
    {
        public string TableLocal { get; set; }
        public string FieldLocal { get; set; }
        public string PkLocal { get; set; }
        public List<GenericDataForUpdateTableWeb> ListValuesUpdateTable { get; set; }

        public UpdateTableWebInputModel createRequestForRemoveTableUpdate(UpdateTableWebInputModel updateTable)
        {
            TableLocal = updateTable.TableLocal;
            FieldLocal = updateTable.FieldLocal;
            PkLocal = updateTable.PkLocal;
            ListValuesUpdateTable = null;
            return this;
        }
    }
}
