/*
 * Tests the stock and price passes by running whole service cycles through Debug and reading the
 * results back from the store and EC_SINC_STATUS. The tag field's initializer creates the database
 * before the constructor body inserts a three-grade shirt and a mug. RunCycle blocks until a cycle
 * ends, so a test can change the view between cycles. The last two tests call the price
 * comparisons and the view readers directly.
 */
using System.Linq;
using System.Threading;
using ECommerceTray.Models;
using EcommerceTray.Models;
using EcommerceTray.Product;
using EcommerceTray.Product.ProductVariation;
using Newtonsoft.Json;
using Xunit;

namespace EcommerceTray.Tests
{
    public class StockPriceTests
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the rows below go into this
        /// database.
        /// </summary>
        private readonly string tag = TestDatabase.Create();

        public StockPriceTests()
        {
            // A CORTAMANHO product whose third grade has no price (so the store never holds it) and
            // a simple product without a promotion.
            TestDatabase.Execute(
                Rows.Product(10, 101, "Camiseta " + tag, "Moda " + tag, "Vestuário " + tag, "Camisetas " + tag, " ", "CORTAMANHO", "Azul", "M", "59.9", "49.9", 10) +
                Rows.Product(10, 102, "Camiseta " + tag, "Moda " + tag, "Vestuário " + tag, "Camisetas " + tag, " ", "CORTAMANHO", "Azul", "G", "59.9", "49.9", 5) +
                Rows.Product(10, 103, "Camiseta " + tag, "Moda " + tag, "Vestuário " + tag, "Camisetas " + tag, " ", "CORTAMANHO", "Azul", "GG", "NULL", "NULL", 2) +
                Rows.SimpleProduct(tag, 20));
        }

        private static void RunCycle()
        {
            var service = new ServicoTray();
            service.Debug();
            // Debug starts the cycle and isRunning is polled every 100 ms until it ends.
            while (service.isRunning)
            {
                Thread.Sleep(100);
            }
        }

        private long ShirtId => Models.Product.GetProductByBrandReferenceOrName("Camiseta " + tag, "Moda " + tag);

        private long VariationId(string size) => Stored.ShirtVariation(tag, size);

        [Fact]
        public void StockPassSendsTheViewsQuantities()
        {
            RunCycle();
            // The first cycle creates the products; statuses are then cleared and the quantities
            // of grades 101 and 201 changed before the second cycle.
            TestDatabase.Execute("DELETE FROM EC_SINC_STATUS; UPDATE EC_PRODUTOS SET QUANTIDADEESTOQUESEMRESERVAS = 7 WHERE GRADEPRODUTO = 101; " +
                                 "UPDATE EC_PRODUTOS SET QUANTIDADEESTOQUESEMRESERVAS = 30 WHERE GRADEPRODUTO = 201");
            RunCycle();

            // The mug's new 30 and variation M's new 7 reach the store, while G keeps its 5.
            Assert.Equal("30", Stored.Product(Models.Product.GetProductByBrandReferenceOrName("Caneca " + tag, "Casa " + tag)).Stock);
            Assert.Equal("7", Stored.Variation(VariationId("M")).Stock);
            Assert.Equal("5", Stored.Variation(VariationId("G")).Stock);
            // The grade that the store does not hold is skipped with no status.
            Assert.Equal(new[] { "101S", "102S", "201S" }, Stored.Statuses("ESTOQUE"));
        }

        [Fact]
        public void PricePassSendsPriceAndPromotion()
        {
            RunCycle();
            // Prices already up to date count as success.
            Assert.Equal(new[] { "101S", "102S", "201S" }, Stored.Statuses("PRECO"));

            // The mug gets price 45 and promotion 40, and grade 102 only a new price.
            TestDatabase.Execute("UPDATE EC_PRODUTOS SET PRECODE = 45, PRECOPOR = 40 WHERE GRADEPRODUTO = 201; UPDATE EC_PRODUTOS SET PRECODE = 69.9 WHERE GRADEPRODUTO = 102");
            RunCycle();

            ProductValues mug = Stored.Product(Models.Product.GetProductByBrandReferenceOrName("Caneca " + tag, "Casa " + tag));
            // The new promotion goes out together with the fixed start and end values shown.
            Assert.Equal(new object[] { 45m, 40m, "2001-01-01", "2035-01-01" }, new object[] { mug.Price, mug.PromotionalPrice, mug.StartPromotion, mug.EndPromotion });
            Assert.Equal(69.9m, Stored.Variation(VariationId("G")).Price);
            // Grade 101 was not changed and keeps 59.9.
            Assert.Equal(59.9m, Stored.Variation(VariationId("M")).Price);
            // Statuses were not cleared, so the second cycle's three follow the first cycle's
            // three.
            Assert.Equal(new[] { "101S", "102S", "201S", "101S", "102S", "201S" }, Stored.Statuses("PRECO"));
        }

        [Fact]
        public void PriceComparisonsSetAndClearPromotions()
        {
            RunCycle();
            long shirt = ShirtId, variation = VariationId("M");

            // Compared against the store after one cycle: promotion 45 comes back with its start
            // and end values.
            var product = Models.Product.CompareProductOnlyPrice(shirt, "59.9", "45");
            Assert.Equal(new object[] { 45m, "2001-01-01", "2035-01-01" }, new[] { product["promotional_price"], product["start_promotion"], product["end_promotion"] });
            // The variation comparison also returns the price, which is filtered out so the other
            // three values can be compared.
            Assert.Equal(new object[] { 45m, "2001-01-01", "2035-01-01" },
                ProductVariation.CompareProductVariationOnlyPrice(variation, "59.9", "45").Where(p => p.Key != "price").Select(p => p.Value));

            // A promotion equal to the price returns the three promotion keys as null.
            Assert.Equal(new object[] { null, null, null }, Models.Product.CompareProductOnlyPrice(shirt, "59.9", "59.9").Values);
            Assert.Equal(new object[] { null, null, null }, ProductVariation.CompareProductVariationOnlyPrice(variation, "59.9", "59.9").Values);

            // A blank promotional price clears the store's promotion on a row with a price only.
            Assert.Equal(new object[] { null, null, null }, Models.Product.CompareProductOnlyPrice(shirt, "59.9", "").Values);
            Assert.Equal(new object[] { null, null, null }, ProductVariation.CompareProductVariationOnlyPrice(variation, "59.9", " ").Values);
            // A blank price gives no changes at all, even with a blank promotion.
            Assert.Empty(Models.Product.CompareProductOnlyPrice(shirt, "", ""));
            Assert.Empty(ProductVariation.CompareProductVariationOnlyPrice(variation, " ", ""));
        }

        [Fact]
        public void ViewsDropNonPositivePricesAndEqualPromotionsAndReadCommaSizesAsDots()
        {
            // The view is emptied first, so these three grades are the only rows and First reads
            // grade 601.
            TestDatabase.Execute("DELETE FROM EC_PRODUTOS; " +
                Rows.Product(60, 601, "A", "B", "C", "D", " ", "TAMANHO", " ", "38,5", "0", "5", 1) +
                Rows.Product(60, 602, "A", "B", "C", "D", " ", "TAMANHO", " ", "39", "10", "10", 1) +
                Rows.Product(60, 603, "A", "B", "C", "D", " ", "TAMANHO", " ", "40", "10", "8", 1));

            Stock zero = Stock.GetProductStock(601, 2), equal = Stock.GetProductStock(602, 2), promotion = Stock.GetProductStock(603, 2);
            // Traced: price 0 becomes null while promotion 5 stays; promotion 10 equal to price 10
            // becomes null; 10 with 8 is kept.
            Assert.Equal(new[] { null, "5", "10", null, "10", "8" }, new[] { zero.Preco, zero.PrecoPromocao, equal.Preco, equal.PrecoPromocao, promotion.Preco, promotion.PrecoPromocao });
            // A grade not in the view gives null.
            Assert.Null(Stock.GetProductStock(999, 2));

            // Size 38,5 is read as 38.5 by both the stock reader and the price reader.
            Assert.Equal("38.5", Stock.GetStock().First().Tamanho);
            Assert.Equal("38.5", Stock.GetPrice().First().Tamanho);
        }
    }
}
