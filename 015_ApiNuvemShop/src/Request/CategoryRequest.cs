/*
 * Builds the body for saving a category from one of four local entity types. fillForSave copies
 * IdNuvemShop into Id and Nome into name, description and handle. It sets parent for the three
 * subordinate types when the given id is positive, and lets a caller-built handle replace the
 * name-based one.
 */
using Entity;
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace ApiNuvemShop.Request
{
    public class CategoryRequest : Model.ModelBaseNuvemShop
	{
		#region Properties

		public string name { get; set; }
        public string description { get; set; }
        public string handle { get; set; }
        /// <summary>
        /// Left null when no parent applies, so serializers that ignore nulls, as requestPost and
        /// requestPut do, omit it from the JSON.
        /// </summary>
        public long? parent { get; set; }
        public List<int> subcategories { get; set; }

        public static string CategoryEndPoint = "categories";

		#endregion Properties

		#region Methods
		/// <summary>
		/// Any object other than Classe, Subclasse, Grupo or Familia throws. For Classe the parent
		/// argument is not applied.
		/// </summary>
		public static CategoryRequest fillForSave(object obj, long parent = 0, string handle = "")
		{
			CategoryRequest request;
			if (obj is Classe classe)
            {
				request = new CategoryRequest
				{
					Id = classe.IdNuvemShop,
					name = classe.Nome,
					description = classe.Nome,
					handle = classe.Nome
				};
            }
			else if (obj is Subclasse subclasse)
            {
				request = new CategoryRequest
				{
					Id = subclasse.IdNuvemShop,
					name = subclasse.Nome,
					description = subclasse.Nome,
					handle = subclasse.Nome
				};
				// With the default parent of 0 the category is sent with no parent.
				if (parent.isGreaterThanZero())
					request.parent = parent;
			}
			else if (obj is Grupo grupo)
			{
				request = new CategoryRequest
				{
					Id = grupo.IdNuvemShop,
					name = grupo.Nome,
					description = grupo.Nome,
					handle = grupo.Nome
				};
				if (parent.isGreaterThanZero())
					request.parent = parent;
			}
			else if (obj is Familia familia)
			{
				request = new CategoryRequest
				{
					Id = familia.IdNuvemShop,
					name = familia.Nome,
					description = familia.Nome,
					handle = familia.Nome
				};
                if (parent.isGreaterThanZero())
                    request.parent = parent;
            }
			else
				throw new Exception("Tipo de objeto não suportado.");

			// The handle the caller built (the category path) replaces the name when given.
			if (handle.isNotEmpty())
				request.handle = handle;

			return request;
		}

		#endregion Methods
	}
}
