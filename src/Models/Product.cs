/*
 * Turns Oracle product rows into product payloads for the e-commerce platform, and works out which
 * fields differ from the copy already stored there so that only those are sent. NewProduct reads
 * one row, takes price and stock from Stock.GetProductStock and picture URLs from
 * GetProductImages, and fills ProductValues; only on create does it also set price, stock and
 * promotion. The Compare methods fetch the live product through
 * ProductRequests.ConsultProductInformation, deserialize it into this same class, and return a
 * dictionary keyed by the platform's snake_case field names that holds only the changed values.
 * GetProductByBrandReferenceOrName finds an existing platform id, and SaveSincStatus writes a sync
 * status back through a configured Oracle statement. Most failures are logged through Log.AddLog
 * and turned into null, 0 or an empty dictionary rather than thrown.
 */
using EcommerceTray.Product;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace EcommerceTray.Models
{
    /// <summary>
    /// Serves both as the outgoing payload and as the shape for deserializing the platform's
    /// replies, so the same ProductValues type holds local and remote values when they are
    /// compared.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// The platform JSON wraps the fields in a "Product" object; every
        /// JsonConvert.DeserializeObject&lt;Product&gt; call below depends on this key to fill
        /// ProductValues.
        /// </summary>
        [JsonProperty("Product")]
        public ECommerceTray.Models.ProductValues ProductValues { get; set; }

        /// <summary>
        /// Returns null when, on create, the row has no stock record or no price. It also returns
        /// null when an exception is thrown before the object is built. If something after that
        /// point throws, such as the price conversion, the product is returned as built so far. On
        /// edit, price, stock and promotion are left unset.
        /// </summary>
        public static Product NewProduct(Oracle.ManagedDataAccess.Client.OracleDataReader productReader, long categoryId, AuxiliaryEnums.CreateOrEdit createOrEdit)
        {
            Product product = null;
            try
            {
                // The row's ID is looked up as a plain product rather than a sub-product. The
                // price and quantity used on create come from this record, not from the reader.
                Stock stock = Stock.GetProductStock(Convert.ToInt64(productReader["ID"]), (int)AuxiliaryEnums.ProductSubProduct.Product);

                // If GetProductImages hits a database error it returns null. The images.Count
                // check below then throws, the catch logs it, and the method returns null.
                var images = GetProductImages(System.Convert.ToInt64(productReader["ID"]));

                // Só entra aqui quando for criar o produto, e valida se terá preço cadastrado
                if(createOrEdit == AuxiliaryEnums.CreateOrEdit.Create)
                {
                    // This check applies only on create. An edit may go ahead without stock
                    // because it never touches price or stock.
                    if(stock == null || stock.Preco == null)
                    {
                        return null;
                    }
                }

                // Name, DescriptionSmall, Model and Slug all come from DESCRICAO. A weight of
                // exactly "0" becomes "1", while "0.0" or "0,00" pass through unchanged. Hot and
                // Release fall back to "0" when the VITRINE or LANCAMENTO column is missing, and
                // RelatedCategories is null without CATEGORIAS_RELACIONADAS. Only the first ten
                // image URLs fill slots 1 to 10, in list order; a list of three leaves slots 4 to
                // 10 null.
                product = new Product
                {
                    ProductValues = new ECommerceTray.Models.ProductValues
                    {
                        Ean = Convert.ToString(productReader["EANGTIN"]),
                        Name = Convert.ToString(productReader["DESCRICAO"]),
                        Description = GetDescription(Convert.ToString(productReader["DETALHAMENTO"])),
                        DescriptionSmall = Convert.ToString(productReader["DESCRICAO"]),
                        Brand = Convert.ToString(productReader["MARCA"]),
                        Model = Convert.ToString(productReader["DESCRICAO"]),
                        Weight = Convert.ToString(productReader["PESO"]).Equals("0") ? "1" : Convert.ToString(productReader["PESO"]),
                        Length = Convert.ToString(productReader["COMPRIMENTO"]),
                        Width = Convert.ToString(productReader["LARGURA"]),
                        Height = Convert.ToString(productReader["ALTURA"]),
                        CategoryId = Convert.ToString(categoryId),
                        Available = "1",
                        AvailabilityDays = "0",
                        Reference = Convert.ToString(productReader["REFERENCIA"]),
                        Hot = (ColumnExists(productReader, "VITRINE"))
                        ? ((int)ConvertHotParameter(Convert.ToString(productReader["VITRINE"]))).ToString()
                        : "0",

                        Release = (ColumnExists(productReader, "LANCAMENTO"))
                        ? ((int)ConvertReleaseParameter(Convert.ToString(productReader["LANCAMENTO"]))).ToString()
                        : "0",

                        AdditionalButton = null,
                        RelatedCategories = ColumnExists(productReader, "CATEGORIAS_RELACIONADAS")
                        ? RelatedCategories(Convert.ToString(productReader["CATEGORIAS_RELACIONADAS"]))
                        : null,
                        ReleaseDate = null,

                        Shortcut = null,
                        Slug = Convert.ToString(productReader["DESCRICAO"]),
                        VirtualProduct = "0",
                        IsKit = "0",

                        PictureSource1 = images.Count > 0 ? images[0] : null,
                        PictureSource2 = images.Count > 1 ? images[1] : null,
                        PictureSource3 = images.Count > 2 ? images[2] : null,
                        PictureSource4 = images.Count > 3 ? images[3] : null,
                        PictureSource5 = images.Count > 4 ? images[4] : null,
                        PictureSource6 = images.Count > 5 ? images[5] : null,
                        PictureSource7 = images.Count > 6 ? images[6] : null,
                        PictureSource8 = images.Count > 7 ? images[7] : null,
                        PictureSource9 = images.Count > 8 ? images[8] : null,
                        PictureSource10 = images.Count > 9 ? images[9] : null,

                    }
                };

                // Price, cost price and stock are filled only on create. Later price and stock
                // changes go through CompareProductOnlyPrice and CompareProductOnlyStock instead.
                if (createOrEdit == AuxiliaryEnums.CreateOrEdit.Create)
                {
                    // The provider is built from the current culture's name, so text values use
                    // that culture's separators; under pt-BR, "12,50" gives 12.50.
                    product.ProductValues.Price = Convert.ToDecimal(stock.Preco, new CultureInfo(CultureInfo.CurrentCulture.Name));
                    // Cost price is set to the same value as the sale price.
                    product.ProductValues.CostPrice = Convert.ToDecimal(stock.Preco, new CultureInfo(CultureInfo.CurrentCulture.Name));
                    product.ProductValues.Stock = stock.QuantidadeEstoque;

                    // Any non-blank promotional price opens a promotion with the fixed window
                    // 2001-01-01 to 2035-01-01, which keeps it active for the whole range.
                    if (!String.IsNullOrWhiteSpace(stock.PrecoPromocao))
                    {
                        product.ProductValues.PromotionalPrice = Convert.ToDecimal(stock.PrecoPromocao, new CultureInfo(CultureInfo.CurrentCulture.Name));
                        product.ProductValues.StartPromotion = new DateTime(2001, 1, 1).ToString("yyyy-MM-dd");
                        product.ProductValues.EndPromotion = new DateTime(2035, 1, 1).ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        // These are set to null explicitly so that the create payload carries no
                        // promotion fields from the stock record.
                        product.ProductValues.PromotionalPrice = null;
                        product.ProductValues.StartPromotion = null;
                        product.ProductValues.EndPromotion = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are swallowed here, so the caller sees null or a partly filled product
                // and must check for it.
                Log.AddLog(ex.ToString());
            }

            return product;
        }

        /// <summary>
        /// Convert.ToInt32 turns a null string into 0 and throws FormatException on empty or
        /// non-numeric text; NewProduct's catch handles that. The enum cast accepts any integer,
        /// even one with no named member.
        /// </summary>
        private static AuxiliaryEnums.HotProduct ConvertHotParameter(string hot)
        {
            return (AuxiliaryEnums.HotProduct)Convert.ToInt32(hot);
        }

        /// <summary>
        /// This follows the same conversion rules as ConvertHotParameter: null becomes 0, bad text
        /// throws, and the cast does not validate the value.
        /// </summary>
        private static AuxiliaryEnums.ProductReleased ConvertReleaseParameter(string release)
        {
            return (AuxiliaryEnums.ProductReleased)Convert.ToInt32(release);
        }

        /// <summary>
        /// Scans every column name, ignoring case, so a source view may include or leave out the
        /// optional columns without the indexer throwing.
        /// </summary>
        private static bool ColumnExists(System.Data.IDataReader reader, string columnName)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (reader.GetName(i).Equals(columnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Besides swapping line breaks for HTML breaks, it echoes the result to the console before
        /// returning it.
        /// </summary>
        public static string GetDescription(string description)
        {
            // "\r\n" is replaced first so that it becomes one "<br>", not two, whatever the
            // platform's Environment.NewLine. A null description throws here.
            string retorno = description.Replace("\r\n", "<br>")
                                        .Replace("\r", "<br>")
                                        .Replace("\n", "<br>");

            Console.WriteLine(retorno);
            return retorno;
        }

        /// <summary>
        /// Returns true if the text holds any CR or LF character. A null text throws.
        /// </summary>
        static bool IsNewLine(string text)
        {
            if (text.Contains(Environment.NewLine) || text.Contains("\r") || text.Contains("\n"))
            {
                return true;
            }
            return false;
        }

        public static string[] RelatedCategories(string categories)
        {
            // Each comma-separated name is looked up as a category first and then as a
            // subcategory, and names that resolve to 0 are dropped. Names are not trimmed, so
            // "a, b" looks up " b" with the space.
            var splitCategories = categories.Split(',').ToList();
            // Collects ids as strings, in input order; duplicates are kept if the same name
            // appears twice.
            List<string> categoriesReturn = new List<string>();

            foreach(var category in splitCategories)
            {
                // An id of 0 means the lookup found nothing under that kind, which is why the
                // subcategory lookup comes next.
                long id = Category.GetCategoryId(category, (int)AuxiliaryEnums.CategorySubCategory.Category);
                if(id == 0)
                {
                    id = Category.GetCategoryId(category, (int)AuxiliaryEnums.CategorySubCategory.SubCategory);
                }

                if (id != 0)
                {
                    categoriesReturn.Add(id.ToString());
                }
            }

            // An empty result gives null rather than an empty array, so the payload and
            // DifferentRelatedCategories both read it as "no related categories given".
            if(categoriesReturn.Count > 0)
            {
                return categoriesReturn.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Returns the platform id of the first product matching brand and name, or 0 when the
        /// request fails, nothing matches, or any exception occurs. Note that the callee takes
        /// brand first.
        /// </summary>
        public static long GetProductByBrandReferenceOrName(string name, string brand)
        {
            try
            {
                var response = ProductRequests.FilterProductByNameAndBrand(brand, name);

                if (!response.IsSuccessful)
                {
                    return 0;
                }

                // A dynamic JObject lets paging.total be read without a typed model. A reply
                // without paging throws and ends up as 0 through the catch.
                dynamic jsonResponse = JObject.Parse(response.Content);

                // Verifica se há produtos retornados
                if (jsonResponse.paging.total == 0)
                {
                    return 0;
                }

                // Only the first of the returned products is used. Each element is expected to
                // carry a "Product" object, so re-serializing it and deserializing through this
                // class fills ProductValues.
                Product retorno = Newtonsoft.Json.JsonConvert.DeserializeObject<Product>(jsonResponse["Products"][0].ToString());

                // Convert.ToInt64 turns a null Id into 0 and throws on non-numeric text, which the
                // catch also turns into 0.
                return Convert.ToInt64(retorno.ProductValues.Id);
            }
            catch (Exception ex)
            {
                Log.AddLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Compares the local price and promotional price strings with the live product and returns
        /// only the "price" and promotion keys that need changing. For example, with the platform
        /// at price 10 and promotion 8, a local price of "10" and a blank promotion produce no
        /// "price" entry but do clear the promotion.
        /// </summary>
        public static Dictionary<string, object> CompareProductOnlyPrice(long id, string price, string promotionalPrice)
        {
            Dictionary<string, object> productChanges = new Dictionary<string, object>();
            // Starting with an empty response lets the catch log response.Content even when the
            // request itself throws.
            RestSharp.IRestResponse response = new RestSharp.RestResponse();

            try
            {
                response = ProductRequests.ConsultProductInformation(id.ToString());

                var productNotUpdated = JsonConvert.DeserializeObject<Product>(response.Content);

                // Blank or whitespace inputs stay null. C# lifted comparisons make null > 0 false,
                // so a blank value never counts as positive below.
                decimal? priceThisSeted = null;

                if (!string.IsNullOrWhiteSpace(price))
                {
                    priceThisSeted = Convert.ToDecimal(price, new CultureInfo(CultureInfo.CurrentCulture.Name));
                }

                decimal? promotionalPriceThisSeted = null;
                if (!string.IsNullOrWhiteSpace(promotionalPrice))
                {
                    promotionalPriceThisSeted = Convert.ToDecimal(promotionalPrice, new CultureInfo(CultureInfo.CurrentCulture.Name));
                }

                // A price of 0 or less is never sent, even when it differs from the platform's.
                if (priceThisSeted > 0 && productNotUpdated.ProductValues.Price != priceThisSeted)
                {
                    productChanges.Add("price", priceThisSeted);
                }

                // Se promotionalPriceThisSeted tiver maior que '0'
                // E o produto da plataforma tiver diferente do metodo GetProductStock
                if (promotionalPriceThisSeted > 0 && productNotUpdated.ProductValues.PromotionalPrice != promotionalPriceThisSeted && promotionalPriceThisSeted != priceThisSeted)
                {
                    // Reached only when the promotion is positive, differs from the platform's and
                    // is not equal to the new price. The fixed 2001–2035 window matches the one
                    // used in NewProduct.
                    productChanges.Add("promotional_price", promotionalPriceThisSeted); 
                    productChanges.Add("start_promotion", new DateTime(2001, 1, 1).ToString("yyyy-MM-dd"));
                    productChanges.Add("end_promotion", new DateTime(2035, 1, 1).ToString("yyyy-MM-dd"));
                }

                // Se promotionalPriceThisSeted estiver vazio (preço vazio do GetProductStock)
                // E o produto da plataforma tiver maior que '0' (já está em promoção, precisa setar '0')
                // A blank promotional price counts only on a row that has a price.
                else if((promotionalPriceThisSeted == 0 || (promotionalPriceThisSeted == null && priceThisSeted > 0)) && productNotUpdated.ProductValues.PromotionalPrice > 0)
                {
                    // Clears the promotion when it is explicitly 0, or blank on a row with a
                    // positive price, while the platform still shows one. Sending nulls is how the
                    // promotion and its dates are removed.
                    productChanges.Add("promotional_price", null);
                    productChanges.Add("start_promotion", null);
                    productChanges.Add("end_promotion", null);
                }
                
                // Se promotionalPriceThisSeted tiver igual ao preço
                // E o produto da plataforma já estiver em promoção
                else if (promotionalPriceThisSeted.HasValue && promotionalPriceThisSeted == priceThisSeted && productNotUpdated.ProductValues.PromotionalPrice > 0)
                {
                    // A promotion equal to the price counts as no promotion. With price "12" and
                    // promotion "12", "price" may be sent and any live promotion is cleared.
                    productChanges.Add("promotional_price", null);
                    productChanges.Add("start_promotion", null);
                    productChanges.Add("end_promotion", null);
                }
            }
            catch (Exception ex)
            {
                // The raw response is logged before the exception so the reply that failed to
                // parse can be seen. The dictionary is returned with whatever was added before the
                // failure.
                Log.AddLog(response.Content);
                Log.AddLog(ex.ToString());
            }

            return productChanges;
        }

        /// <summary>
        /// Returns a dictionary holding "stock" only when the given value is non-blank and the !=
        /// check finds it different from the platform's; otherwise, or on error, the dictionary is
        /// empty.
        /// </summary>
        public static Dictionary<string, object> CompareProductOnlyStock(long id, string stock)
        {
            Dictionary<string, object> productChanges = new Dictionary<string, object>();

            try
            {
                var response = ProductRequests.ConsultProductInformation(id.ToString());

                var productNotUpdated = JsonConvert.DeserializeObject<Product>(response.Content);

                if(!String.IsNullOrWhiteSpace(stock) && productNotUpdated.ProductValues.Stock != stock)
                {
                    productChanges.Add("stock", stock);
                }
            }
            catch (Exception ex)
            {
                Log.AddLog(ex.ToString());
            }

            return productChanges;
        }

        /// <summary>
        /// Compares ten descriptive fields. A blank local value is never sent, so a field cannot be
        /// cleared this way. Name, brand, price, pictures and related categories are not part of
        /// this comparison.
        /// </summary>
        public static Dictionary<string, object> CompareProducts(string id, Product updatedProduct)
        {
            Dictionary<string, object> productChanges = new Dictionary<string, object>();

            try
            {
                // The id is passed as text, unlike the price and stock comparisons, which take a
                // long.
                var response = ProductRequests.ConsultProductInformation(id);

                var productNotUpdated = JsonConvert.DeserializeObject<Product>(response.Content);

                if (AreValuesDifferent(productNotUpdated.ProductValues.Ean, updatedProduct.ProductValues.Ean))
                {
                    productChanges.Add("ean", updatedProduct.ProductValues.Ean);
                }
                if (AreValuesDifferent(productNotUpdated.ProductValues.Description, updatedProduct.ProductValues.Description))
                {
                    productChanges.Add("description", updatedProduct.ProductValues.Description);
                }
                if(AreValuesDifferent(productNotUpdated.ProductValues.DescriptionSmall, updatedProduct.ProductValues.DescriptionSmall))
                {
                    productChanges.Add("description_small", updatedProduct.ProductValues.DescriptionSmall);
                }
                if(AreValuesDifferent(productNotUpdated.ProductValues.Weight, updatedProduct.ProductValues.Weight))
                {
                    productChanges.Add("weight", updatedProduct.ProductValues.Weight);
                }
                if(AreValuesDifferent(productNotUpdated.ProductValues.Length, updatedProduct.ProductValues.Length))
                {
                    productChanges.Add("length", updatedProduct.ProductValues.Length);
                }
                if(AreValuesDifferent(productNotUpdated.ProductValues.Width, updatedProduct.ProductValues.Width))
                {
                    productChanges.Add("width", updatedProduct.ProductValues.Width);
                }
                if(AreValuesDifferent(productNotUpdated.ProductValues.Height, updatedProduct.ProductValues.Height))
                {
                    productChanges.Add("height", updatedProduct.ProductValues.Height);
                }
                if(AreValuesDifferent(productNotUpdated.ProductValues.Reference, updatedProduct.ProductValues.Reference))
                {
                    productChanges.Add("reference", updatedProduct.ProductValues.Reference);
                }
                if(AreValuesDifferent(productNotUpdated.ProductValues.CategoryId, updatedProduct.ProductValues.CategoryId))
                {
                    productChanges.Add("category_id", updatedProduct.ProductValues.CategoryId);
                }
                if(AreValuesDifferent(productNotUpdated.ProductValues.Available, updatedProduct.ProductValues.Available))
                {
                    productChanges.Add("available", updatedProduct.ProductValues.Available);
                }
            }
            catch (Exception ex)
            {
                Log.AddLog(ex.ToString());
            }

            return productChanges;
        }

        /// <summary>
        /// Instance method: it compares this product's picture slots with the live product
        /// identified by ProductValues.Id and returns slot keys mapped to the local URLs.
        /// </summary>
        public async Task<Dictionary<string, string>> CompareImages()
        {
            Dictionary<string, string> variances = new Dictionary<string, string>();

            try
            {
                var resp = ProductRequests.ConsultProductInformation(ProductValues.Id);
                // The reply is deserialized before its status is checked. A failed request is only
                // logged, and the work goes on with whatever parsed; a reply without ProductImage
                // throws at the count check and is caught.
                var productNotUpdated = JsonConvert.DeserializeObject<Product>(resp.Content);

                if (!resp.IsSuccessful)
                {
                    Log.AddLog("Erro ao consultar informações do produto, retorno da consulta => " + resp.Content + "ID => " + ProductValues.Id);
                }

                // Slots are compared only when the image counts differ. With three images live and
                // four leading local slots filled, every differing non-blank slot is sent. With
                // equal counts, nothing is sent even if URLs changed.
                if (productNotUpdated.ProductValues.ProductImage.Length != GetNumberOfImages(this))
                {
                    Log.AddLog("Início - Busca Imagem Produto");

                    // The slot is added whenever the local URL is non-blank and differs from the
                    // live one. The availability probe only decides whether a null result is
                    // logged; it does not keep the URL out of the result.
                    if (productNotUpdated.ProductValues.PictureSource1 != ProductValues.PictureSource1 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource1))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource1);

                        variances.Add("picture_source_1", ProductValues.PictureSource1);

                        if(ProductValues.PictureSource1 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 1 retornou nulo");
                        }
                    }

                    if (productNotUpdated.ProductValues.PictureSource2 != ProductValues.PictureSource2 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource2))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource2);

                        variances.Add("picture_source_2", ProductValues.PictureSource2);

                        if (ProductValues.PictureSource2 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 2 retornou nulo");
                        }
                    }

                    if (productNotUpdated.ProductValues.PictureSource3 != ProductValues.PictureSource3 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource3))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource3);

                        variances.Add("picture_source_3", ProductValues.PictureSource3);

                        if (ProductValues.PictureSource3 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 3 retornou nulo");
                        }
                    }

                    if (productNotUpdated.ProductValues.PictureSource4 != ProductValues.PictureSource4 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource4))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource4);

                        variances.Add("picture_source_4", ProductValues.PictureSource4);

                        if (ProductValues.PictureSource4 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 4 retornou nulo");
                        }
                    }

                    if (productNotUpdated.ProductValues.PictureSource5 != ProductValues.PictureSource5 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource5))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource5);

                        variances.Add("picture_source_5", ProductValues.PictureSource5);

                        if (ProductValues.PictureSource5 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 5 retornou nulo");
                        }
                    }

                    if (productNotUpdated.ProductValues.PictureSource6 != ProductValues.PictureSource6 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource6))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource6);

                        variances.Add("picture_source_6", ProductValues.PictureSource6);

                        if (ProductValues.PictureSource6 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 6 retornou nulo");
                        }
                    }

                    if (productNotUpdated.ProductValues.PictureSource7 != ProductValues.PictureSource7 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource7))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource7);

                        variances.Add("picture_source_7", ProductValues.PictureSource7);

                        if (ProductValues.PictureSource7 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 7 retornou nulo");
                        }
                    }

                    if (productNotUpdated.ProductValues.PictureSource8 != ProductValues.PictureSource8 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource8))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource8);

                        variances.Add("picture_source_8", ProductValues.PictureSource8);

                        if (ProductValues.PictureSource8 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 8 retornou nulo");
                        }
                    }

                    if (productNotUpdated.ProductValues.PictureSource9 != ProductValues.PictureSource9 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource9))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource9);

                        variances.Add("picture_source_9", ProductValues.PictureSource9);

                        if (ProductValues.PictureSource9 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 9 retornou nulo");
                        }
                    }

                    if (productNotUpdated.ProductValues.PictureSource10 != ProductValues.PictureSource10 && !String.IsNullOrWhiteSpace(ProductValues.PictureSource10))
                    {
                        string imageUrl = await GetAvailableImageUrlAsync(ProductValues.PictureSource10);

                        variances.Add("picture_source_10", ProductValues.PictureSource10);

                        if (ProductValues.PictureSource10 == null || imageUrl == null)
                        {
                            Log.AddLog("Imagem 10 retornou nulo");
                        }
                    }

                    // Only the picture comparison is bracketed by these start and end log lines;
                    // nothing is logged when the counts match.
                    Log.AddLog("Fim - Busca Imagem Produto");
                }
            }
            catch (Exception ex)
            {
                Log.AddLog(ex.ToString());
            }

            return variances;
        }

        /// <summary>
        /// Returns the URL only if a GET succeeds and the Content-Type media type starts with
        /// "image", as image/jpeg does. Any other status, type or exception gives null. Each call
        /// creates and disposes its own HttpClient.
        /// </summary>
        public static async Task<string> GetAvailableImageUrlAsync(string baseUrl)
        {
            if (string.IsNullOrWhiteSpace(baseUrl))
            {
                return null;
            }

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0"); // Para simular um navegador
                    using HttpResponseMessage response = await client.GetAsync(baseUrl);

                    // A response without Content-Type makes the ?. chain null, and ?? false then
                    // treats it as not an image.
                    if (response.IsSuccessStatusCode &&
                        (response.Content.Headers.ContentType?.MediaType.StartsWith("image") ?? false))
                    {
                        return baseUrl;
                    }
                }
            }
            catch
            {
                Log.AddLog("Não foi possível acessar a imagem do produto com variação");
            }

            return null;
        }

        /// <summary>
        /// Compares platform and local related-category id lists, taking a null or empty local list
        /// to mean nothing should change.
        /// </summary>
        private static bool DifferentRelatedCategories(string[] relatedCategoriesNotUpdated, string[] relatedCategoriesUpdated)
        {
            if(relatedCategoriesUpdated == null || relatedCategoriesUpdated.Count() == 0)
            {
                return false;
            }

            if (relatedCategoriesNotUpdated == null)
            {
                return true;
            }

            // Both arrays are compared sorted, so equal sets give false regardless of order.
            // Updated null or empty gives false; platform null with a non-empty updated list gives
            // true.
            return !relatedCategoriesNotUpdated.OrderBy(x => x).SequenceEqual(relatedCategoriesUpdated.OrderBy(x => x));
        }

        /// <summary>
        /// Counts the leading filled slots through reflection on PictureSource1 to PictureSource10,
        /// stopping at the first empty one. With slots 1 and 2 filled, 3 empty and 4 filled, the
        /// result is 2. With all ten filled the loop ends with cont at 11, giving 10. Renaming a
        /// slot property makes GetProperty return null and throw here.
        /// </summary>
        static int GetNumberOfImages(Product product)
        {
            int cont = 1;
            Type productType = product.ProductValues.GetType();
            for (; cont <= 10; cont++)
            {
                if (String.IsNullOrEmpty(Convert.ToString(productType.GetProperty("PictureSource" + cont.ToString()).GetValue(product.ProductValues))))
                {
                    break;
                }
            }

            return cont - 1;
        }

        /// <summary>
        /// Valida se os dois valores são diferentes, caso seja diferente o valor ou eles serão adicionados no dicionário
        /// </summary>
        private static bool AreValuesDifferent(string valueNotUpdated, string valueUpdated)
        {
            // Uses ordinal, case-sensitive string equality. A blank local value always means "keep
            // the platform's value", never "clear it".
            if (!String.IsNullOrWhiteSpace(valueUpdated) && valueUpdated != valueNotUpdated)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Consulta as images de um determinado produto
        /// </summary>
        public static List<string> GetProductImages(long id)
        {
            // Runs the configured image query for one product id and returns every non-blank
            // IMAGEMA to IMAGEMJ value. Rows are read in reader order and columns in A to J order,
            // so more than ten URLs are possible; NewProduct uses only the first ten. The result
            // is empty when nothing is found and null on any error.
            List<string> listImages = new List<string>();

            try
            {
                using (var conn = new Oracle.ManagedDataAccess.Client.OracleConnection(Global.connectionString))
                {
                    conn.Open();
                    using (var comando = new Oracle.ManagedDataAccess.Client.OracleCommand(Global.databaseViewImages, conn))
                    {
                        // Only one parameter is bound, so it lines up with the query's single
                        // placeholder whether binding is by name or by position.
                        comando.Parameters.Add(new Oracle.ManagedDataAccess.Client.OracleParameter("ID", id));

                        using var reader = comando.ExecuteReader();

                        while (reader.Read())
                        {
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEMA"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEMA"]));
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEMB"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEMB"]));
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEMC"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEMC"]));
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEMD"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEMD"]));
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEME"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEME"]));
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEMF"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEMF"]));
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEMG"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEMG"]));
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEMH"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEMH"]));
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEMI"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEMI"]));
                            }
                            if (!String.IsNullOrWhiteSpace(Convert.ToString(reader["IMAGEMJ"])))
                            {
                                listImages.Add(Convert.ToString(reader["IMAGEMJ"]));
                            }
                        }
                    }
                    conn.Close();
                }

                return listImages;
            }
            catch (Exception ex)
            {
                Log.AddLog(ex.ToString());
                // Callers get null rather than an empty list here and must tell the two apart.
                return null;
            }
        }

        /// <summary>
        /// Does nothing when no update statement is configured. Otherwise it runs the statement
        /// with no catch, so database errors reach the caller. The table type is always "PRODUTOS".
        /// </summary>
        public static void SaveSincStatus(string productName, string color, string size, string status, string gradeProduto)
        {
            if(Global.databaseUpdateSincStatus == null)
            {
                return;
            }

            using (var conn = new Oracle.ManagedDataAccess.Client.OracleConnection(Global.connectionString))
            {
                conn.Open();
                using (var comando = new Oracle.ManagedDataAccess.Client.OracleCommand(Global.databaseUpdateSincStatus, conn))
                {
                    // ODP.NET binds parameters by position unless BindByName is set, so this order
                    // must match the placeholders in the configured statement.
                    comando.Parameters.Add("DESCRICAO", productName);
                    comando.Parameters.Add("TIPOTABELA", "PRODUTOS");
                    comando.Parameters.Add("COLOR", color);
                    comando.Parameters.Add("SIZE", size);
                    comando.Parameters.Add("STATUS", status);
                    comando.Parameters.Add("GRADEPRODUTO", gradeProduto);

                    comando.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
    }
}
