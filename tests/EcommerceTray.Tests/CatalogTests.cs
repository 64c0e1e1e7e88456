/*
 * Runs each catalog call the service makes (brands, categories, products, variations) against the
 * store API. For each, it creates an item, finds it in the list, reads or changes it, deletes it
 * and checks that the deleted item no longer reads. A last test checks how a product's category is
 * chosen from three levels and how line breaks in a description become <br>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ECommerceTray.Models;
using EcommerceTray.Models;
using EcommerceTray.OtherRequests;
using EcommerceTray.Product;
using EcommerceTray.Product.ProductVariation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using Xunit;

namespace EcommerceTray.Tests
{
    public class CatalogTests
    {
        /// <summary>
        /// This is the first 8 of the 32 hex digits of a new GUID, so the names a test creates
        /// differ from items left by earlier runs. xUnit builds a new instance of the class for
        /// each test, so each test gets its own tag.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// xUnit runs this constructor before every test, so each test starts with keys from
        /// Authenticate.
        /// </summary>
        public CatalogTests()
        {
            Authentication.Authenticate();
        }

        /// <summary>
        /// Reads the id from the body the store sends for a create, which in the store API has the
        /// shape {"message", "id", "code"}.
        /// </summary>
        private static string NewId(IRestResponse created) => JsonConvert.DeserializeObject<Response>(created.Content).Id;

        /// <summary>
        /// A list body holds, under listKey, an array of objects that each wrap one item under
        /// itemKey, such as {"Brands":[{"Brand":{"id":...}}]}.
        /// </summary>
        private static IEnumerable<string> Ids(IRestResponse list, string listKey, string itemKey) =>
            JObject.Parse(list.Content)[listKey].Select(item => (string)item[itemKey]["id"]);

        [Fact]
        public void BrandCalls()
        {
            long id = Convert.ToInt64(NewId(BrandRequests.NewBrand(new Brand("Marca & " + tag, "marca-" + tag))));
            Assert.Contains(id.ToString(), Ids(BrandRequests.BrandList(), "Brands", "Brand"));
            Assert.Equal("Marca & " + tag, JsonConvert.DeserializeObject<Brand>(BrandRequests.GetBrandById(id).Content).BrandValues.Name);
            Assert.Equal(id, Brand.GetBrandId("Marca & " + tag));

            Assert.True(BrandRequests.UpdateBrand(id, new Brand("Marca & " + tag, "novo-" + tag)).IsSuccessful);
            Assert.Empty(Brand.CompareBrands(id, new Brand("Marca & " + tag, "novo-" + tag)));
            // The brand was saved with slug "novo-" plus the tag, so both fields differ from
            // ("Outra", "outro"), and the assertion also fixes the order: slug first, then name.
            Assert.Equal(new[] { "slug:outro", "name:Outra" },
                Brand.CompareBrands(id, new Brand("Outra", "outro")).Select(p => p.Key + ":" + p.Value));

            Assert.True(BrandRequests.DeleteBrand(id).IsSuccessful);
            Assert.False(BrandRequests.GetBrandById(id).IsSuccessful);
            // A brand that can't be read gives nothing to update.
            Assert.Empty(Brand.CompareBrands(id, new Brand("Outra", "outro")));
        }

        [Fact]
        public void CategoryCalls()
        {
            string id = NewId(CategoryRequests.NewCategory(new Category { CategoryValues = new CategoryValues { Name = "Categoria & " + tag } }));
            Assert.Contains(id, Ids(CategoryRequests.CategoryList(1), "Categories", "Category"));
            string child = NewId(CategoryRequests.NewCategory(new Category { CategoryValues = new CategoryValues { Name = "Sub & " + tag, ParentId = id } }));
            // Each lookup result is turned into text so it can be compared with the ids that the
            // store returned as strings.
            Assert.Equal(new[] { id, child }, new[] { Category.GetCategoryId("Categoria & " + tag, 1), Category.GetCategoryId("Sub & " + tag, 2, id) }.Select(c => c.ToString()));

            Assert.True(CategoryRequests.DeleteCategory(Convert.ToInt64(id)).IsSuccessful);
            Assert.False(CategoryRequests.ConsultCategoryInformation(id).IsSuccessful);
        }

        [Fact]
        public void ProductCalls()
        {
            var product = new Models.Product { ProductValues = new ProductValues { Name = "Produto " + tag, Brand = "Marca " + tag, Price = 10m } };
            string id = NewId(ProductRequests.NewProduct(product));
            Assert.Contains(id, Ids(ProductRequests.ListProducts(), "Products", "Product"));

            Assert.True(ProductRequests.UpdateCreateImages(id, new Dictionary<string, string> { { "picture_source_1", "https://localhost:8443/imagens/p.jpg" } }).IsSuccessful);
            // The store makes one image for each non-blank picture_source_1 to picture_source_10,
            // so a single source gives a ProductImage array of exactly one.
            Assert.Single(JsonConvert.DeserializeObject<Models.Product>(ProductRequests.ConsultProductInformation(id).Content).ProductValues.ProductImage);

            Assert.True(ProductRequests.DeleteProduct(Convert.ToInt64(id)).IsSuccessful);
            Assert.False(ProductRequests.ConsultProductInformation(id).IsSuccessful);
        }

        [Fact]
        public void VariationCalls()
        {
            // The store's create does not check that product "1" exists, so this variation needs
            // no parent product made first.
            var variation = new ProductVariation { ProductValuesVariation = new ProductValuesVariation { ProductId = "1", Sku = new[] { new SkuVariant { Type = "COR", Value = tag } } } };
            string id = NewId(ProductVariationRequests.NewProductVariation(variation));
            Assert.Contains(id, Ids(ProductVariationRequests.ProductVariationsList(), "Variants", "Variant"));

            Assert.True(ProductVariationRequests.UpdateCreateImages(id, new Dictionary<string, string> { { "picture_source_1", "https://localhost:8443/imagens/v.jpg" } }).IsSuccessful);
            // As with products, the one picture_source_1 sent above must come back as a
            // VariantImage array of one.
            Assert.Single(JsonConvert.DeserializeObject<ProductVariation>(ProductVariationRequests.ConsultProductVariationInformation(Convert.ToInt64(id)).Content).ProductValuesVariation.VariantImage);

            Assert.True(ProductVariationRequests.DeleteProductVariation(id).IsSuccessful);
            Assert.False(ProductVariationRequests.ConsultProductVariationInformation(Convert.ToInt64(id)).IsSuccessful);
        }

        [Fact]
        public void DeepestCategoryAndDescriptionLineBreaks()
        {
            // The last non-zero level wins: (5,0,0) gives 5, (5,12,0) gives 12, and both (5,12,7)
            // and (5,0,7) give 7, even when the middle level is 0.
            Assert.Equal(new long[] { 5, 12, 7, 7 }, new[]
            {
                Category.GetProductCategory(5, 0, 0), Category.GetProductCategory(5, 12, 0), Category.GetProductCategory(5, 12, 7), Category.GetProductCategory(5, 0, 7)
            });
            // "\r\n" must become a single <br>, not two, while a lone "\n" or "\r" also becomes
            // one <br>, so the four parts give three breaks.
            Assert.Equal("a<br>b<br>c<br>d", Models.Product.GetDescription("a\r\nb\nc\rd"));
        }
    }
}
