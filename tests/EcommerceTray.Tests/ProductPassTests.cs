/*
 * Runs ServicoTray's product send pass against a fresh database seeded with EC_PRODUTOS rows, and
 * checks what the store and EC_SINC_STATUS end up holding. The constructor authenticates, creates
 * the database and inserts the rows, each name carrying the test's tag so brands, categories and
 * products stay apart in the shared store. ProductId and VariationId find products and shirt
 * variations again by name, brand and size, and the Stored helpers read their values back from the
 * store. Later tests call single steps directly: SKU building from a reader row, variation
 * fallback, category comparison and related-category search.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ECommerceTray.Models;
using EcommerceTray.Models;
using EcommerceTray.OtherRequests;
using EcommerceTray.Product;
using EcommerceTray.Product.ProductVariation;
using Newtonsoft.Json;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace EcommerceTray.Tests
{
    public class ProductPassTests
    {
        private readonly string tag;
        /// <summary>
        /// One service instance per test, shared by each EnvioProduto call in that test.
        /// </summary>
        private readonly ServicoTray service = new ServicoTray();

        public ProductPassTests()
        {
            Authentication.Authenticate();
            // Called without rows, Create leaves only the schema; the product rows follow as one
            // SQL batch.
            tag = TestDatabase.Create();
            // A CORTAMANHO product in two grades under three category levels, then a simple product
            // with a blank third level, then one without a price, then a TAMANHO product.
            TestDatabase.Execute(
                Rows.Product(10, 101, "Camiseta " + tag, "Moda " + tag, "Vestuário " + tag, "Camisetas " + tag, "Manga Curta " + tag, "CORTAMANHO", "Azul", "M", "59.9", "49.9", 10) +
                Rows.Product(10, 102, "Camiseta " + tag, "Moda " + tag, "Vestuário " + tag, "Camisetas " + tag, "Manga Curta " + tag, "CORTAMANHO", "Azul", "G", "59.9", "49.9", 5) +
                Rows.SimpleProduct(tag, 20) +
                Rows.Product(30, 301, "Sem Preço " + tag, "Casa " + tag, "Casa " + tag, "Cozinha " + tag, " ", "none", " ", " ", "NULL", "NULL", 1) +
                Rows.Product(40, 401, "Tênis " + tag, "Moda " + tag, "Vestuário " + tag, "Calçados " + tag, " ", "TAMANHO", " ", "P", "99.9", "NULL", 3));
        }

        /// <summary>
        /// The mug and the unpriced row were seeded under brand Casa and every other product under
        /// Moda, so the brand is chosen from the name. The unpriced check below relies on this
        /// lookup returning 0.
        /// </summary>
        private long ProductId(string name) => Models.Product.GetProductByBrandReferenceOrName(name + " " + tag, (name == "Caneca" || name == "Sem Preço" ? "Casa " : "Moda ") + tag);

        /// <summary>
        /// All the shirt's variations are blue, so only the size tells them apart.
        /// </summary>
        private long VariationId(string size) => Stored.ShirtVariation(tag, size);

        [Fact]
        public async Task PassCreatesBrandCategoriesProductsAndVariations()
        {
            await service.EnvioProduto();

            Assert.NotEqual(0, Brand.GetBrandId("Moda " + tag));
            // Categories are found from the top down, each child by its name, its level and its
            // parent's id. The third level is searched at level 2 under the subcategory.
            long category = Category.GetCategoryId("Vestuário " + tag, 1);
            long subcategory = Category.GetCategoryId("Camisetas " + tag, 2, category.ToString());
            long subSubcategory = Category.GetCategoryId("Manga Curta " + tag, 2, subcategory.ToString());
            Assert.NotEqual(0, subSubcategory);

            // The shirt sits in the deepest category, takes PRECODE and PRECOPOR as price and
            // promotion, and has its two grades as variations.
            ProductValues shirt = Stored.Product(ProductId("Camiseta"));
            Assert.Equal(subSubcategory.ToString(), shirt.CategoryId);
            Assert.Equal(59.9m, shirt.Price);
            Assert.Equal(49.9m, shirt.PromotionalPrice);
            Assert.Equal(2, shirt.Variant.Length);
            // A CORTAMANHO variation carries a colour SKU followed by a size SKU.
            Assert.Equal(new[] { "COR:Azul", "TAMANHO:M" }, Stored.Variation(VariationId("M")).Sku.Select(s => s.Type + ":" + s.Value));
            Assert.Equal(new[] { "COR:Azul", "TAMANHO:G" }, Stored.Variation(VariationId("G")).Sku.Select(s => s.Type + ":" + s.Value));

            // The simple product after it is not attached to the previous row's third level.
            long kitchen = Category.GetCategoryId("Cozinha " + tag, 2, Category.GetCategoryId("Casa " + tag, 1).ToString());
            // The mug's third level is blank, so it lands in Cozinha under Casa.
            Assert.Equal(kitchen.ToString(), Stored.Product(ProductId("Caneca")).CategoryId);

            // The row without a price creates nothing and, after rows that succeeded, gets "E".
            Assert.Equal(0, ProductId("Sem Preço"));
            // Statuses are read in insertion order, one per grade: S for rows that were sent and E
            // for the unpriced row 301.
            Assert.Equal(new[] { "101S", "102S", "201S", "301E", "401S" }, Stored.Statuses("PRODUTOS"));
        }

        [Fact]
        public async Task SecondRunSendsNothingAndChangedWeightOrImageReachesTheStore()
        {
            await service.EnvioProduto();
            // The log length after the first pass marks where the second pass's lines begin.
            int logLength = File.ReadAllText(Global.logName).Length;
            // Clearing the statuses lets the second pass's statuses be compared on their own.
            TestDatabase.Execute("DELETE FROM EC_SINC_STATUS");

            await service.EnvioProduto();
            string log = File.ReadAllText(Global.logName).Substring(logLength);
            // With nothing changed in the view, the new log text holds no update and no image
            // upload, yet each grade still gets the same status as before.
            Assert.DoesNotContain("atualizado", log);
            Assert.DoesNotContain("Images", log);
            Assert.Equal(new[] { "101S", "102S", "201S", "301E", "401S" }, Stored.Statuses("PRODUTOS"));

            // Both the weight and a second image change, for the shirt (id 10) and the mug (id
            // 20).
            TestDatabase.Execute("UPDATE EC_PRODUTOS SET PESO = '0.7', IMAGEMB = 'https://localhost:8443/imagens/b.jpg' WHERE ID IN (10, 20)");
            await service.EnvioProduto();
            // The mug now holds the new weight and two images; the shirt's change reaches its
            // variation M in the same way.
            Assert.Equal("0.7", Stored.Product(ProductId("Caneca")).Weight);
            Assert.Equal(2, Stored.Product(ProductId("Caneca")).ProductImage.Length);
            Assert.Equal("0.7", Stored.Variation(VariationId("M")).Weight);
            Assert.Equal(2, Stored.Variation(VariationId("M")).VariantImage.Length);
        }

        [Fact]
        public void SkuVariantsFollowTheVariationType()
        {
            // Four grades of one product, one per variation type: lower-case cor, TAMANHO with a
            // colour but a blank size, CORTAMANHO with a blank colour and a comma size, and none.
            TestDatabase.Execute(
                Rows.Product(50, 501, "A", "B", "C", "D", " ", "cor", "Verde", "P", "1", "NULL", 1) +
                Rows.Product(50, 502, "A", "B", "C", "D", " ", "TAMANHO", "Verde", " ", "1", "NULL", 1) +
                Rows.Product(50, 503, "A", "B", "C", "D", " ", "CORTAMANHO", " ", "38,5", "1", "NULL", 1) +
                Rows.Product(50, 504, "A", "B", "C", "D", " ", "none", "Verde", "P", "1", "NULL", 1));
            var skus = new System.Collections.Generic.List<string>();
            using (var connection = new OracleConnection(Global.connectionString))
            {
                connection.Open();
                // Ordering by grade feeds the rows to NewProduct from 501 to 504, matching the
                // expected list.
                OracleDataReader reader = new OracleCommand("SELECT * FROM EC_PRODUTOS WHERE ID = 50 ORDER BY GRADEPRODUTO", connection).ExecuteReader();
                while (reader.Read())
                {
                    SkuVariant[] sku = ProductVariation.NewProduct(reader, 1, AuxiliaryEnums.CreateOrEdit.Create).ProductValuesVariation.Sku;
                    skus.Add(sku == null ? "null" : string.Join(",", sku.Select(s => s.Type + ":" + s.Value)));
                }
            }
            // Traced: cor keeps only the colour, with the type upper-cased; TAMANHO ignores the
            // colour and turns a blank size into ÚNICA; CORTAMANHO fills the blank colour with
            // ÚNICA and turns 38,5 into 38.5; none gives no SKU array at all.
            Assert.Equal(new[] { "COR:Verde", "TAMANHO:ÚNICA", "COR:ÚNICA,TAMANHO:38.5", "null" }, skus);
        }

        [Fact]
        public async Task VariationLookupFallsBackToColourThenSizeExceptForCortamanho()
        {
            await service.EnvioProduto();
            // Product ids are passed as strings to the lookups below.
            string shirt = ProductId("Camiseta").ToString(), shoe = ProductId("Tênis").ToString();
            var product = AuxiliaryEnums.TypeOfProcess.Product;

            // Size XG does not exist. With type COR the lookup falls back to the colour alone and
            // returns the blue M variation.
            Assert.Equal(VariationId("M"), ProductVariation.GetProductByNameAndSku("Camiseta " + tag, "Azul", "XG", shirt, product, "COR"));
            // CORTAMANHO needs both colour and size to match, so it returns 0.
            Assert.Equal(0, ProductVariation.GetProductByNameAndSku("Camiseta " + tag, "Azul", "XG", shirt, product, "CORTAMANHO"));
            // The stock process without a type gets no fallback either.
            Assert.Equal(0, ProductVariation.GetProductByNameAndSku("Camiseta " + tag, "Azul", "XG", shirt, AuxiliaryEnums.TypeOfProcess.Stock));
            // The shoe's colour is blank, so Verde matches nothing; type TAMANHO finds its only
            // variation by size P.
            long size = ProductVariation.GetProductByNameAndSku("Tênis " + tag, "Verde", "P", shoe, product, "TAMANHO");
            Assert.Equal(new[] { "TAMANHO:P" }, Stored.Variation(size).Sku.Select(s => s.Type + ":" + s.Value));
        }

        [Fact]
        public void CategoryComparisonIgnoresCaseAndBlanks()
        {
            // Created straight in the store with all three texts set. It is then compared with an
            // update whose description differs only in case, whose title is blank and whose small
            // description is new.
            var stored = new Category { CategoryValues = new CategoryValues { Name = "Sapatos " + tag, Description = "Sapatos", Title = "Sapatos", SmallDescription = "Sapatos" } };
            string id = JsonConvert.DeserializeObject<Response>(CategoryRequests.NewCategory(stored).Content).Id;
            var updated = new Category { CategoryValues = new CategoryValues { Description = "SAPATOS", Title = " ", SmallDescription = "Sapatos e botas" } };

            var changes = Category.CompareCategories(id, updated);

            // Only small_description is reported: a difference in case alone and a blank value are
            // not counted as changes.
            Assert.Equal(new[] { "small_description" }, changes.Keys);
            // The id "0" gives an empty result.
            Assert.Empty(Category.CompareCategories("0", updated));
        }

        [Fact]
        public async Task RelatedCategoriesFindsNamesOnEitherLevel()
        {
            await service.EnvioProduto();
            // Casa is a first-level category and Camisetas a second-level one.
            long top = Category.GetCategoryId("Casa " + tag, 1), sub = Category.GetCategoryId("Camisetas " + tag, 2);

            // Names come as one comma-separated string. Found ids return in the names' order, and
            // the unknown name is dropped.
            Assert.Equal(new[] { top.ToString(), sub.ToString() }, Models.Product.RelatedCategories($"Casa {tag},Camisetas {tag},Nenhuma {tag}"));
            // When no name matches, the result is null, not an empty array.
            Assert.Null(Models.Product.RelatedCategories("Nenhuma " + tag));
        }
    }
}
