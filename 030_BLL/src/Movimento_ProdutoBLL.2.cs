namespace BLL
{
	public partial class Movimento_ProdutoBLL
	{
	}
}
