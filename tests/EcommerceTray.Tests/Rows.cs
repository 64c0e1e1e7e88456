/*
 * Builds INSERT statements for EC_PRODUTOS as text, one row per grade. Each ends with a semicolon
 * and a newline, so several can be joined into one batch.
 */
namespace EcommerceTray.Tests
{
    /// <summary>Rows of the product view (EC_PRODUTOS) for the tests' databases.</summary>
    public static class Rows
    {
        /// <summary>
        /// Text fields are quoted, but price, promotion and image go in raw, so callers pass NULL,
        /// a number or a quoted string. EAN and reference come from the id: id 10 gives 78910 and
        /// REF-10.
        /// </summary>
        public static string Product(long id, long grade, string name, string brand, string category, string subcategory, string subSubcategory,
            string variation, string color, string size, string price, string promotion, int stock, string weight = "0.5", string image = "'https://localhost:8443/imagens/a.jpg'") =>
            "INSERT INTO EC_PRODUTOS (ID, GRADEPRODUTO, DESCRICAO, MARCA, CATEGORIADESC, SUBCATEGORIADESC, SUBSUBCATEGORIADESC, VARIACAO, GRADECOR, GRADETAMANHO, " +
            "EANGTIN, DETALHAMENTO, PESO, COMPRIMENTO, LARGURA, ALTURA, REFERENCIA, IMAGEMA, PRECODE, PRECOPOR, QUANTIDADEESTOQUESEMRESERVAS, QUANTIDADEMINIMA) VALUES " +
            $"({id}, {grade}, '{name}', '{brand}', '{category}', '{subcategory}', '{subSubcategory}', '{variation}', '{color}', '{size}', " +
            $"'789{id}', 'Detalhes de {name}', '{weight}', '10', '10', '10', 'REF-{id}', {image}, {price}, {promotion}, {stock}, 1);\n";

        /// <summary>
        /// The grade is the id times ten plus one, so id 20 gives grade 201. The mug is put under
        /// brand and category Casa with a blank third level.
        /// </summary>
        public static string SimpleProduct(string tag, long id) =>
            Product(id, id * 10 + 1, "Caneca " + tag, "Casa " + tag, "Casa " + tag, "Cozinha " + tag, " ", "none", " ", " ", "39.9", "NULL", 25);
    }
}
