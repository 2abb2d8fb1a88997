/*
 * Product record with a point-of-sale code, price, name, description, category and a Base64 photo;
 * a new instance is active and not deleted, with empty text, zero price and an empty Guid.
 */
using ApiTelriBex.Models;
using Newtonsoft.Json;
using System;

namespace ApiTelriBex.Entities
{
  public class ProdutoElneMex : BaseEntity
  {
    #region Propriedades

    public string CodPdv { get; set; }
    public decimal ValorUnit { get; set; }
    public bool IsActive { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string CategoryName { get; set; }
    public string PhotoBase64 { get; set; }
    public bool IsDeleted { get; set; }

    /// <summary>
    /// Newtonsoft.Json leaves this and Produto__Ide out of serialized output, so the two ids stay
    /// local.
    /// </summary>
    [JsonIgnore]
    public string IdTelriBex { get; set; }

    [JsonIgnore]
    public Guid Produto__Ide { get; set; }

    #endregion

    #region Construtor(es)

    public ProdutoElneMex()
    {
      // The chained assignment sets all six strings to empty, so none start out null.
      PhotoBase64 = IdTelriBex = CategoryName = Description = Name = CodPdv = string.Empty;
      ValorUnit = decimal.Zero;
      IsActive = true;
      IsDeleted = false;
      Produto__Ide = Guid.Empty;
    }

    #endregion // Construtor(es)
  }
}
