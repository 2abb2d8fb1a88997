/*
 * Response whose Produtos list the constructor starts empty, so an omitted field yields an empty
 * list.
 */
using EntityDroid;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class ProdutoResponseDroid : BaseResponseDroid {
        public List<ProdutoDroid> Produtos { get; set; }
        public ProdutoResponseDroid() => Produtos = new List<ProdutoDroid>();
    }
}
