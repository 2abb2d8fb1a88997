/*
 * Describes one field of a print layout or data grid and turns it into either a line of printed
 * text or the settings of a grid column. Nome holds a dotted path such as "Cliente.Nome". Each
 * getTexto overload picks a related object of its argument by the prefix of that path and reads
 * the property named by Property_Name (the last segment) through reflection. It then formats
 * decimals and dates and hands the string to fixTexto, which cuts or pads it to Tamanho. The other
 * methods map the same Nome to grid field names, header captions, sort, edit and filter flags, and
 * stock joins.
 */
using Util;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Util.Extensions;
using static Entity.Financeiro_Conta;

namespace Entity
{
    /// <summary>
    /// One field of a layout, identified by Ide and owned by the layout whose key is in
    /// LayoutImpressao__Ide. Position, width, alignment and font settings are stored as plain ints
    /// so they can be kept as numbers.
    /// </summary>
    [Serializable]
    public class LayoutImpressaoField
    {
        #region SQL Fields

        #region Field
        /// <summary>
        /// Known values or prefixes that Nome can hold. Values ending in '.' are object-path
        /// prefixes: the segment after the last dot is the property read by getTexto. For example,
        /// "Marca.Descricao" routes to the brand object and reads Descricao.
        /// </summary>
        public static string CestFieldName = "CEST.";
        public static string UnidadeVendaFieldName = "UnidadeMedida.";
        /// <summary>
        /// Built from the member name that Tool.GETNAME yields for the lambda, not from a literal.
        /// Renaming the member renames the field. NeedsEstoqueAtual matches Nome against it by
        /// prefix.
        /// </summary>
        public static string EstoqueAtualFieldName = (Tool.GETNAME((Expression<Func<string, string>>)(i => new ProdutoWrapper().getStrEstoque)));
        public static string EstoqueAtualLocalizacaoFieldName = (Tool.GETNAME((Expression<Func<string, string>>)(i => new Produto().EstoqueAtual__LocalizacaoFilial)));
        public static string EstoqueAtualComposicaoFieldName = (Tool.GETNAME((Expression<Func<string, string>>)(i => new Produto().getStrEstoqueComposicao)));
        /// <summary>
        /// Unlike the stock names around it, this one has "Produto." put in front of the name
        /// Tool.GETNAME yields.
        /// </summary>
        public static string UnidadeFatorFieldName = "Produto." + (Tool.GETNAME((Expression<Func<string, string>>)(i => new Produto().getFator_Unidade)));
        public static string UnidadeTributavelFieldName = "Produto.getUnidadeTributavel";
        public static string UnidadeVendaOuTributavelFieldName = "Produto.getUnidadeVendaOuTributavel";
        public static string UnidadeVendaOuFatorFieldName = "Produto.getUnidade_Venda_Ou_Fator";
        public static string PrecosFieldName = "Precos.";
        /// <summary>
        /// "PrecosCustoBase." does not start with "Precos." because the seventh character is 'C',
        /// not '.'. The "Precos." checks elsewhere therefore never catch these names.
        /// </summary>
        public static string PrecosCustoBaseFieldName = "PrecosCustoBase.";
        public static string EstoqueTotalFieldName = (Tool.GETNAME((Expression<Func<string, string>>)(i => new Produto().getStrEstoqueTotal)));
        public static string VendedorFieldName = "Vendedor.";
        public static string OperadorFieldName = "Operador.";
        public static string OperacaoFieldName = "Operacao.";
        public static string ClienteFieldName = "Cliente.";
        public static string CaixaFieldName = "Caixa.";
        public static string FilialFieldName = "Filial.";
        public static string MesaFieldName = "Movimento_Mesa.";
        public static string TicketImpressaoFieldName = "TicketImpressoPor.";
        /// <summary>
        /// The member name read here is used as is; getAllowSortSaidasView lists the same spelling
        /// as a literal.
        /// </summary>
        public static string PessoaContatoFieldName = (Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento().getPeossaContato__Nome)));
        public static string ConferidoPorFieldName = "ConferidoPor.";
        public static string ClasseImpostoFieldName = "ClasseImposto.";
        public static string ClasseFieldName = "Classe.";
        public static string SubClasseFieldName = "Subclasse.";
        public static string GrupoFieldName = "Grupo.";
        public static string FamiliaFieldName = "Familia.";
        public static string MarcaFieldName = "Marca.";
        /// <summary>
        /// "ProdutoImendes." does not start with "Produto.". The Movimento_Produto overload
        /// therefore does not route it to the Produto branch before its own IMendes branch.
        /// </summary>
        public static string IMendesFieldName = "ProdutoImendes.";
        public static string MovimentoProdutoEncomendaFieldName = "MovimentoProdutoEncomenda.";
        public static string MovimentoProdutoEntregaFieldName = "MovimentoProdutoEntrega.";
        public static string ProdutoFieldName = "Produto.";
        public static string Vendedor2FieldName = "Vendedor2.";
        public static string MovimentoFieldName = "Movimento.";
        public static string MovimentoProdutoFieldName = "Movimento_Produto.";
        public static string PrecosEncarteFieldName = "PrecosEncarte.";
        /// <summary>
        /// Static initializers run in the order they appear, so ProdutoFieldName must stay declared
        /// above this line. Otherwise it would still be null here and the result would be just
        /// "Imagem". As written the value is "Produto.Imagem".
        /// </summary>
        public static string FotoPrincipalFieldName = ProdutoFieldName + "Imagem";
        #endregion

        #endregion

        /// <summary>
        /// Stored in Alinhamento as an int: ESQUERDA 0, DIREITA 1, CENTRO 2. CENTRAL and
        /// centralizado equal 2 and Esquerda equals 0. Enum.ToString on a value shared by several
        /// names returns one of them without a fixed choice.
        /// </summary>
        public enum ALINHAMENTO
        {
            // The names callers also use for these values.
            CENTRAL = CENTRO,
            /// <summary>
            /// Refers to CENTRO before it is declared; C# resolves enum member references
            /// regardless of order, so this is 2.
            /// </summary>
            centralizado = CENTRO,
            ESQUERDA = 0,
            DIREITA,
            CENTRO,
            Esquerda = ESQUERDA
        }

        /// <summary>
        /// Must be non-empty before isValidItem passes; the constructor leaves it as Guid.Empty, so
        /// callers assign it.
        /// </summary>
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid LayoutImpressao__Ide { get; set; }
        /// <summary>
        /// Compared with the int values of LayoutImpressao.GRUPO by isItemImpressao. isValidItem
        /// rejects zero or negative values.
        /// </summary>
        public int Grupo { get; set; }
        /// <summary>
        /// Dotted path or special name, for example "Cliente.Nome",
        /// "Movimento_OS.OS_Tipo.Descricao" or a CUSTOM_FIELDS name. Nearly every method here
        /// branches on its prefix.
        /// </summary>
        public string Nome { get; set; }
        /// <summary>
        /// Line and Posicao place the field on the printed page; isValidItem requires both to be at
        /// least 1.
        /// </summary>
        public int Linha { get; set; }
        public int Posicao { get; set; }
        /// <summary>
        /// Output width in characters. Zero means fixTexto passes text through unchanged and
        /// columnVisible reports false.
        /// </summary>
        public int Tamanho { get; set; }
        /// <summary>
        /// Holds an ALINHAMENTO value as an int. Only DIREITA (1) changes the padding side in
        /// fixTexto; ESQUERDA and CENTRO both pad on the right.
        /// </summary>
        public int Alinhamento { get; set; }
        /// <summary>
        /// Literal text printed for TEXTO_PERSONALIZADO fields; getHeader_Text also uses it as the
        /// grid caption when it is not empty.
        /// </summary>
        public string Texto { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public int FontFamily { get; set; }
        /// <summary>
        /// Same bit values as System.Drawing.FontStyle and FONT_STYLE, so flags can combine, for
        /// example Bold|Italic = 3.
        /// </summary>
        public int FontStyle { get; set; }
        public int FontSize { get; set; }

        /// <summary>
        /// Takes everything after the last dot. "Movimento_OS.OS_Situacao.Descricao" gives
        /// "Descricao". A name without a dot, such as "Codigo", gives the whole name, because
        /// LastIndexOf returns -1 and the substring starts at 0.
        /// </summary>
        public string Property_Name => Nome.Substring(Nome.LastIndexOf('.') + 1);

        /// <summary>
        /// Defaults give an active, bold, size 8 field in the first font family, with width 0. Id
        /// is left at 0 and Ide at Guid.Empty, so a new instance fails isValidItem until Ide is
        /// set.
        /// </summary>
        public LayoutImpressaoField()
        {
            Ide = Guid.Empty;
            LayoutImpressao__Ide = Guid.Empty;
            Grupo = 0;
            Nome = string.Empty;
            Linha = 0;
            Posicao = 0;
            Tamanho = 0;
            Alinhamento = 0;
            Texto = string.Empty;
            // Set by Tool.getDefaultDateTime rather than DateTime.Now, so a new field has the
            // library's placeholder date, not the creation time.
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Util.Enumerators.Registro.Status.ATIVO.toInt();
            FontFamily = FONT_FAMILY.COURIER.toInt();
            // System.Drawing.FontStyle.Bold is 1, the same as FONT_STYLE.Bold, so either enum
            // reads the stored value consistently.
            FontStyle = System.Drawing.FontStyle.Bold.toInt();
            FontSize = 8;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure throws ExceptionFP with its message;
        /// later checks are not reached. Tamanho, Alinhamento and the font values are not checked,
        /// so a width of 0 is valid.
        /// </summary>
        public void isValidItem()
        {
            if (Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Ide é obrigatório.");
            if (Nome.isEmpty()) throw new Util.Exceptions.ExceptionFP("Campo é obrigatório.");
            if (Linha.isLessThanEqualToZero()) throw new Util.Exceptions.ExceptionFP("Linha deve ser maior que zero.");
            if (Posicao.isLessThanEqualToZero()) throw new Util.Exceptions.ExceptionFP("Posição deve ser maior do que zero.");
            if (Grupo.isLessThanEqualToZero()) throw new Util.Exceptions.ExceptionFP("Grupo não informado.");
        }

        /// <summary>
        /// Fixes text to exactly Tamanho characters when Tamanho is set. With Tamanho 6, "abcdefgh"
        /// becomes "abcdef". With DIREITA, "abc" becomes "   abc"; with any other alignment it
        /// becomes "abc   ". A width of 0 returns the text as is.
        /// </summary>
        private string fixTexto(string texto)
        {
            if (Tamanho.isZero()) return texto;
            else if (texto.Length >= Tamanho) return texto.Substring(0, Tamanho);
            else if (Alinhamento.Equals(ALINHAMENTO.DIREITA.toInt())) return texto.PadLeft(Tamanho, ' ');
            else return texto.PadRight(Tamanho, ' ');
        }

        /// <summary>
        /// Reads one value of a movement for printing. The first matching branch picks the source
        /// object, reflection reads Property_Name on it, and the result is turned into a string and
        /// fitted to Tamanho.
        /// </summary>
        public string getTexto(Movimento selObj)
        {
            // Left null so that any branch reading a null property ends as an empty string after
            // formatting.
            object valor = null;

            // Order matters because the checks are prefix tests. "ClienteComissionado1" and
            // "ClienteComissionado2" must come before "Cliente", and "Vendedor2" before
            // "Vendedor". "Movimento_Mesa.Mesa", "Delivery.Entregador.Veiculo" and the
            // Movimento_OS sub-objects must come before their shorter parents, and the ObsNFCe
            // name before "Operacao". A separator becomes Tamanho dots; with Tamanho 0, PadRight
            // leaves the single ".". Names with no matching prefix are read from the movement
            // itself; the property must exist, since GetProperty returns null otherwise and
            // GetValue then throws.
            if (Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.SEPARADOR.ToString())) valor = ".".PadRight(Tamanho, '.');
            else if (Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString())) valor = Texto;
            else if (Nome.StartsWith("ClienteComissionado1")) valor = selObj.ClienteComissionado1.GetType().GetProperty(Property_Name).GetValue(selObj.ClienteComissionado1, null);
            else if (Nome.StartsWith("ClienteComissionado2")) valor = selObj.ClienteComissionado2.GetType().GetProperty(Property_Name).GetValue(selObj.ClienteComissionado2, null);
            else if (Nome.StartsWith("Cliente")) valor = selObj.Cli_For.GetType().GetProperty(Property_Name).GetValue(selObj.Cli_For, null);
            else if (Nome.StartsWith("PessoaContato")) valor = selObj.PessoaContato.GetType().GetProperty(Property_Name).GetValue(selObj.PessoaContato, null);
            else if (Nome.StartsWith("Vendedor2")) valor = selObj.Vendedor2.GetType().GetProperty(Property_Name).GetValue(selObj.Vendedor2, null);
            else if (Nome.StartsWith("Vendedor")) valor = selObj.Vendedor.GetType().GetProperty(Property_Name).GetValue(selObj.Vendedor, null);
            else if (Nome.StartsWith("TicketImpressoPor")) valor = selObj.TicketImpressoPor.GetType().GetProperty(Property_Name).GetValue(selObj.TicketImpressoPor, null);
            else if (Nome.StartsWith("Operador")) valor = selObj.Operador.GetType().GetProperty(Property_Name).GetValue(selObj.Operador, null);
            else if (Nome.StartsWith("Caixa")) valor = selObj.Caixa.GetType().GetProperty(Property_Name).GetValue(selObj.Caixa, null);
            else if (Nome.StartsWith("NFe")) valor = selObj.NFe.GetType().GetProperty(Property_Name).GetValue(selObj.NFe, null);
            else if (Nome.StartsWith("NFCe")) valor = selObj.NFCe.GetType().GetProperty(Property_Name).GetValue(selObj.NFCe, null);
            else if (Nome.StartsWith("CFe")) valor = selObj.CFe.GetType().GetProperty(Property_Name).GetValue(selObj.CFe, null);
            else if (Nome.StartsWith("NFSe")) valor = selObj.NFSe.GetType().GetProperty(Property_Name).GetValue(selObj.NFSe, null);
            else if (Nome.StartsWith(ConferidoPorFieldName)) valor = selObj.ConferidoPor.GetType().GetProperty(Property_Name).GetValue(selObj.ConferidoPor, null);
            else if (Nome.StartsWith("Movimento_Mesa.Mesa")) valor = selObj.Movimento_Mesa.Mesa.GetType().GetProperty(Property_Name).GetValue(selObj.Movimento_Mesa.Mesa, null);
            else if (Nome.StartsWith("Movimento_Mesa")) valor = selObj.Movimento_Mesa.GetType().GetProperty(Property_Name).GetValue(selObj.Movimento_Mesa, null);
            else if (Nome.StartsWith("Filial")) valor = selObj.Filial.GetType().GetProperty(Property_Name).GetValue(selObj.Filial, null);
            else if (Nome.StartsWith(OperacaoFieldName + Tool.GETNAME((Expression<Func<string, string>>)(i => selObj.Operacao.ObsNFCe)))) valor = selObj.GetType().GetProperty(Tool.GETNAME((Expression<Func<string, string>>)(i => selObj.getOperacao__ObsFiscais))).GetValue(selObj, null);
            else if (Nome.StartsWith("Operacao")) valor = selObj.Operacao.GetType().GetProperty(Property_Name).GetValue(selObj.Operacao, null);
            else if (Nome.StartsWith("Delivery.Entregador.Veiculo")) valor = selObj.Delivery.Entregador.Veiculo.GetType().GetProperty(Property_Name).GetValue(selObj.Delivery.Entregador.Veiculo, null);
            else if (Nome.StartsWith("Delivery.Entregador")) valor = selObj.Delivery.Entregador.GetType().GetProperty(Property_Name).GetValue(selObj.Delivery.Entregador, null);
            else if (Nome.StartsWith("Movimento_OS.OS_Situacao")) valor = selObj.Movimento_OS.OS_Situacao.GetType().GetProperty(Property_Name).GetValue(selObj.Movimento_OS.OS_Situacao, null);
            else if (Nome.StartsWith("Movimento_OS.OS_Tipo")) valor = selObj.Movimento_OS.OS_Tipo.GetType().GetProperty(Property_Name).GetValue(selObj.Movimento_OS.OS_Tipo, null);
            else if (Nome.StartsWith("Movimento_OS.Cadastro_Funcionario")) valor = selObj.Movimento_OS.Cadastro_Funcionario.GetType().GetProperty(Property_Name).GetValue(selObj.Movimento_OS.Cadastro_Funcionario, null);
            else if (Nome.StartsWith("Movimento_OS.Alteracao_Funcionario")) valor = selObj.Movimento_OS.Alteracao_Funcionario.GetType().GetProperty(Property_Name).GetValue(selObj.Movimento_OS.Alteracao_Funcionario, null);
            else if (Nome.StartsWith("Movimento_OS")) valor = selObj.Movimento_OS.GetType().GetProperty(Property_Name).GetValue(selObj.Movimento_OS, null);
            else if (Nome.StartsWith(Tool.GETNAME((Expression<Func<object, object>>)(i => selObj.ExpedicaoRelacionada)))) valor = selObj.ExpedicaoRelacionada.GetType().GetProperty(Property_Name).GetValue(selObj.ExpedicaoRelacionada, null);
            else if (Nome.StartsWith(Tool.GETNAME((Expression<Func<object, object>>)(i => selObj.EnderecoCobranca)))) valor = selObj.EnderecoCobranca.GetType().GetProperty(Property_Name).GetValue(selObj.EnderecoCobranca, null);
            else if (Nome.StartsWith(Tool.GETNAME((Expression<Func<object, object>>)(i => selObj.EnderecoEntrega)))) valor = selObj.EnderecoEntrega.GetType().GetProperty(Property_Name).GetValue(selObj.EnderecoEntrega, null);
            else if (Nome.StartsWith(Tool.GETNAME((Expression<Func<object, object>>)(i => selObj.getEnderecoPrincipalOrCobranca)))) valor = selObj.getEnderecoPrincipalOrCobranca.GetType().GetProperty(Property_Name).GetValue(selObj.getEnderecoPrincipalOrCobranca, null);
            else if (Nome.StartsWith(Tool.GETNAME((Expression<Func<object, object>>)(i => selObj.getEnderecoPrincipalOrEntrega)))) valor = selObj.getEnderecoPrincipalOrEntrega.GetType().GetProperty(Property_Name).GetValue(selObj.getEnderecoPrincipalOrEntrega, null);
            else if (Nome.StartsWith("Delivery.Id")) valor = selObj.Delivery.GetType().GetProperty(Property_Name).GetValue(selObj.Delivery, null);
            else valor = selObj.GetType().GetProperty(Property_Name).GetValue(selObj, null);

            // All overloads format the same way. Decimals use the "n" format, which follows the
            // current culture: 1234.5m prints as "1,234.50" in en-US and "1.234,50" in pt-BR.
            // Dates go through toStringDateTimeOrEmpty, and null becomes "".
            var value = string.Empty;
            // Tested before the generic ToString so that decimals get group separators and a fixed
            // number of decimals instead of their raw digits.
            if (valor is decimal) value = ((decimal)valor).ToString("n");
            else if (valor is DateTime) value = (((DateTime)valor)).toStringDateTimeOrEmpty();
            else value = valor?.ToString() ?? string.Empty;

            // Fitting is the last step, so a value longer than Tamanho is cut whatever its type,
            // including formatted numbers.
            return fixTexto(value);
        }

        /// <summary>
        /// Same scheme as the Movimento overload, for an item line; most branches read from the
        /// item's Produto or its related objects.
        /// </summary>
        public string getTexto(Movimento_Produto selObj)
        {
            // Stays null for a missing Area_Impressao: the ?. short-circuits the whole chain, so
            // no exception is thrown and the field prints as padding only.
            object valor = null;

            // "Produto.Area_Impressao." is checked before the general "Produto." prefix, which
            // would otherwise catch it. "ClasseImposto" comes before "Classe.", whose dot keeps it
            // from matching "ClasseImposto". "Cor" and "Tamanho" read the colour and size of the
            // selected grade. The "Unidade", encomenda and entrega branches yield "" instead of
            // throwing when the property or object is missing; the others require it to exist.
            if (Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.SEPARADOR.ToString())) valor = ".".PadRight(Tamanho, '.');
            else if (Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString())) valor = Texto;
            else if (Nome.StartsWith(ProdutoFieldName + nameof(Produto.Area_Impressao) + ".")) valor = selObj.Produto.Area_Impressao?.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.Area_Impressao, null);
            else if (Nome.StartsWith(ProdutoFieldName)) valor = selObj.Produto.GetType().GetProperty(Property_Name).GetValue(selObj.Produto, null);
            else if (Nome.StartsWith(Tool.GETNAME((Expression<Func<object, object>>)(i => selObj.Produto.InformacaoNutricional)))) valor = selObj.Produto.InformacaoNutricional.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.InformacaoNutricional, null);
            else if (Nome.StartsWith("ClasseImposto")) valor = selObj.Produto.ClasseImposto.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.ClasseImposto, null);
            else if (Nome.StartsWith("Classe.")) valor = selObj.Produto.objClasse.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.objClasse, null);
            else if (Nome.StartsWith("Subclasse")) valor = selObj.Produto.objSubclasse.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.objSubclasse, null);
            else if (Nome.StartsWith("Grupo")) valor = selObj.Produto.objGrupo.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.objGrupo, null);
            else if (Nome.StartsWith("Familia")) valor = selObj.Produto.objFamilia.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.objFamilia, null);
            else if (Nome.StartsWith("Marca")) valor = selObj.Produto.objMarca.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.objMarca, null);
            else if (Nome.StartsWith("Cor")) valor = selObj.Produto.SelectedGrade.Cor.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.SelectedGrade.Cor, null);
            else if (Nome.StartsWith("Tamanho")) valor = selObj.Produto.SelectedGrade.Tamanho.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.SelectedGrade.Tamanho, null);
            else if (Nome.StartsWith("CEST")) valor = selObj.Produto.CESTobj.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.CESTobj, null);
            else if (Nome.StartsWith("Unidade")) valor = selObj.Produto.Unidade.GetType().GetProperty(Property_Name)?.GetValue(selObj.Produto.Unidade, null) ?? string.Empty;
            else if (Nome.StartsWith("Vendedor")) valor = selObj.Vendedor.GetType().GetProperty(Property_Name).GetValue(selObj.Vendedor, null);
            else if (Nome.StartsWith(IMendesFieldName)) valor = selObj.Produto.ProdutoImendes.GetType().GetProperty(Property_Name).GetValue(selObj.Produto.ProdutoImendes, null);
            else if (Nome.StartsWith(MovimentoProdutoEncomendaFieldName)) valor = selObj.MovimentoProdutoEncomenda?.GetType().GetProperty(Property_Name).GetValue(selObj.MovimentoProdutoEncomenda, null) ?? string.Empty;
            else if (Nome.StartsWith(MovimentoProdutoEntregaFieldName)) valor = selObj.MovimentoProdutoEntrega?.GetType().GetProperty(Property_Name).GetValue(selObj.MovimentoProdutoEntrega, null) ?? string.Empty;
            else valor = selObj.GetType().GetProperty(Property_Name).GetValue(selObj, null);

            // Same conversion as the Movimento overload: "n" for decimals, toStringDateTimeOrEmpty
            // for dates, "" for null.
            var value = string.Empty;
            if (valor is decimal) value = ((decimal)valor).ToString("n");
            else if (valor is DateTime) value = (((DateTime)valor)).toStringDateTimeOrEmpty();
            else value = valor?.ToString() ?? string.Empty;

            // Width and alignment are applied here, after conversion, exactly as for the movement
            // fields.
            return fixTexto(value);
        }

        /// <summary>
        /// For cash register prints. Names under "Filial" are read from Login.get.Filial, not from
        /// selObj, so they reflect whatever branch that object holds at print time.
        /// </summary>
        public string getTexto(Financeiro_CaixaWrapper selObj)
        {
            // Null here, as in the other overloads, ends as an empty string.
            object valor = null;

            // Prefix tests in order; a name matching none of them is read straight from the
            // wrapper by its last segment.
            if (Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.SEPARADOR.ToString())) valor = ".".PadRight(Tamanho, '.');
            else if (Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString())) valor = Texto;
            else if (Nome.StartsWith("Filial")) valor = Login.get.Filial.GetType().GetProperty(Property_Name).GetValue(Login.get.Filial, null);
            else if (Nome.StartsWith("UsuarioCaixa")) valor = selObj.UsuarioCaixa.GetType().GetProperty(Property_Name).GetValue(selObj.UsuarioCaixa, null);
            else if (Nome.StartsWith("Cliente")) valor = selObj.Cliente.GetType().GetProperty(Property_Name).GetValue(selObj.Cliente, null);
            else if (Nome.StartsWith("Financeiro_Caixa.Caixa")) valor = selObj.Financeiro_Caixa.Caixa.GetType().GetProperty(Property_Name).GetValue(selObj.Financeiro_Caixa.Caixa, null);
            else valor = selObj.GetType().GetProperty(Property_Name).GetValue(selObj, null);

            // Decimals and dates use the same conversions as the Movimento and Movimento_Produto
            // overloads.
            var value = string.Empty;
            if (valor is decimal) value = ((decimal)valor).ToString("n");
            else if (valor is DateTime) value = (((DateTime)valor)).toStringDateTimeOrEmpty();
            else value = valor?.ToString() ?? string.Empty;

            // The result is cut or padded to Tamanho like every other printed field.
            return fixTexto(value);
        }

        /// <summary>
        /// Uses exact name matches and typed reads, with no reflection. A name not listed,
        /// including the separator, leaves value as "", which fixTexto then pads to Tamanho spaces.
        /// </summary>
        public string getTexto(Sorteio sorteio)
        {
            // Starts as "" so an unmatched name still prints a blank run of the right width.
            var value = string.Empty;

            // Only this overload formats per field: the start and end dates through
            // toStringDateOrEmpty (date only), and ValorMinimo through toStringFormat(2).
            if (Nome.Equals(LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString())) value = Texto;
            else if (Nome.Equals(nameof(Sorteio.Nome))) value = sorteio.Nome;
            else if (Nome.Equals(nameof(Sorteio.DataInicio))) value = sorteio.DataInicio.toStringDateOrEmpty();
            else if (Nome.Equals(nameof(Sorteio.DataFim))) value = sorteio.DataFim.toStringDateOrEmpty();
            else if (Nome.Equals(nameof(Sorteio.ValorMinimo))) value = sorteio.ValorMinimo.toStringFormat(2);
            else if (Nome.Equals(nameof(Sorteio.QuantidadeMinima))) value = sorteio.QuantidadeMinima.ToString();
            else if (Nome.Equals(nameof(Sorteio.Descricao))) value = sorteio.Descricao;

            // The Sorteio texts pass through the same width fitting as fields read by reflection.
            return fixTexto(value);
        }

        /// <summary>
        /// For account lines. Only the two AdministradoraCartao names are read through a nested
        /// object. Every other name reads Property_Name on the account itself, so "Cliente.Nome"
        /// would read Nome of the account, not of the client.
        /// </summary>
        public string getTexto(Financeiro_Conta selObj)
        {
            // Null stays null through the card branches if the card fields are null, and then
            // prints as "".
            object valor = null;

            // These two are matched whole, not by prefix, so other "AdministradoraCartao." names
            // fall to the reflection branch.
            if (Nome.Equals("AdministradoraCartao.Codigo")) valor = selObj.AdministradoraCartao.Codigo;
            else if (Nome.Equals("AdministradoraCartao.Nome")) valor = selObj.AdministradoraCartao.Nome;
            else valor = selObj.GetType().GetProperty(Property_Name).GetValue(selObj, null);

            // Unlike the other overloads, dates here use toStringOrEmpty rather than
            // toStringDateTimeOrEmpty.
            var value = string.Empty;
            if (valor is decimal) value = ((decimal)valor).ToString("n");
            else if (valor is DateTime) value = ((DateTime)valor).toStringOrEmpty();
            else value = valor?.ToString() ?? string.Empty;

            // Fitted to Tamanho like all printed fields.
            return fixTexto(value);
        }

        #region Replace 
        /// <summary>
        /// String view of Alinhamento for bindings. The setter uses int.Parse, so "2" gives CENTRO
        /// and non-numeric text throws FormatException.
        /// </summary>
        public string getAlinhamentoStr { get => Alinhamento.ToString(); set => Alinhamento = int.Parse(value); }
        #endregion

        /// <summary>
        /// Maps Nome to the field name of a grid column. "Compra." and "Venda." map to
        /// "Produto.Codigo". With the list ["Pedido.A","Pedido.B"], "Pedido.B" gives "Pedido_2"; a
        /// name not in the list gives index -1 + 1, that is "Pedido_0". "Produto." and "Cliente."
        /// are removed, every occurrence, and other dots become "__": "Movimento_OS.Codigo_OS"
        /// gives "Movimento_OS__Codigo_OS".
        /// </summary>
        public string newGetField_Name(List<string> listFiliaisPedido = null)
        {
            // When no list is passed, "Pedido." and "Precos." names skip their numbered forms and
            // end in the "__" replacement below.
            if (Nome.StartsWith("Compra.") || Nome.StartsWith("Venda.")) return "Produto.Codigo";
            else if (Nome.StartsWith("Pedido.") && listFiliaisPedido != null) return "Pedido_" + (listFiliaisPedido.FindIndex(i => i.Equals(Nome)) + 1);
            else if (Nome.StartsWith("Precos.") && listFiliaisPedido != null) return "Preco_" + (listFiliaisPedido.FindIndex(i => i.Equals(Nome)) + 1);
            else if (Nome.StartsWith(PrecosCustoBaseFieldName) && listFiliaisPedido.isNotEmpty()) return $"{PrecosCustoBaseFieldName}_{listFiliaisPedido.FindIndex(i => i.Equals(Nome)) + 1}";
            else if (Nome.StartsWith("Produto.")) return Nome.Replace("Produto.", string.Empty);
            else if (Nome.StartsWith("Cliente.")) return Nome.Replace("Cliente.", string.Empty);

            // Double underscores keep the path readable as one flat name: "Operacao.Nome" becomes
            // "Operacao__Nome".
            return Nome.Replace(".", "__");
        }

        /// <summary>
        /// Older mapping. "Estoque." names also map to "Produto.Codigo", numbered "Pedido_n" and
        /// "Preco_n" names work as in newGetField_Name, and any other name is returned unchanged,
        /// dots included.
        /// </summary>
        public string getField_Name(List<string> listFiliaisPedido = null)
        {
            if (Nome.StartsWith("Estoque.") || Nome.StartsWith("Compra.") || Nome.StartsWith("Venda.")) return "Produto.Codigo";
            else if (Nome.StartsWith("Pedido.") && listFiliaisPedido != null) return "Pedido_" + (listFiliaisPedido.FindIndex(i => i.Equals(Nome)) + 1);
            else if (Nome.StartsWith("Precos.") && listFiliaisPedido != null) return "Preco_" + (listFiliaisPedido.FindIndex(i => i.Equals(Nome)) + 1);

            // No "__" replacement here, unlike newGetField_Name.
            return Nome;
        }

        /// <summary>
        /// In the item wrapper the operation hangs off the movement, so "Operacao.Nome" becomes
        /// "Movimento.Operacao.Nome"; other names are unchanged.
        /// </summary>
        public string getFieldNameMovimentoProdutoWrapper()
        {
            // StartsWith without a dot, so any name beginning with "Operacao" gets the prefix.
            if (Nome.StartsWith("Operacao")) return $"Movimento.{Nome}";

            // Names outside the Operacao prefix already match the wrapper's paths and pass
            // through.
            return Nome;
        }

        /// <summary>
        /// Caption for item-wrapper columns. "Movimento.Data_Emissao" gives "Mov - Data Emissao".
        /// The three item value getters get fixed captions before the general "Movimento_Produto."
        /// rule, so "Movimento_Produto.getQtde_str" gives "Item - Qtde". "Operacao.Nome" gives
        /// "Operacao - Nome", and getSaldo_Final gives "Saldo Final".
        /// </summary>
        public string getHeaderTextMovimentoProdutoWrapper()
        {
            // Checked first, so a "Movimento." name is never compared with the item-getter
            // suffixes below.
            if (Nome.StartsWith("Movimento.")) return "Mov - " + Nome.Substring(Nome.LastIndexOf('.') + 1).Replace('_', ' ');
            else if (Nome.EndsWith(Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento_ProdutoWrapper().Movimento_Produto.getQtde_str))))
                return "Item - Qtde";
            else if (Nome.EndsWith(Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento_ProdutoWrapper().Movimento_Produto.getStrValor_Unit))))
                return "Item - Valor Unit";
            else if (Nome.EndsWith(Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento_ProdutoWrapper().Movimento_Produto.getStrValorFinal))))
                return "Item - Valor Final";
            else if (Nome.StartsWith("Movimento_Produto.")) return "Item - " + Nome.Substring(Nome.LastIndexOf('.') + 1).Replace('_', ' ');
            else if (Nome.StartsWith("Operacao.") || Nome.StartsWith(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento_ProdutoWrapper().Cliente)) + ".") || Nome.StartsWith(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento_ProdutoWrapper().Vendedor)) + ".")) return Nome.Replace(".", " - ");
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento_ProdutoWrapper().getSaldo_Anterior))) || Nome.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento_ProdutoWrapper().getSaldo_Final)))) return Nome.Replace("get", "").Replace('_', ' ');

            // Fallback: only the last segment of the path, with underscores kept.
            return Property_Name;
        }

        /// <summary>
        /// Caption for movement grid columns. Note numbers get fixed names such as "NF-e". Status
        /// flags get single letters ("E", "D", "TI"), and image or state columns get an empty
        /// caption. Order matters: the OS_Situacao check precedes the general "Movimento_OS." rule,
        /// which turns "Movimento_OS.Codigo_OS" into "OS - Codigo OS".
        /// </summary>
        public string getHeaderTextMovimento()
        {
            // Compared whole: object name, a dot, then the note-number member; other NFCe fields
            // fall through to the later rules.
            if (Nome.Equals(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento().NFCe)) + "." + Tool.GETNAME((Expression<Func<int, int>>)(i => new Movimento().NFCe.Numero_Nota)))) return "NFC-e";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento().NFe)) + "." + Tool.GETNAME((Expression<Func<int, int>>)(i => new Movimento().NFe.Numero_Nota)))) return "NF-e";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento().CFe)) + "." + Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento().CFe.getCfeNumeroNota)))) return "CF-e";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento().NFSe)) + "." + Tool.GETNAME((Expression<Func<int, int>>)(i => new Movimento().NFSe.Numero_Nota)))) return "NFS-e";
            else if (Property_Name.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento().NFSe.NFe_Situacao)))) return string.Empty;
            else if (Property_Name.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento_NFe().getStringCancelado)))) return formatHeader(Nome.Replace("getString", ""));
            else if (Property_Name.Equals(Tool.GETNAME((Expression<Func<bool, bool>>)(i => new Movimento().Efetivado)))) return "E";
            else if (Property_Name.Equals(Tool.GETNAME((Expression<Func<bool, bool>>)(i => new Movimento().Desefetivado)))) return "D";
            else if (Property_Name.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento().getImageSituacaoSource)))) return string.Empty;
            else if (Nome.StartsWith("Movimento_OS.OS_Situacao")) return "Situação";
            else if (Nome.StartsWith("Movimento_OS.")) return formatHeader(Nome.Replace("Movimento_OS", "OS").Replace("getStr", ""));
            else if (Property_Name.Equals(Tool.GETNAME((Expression<Func<bool, bool>>)(i => new Movimento().TicketImpresso)))) return "TI";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento().TicketImpressoPor)) + "." + Tool.GETNAME((Expression<Func<DateTime, DateTime>>)(i => new Movimento().TicketImpressoData))) || Nome.Equals(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento().TicketImpressoPor)) + "." + Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento().getTicketImpressoDataHora)))) return "TI - Data";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento().TicketImpressoPor)) + "." + Tool.GETNAME((Expression<Func<int, int>>)(i => new Movimento().TicketImpressoPor.Codigo)))) return "TI - Código";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<object, object>>)(i => new Movimento().TicketImpressoPor)) + "." + Tool.GETNAME((Expression<Func<string, string>>)(i => new Movimento().TicketImpressoPor.Nome)))) return "TI - Nome";
            else if (Nome.Equals("getStrPedido__Filial")) return formatHeader("Pedido_Filial");
            else if (Nome.Equals(nameof(MovimentoWrapper.getSituacaoMovimento))) return "Situação movimento";
            else if (Property_Name.Equals(nameof(MovimentoWrapper.xPed))) return "Pedido";
            else if (Nome.Equals(nameof(MovimentoWrapper.getFormaPagamentoDescricao))) return "Forma de pagamento";
            else if (Property_Name.Equals(Tool.GETNAME((Expression<Func<Movimento, DateTime?>>)(i => new Movimento().Data_Saida)))) return "Data saída";

            // Any name not listed gets the generic formatting: "Cliente.Nome_Fantasia" becomes
            // "Cliente - Nome Fantasia".
            return formatHeader(Nome);
        }

        /// <summary>
        /// Replacements run in order: dots become " - ", underscores become spaces, and every "get"
        /// is removed, wherever it appears in the text.
        /// </summary>
        private string formatHeader(string textHeader) => textHeader.Replace(".", " - ").Replace("_", " ").Replace("get", "");

        /// <summary>
        /// Contains, not StartsWith, and every occurrence is replaced. "Cliente.Nome" becomes
        /// "Cli_For.Nome", the same object getTexto reads for "Cliente".
        /// "ClienteComissionado1.Nome" has no "Cliente." and is unchanged.
        /// </summary>
        public string getFieldNameSaidasView() => Nome.Contains("Cliente.") ? Nome.Replace("Cliente.", "Cli_For.") : Nome;


        /// <summary>
        /// Only the per-branch order and price columns are editable; these are the names
        /// newGetField_Name turns into "Pedido_n" and "Preco_n".
        /// </summary>
        public DevExpress.Utils.DefaultBoolean getAllow_Edit() => Nome.StartsWith("Pedido.") || Nome.StartsWith("Precos.") ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

        /// <summary>
        /// Sorting is refused for the listed prefixes and allowed for every other name.
        /// </summary>
        public DevExpress.Utils.DefaultBoolean getAllowSort() => !Nome.StartsWith("Sparkline.") && !Nome.StartsWith("Precos.") && !Nome.StartsWith("Produto.get")
            && !Nome.StartsWith("getCodigo_PadraoFilial") && !Nome.StartsWith("getStrEstoqueComposicao") &&
            !Nome.StartsWith("Estoque.") && !Nome.StartsWith(ProdutoFieldName + "EstoqueAtual__LocalizacaoFilial") && !Nome.StartsWith(ProdutoFieldName + "Area_Impressao.Nome")
            ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

        /// <summary>
        /// Two regimes. Dotted names may be sorted only when they are one of the listed names or
        /// suffixes: "Cliente.Nome" gives True, "Cliente.Cidade" gives False. Names without a dot
        /// may be sorted unless their Property_Name is in the deny list below.
        /// </summary>
        public DevExpress.Utils.DefaultBoolean getAllowSortSaidasView()
        {
            // The ternary is inverted on purpose: all inequalities true means no listed name
            // matched, which yields False.
            if (Nome.Contains("."))
                return !Nome.Equals("Cliente.Nome") && !Nome.Equals(Tool.GetFullName((Expression<Func<string, string>>)(i => new Operacao().Nome)))
                    && !Nome.EndsWith("getCfeNumeroNota") && !Nome.EndsWith("Numero_Nota") && !Nome.Equals(Tool.GetFullName((Expression<Func<string, string>>)(i => new Movimento_OS().getStr_DataCadastro)))
                    && !Nome.Equals(Tool.GetFullName((Expression<Func<string, string>>)(i => new Movimento_OS().getStr_DataPrevisao))) && !Nome.Equals(Tool.GetFullName((Expression<Func<string, string>>)(i => new Movimento_OS().getStr_DataConclusao)))
                    && !Nome.Equals(Tool.GetFullName((Expression<Func<int, int>>)(i => new Movimento_OS().Codigo_OS))) && !Nome.Equals("AdministradoraCartao.Codigo") && !Nome.Equals("AdministradoraCartao.Nome")
                    ? DevExpress.Utils.DefaultBoolean.False : DevExpress.Utils.DefaultBoolean.True;

            // Property_Name equals Nome here, since the name has no dot, so these are plain
            // property names compared exactly.
            return !Property_Name.Equals("Observacoes_Nota_Print") && !Property_Name.Equals("getQtde_Itens") && !Property_Name.Equals("getQtde_Total")
                && !Property_Name.Equals("getTroca__Total_Final") && !Property_Name.Equals("getTotalDescontoAndPromocao")
                && !Property_Name.Equals("getTotalDescontoPerc") && !Property_Name.Equals("getValorOutroNfe") && !Property_Name.Equals("getTotalProdutoMenosComissao")
                && !Property_Name.Equals("getTotalPromocaoPerc") && !Property_Name.Equals("Recebido_Cartao") && !Property_Name.Equals("Recebido_CartaoCredito")
                && !Property_Name.Equals("Recebido_CartaoDebito") && !Property_Name.Equals("Recebido_Cheques") && !Property_Name.Equals("Recebido_Dinheiro")
                && !Property_Name.Equals("Recebido_Parcelamento") && !Property_Name.Equals("Recebido_Troco") && !Property_Name.Equals("getValorFreteNfe")
                && !Property_Name.Equals("getDataHora") && !Property_Name.Equals("getPeossaContato__Nome") && !Property_Name.Equals("getParentesco__Tipo")
                && !Property_Name.Equals("getTotalServicoComComissao") && !Property_Name.Equals("getTotalServicosMenosComissao") && !Property_Name.Equals("getTotalProdutosMenosServicoMenosComissao")
                && !Property_Name.Equals("getTotalProdutosMenosServico") && !Property_Name.Equals("getStrPedido__Filial") && !Property_Name.Equals("getSituacaoMovimento") && !Property_Name.Equals("getFormaPagamentoDescricao")
                ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
        }

        /// <summary>
        /// This is a case-insensitive substring test. Any name containing "valor", "preco" or
        /// "total" gets two decimals, even if it is not numeric.
        /// </summary>
        /// <summary>
        /// The column header of a grid layout field: its text, else the name of the property it shows.
        /// </summary>
        public string getHeader_Text() => Texto.isNotEmpty() ? Texto : Property_Name;

        /// <summary>
        /// Lower-casing makes "Valor_Unit", "PRECO" and "getTotalFinal" all match, giving "n2"; a
        /// name without these substrings gets no format string.
        /// </summary>
        public string getDisplayFormat() => Nome.ToLower().Contains("valor") || Nome.ToLower().Contains("preco") || Nome.ToLower().Contains("total") ? "n2" : string.Empty;

        /// <summary>
        /// Auto-filter is turned off for the same synthetic per-branch columns (prices, stock,
        /// purchases, sales, orders) and for sparklines; every other name allows it.
        /// </summary>
        public bool getAllow_AutoFilter() => !Nome.StartsWith("Precos.") && !Nome.StartsWith("Estoque.") && !Nome.StartsWith("Compra.") && !Nome.StartsWith("Venda.") && !Nome.StartsWith("Pedido.") && !Nome.StartsWith("getCodigo_PadraoFilial") && !Nome.StartsWith("Sparkline.");

        #region Financeiro

        /// <summary>
        /// Caption for account columns; PAGAR_RECEBER comes from Financeiro_Conta through the using
        /// static directive. For PAGAR, "Cliente.Nome" gives "Fornecedor - Nome"; otherwise it
        /// gives "Cliente - Nome". Card, date, discount, interest and value members have fixed
        /// captions, and status and brush columns get an empty caption.
        /// </summary>
        public string getHeaderTextFinanceiro(PAGAR_RECEBER tipoPagarReceber = PAGAR_RECEBER.PAGAR)
        {
            // Exact matches come first. The "Cliente." Contains rule is checked only after the
            // client CNPJ and Fax names, which have their own captions.
            if (Nome.Equals("AdministradoraCartao.Codigo")) return "Admin. Cartão - Código";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<DateTime, DateTime>>)(i => new Financeiro_Conta().DataCompetencia)))) return "Competência";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<decimal, decimal>>)(i => new Financeiro_Conta().getDesconto_Calculado)))) return "Desconto";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<bool, bool>>)(i => new Financeiro_Conta().ConfirmacaoEntregue)))) return "Entregue";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<decimal, decimal>>)(i => new Financeiro_Conta().getJuros_Calculado)))) return "Juros";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<decimal, decimal>>)(i => new Financeiro_Conta().ValorLiquido)))) return "Valor Líquido";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Financeiro_Conta().getQuitacao)))) return "Quitação";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<int, int>>)(i => new Financeiro_Conta().getDiasToVencer)))) return "Dias a vencer";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<decimal, decimal>>)(i => new Financeiro_Conta().getValor_Final_Calculado)))) return "Valor Final";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Financeiro_Conta().Cliente.getFormatCNPJ)))) return tipoPagarReceber.Equals(PAGAR_RECEBER.PAGAR) ? "Fornecedor - CNPJ" : "Cliente - CNPJ";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Financeiro_Conta().Cliente.Fax)))) return tipoPagarReceber.Equals(PAGAR_RECEBER.PAGAR) ? "Fornecedor - Celular" : "Cliente - Celular";
            else if (Nome.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Financeiro_Conta().getStatusVencimento))) ||
                Nome.Equals(Tool.GETNAME((Expression<Func<object, object>>)(i => new Financeiro_Conta().Plano_Conta.getBrush))) || Nome.Equals(Tool.GETNAME((Expression<Func<string, string>>)(i => new Financeiro_Conta().getStatusVencimento)))) return "";
            else if (Nome.Contains("Cliente.")) return tipoPagarReceber.Equals(PAGAR_RECEBER.PAGAR) ? Nome.Replace("Cliente.", "Fornecedor - ") : Nome.Replace("Cliente.", "Cliente - ");
            else if (Nome.Equals("AdministradoraCartao.Nome")) return "Admin. Cartão - Nome";

            // The "Cliente." rule returns before this, so its remainder keeps underscores; all
            // other names get the full formatHeader treatment.
            return formatHeader(Nome);
        }

        /// <summary>
        /// Any name containing "getBrush", at any depth, is bound to the plain "getBrush" field.
        /// </summary>
        public string getFieldNameFinanceiroView() => Nome.Contains("getBrush") ? "getBrush" : Nome;

        #endregion

        /// <summary>
        /// Only fields in these groups are printed. Fields in other groups serve grids only. The
        /// list is rebuilt on every call.
        /// </summary>
        /// <summary>
        /// A column of width zero is kept in the layout but not shown.
        /// </summary>
        public bool columnVisible() => Tamanho > 0;

        /// <summary>
        /// The columns that need the stock of the logged-in branch (and its location), of the
        /// composition, or of all branches, so the product search joins them.
        /// </summary>
        public bool NeedsEstoqueAtual() => Nome.StartsWith(EstoqueAtualFieldName) || Nome.StartsWith(EstoqueAtualLocalizacaoFieldName) || Nome.StartsWith("Produto." + EstoqueAtualLocalizacaoFieldName);
        /// <summary>
        /// Prefix test, so a name that extends the composition stock name also asks for the
        /// composition join.
        /// </summary>
        public bool NeedsEstoqueAtualComposicao() => Nome.StartsWith(EstoqueAtualComposicaoFieldName);
        /// <summary>
        /// Prefix test against the all-branches stock name; callers can check this together with
        /// the other Needs methods to decide which joins to add.
        /// </summary>
        public bool NeedsEstoqueTotal() => Nome.StartsWith(EstoqueTotalFieldName);

        /// <summary>
        /// A field in group 0 or in a group not listed is a grid field. The list uses ints so
        /// Contains can compare directly with Grupo.
        /// </summary>
        public bool isItemImpressao()
        {
            var listGrupoImprimivel = new List<int>()
            {
                LayoutImpressao.GRUPO.CABECALHO.toInt(),
                LayoutImpressao.GRUPO.ITEMS_CAB.toInt(),
                LayoutImpressao.GRUPO.ITENS.toInt(),
                LayoutImpressao.GRUPO.RODAPE.toInt(),
                LayoutImpressao.GRUPO.TROCA_CAB.toInt(),
                LayoutImpressao.GRUPO.TROCA.toInt(),
                LayoutImpressao.GRUPO.INSUMOS_CAB.toInt(),
                LayoutImpressao.GRUPO.INSUMOS.toInt(),
                LayoutImpressao.GRUPO.ADICIONAIS_INSUMOS_CAB.toInt(),
                LayoutImpressao.GRUPO.ADICIONAIS_INSUMOS.toInt(),
                LayoutImpressao.GRUPO.RECEBIVEIS_CABECALHO.toInt(),
                LayoutImpressao.GRUPO.ITENS_RECEBIVEIS_CABECALHO.toInt(),
                LayoutImpressao.GRUPO.RECEBIVEIS.toInt(),
                LayoutImpressao.GRUPO.RECEBIVEIS_RODAPE.toInt(),
                LayoutImpressao.GRUPO.Sorteio.toInt()
            };

            // List.Contains on ints compares values, so order and duplicates in the list do not
            // affect the result.
            return listGrupoImprimivel.Contains(Grupo);
        }

        /// <summary>
        /// Stored in FontFamily as its int: COURIER 0, ARIAL 1, SEGOE 2. The Description gives the
        /// system font name.
        /// </summary>
        public enum FONT_FAMILY
        {
            [Description("Courier New")]
            COURIER,
            [Description("Arial")]
            ARIAL,
            [Description("Segoe UI")]
            SEGOE
        }

        /// <summary>
        /// The values are powers of two matching System.Drawing.FontStyle, so a stored FontStyle
        /// can hold a combination, for example Bold|Underline = 5.
        /// </summary>
        public enum FONT_STYLE
        {
            [Description("Regular")]
            Regular = 0,
            [Description("Negrito")]
            Bold = 1,
            [Description("Itálico")]
            Italic = 2,
            [Description("Sublinhado")]
            Underline = 4,
            [Description("Tachado")]
            Strikeout = 8
        }
    }
}
