/*
 * Holds built WHERE text and its SqlParameter list; both are initialized empty, so neither starts
 * null.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Entity.Models.Input.GridFilterInputModels
{
    public class GridFilterResultInputModel
    {
        public string Where { get; set; } = string.Empty;
        public List<SqlParameter> Parameters { get; set; }= new List<SqlParameter>();
    }
}
