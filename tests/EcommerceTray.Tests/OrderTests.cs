/*
 * Exercises order import, customer import, the order request calls and grade lookup against seeded
 * store orders and a database built from erp-demo.sql. xUnit builds a new instance for each test,
 * so the constructor authenticates and recreates the database every time, and each test starts
 * from the same rows with a new tag. Rows flattens a query into one string so a whole table can be
 * compared at once. General and Complete read an order back from the store by id after each
 * change. The grade test flips the static Global.storeName by reflection and restores it in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ECommerceTray.Handlers;
using ECommerceTray.Models;
using ECommerceTray.Repository;
using EcommerceTray.Models;
using EcommerceTray.Order;
using Newtonsoft.Json;
using Xunit;

namespace EcommerceTray.Tests
{
    /// <summary>Against the store API stand-in's seed orders and customers and the demo ERP rows.</summary>
    public class OrderTests
    {
        /// <summary>
        /// Eight hex characters from TestDatabase.Create. They are appended to statuses written to
        /// the store, so a value set in this run can't be mistaken for one left by another run.
        /// </summary>
        private readonly string tag;

        public OrderTests()
        {
            Authentication.Authenticate();
            // Create points Global.connectionString at a new database file, then runs schema.sql
            // and the demo ERP rows from the output folder. Changes one test makes are therefore
            // never seen by the next.
            tag = TestDatabase.Create(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "erp-demo.sql")));
        }

        /// <summary>
        /// Joins each row's values with "|" and the rows with " / ", in the reader's column order.
        /// An expected string therefore lists columns as the SELECT names them, and a NULL column
        /// shows as empty, as in "5002|N|1|".
        /// </summary>
        private static string Rows(string sql) =>
            string.Join(" / ", TestDatabase.Query(sql).Select(r => string.Join("|", r.Values)));

        /// <summary>
        /// The JSON wraps the order, so its values are taken from OrderValues after deserializing.
        /// </summary>
        private static SimpleOrderValues General(string id) =>
            JsonConvert.DeserializeObject<SimpleOrder>(OrderRequests.GetOrderGeneralInfo(id).Content).OrderValues;

        /// <summary>
        /// The complete form also carries the customer and the products sold, which the
        /// request-call test checks.
        /// </summary>
        private static CompleteOrderValues Complete(string id) =>
            JsonConvert.DeserializeObject<CompleteOrder>(OrderRequests.GetOrderCompleteInfo(id).Content).OrderValues;

        [Fact]
        public void ImportSavesEveryOrderPageAndUpdatesOrdersOnRecord()
        {
            // One import pass over the store's order pages; every assertion below checks a table
            // it fills.
            ServicoTray.ImportacaoPedidos();

            // Columns are order, paid flag, item count and payment identifier. Orders 5001 and
            // 5003 are paid and identified, while unpaid 5002 has an empty identifier.
            Assert.Equal("5001|S|2|TX-5001 / 5002|N|1| / 5003|S|1|TX-5003",
                Rows("SELECT CODIGO_PEDIDO, PAGAMENTO_EFETUADO, QTD_ITENS, PAGAMENTO_IDENTIFICADOR FROM TEMP_EC_PEDIDOS WHERE CODIGO_PEDIDO IN ('5001', '5002', '5003') ORDER BY 1"));
            // Grades found by FindOrderIds; a size "único" is stored as a space.
            Assert.Equal("5001|101|Azul|M / 5001|201|Preto|  / 5002|102|Azul|G / 5003|201|Preto| ",
                Rows("SELECT CODIGO_PEDIDO, CODIGO, COR, TAMANHO FROM TEMP_EC_ITENS ORDER BY CODIGO_PEDIDO, CODIGO"));
            // Phone by company name, CPF or else CNPJ, the zero date as null.
            Assert.Equal("301|1133334444||123.456.789-09|17/05/1990|5001 / 302||2133335555|12.345.678/0001-95||5002 / 301|1133334444||123.456.789-09|17/05/1990|5003",
                Rows("SELECT CODIGO, TELEFONE_RESIDENCIAL, TELEFONE_COMERCIAL, CPF_CNPJ, DATA_NASC, CODIGO_PEDIDO FROM TEMP_EC_CLIENTE ORDER BY CODIGO_PEDIDO"));
            // Delivery rows repeat the customer's phones: orders 5001 and 5003 share customer 301
            // and its home phone, and 5002 uses customer 302's business phone.
            Assert.Equal("Rua das Flores|1133334444||5001 / Avenida Atlântica||2133335555|5002 / Rua das Flores|1133334444||5003",
                Rows("SELECT ENDERECO, TELEFONE_RESIDENCIAL, TELEFONE_COMERCIAL, CODIGO_PEDIDO FROM TEMP_EC_DADOS_ENTREGA ORDER BY CODIGO_PEDIDO"));
            // The unpaid order 5002 still gets a transaction row, with an empty number and payment
            // date.
            Assert.Equal("TX-5001|01/12/2026|5001 / ||5002 / TX-5003|03/12/2026|5003",
                Rows("SELECT NUM_TRANSACAO, DATA_PAGAMENTO, CODIGO_PEDIDO FROM TEMP_EC_TRANSACAO ORDER BY CODIGO_PEDIDO"));
            // Order 5001 has a delivery deadline but no posting date, 5002 has only the mode, and
            // 5003 has both.
            Assert.Equal("Sedex|08/12/2026||5001 / PAC|||5002 / Sedex|07/12/2026|04/12/2026|5003",
                Rows("SELECT MODALIDADE, PRAZO_ENTREGA, DATA_POSTAGEM, CODIGO_PEDIDO FROM TEMP_EC_DADOS_TRANSPORTE ORDER BY CODIGO_PEDIDO"));

            // The tagged status makes the second pass meet an order that is already on record but
            // has changed in the store.
            new OrderRequests().UpdateOrder("5002", new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("status", "PAGO " + tag) });
            ServicoTray.ImportacaoPedidos();

            // The stored status follows the store. The two counts below show that the items and
            // the transaction of 5002 were not written a second time.
            Assert.Equal("PAGO " + tag, Rows("SELECT DES_LOJA_STATUS_PEDIDO FROM TEMP_EC_PEDIDOS WHERE CODIGO_PEDIDO = '5002'"));
            Assert.Equal("1", Rows("SELECT COUNT(*) FROM TEMP_EC_ITENS WHERE CODIGO_PEDIDO = '5002'"));
            Assert.Equal("1", Rows("SELECT COUNT(*) FROM TEMP_EC_TRANSACAO WHERE CODIGO_PEDIDO = '5002'"));

            // Items whose grade is not found are kept apart by product and size, and saved once.
            ProductSold Item(string product, string size) => new ProductSold
            {
                ProductValues = new ECommerceTray.ProductValues { Id = product, OriginalName = "Sem Grade", OrderId = "9001", Skus = new[] { new ECommerceTray.Sku { Type = "Tamanho", Value = size } } }
            };
            // Three items for order 9001 that no grade matches: two sizes of product 21 and one
            // size of product 22. Each is stored with code 0.
            new OrderRepository().SaveOrderItems(new[] { Item("21", "P"), Item("21", "M"), Item("22", "P") });
            // Saving a product-and-size pair that is already on record adds no row, so 21/P
            // appears once below.
            new OrderRepository().SaveOrderItems(new[] { Item("21", "P") });
            // Four saves leave three rows, ordered by product and then size.
            Assert.Equal("0|21|M / 0|21|P / 0|22|P", Rows("SELECT CODIGO, PRODUTO_CODIGO, TAMANHO FROM TEMP_EC_ITENS WHERE CODIGO_PEDIDO = '9001' ORDER BY 2, 3"));
        }

        [Fact]
        public void CustomerImportSavesTheRecentCustomers()
        {
            var handler = new CustomerHandler();
            // The seed's recent customers are 301 and 302. They are sorted before comparing, so
            // the order in which the store returns them does not matter.
            List<Customer> customers = handler.GetCustomers();
            handler.SaveCustomers(customers);

            Assert.Equal(new[] { "301", "302" }, customers.Select(c => c.CustomerValues.Id).OrderBy(id => id));
            // Customers saved outside an order import carry an empty order code.
            Assert.Equal("301|Maria Silva| / 302|Carlos Souza|", Rows("SELECT CODIGO, NOME, CODIGO_PEDIDO FROM TEMP_EC_CLIENTE ORDER BY CODIGO"));
        }

        [Fact]
        public void OrderCallsCreateListReadUpdateIncludeExcludeAndCancel()
        {
            var requests = new OrderRequests();
            // A minimal order for customer 301, dated today. Its tagged status shows the store
            // returns this new order and not one from another run.
            var order = new SimpleOrder { OrderValues = new SimpleOrderValues { CustomerId = "301", Date = DateTime.Today, Status = "NOVO " + tag, Total = "10.00" } };
            // The create response carries the new id, which every later call uses.
            string id = JsonConvert.DeserializeObject<Response>(requests.CreateOrder(order).Content).Id;

            Assert.Equal("NOVO " + tag, General(id).Status);
            // Passes if any of list pages 1 to 10 contains the new id.
            Assert.Contains(Enumerable.Range(1, 10).SelectMany(page => JsonConvert.DeserializeObject<SimpleOrderList>(OrderRequests.ListOrders(page).Content).Orders),
                o => o.OrderValues.Id == id);
            // The complete form resolves customer 301 to its name.
            Assert.Equal("Maria Silva", Complete(id).Customer.Name);

            requests.UpdateOrder(id, new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("status", "EM SEPARAÇÃO") });
            Assert.Equal("EM SEPARAÇÃO", General(id).Status);

            // Two products go in one call: product 11 with variant 7 and quantity 2, and product
            // 12 with an empty variant id.
            requests.IncludeProductInOrder(id, new List<ProductsSold>
            {
                new ProductsSold { ProductId = "11", VariantId = "7", Price = "59.90", OriginalPrice = "59.90", Quantity = "2" },
                new ProductsSold { ProductId = "12", VariantId = "", Price = "39.90", OriginalPrice = "39.90", Quantity = "1" }
            });
            // Each product is compared as id|quantity|price, in the order it was included.
            Assert.Equal("11|2|59.90 / 12|1|39.90", string.Join(" / ", Complete(id).ProductsSold.Select(p => $"{p.ProductValues.Id}|{p.ProductValues.Quantity}|{p.ProductValues.Price}")));

            // Products are removed one call per product id; after both calls the order holds none.
            requests.DeleteProductInOrder(id, "11");
            requests.DeleteProductInOrder(id, "12");
            Assert.Empty(Complete(id).ProductsSold);

            // Cancelling sets the status to CANCELADO, as the next read shows.
            requests.CancelOrder(id);
            Assert.Equal("CANCELADO", General(id).Status);
        }

        [Fact]
        public void FindOrderIdsMatchesColourByStore()
        {
            var repository = new OrderRepository();
            // storeName is a static field of Global. It is reached by reflection so the test can
            // switch stores, and SetValue gets null as its target because the field is static.
            var storeName = typeof(Global).GetField("storeName");

            // Elsewhere the colour is the product's characteristic.
            Assert.Equal("102", repository.FindOrderIds("camiseta básica", "azul", "G"));
            // No grade of that name is black in size M for this store, so the result is null and
            // not an id.
            Assert.Null(repository.FindOrderIds("Camiseta Básica", "Preto", "M"));
            // Blue exists, but not in size P.
            Assert.Null(repository.FindOrderIds("Camiseta Básica", "Azul", "P"));
            try
            {
                // For ObneTra it is any colour on record.
                storeName.SetValue(null, "ObneTra");
                // Under this store name the colour only needs to be on record: black with M finds
                // grade 101, which is the blue M.
                Assert.Equal("101", repository.FindOrderIds("Camiseta Básica", "Preto", "M"));
                // A colour that is not on record at all still finds nothing.
                Assert.Null(repository.FindOrderIds("Camiseta Básica", "Verde", "M"));
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave the other store name
                // set for the later tests that share Global.
                storeName.SetValue(null, "LojaDemo");
            }
        }
    }
}
