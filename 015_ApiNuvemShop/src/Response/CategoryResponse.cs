/*
 * Category as read back from the API. Its name, description and handle are Language objects,
 * unlike the plain strings sent in CategoryRequest.
 */
using ApiNuvemShop.Model;
using System.Collections.Generic;

namespace ApiNuvemShop.Response
{
    public class CategoryResponse : BaseResponseNuvemShop
    {
        #region Properties

        public Language name { get; set; }
        public Language description { get; set; }
        public Language handle { get; set; }
        public int? parent { get; set; }
        public List<int> subcategories { get; set; }

        #endregion Properties
    }
}
