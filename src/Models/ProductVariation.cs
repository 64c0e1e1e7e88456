/*
 * Builds variation payloads from Oracle reader rows and compares them with the variation the
 * remote store already holds, so that only changed fields are sent. NewProduct fills a
 * ProductVariation from one row plus its stock record, and SkuVariants turns the variation type
 * columns into colour and size entries. GetProductByNameAndSku finds the remote id of a variation,
 * retrying with looser filters. Each Compare method first fetches the current remote variation
 * through ProductVariationRequests. It then returns a dictionary of API field names to new values.
 * The lookup and compare methods catch and log exceptions, so callers get 0, null or a possibly
 * partial dictionary instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using EcommerceTray.Product.ProductVariation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Oracle.ManagedDataAccess.Client;
using RestSharp;

namespace EcommerceTray.Models
{
    /// <summary>
    /// Wrapper whose only serialized member sits under the JSON key "Variant". Both the search
    /// results and the single-variation consult responses are deserialized into this shape.
    /// </summary>
    public class ProductVariation
    {
        /// <summary>
        /// Holds every value field of the variation. Deserialization fills it only when the JSON
        /// object has a "Variant" key; otherwise it stays null.
        /// </summary>
        [JsonProperty("Variant")]
        public ProductValuesVariation ProductValuesVariation { get; set; }

        /// <summary>
        /// Returns null on Create when the grade has no stock record or no price, so the caller can
        /// skip that row. On Edit it always returns a payload, but price, cost price, stock and
        /// promotion stay at their defaults so the compare methods can handle those fields
        /// separately.
        /// </summary>
        public static ProductVariation NewProduct(OracleDataReader variationProductReader, long productId, AuxiliaryEnums.CreateOrEdit createOrEdit)
        {
            // Reads stock for this grade as a subproduct. Convert.ToInt64 throws if GRADEPRODUTO
            // is DBNull, and this call is not inside a try block.
            Stock stock = Stock.GetProductStock(Convert.ToInt64(variationProductReader["GRADEPRODUTO"]), (int)AuxiliaryEnums.ProductSubProduct.SubProduct);

            if (createOrEdit == AuxiliaryEnums.CreateOrEdit.Create)
            {
                // The check is needed only on Create, because only that branch dereferences
                // stock.Preco below.
                if (stock == null || stock.Preco == null)
                {
                    return null;
                }
            }

            // Convert.ToString turns DBNull columns into empty strings, so text fields are never
            // null here. The picture columns are the exception: blank ones are turned into null so
            // they drop out of the image count and comparisons.
            var variationProduct = new ProductVariation
            {
                ProductValuesVariation = new ProductValuesVariation
                {
                    ProductId = Convert.ToString(productId),
                    Ean = Convert.ToString(variationProductReader["EANGTIN"]),
                    Reference = Convert.ToString(variationProductReader["REFERENCIA"]),
                    Weight = Convert.ToString(variationProductReader["PESO"]),
                    Length = Convert.ToString(variationProductReader["COMPRIMENTO"]),
                    Width = Convert.ToString(variationProductReader["LARGURA"]),
                    Height = Convert.ToString(variationProductReader["ALTURA"]),
                    PictureSource1 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEMA"])) ? null : Convert.ToString(variationProductReader["IMAGEMA"]),
                    PictureSource2 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEMB"])) ? null : Convert.ToString(variationProductReader["IMAGEMB"]),
                    PictureSource3 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEMC"])) ? null : Convert.ToString(variationProductReader["IMAGEMC"]),
                    PictureSource4 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEMD"])) ? null : Convert.ToString(variationProductReader["IMAGEMD"]),
                    PictureSource5 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEME"])) ? null : Convert.ToString(variationProductReader["IMAGEME"]),
                    PictureSource6 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEMF"])) ? null : Convert.ToString(variationProductReader["IMAGEMF"]),
                    PictureSource7 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEMG"])) ? null : Convert.ToString(variationProductReader["IMAGEMG"]),
                    PictureSource8 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEMH"])) ? null : Convert.ToString(variationProductReader["IMAGEMH"]),
                    PictureSource9 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEMI"])) ? null : Convert.ToString(variationProductReader["IMAGEMI"]),
                    PictureSource10 = string.IsNullOrWhiteSpace(Convert.ToString(variationProductReader["IMAGEMJ"])) ? null : Convert.ToString(variationProductReader["IMAGEMJ"]),
                    Sku = SkuVariants(Convert.ToString(variationProductReader["VARIACAO"]), Convert.ToString(variationProductReader["GRADECOR"]), Convert.ToString(variationProductReader["GRADETAMANHO"])),
                    QuantitySold = "0"
                },
            };

            // Price, cost price, stock and promotion are set only when creating. On edits,
            // CompareProductVariationOnlyPrice and CompareProductVariationOnlyStock carry these
            // values instead.
            if (createOrEdit == AuxiliaryEnums.CreateOrEdit.Create)
            {
                // Parses with a culture built from the current culture's name. Under a culture
                // whose decimal separator is a comma, "12,50" becomes 12.50m; under a
                // dot-separator culture the same text would read as 1250.
                variationProduct.ProductValuesVariation.Price = Convert.ToDecimal(stock.Preco, new CultureInfo(CultureInfo.CurrentCulture.Name));
                // Cost price is filled with the same sale price, since the stock record supplies
                // no separate cost.
                variationProduct.ProductValuesVariation.CostPrice = Convert.ToDecimal(stock.Preco, new CultureInfo(CultureInfo.CurrentCulture.Name));
                variationProduct.ProductValuesVariation.Stock = stock.QuantidadeEstoque;

                // A non-blank promotional price turns the promotion on with a fixed, very wide
                // start/end window. This matches the window that CompareProductVariationOnlyPrice
                // sends.
                if (!string.IsNullOrWhiteSpace(stock.PrecoPromocao))
                {
                    variationProduct.ProductValuesVariation.StartPromotion = new DateTime(2001, 1, 1).ToString("yyyy-MM-dd");
                    variationProduct.ProductValuesVariation.EndPromotion = new DateTime(2035, 1, 1).ToString("yyyy-MM-dd");
                    variationProduct.ProductValuesVariation.PromotionalPrice = Convert.ToDecimal(stock.PrecoPromocao, new CultureInfo(CultureInfo.CurrentCulture.Name));
                }
                else
                {
                    // Explicit nulls mean no promotion is sent for a variation without a
                    // promotional price.
                    variationProduct.ProductValuesVariation.StartPromotion = null;
                    variationProduct.ProductValuesVariation.EndPromotion = null;
                    variationProduct.ProductValuesVariation.PromotionalPrice = null;
                }
            }

            return variationProduct;
        }

        /// <summary>
        /// Maps the variation type to the SKU entries the store expects. "COR" gives one colour
        /// entry, "TAMANHO" one size entry and "CORTAMANHO" both. A blank colour or size falls back
        /// to a fixed placeholder word.
        /// </summary>
        private static SkuVariant[] SkuVariants(string tipoVariacao, string cor, string tamanho)
        {
            if (!string.IsNullOrEmpty(tipoVariacao))
            {
                // ToUpper makes the type match case-insensitive, so "cor" and "Cor" both select
                // the colour branch.
                if (tipoVariacao.ToUpper() == "COR")
                {
                    return new SkuVariant[]
                    {
                        new SkuVariant
                        {
                            Type = "COR",
                            Value = string.IsNullOrWhiteSpace(cor) ? "ÚNICA" : cor,
                        },
                    };
                }

                if (tipoVariacao.ToUpper() == "TAMANHO")
                {
                    return new SkuVariant[]
                    {
                        new SkuVariant
                        {
                            Type = "TAMANHO",
                            Value = string.IsNullOrWhiteSpace(tamanho) ? "ÚNICA" : tamanho,
                        },
                    };
                }

                // Only in the combined case is the size normalised by replacing commas with dots,
                // so "38,5" is sent as "38.5". GetProductByNameAndSku applies the same replacement
                // before searching, so lookups match what was created.
                if (tipoVariacao.ToUpper() == "CORTAMANHO")
                {
                    return new SkuVariant[]
                    {
                        new SkuVariant
                        {
                            Type = "COR",
                            Value = string.IsNullOrWhiteSpace(cor) ? "ÚNICA" : cor,
                        },
                        new SkuVariant
                        {
                            Type = "TAMANHO",
                            Value = string.IsNullOrWhiteSpace(tamanho) ? "ÚNICO" : tamanho.Replace(",", "."),
                        },
                    };
                }

                // An unrecognised type returns null, and so does an empty or null one. The payload
                // then carries no SKU entries.
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the remote variation id, or 0 when the search fails, finds nothing or throws.
        /// Callers must treat 0 as "not found". The default variacao of a single space is not
        /// "cortamanho", so product processes that omit it get the fallback searches.
        /// </summary>
        public static long GetProductByNameAndSku(string name, string color, string size, string productId, AuxiliaryEnums.TypeOfProcess type, string variacao = " ")
        {
            try
            {
                if(!string.IsNullOrEmpty(size))
                {
                    // Normalises a size like "38,5" to "38.5", the same form SkuVariants produces
                    // for combined colour and size variations.
                    size = size.Replace(",",".");
                }
                IRestResponse requestResponse = ProductVariationRequests.FilterProductVariationByNameAndSku(name, color, size, productId);

                // A failed HTTP call is reported as 0, the same value as no match, so callers
                // cannot tell the two apart.
                if (!requestResponse.IsSuccessful)
                {
                    return 0;
                }

                // The response is read dynamically, so a missing paging.total or a non-JSON body
                // throws and ends in the catch below, which returns 0.
                dynamic data = JObject.Parse(requestResponse.Content);

                // When the full colour and size search finds nothing, the fallback order is colour
                // only, then size only. The fallback runs only for product processes whose
                // variacao is not "cortamanho", in any case, as SkuVariants reads it.
                if (data.paging.total == 0)
                {
                    if (type == AuxiliaryEnums.TypeOfProcess.Product && !variacao.Equals("cortamanho", StringComparison.OrdinalIgnoreCase))
                    {
                        requestResponse = ProductVariationRequests.FilterProductVariationByNameAndSku(name, color, null, productId);
                        if (!requestResponse.IsSuccessful)
                        {
                            return 0;
                        }
                        data = JObject.Parse(requestResponse.Content);
                        if(data.paging.total == 0)
                        {
                            requestResponse = ProductVariationRequests.FilterProductVariationByNameAndSku(name, null, size, productId);
                            if (!requestResponse.IsSuccessful)
                            {
                                return 0;
                            }
                            data = JObject.Parse(requestResponse.Content);
                            if(data.paging.total == 0)
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        // For non-product processes, and for combined colour and size variations,
                        // a miss on the full search is final.
                        return 0;
                    }
                }

                // Only the first match is used, so if several variations share the filter values,
                // the id comes from whichever one the API lists first.
                var retorno = data["Variants"][0].ToString();

                // The array element is deserialized through the "Variant" key. If its Id is not
                // numeric, Convert.ToInt64 throws and the method returns 0.
                return Convert.ToInt64(JsonConvert.DeserializeObject<ProductVariation>(retorno).ProductValuesVariation.Id);
            }
            catch (Exception e)
            {
                // The full exception text is logged, and control falls through to the return of 0.
                Log.AddLog(e.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Returns only the descriptive fields whose new value is non-blank and differs from the
        /// remote one, keyed by the API's field names. If the fetch or deserialization throws, the
        /// dictionary comes back with whatever was added before the failure, possibly nothing.
        /// </summary>
        public static Dictionary<string, object> CompareProductVariation(long id, ProductVariation updatedProduct)
        {
            var productOverride = new Dictionary<string, object>();

            try
            {
                IRestResponse allPropertiesProduct = ProductVariationRequests.ConsultProductVariationInformation(id);

                // Content is deserialized without checking IsSuccessful. An error body either
                // throws, and the exception is caught, or yields an object whose properties are
                // null.
                ProductVariation productNotUpdated = JsonConvert.DeserializeObject<ProductVariation>(allPropertiesProduct.Content);

                // EAN
                if (AreValuesDifferent(productNotUpdated.ProductValuesVariation.Ean, updatedProduct.ProductValuesVariation.Ean))
                {
                    // Comparison is plain string equality. Remote weight "1.2" against new "1.20"
                    // counts as a change, while a blank new value never does, so a field cannot be
                    // cleared through this method.
                    productOverride.Add("ean", updatedProduct.ProductValuesVariation.Ean);
                }

                // Available
                if (AreValuesDifferent(productNotUpdated.ProductValuesVariation.Available, updatedProduct.ProductValuesVariation.Available))
                {
                    // Available goes through the same string comparison, so it is sent only when
                    // the new value is non-blank.
                    productOverride.Add("available", updatedProduct.ProductValuesVariation.Available);
                }

                // Reference
                if (AreValuesDifferent(productNotUpdated.ProductValuesVariation.Reference, updatedProduct.ProductValuesVariation.Reference))
                {
                    productOverride.Add("reference", updatedProduct.ProductValuesVariation.Reference);
                }

                // Weight
                if (AreValuesDifferent(productNotUpdated.ProductValuesVariation.Weight, updatedProduct.ProductValuesVariation.Weight))
                {
                    productOverride.Add("weight", updatedProduct.ProductValuesVariation.Weight);
                }

                // Length
                if (AreValuesDifferent(productNotUpdated.ProductValuesVariation.Length, updatedProduct.ProductValuesVariation.Length))
                {
                    productOverride.Add("length", updatedProduct.ProductValuesVariation.Length);
                }

                // Width

                if (AreValuesDifferent(productNotUpdated.ProductValuesVariation.Width, updatedProduct.ProductValuesVariation.Width))
                {
                    productOverride.Add("width", updatedProduct.ProductValuesVariation.Width);
                }

                // Height
                if (AreValuesDifferent(productNotUpdated.ProductValuesVariation.Height, updatedProduct.ProductValuesVariation.Height))
                {
                    productOverride.Add("height", updatedProduct.ProductValuesVariation.Height);
                }
            }
            catch (Exception exception)
            {
                // Message, stack trace and source are logged as separate entries.
                Log.AddLog(exception.Message);
                Log.AddLog(exception.StackTrace);
                Log.AddLog(exception.Source);
            }
            

            return productOverride;
        }

        /// <summary>
        /// Instance method: it uses this object's Id and pictures, so the caller must have set
        /// ProductValuesVariation.Id to the remote variation id first. It returns picture_source_N
        /// keys only when the remote image count differs from the local count of leading non-blank
        /// pictures.
        /// </summary>
        public async Task<Dictionary<string, string>> CompareImages()
        {
            var variances = new Dictionary<string, string>();

            try
            {
                // The id string is converted with Convert.ToInt64, so a null Id gives 0, and a
                // non-numeric one throws and ends in the catch.
                var allPropertiesProduct = ProductVariationRequests.ConsultProductVariationInformation(Convert.ToInt64(ProductValuesVariation.Id));
                ProductVariation productNotUpdated = JsonConvert.DeserializeObject<ProductVariation>(allPropertiesProduct.Content);

                // A failed consult is logged but not returned on. The next step then reads the
                // deserialized result, and that result may lead to the exception handler.
                if(!allPropertiesProduct.IsSuccessful){
                    Log.AddLog($"Erro ao consultar informações da variação do produto, retorno da consulta => {allPropertiesProduct.Content}" +
                        $"ID => {ProductValuesVariation.Id}");
                }

                // Slots are checked only when the counts differ. For example, if the remote has 3
                // images and local PictureSource1 to PictureSource4 are set, the counts are 3 and
                // 4 and each slot is examined. If the counts are equal, nothing is returned, even
                // when individual URLs changed.
                if (productNotUpdated.ProductValuesVariation.VariantImage.Length != GetNumberOfImages(this))
                {
                    Log.AddLog("Início - Busca Imagem Produto Variação");
                    // A slot counts when its URL differs from the remote one and the local URL is
                    // non-blank. A blank local slot is never sent, so images cannot be removed
                    // this way.
                    if (productNotUpdated.ProductValuesVariation.PictureSource1 != ProductValuesVariation.PictureSource1 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource1))
                    {
                        var variantImg1 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource1);
                        // The URL is added whatever the probe returned. A null probe result only
                        // produces a log entry.
                        variances.Add("picture_source_1", ProductValuesVariation.PictureSource1);

                        if (ProductValuesVariation.PictureSource1 == null || variantImg1 == null)
                        {
                            Log.AddLog("Imagem 1 retornou nulo");
                        }
                    }
                    if (productNotUpdated.ProductValuesVariation.PictureSource2 != ProductValuesVariation.PictureSource2 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource2))
                    {
                        var variantImg2 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource2);
                        variances.Add("picture_source_2", ProductValuesVariation.PictureSource2);
                        if (ProductValuesVariation.PictureSource2 == null || variantImg2 == null)
                        {
                            Log.AddLog("Imagem 2 retornou nulo");
                        }
                    }
                    if (productNotUpdated.ProductValuesVariation.PictureSource3 != ProductValuesVariation.PictureSource3 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource3))
                    {
                        var variantImg3 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource3);
                        variances.Add("picture_source_3", ProductValuesVariation.PictureSource3);
                        if (ProductValuesVariation.PictureSource3 == null || variantImg3 == null)
                        {
                            Log.AddLog("Imagem 3 retornou nulo");
                        }
                    }
                    if (productNotUpdated.ProductValuesVariation.PictureSource4 != ProductValuesVariation.PictureSource4 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource4))
                    {
                        var variantImg4 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource4);
                        variances.Add("picture_source_4", ProductValuesVariation.PictureSource4);
                        if (ProductValuesVariation.PictureSource4 == null || variantImg4 == null)
                        {
                            Log.AddLog("Imagem 4 retornou nulo");
                        }
                    }
                    if (productNotUpdated.ProductValuesVariation.PictureSource5 != ProductValuesVariation.PictureSource5 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource5))
                    {
                        var variantImg5 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource5);
                        variances.Add("picture_source_5", ProductValuesVariation.PictureSource5);
                        if (ProductValuesVariation.PictureSource5 == null || variantImg5 == null)
                        {
                            Log.AddLog("Imagem 5 retornou nulo");
                        }
                    }
                    if (productNotUpdated.ProductValuesVariation.PictureSource6 != ProductValuesVariation.PictureSource6 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource6))
                    {
                        var variantImg6 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource6);
                        variances.Add("picture_source_6", ProductValuesVariation.PictureSource6);
                        if (ProductValuesVariation.PictureSource6 == null || variantImg6 == null)
                        {
                            Log.AddLog("Imagem 6 retornou nulo");
                        }
                    }
                    if (productNotUpdated.ProductValuesVariation.PictureSource7 != ProductValuesVariation.PictureSource7 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource7))
                    {
                        var variantImg7 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource7);
                        variances.Add("picture_source_7", ProductValuesVariation.PictureSource7);
                        if (ProductValuesVariation.PictureSource7 == null || variantImg7 == null)
                        {
                            Log.AddLog("Imagem 7 retornou nulo");
                        }
                    }
                    if (productNotUpdated.ProductValuesVariation.PictureSource8 != ProductValuesVariation.PictureSource8 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource8))
                    {
                        var variantImg8 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource8);
                        variances.Add("picture_source_8", ProductValuesVariation.PictureSource8);
                        if (ProductValuesVariation.PictureSource8 == null || variantImg8 == null)
                        {
                            Log.AddLog("Imagem 8 retornou nulo");
                        }
                    }
                    if (productNotUpdated.ProductValuesVariation.PictureSource9 != ProductValuesVariation.PictureSource9 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource9))
                    {
                        var variantImg9 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource9);
                        variances.Add("picture_source_9", ProductValuesVariation.PictureSource9);
                        if (ProductValuesVariation.PictureSource9 == null || variantImg9 == null)
                        {
                            Log.AddLog("Imagem 9 retornou nulo");
                        }
                    }
                    if (productNotUpdated.ProductValuesVariation.PictureSource10 != ProductValuesVariation.PictureSource10 && !string.IsNullOrWhiteSpace(ProductValuesVariation.PictureSource10))
                    {
                        var variantImg10 = await GetAvailableImageUrlAsync(ProductValuesVariation.PictureSource10);
                        variances.Add("picture_source_10", ProductValuesVariation.PictureSource10);
                        if (ProductValuesVariation.PictureSource10 == null || variantImg10 == null)
                        {
                            Log.AddLog("Imagem 10 retornou nulo");
                        }
                    }
                    Log.AddLog("Fim - Busca Imagem Produto Variação");
                }
            }
            catch (Exception exception)
            {
                // An exception here, such as a null VariantImage array, ends the scan. The
                // dictionary keeps the slots added before it.
                Log.AddLog(exception.Message);
                Log.AddLog(exception.StackTrace);
                Log.AddLog(exception.Source);
            }
            
            return variances;
        }

        /// <summary>
        /// Returns baseUrl unchanged when a GET succeeds and the response media type starts with
        /// "image". Any other status or content type returns null, and so do a blank input or an
        /// exception.
        /// </summary>
        public static async Task<string> GetAvailableImageUrlAsync(string baseUrl)
        {
            if (string.IsNullOrWhiteSpace(baseUrl))
                return null;

            try
            {
                // A client is created and disposed for each probe. The User-Agent header is added
                // on it before the request is sent.
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0");

                    HttpResponseMessage response = await client.GetAsync(baseUrl);

                    if (response.IsSuccessStatusCode)
                    {
                        // The null-conditional means a missing Content-Type yields null, which is
                        // not equal to true, so the URL is rejected. For example, "image/jpeg"
                        // passes and "text/html" fails.
                        if (response.Content.Headers.ContentType?.MediaType.StartsWith("image") == true)
                        {
                            return baseUrl;
                        }
                    }
                }
            }
            catch
            {
                // Any failure, such as an invalid URI or a network error, is only logged, and the
                // method returns null.
                Log.AddLog("Não foi possível acessar a imagem do produto com variação");
            }

            return null;
        }

        /// <summary>
        /// Counts leading non-empty pictures from PictureSource1 upward, stopping at the first
        /// empty slot. Gaps therefore hide later images.
        /// </summary>
        private static int GetNumberOfImages(ProductVariation product)
        {
            var i = 1;
            var productModel = product.ProductValuesVariation.GetType();

            for (; i <= 10; i++)
            {
                // Reflection looks the properties up by name. A missing PictureSourceN property
                // would make GetProperty return null and throw here.
                if (string.IsNullOrEmpty(Convert.ToString(productModel.GetProperty("PictureSource" + i.ToString()).GetValue(product.ProductValuesVariation))))
                {
                    break;
                }
            }

            // The loop leaves i one past the last filled slot. If slots 1 and 2 are set and 3 is
            // empty, i is 3 and 2 is returned. If all ten are set, the loop ends with i at 11 and
            // 10 is returned.
            return i - 1;
        }

        /// <summary>
        /// Returns a single "stock" entry when the given stock is non-blank and differs from the
        /// remote value as a string, so "5" against "05" counts as a change. Otherwise it returns
        /// an empty dictionary.
        /// </summary>
        public static Dictionary<string, object> CompareProductVariationOnlyStock(long id, string stock)
        {
            var productOverride = new Dictionary<string, object>();

            try
            {
                IRestResponse allPropertiesProduct = ProductVariationRequests.ConsultProductVariationInformation(id);

                ProductVariation productNotUpdated = JsonConvert.DeserializeObject<ProductVariation>(allPropertiesProduct.Content);


                // Stock
                if (!string.IsNullOrWhiteSpace(stock) && productNotUpdated.ProductValuesVariation.Stock != stock)
                {
                    // The stock string is passed through unparsed.
                    productOverride.Add("stock", stock);
                }
            }
            catch (Exception exception)
            {
                Log.AddLog(exception.ToString());
            }

            return productOverride;
        }

        /// <summary>
        /// Decides price and promotion changes together, because whether the promotion is set or
        /// cleared depends on the new price. A blank argument means that value is absent. Nulls
        /// make lifted comparisons false, so an absent price never triggers the price entry.
        /// </summary>
        public static Dictionary<string, object> CompareProductVariationOnlyPrice(long id, string price, string promotionalPrice)
        {
            var productOverride = new Dictionary<string, object>();

            // Starts from an empty response so the catch block always has an object whose Content
            // it can log, even when the consult call itself throws.
            IRestResponse allPropertiesProduct = new RestResponse();
            try
            {
                allPropertiesProduct = ProductVariationRequests.ConsultProductVariationInformation(id);
                ProductVariation productNotUpdated = JsonConvert.DeserializeObject<ProductVariation>(allPropertiesProduct.Content);
                decimal? newPrice = null;
                if (!string.IsNullOrWhiteSpace(price))
                {
                    // Parsed with the current culture's name, as in NewProduct. Text that does not
                    // parse throws and ends in the catch, which logs the remote body.
                    newPrice = Convert.ToDecimal(price, new CultureInfo(CultureInfo.CurrentCulture.Name));
                }

                decimal? newPromotionalPrice = null;
                if (!string.IsNullOrWhiteSpace(promotionalPrice))
                {
                    newPromotionalPrice = Convert.ToDecimal(promotionalPrice, new CultureInfo(CultureInfo.CurrentCulture.Name));
                }

                // Price
                if (newPrice != null && newPrice > 0 && productNotUpdated.ProductValuesVariation.Price != newPrice)
                {
                    // Non-positive prices are never sent.
                    productOverride.Add("price", newPrice);
                }

                // Promotional Price
                if (newPromotionalPrice != null && newPromotionalPrice > 0 && productNotUpdated.ProductValuesVariation.PromotionalPrice != newPromotionalPrice && newPromotionalPrice != newPrice)
                {
                    // For example, price "100" and promotion "80" against a remote promotion of 90
                    // send 80 with the fixed wide window. A promotion equal to the new price is
                    // not set here; it falls to the last branch.
                    productOverride.Add("promotional_price", newPromotionalPrice);
                    productOverride.Add("start_promotion", new DateTime(2001, 1, 1).ToString("yyyy-MM-dd"));
                    productOverride.Add("end_promotion", new DateTime(2035, 1, 1).ToString("yyyy-MM-dd"));
                }

                // Promotional Price on promotional; a blank one counts only on a row that has a price
                else if ((newPromotionalPrice == 0 || (newPromotionalPrice == null && newPrice > 0)) && productNotUpdated.ProductValuesVariation.PromotionalPrice > 0)
                {
                    // The promotion is cleared by sending nulls for the price and both window
                    // fields. This happens only when the remote currently has a positive
                    // promotional price. A blank price and blank promotion leave everything
                    // unchanged, since null > 0 is false.
                    productOverride.Add("promotional_price", null);
                    productOverride.Add("start_promotion", null);
                    productOverride.Add("end_promotion", null);
                }

                else if (newPromotionalPrice != null && newPromotionalPrice == newPrice && productNotUpdated.ProductValuesVariation.PromotionalPrice > 0)
                {
                    // A promotion equal to the new price is treated as no promotion. For example,
                    // price 100 and promotion 100 against a remote promotion of 80 clear all three
                    // promotion fields.
                    productOverride.Add("promotional_price", null);
                    productOverride.Add("start_promotion", null);
                    productOverride.Add("end_promotion", null);
                }
            }
            catch (Exception exception)
            {
                // The remote body is logged before the exception, so a parse failure can be traced
                // to the response that caused it.
                Log.AddLog(allPropertiesProduct.Content);
                Log.AddLog(exception.ToString());
            }

            return productOverride;
        }

        /// <summary>
        /// True only when the new value is non-blank and not equal, as an ordinal string, to the
        /// old one. A remote null with new "X" is true; a new "" or " " is always false.
        /// </summary>
        private static bool AreValuesDifferent(string valueNotUpdated, string valueUpdated)
        {
            if (!string.IsNullOrWhiteSpace(valueUpdated) && valueUpdated != valueNotUpdated)
            {
                return true;
            }

            return false;
        }
    }
}
