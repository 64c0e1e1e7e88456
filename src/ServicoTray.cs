/*
 * Runs the store sync as a Windows service. A one-second timer calls Envio; unless a previous pass
 * is still marked running, Envio authenticates and then runs the product, stock and price passes
 * in that order on a thread-pool task. The product pass reads rows from the configured Oracle
 * query and, for each row, resolves or creates the brand, category levels, product and variation
 * through the REST request classes, then writes S or E back through SaveSincStatus. The stock and
 * price passes walk Stock.GetStock and Stock.GetPrice and send the Compare methods' dictionaries
 * only when they are non-empty. isRunning is the shared flag that keeps passes from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ECommerceTray.Handlers;
using EcommerceTray.Models;
using EcommerceTray.OtherRequests;
using EcommerceTray.Product;
using EcommerceTray.Product.ProductVariation;
using Newtonsoft.Json;
using Oracle.ManagedDataAccess.Client;
using RestSharp;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Timers;

namespace EcommerceTray
{
    public class ServicoTray : ServiceBase
    {
        /// <summary>
        /// Set by Envio before the work task starts and cleared in the task's finally block;
        /// Program's console mode polls it to know when the pass has ended.
        /// </summary>
        public bool isRunning;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Because this is a System.Timers.Timer, Elapsed fires on a thread-pool thread every
        /// interval whether or not the previous handler has returned; the isRunning check in Envio
        /// is what skips ticks during a pass.
        /// </summary>
        private Timer serverTime;

        public ServicoTray()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The first pass begins about one second after start, not immediately, because Elapsed is
        /// raised only after the first interval.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            Log.AddLog("SERVIÇO INICIALIZADO");
            serverTime = new Timer()
            {
                Interval = 1000
            };

            // The timer keeps its default AutoReset, so Envio is called every 1000 ms until OnStop
            // stops it.
            serverTime.Elapsed += Envio;
            serverTime.Start();
        }

        /// <summary>
        /// Shared by the timer and Debug; sender and args are never read, so Debug can pass nulls.
        /// Authentication runs on the calling thread, then Envio returns at once while the three
        /// passes run one after another on the task.
        /// </summary>
        public void Envio(object sender, ElapsedEventArgs args)
        {
            // A tick that arrives during a pass does nothing and is not queued, so the next pass
            // starts on the first tick after isRunning is cleared.
            if (!isRunning)
            {
                isRunning = true;

                // Called once per pass on the timer thread, before any request of the pass is
                // sent.
                Authentication.Authenticate();

                // The task is not awaited; the only signal that it has finished is isRunning going
                // back to false.
                Task.Run(async () =>
                {
                    try
                    {
                        Log.AddLog("Produto > Início");
                        // Awaited so the stock and price passes start only after the product pass
                        // has finished. Each pass catches its own exceptions, so a failure in one
                        // still lets the next one run.
                        await EnvioProduto();
                        Log.AddLog("Produto > Fim");

                        Log.AddLog("Estoque > Início");
                        EnvioEstoque();
                        Log.AddLog("Estoque > Fim");

                        Log.AddLog("Preço Produto > Início");
                        EnvioPrecoProduto();
                        Log.AddLog("Preço Produto > Fim");
                    }
                    catch
                    {
                        // Reached only for exceptions that escape the passes' own catch blocks,
                        // such as an IO failure while writing a log line inside one of them.
                        Log.AddLog("Erro ao iniciar serviço");
                    }
                    finally
                    {
                        // Clearing the flag here, after success or failure, is what lets a later
                        // tick start a new pass.
                        isRunning = false;
                    }
                });
            }
        }

        /// <summary>
        /// Handles each row of the Global.databaseViewProduct query completely (brand, categories,
        /// product, images, variation and status) before reading the next row. A lookup result of 0
        /// sends the code down a create path, and ids from create responses feed the later steps of
        /// the same row.
        /// </summary>
        public async Task EnvioProduto()
        {
            try
            {
                // One connection and reader stay open for the whole pass, while every row makes
                // its REST calls.
                using (var connection = new OracleConnection(Global.connectionString))
                {
                    connection.Open();
                    // The configured setting is used as the command text, so its result must
                    // include at least the MARCA, CATEGORIADESC, SUBCATEGORIADESC,
                    // SUBSUBCATEGORIADESC, DESCRICAO, VARIACAO, GRADECOR, GRADETAMANHO and
                    // GRADEPRODUTO columns read below.
                    using (OracleCommand command = new OracleCommand(Global.databaseViewProduct, connection))
                    {
                        OracleDataReader reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            // Each row starts from zero ids and false flags.
                            long brandId = 0, categoryId = 0, subcategoryId = 0, subSubcategoryId = 0, productId = 0, subProductId = 0;
                            // These two flags decide whether the row is saved as S or E: the first
                            // applies to rows whose VARIACAO is "none", the second to variation
                            // rows.
                            bool productCreatedOrUpdatedSuccessfully = false, variationProductCreatedOrUpdatedSuccessfully = false;

                            // The brand is looked up by the MARCA text alone; a result of 0 leads
                            // to a create call.
                            brandId = Models.Brand.GetBrandId(reader["MARCA"].ToString());

                            if (brandId == 0)
                            {
                                IRestResponse brandResponse = BrandRequests.NewBrand(Models.Brand.NewBrand(reader));
                                Response responseBrand = JsonConvert.DeserializeObject<Response>(brandResponse.Content);
                                // The id is read before Code is checked, so a failed create leaves
                                // brandId at whatever Convert.ToInt64 makes of the error body's
                                // Id; a null Id gives 0.
                                brandId = Convert.ToInt64(responseBrand.Id);

                                // Success is judged by the Code field of the JSON body, which must
                                // be the string "200" or "201". A null Code throws
                                // NullReferenceException, which the outer catch handles by ending
                                // the pass.
                                if (!responseBrand.Code.Equals(("200")) && !responseBrand.Code.Equals("201"))
                                {
                                    Log.AddLog("Ocorreu um erro (marca):" + responseBrand.Code + "-" + brandResponse.Content);
                                }
                                else
                                {
                                    Log.AddLog("Marca criada:" + brandId.ToString());
                                }
                            }

                            // The top-level category is looked up by CATEGORIADESC with level 1
                            // (CategorySubCategory.Category). An existing one is compared with the
                            // row and updated only when CompareCategories returns entries.
                            categoryId = Models.Category.GetCategoryId(reader["CATEGORIADESC"].ToString(), (int)AuxiliaryEnums.CategorySubCategory.Category);

                            if (categoryId == 0)
                            {
                                IRestResponse category = CategoryRequests.NewCategory(Models.Category.NewCategory(reader));
                                Response responseCategory = JsonConvert.DeserializeObject<Response>(category.Content);
                                categoryId = Convert.ToInt64(responseCategory.Id);
                                if (!responseCategory.Code.Equals(("200")) && !responseCategory.Code.Equals("201"))
                                {
                                    Log.AddLog("Ocorreu um erro (categoria):" + responseCategory.Code + "-" + category.Content);
                                }
                                else
                                {
                                    Log.AddLog("Categoria criada:" + categoryId.ToString());
                                }
                            }
                            else
                            {
                                Dictionary<string, object> categoryValues = Models.Category.CompareCategories(categoryId.ToString(), Models.Category.NewCategory(reader));

                                if (categoryValues.Count > 0)
                                {
                                    // Only the entries returned by CompareCategories are sent,
                                    // keyed by the existing category id.
                                    IRestResponse responseCategoryUpdate = CategoryRequests.UpdateCategory(categoryId.ToString(), categoryValues);

                                    Response responseContentCategoryUpdate = JsonConvert.DeserializeObject<Response>(responseCategoryUpdate.Content);

                                    if (!responseContentCategoryUpdate.Code.Equals("200") && !responseContentCategoryUpdate.Code.Equals("201"))
                                    {
                                        Log.AddLog("Ocorreu um erro (categoria):" + responseContentCategoryUpdate.Code + "-" + responseCategoryUpdate.Content);
                                    }
                                }
                            }

                            // The parent category id is passed along with the name and level 2.
                            subcategoryId = Models.Category.GetCategoryId(reader["SUBCATEGORIADESC"].ToString(),
                                                                                  (int)AuxiliaryEnums.CategorySubCategory.SubCategory, categoryId.ToString());

                            // A parent is required for creation: when categoryId is 0, the create
                            // is skipped even if the subcategory was not found.
                            if (subcategoryId == 0 && categoryId > 0)
                            {
                                IRestResponse responseSubCategory = CategoryRequests.NewCategory(Models.Category.NewSubcategory(reader, categoryId));
                                Response responseContentSubCategory = JsonConvert.DeserializeObject<Response>(responseSubCategory.Content);
                                subcategoryId = Convert.ToInt64(responseContentSubCategory.Id);
                                if (!responseContentSubCategory.Code.Equals(("200")) && !responseContentSubCategory.Code.Equals("201"))
                                {
                                    Log.AddLog("Ocorreu um erro (subcategoria):" + responseContentSubCategory.Code + "-" + responseSubCategory.Content);
                                }
                                else
                                {
                                    Log.AddLog("Subcategoria criada:" + subcategoryId.ToString());
                                }
                            }
                            else
                            {
                                Dictionary<string, object> subCategoryValues = Models.Category.
                                        CompareCategories(subcategoryId.ToString(), Models.Category.NewSubcategory(reader, categoryId));

                                if (subCategoryValues.Count > 0)
                                {
                                    IRestResponse responseSubCategoryUpdate = CategoryRequests.UpdateCategory(subcategoryId.ToString(), subCategoryValues);

                                    Response responseContentSubCategoryUpdate = JsonConvert.DeserializeObject<Response>(responseSubCategoryUpdate.Content);

                                    if (!responseContentSubCategoryUpdate.Code.Equals("200") && !responseContentSubCategoryUpdate.Code.Equals("201"))
                                    {
                                        Log.AddLog("Ocorreu um erro (subcategoria):" + responseContentSubCategoryUpdate.Code + "-" + responseSubCategoryUpdate.Content);
                                    }
                                }
                            }

                            // The third level is optional; a blank or whitespace
                            // SUBSUBCATEGORIADESC leaves subSubcategoryId at 0.
                            if (!string.IsNullOrWhiteSpace(reader["SUBSUBCATEGORIADESC"].ToString()))
                            {
                                // Uses the same level value 2 as subcategories, with the
                                // subcategory id passed as the parent.
                                subSubcategoryId = Models.Category.GetCategoryId(reader["SUBSUBCATEGORIADESC"].ToString(),
                                                                                        (int)AuxiliaryEnums.CategorySubCategory.SubCategory, subcategoryId.ToString());

                                if (subSubcategoryId == 0 && subcategoryId > 0)
                                {
                                    IRestResponse responseSubSubCategory = CategoryRequests.NewCategory(Models.Category.NewSubSubcategory(reader, subcategoryId));
                                    Response responseContentSubSubCategory = JsonConvert.DeserializeObject<Response>(responseSubSubCategory.Content);
                                    subcategoryId = Convert.ToInt64(responseContentSubSubCategory.Id);
                                    if (!responseContentSubSubCategory.Code.Equals(("200")) && !responseContentSubSubCategory.Code.Equals("201"))
                                    {
                                        Log.AddLog("Ocorreu um erro (subsubcategoria):" + responseContentSubSubCategory.Code + "-" + responseSubSubCategory.Content);
                                    }
                                    else
                                    {
                                        Log.AddLog("Subsubcategoria criada:" + subcategoryId.ToString());
                                    }
                                }
                                else
                                {
                                    Dictionary<string, object> subSubCategoryValues = Models.Category.
                                            CompareCategories(subSubcategoryId.ToString(),
                                            Models.Category.NewSubSubcategory(reader, subcategoryId));

                                    if (subSubCategoryValues.Count > 0)
                                    {
                                        IRestResponse responseSubSubCategoryUpdate = CategoryRequests.UpdateCategory(subSubcategoryId.ToString(), subSubCategoryValues);

                                        Response responseContentSubSubCategoryUpdate = JsonConvert.DeserializeObject<Response>(responseSubSubCategoryUpdate.Content);

                                        if (!responseContentSubSubCategoryUpdate.Code.Equals("200") && !responseContentSubSubCategoryUpdate.Code.Equals("201"))
                                        {
                                            Log.AddLog("Ocorreu um erro (subsubcategoria):" + responseContentSubSubCategoryUpdate.Code + "-" + responseSubSubCategoryUpdate.Content);
                                        }
                                    }
                                }
                            }

                            // All three ids are passed, with 0 for any level that was not
                            // resolved. The result is the category id that NewProduct receives on
                            // both the create path and the edit path.
                            long finalCategoryId = Models.Category.GetProductCategory(categoryId, subcategoryId, subSubcategoryId);

                            // Existing products are matched by DESCRICAO and MARCA; 0 sends the
                            // row down the create path.
                            productId = Models.Product.GetProductByBrandReferenceOrName(Convert.ToString(reader["DESCRICAO"]), reader["MARCA"].ToString());
                            Models.Product product;

                            if (productId == 0)
                            {
                                product = Models.Product.NewProduct(reader, finalCategoryId, AuxiliaryEnums.CreateOrEdit.Create);
                                // NewProduct may return null, in which case nothing is sent and
                                // the row is recorded as failed.
                                if (product != null)
                                {
                                    IRestResponse responseProductNew = ProductRequests.NewProduct(product);
                                    Response responseProductNewJson = JsonConvert.DeserializeObject<Response>(responseProductNew.Content);
                                    // Read before the Code check, so after a failed create
                                    // productId holds Convert.ToInt64 of the error body's Id; the
                                    // variation step below then tests it with productId > 0.
                                    productId = Convert.ToInt64(responseProductNewJson.Id);

                                    if (!responseProductNewJson.Code.Equals("200") && !responseProductNewJson.Code.Equals("201"))
                                    {
                                        Log.AddLog("Ocorreu um erro ao criar o produto:" + responseProductNewJson.Code + "-" + responseProductNew.Content);
                                    }
                                    else
                                    {
                                        Log.AddLog("Produto criado:" + productId.ToString());
                                        // Set only after a 200 or 201 Code; image upload failures
                                        // are logged but do not clear it.
                                        productCreatedOrUpdatedSuccessfully = true;

                                        // On the create path, CompareImages is awaited only after
                                        // creation succeeded and the new id is on the model.
                                        product.ProductValues.Id = productId.ToString();
                                        Dictionary<string, string> diffImages = await product.CompareImages();
                                        if (diffImages.Count > 0)
                                        {
                                            // Only the images that CompareImages returned are
                                            // sent; a failed upload is logged and the row can
                                            // still be saved as S.
                                            IRestResponse newProductImage = ProductImageRequests.NewProductImage(product.ProductValues.Id, diffImages);
                                            if (!newProductImage.IsSuccessful)
                                            {
                                                Log.AddLog("Erro ao enviar as imagens: " + newProductImage.Content);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // On the edit path the model is built with CreateOrEdit.Edit and
                                // given the existing id before any comparison.
                                product = Models.Product.NewProduct(reader, finalCategoryId, AuxiliaryEnums.CreateOrEdit.Edit);
                                product.ProductValues.Id = productId.ToString();

                                Dictionary<string, string> diffImages = await product.CompareImages();

                                // The image upload and the field update are attempted
                                // independently; only the field update's outcome sets the success
                                // flag.
                                Dictionary<string, object> productValues = Models.Product.CompareProducts(productId.ToString(), product);

                                if (diffImages.Count > 0)
                                {
                                    IRestResponse updatedProductImage = ProductImageRequests.NewProductImage(product.ProductValues.Id, diffImages);
                                    if (!updatedProductImage.IsSuccessful)
                                    {
                                        Log.AddLog("Erro ao atualizar as imagens: " + updatedProductImage.Content);
                                    }
                                }

                                if (productValues.Count > 0)
                                {
                                    // Only the differing fields from CompareProducts are sent,
                                    // addressed by the existing product id.
                                    IRestResponse responseProductUpdate = ProductRequests.UpdateProduct(productId.ToString(), productValues);
                                    Response responseProductUpdateJson = JsonConvert.DeserializeObject<Response>(responseProductUpdate.Content);

                                    if (!responseProductUpdateJson.Code.Equals("200") && !responseProductUpdateJson.Code.Equals("201"))
                                    {
                                        Log.AddLog("Ocorreu em erro ao atualizar o produto:" + responseProductUpdateJson.Code + "-" + responseProductUpdate.Content);
                                    }
                                    else
                                    {
                                        Log.AddLog("Produto atualizado:" + productId.ToString());
                                        productCreatedOrUpdatedSuccessfully = true;
                                    }
                                }
                                else
                                {
                                    // Nothing to change counts as success, as for a variation.
                                    productCreatedOrUpdatedSuccessfully = true;
                                }
                            }

                            // The literal "none" marks a row without variation. Any other value
                            // goes to the variation branch, including a database NULL, whose
                            // ToString is an empty string.
                            if (reader["VARIACAO"].ToString() == "none")
                            {
                                if (productCreatedOrUpdatedSuccessfully)
                                {
                                    // The status is keyed by DESCRICAO, GRADECOR, GRADETAMANHO and
                                    // GRADEPRODUTO, with S for success and E for error.
                                    Models.Product.SaveSincStatus(reader["DESCRICAO"].ToString(), reader["GRADECOR"].ToString(), reader["GRADETAMANHO"].ToString(),
                                                "S", reader["GRADEPRODUTO"].ToString());
                                }
                                else
                                {
                                    Models.Product.SaveSincStatus(reader["DESCRICAO"].ToString(), reader["GRADECOR"].ToString(), reader["GRADETAMANHO"].ToString(),
                                                "E", reader["GRADEPRODUTO"].ToString());
                                }
                            }
                            else
                            {
                                // The variation lookup runs even when productId is 0, but its
                                // result is used only when productId > 0; VARIACAO is passed
                                // through as the last argument.
                                subProductId = Models.ProductVariation.GetProductByNameAndSku(reader["DESCRICAO"].ToString(), reader["GRADECOR"].ToString(),
                                                                                    reader["GRADETAMANHO"].ToString(), productId.ToString(), AuxiliaryEnums.TypeOfProcess.Product, reader["VARIACAO"].ToString());

                                // Without a product id no variation can be attached, so the row is
                                // saved as E.
                                if (productId > 0)
                                {
                                    if (subProductId == 0)
                                    {
                                        Models.ProductVariation productVariation = Models.ProductVariation.NewProduct(reader, productId, AuxiliaryEnums.CreateOrEdit.Create);

                                        if (productVariation != null)
                                        {
                                            IRestResponse newVariationProduct = ProductVariationRequests.NewProductVariation(productVariation);
                                            Response responseVariationProductNew = JsonConvert.DeserializeObject<Response>(newVariationProduct.Content);
                                            // Logged before the Code check, so a failed create
                                            // also writes this line, with whatever id came back.
                                            subProductId = Convert.ToInt64(responseVariationProductNew.Id);

                                            Log.AddLog("ID SubProduto => " + subProductId.ToString());

                                            if (!responseVariationProductNew.Code.Equals("200") && !responseVariationProductNew.Code.Equals("201"))
                                            {
                                                Log.AddLog("Ocorreu um erro na criação (subproduto):" + responseVariationProductNew.Code + "-" + newVariationProduct.Content);
                                            }
                                            else
                                            {
                                                // The id is set on the model before CompareImages,
                                                // which runs only after the create succeeded.
                                                productVariation.ProductValuesVariation.Id = subProductId.ToString();
                                                Dictionary<string, string> diffVariationImages = await productVariation.CompareImages();
                                                Log.AddLog("Subproduto criado:" + subProductId.ToString());
                                                if (diffVariationImages.Count > 0)
                                                {
                                                    IRestResponse updatedVariationProductImage = ProductVariationImageRequests.NewProductVariationImage(productVariation.ProductValuesVariation.Id, diffVariationImages);
                                                    if (!updatedVariationProductImage.IsSuccessful)
                                                    {
                                                        Log.AddLog("Erro ao enviar imagens: " + updatedVariationProductImage.Content);
                                                    }
                                                }
                                                // Set after the image step, so a failed image upload
                                                // does not make the row E.
                                                variationProductCreatedOrUpdatedSuccessfully = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // This try stops an exception from one existing variation,
                                        // for example from NewProduct or the compare calls, from
                                        // ending the pass; the flag stays false and the row is
                                        // saved as E. The create path above has no such guard.
                                        try
                                        {
                                            Models.ProductVariation productVariation = Models.ProductVariation.NewProduct(reader, productId, AuxiliaryEnums.CreateOrEdit.Edit);
                                            productVariation.ProductValuesVariation.Id = subProductId.ToString();

                                            // Field differences are computed before images, and
                                            // both are sent independently, but only the field
                                            // update result sets the flag.
                                            Dictionary<string, object> productValues = Models.ProductVariation.CompareProductVariation(subProductId, productVariation);

                                            Dictionary<string, string> diffImages = await productVariation.CompareImages();

                                            if (diffImages.Count > 0)
                                            {
                                                IRestResponse updatedVariationImage = ProductVariationImageRequests.NewProductVariationImage(productVariation.ProductValuesVariation.Id, diffImages);
                                                if (!updatedVariationImage.IsSuccessful)
                                                {
                                                    Log.AddLog("Erro ao atualizar as imagens: " + updatedVariationImage.Content);
                                                }
                                            }

                                            if (productValues.Count > 0)
                                            {
                                                IRestResponse responseUpdateVariationProduct = ProductVariationRequests.UpdateVariationProduct(subProductId.ToString(), productValues);
                                                Response responseUpdateVariationProductJson = JsonConvert.DeserializeObject<Response>(responseUpdateVariationProduct.Content);
                                                if (!responseUpdateVariationProductJson.Code.Equals("200") && !responseUpdateVariationProductJson.Code.Equals("201"))
                                                {
                                                    Log.AddLog("Ocorreu um erro na alteração (subproduto):" + responseUpdateVariationProductJson.Code + "-" + responseUpdateVariationProduct.Content);
                                                }
                                                else
                                                {
                                                    Log.AddLog("Subproduto atualizado:" + subProductId.ToString());
                                                    variationProductCreatedOrUpdatedSuccessfully = true;
                                                }
                                            }
                                            else
                                            {
                                                // An empty difference counts as success, the same as
                                                // for the product.
                                                variationProductCreatedOrUpdatedSuccessfully = true;
                                            }
                                        }
                                        catch(Exception ex)
                                        {
                                            // Logs the full exception text, then the stack trace
                                            // and the message on separate entries.
                                            Log.AddLog(ex.ToString());
                                            Log.AddLog(ex.StackTrace);
                                            Log.AddLog(ex.Message);
                                        }

                                    }

                                    if (variationProductCreatedOrUpdatedSuccessfully)
                                    {
                                        Models.Product.SaveSincStatus(reader["DESCRICAO"].ToString(), reader["GRADECOR"].ToString(), reader["GRADETAMANHO"].ToString(),
                                         "S", reader["GRADEPRODUTO"].ToString());
                                    }
                                    else
                                    {
                                        Models.Product.SaveSincStatus(reader["DESCRICAO"].ToString(), reader["GRADECOR"].ToString(), reader["GRADETAMANHO"].ToString(),
                                        "E", reader["GRADEPRODUTO"].ToString());
                                    }
                                }
                                else
                                {
                                    Models.Product.SaveSincStatus(reader["DESCRICAO"].ToString(), reader["GRADECOR"].ToString(), reader["GRADETAMANHO"].ToString(),
                                                "E", reader["GRADEPRODUTO"].ToString());
                                }
                            }

                        }
                        // On a normal finish these calls do what the using blocks would do anyway;
                        // if an exception is thrown, the using blocks still release the command
                        // and the connection.
                        command.Dispose();
                    }
                    connection.Close();
                }
            }
            catch(Exception ex)
            {
                // An exception caught here skips the remaining rows; rows already handled keep the
                // status already written for them.
                Log.AddLog(ex.ToString());
            }
        }

        /// <summary>
        /// For each entry from Stock.GetStock, updates either the product's own stock or one
        /// variation's stock, then saves S or E under the ESTOQUE key.
        /// </summary>
        void EnvioEstoque()
        {
            Log.AddLog("Processo de atualização de estoque");
            try
            {
                foreach (Stock stock in Stock.GetStock())
                {

                    // Matches the product with the same description-and-brand lookup that the
                    // product pass uses.
                    long productId = Models.Product.GetProductByBrandReferenceOrName(stock.Descricao, stock.Marca);
                    // Starts as S and becomes E only when an update call fails; entries with
                    // nothing to change are saved as S.
                    string syncResult = "S";
                    // An entry with both size and color blank is treated as a product without
                    // variation; if either is set, it is handled as a variation.
                    if (string.IsNullOrWhiteSpace(stock.Tamanho) && string.IsNullOrWhiteSpace(stock.GradeCor))
                    {
                        Dictionary<string, object> productValues = Models.Product.CompareProductOnlyStock(productId, stock.QuantidadeEstoque);

                        if (productValues.Count > 0)
                        {
                            IRestResponse updateProduct = ProductRequests.UpdateProduct(productId.ToString(), productValues);
                            // Product updates are judged by the HTTP success flag of the response,
                            // while variation updates below are judged by the Code in the JSON
                            // body.
                            if (!updateProduct.IsSuccessful)
                            {
                                syncResult = "E";
                                Log.AddLog("Ocorreu um erro na alteração do estoque do produto: " + updateProduct.StatusCode.ToString() + " - " + updateProduct.Content);
                            }
                        }
                    }
                    else
                    {
                        long subProductId = Models.ProductVariation.GetProductByNameAndSku(stock.Descricao, stock.GradeCor, stock.Tamanho, productId.ToString(),
                                                                        AuxiliaryEnums.TypeOfProcess.Stock, " ");
                        if (subProductId == 0)
                        {
                            // An entry whose variation is not found is skipped before the status
                            // write, so nothing is saved for it.
                            continue;
                        }
                        else
                        {
                            Dictionary<string, object> productValues = Models.ProductVariation.CompareProductVariationOnlyStock(subProductId, stock.QuantidadeEstoque);

                            if (productValues.Count > 0)
                            {
                                IRestResponse responseProductUpdate = ProductVariationRequests.UpdateVariationProduct(subProductId.ToString(), productValues);
                                Response responseProductUpdateJson = JsonConvert.DeserializeObject<Response>(responseProductUpdate.Content);
                                if (!responseProductUpdateJson.Code.Equals("200") && !responseProductUpdateJson.Code.Equals("201"))
                                {
                                    syncResult = "E";
                                    Log.AddLog("Ocorreu um erro na alteração do estoque do subproduto:" + responseProductUpdateJson.Code + "-" + responseProductUpdate.Content);
                                }
                                else
                                {
                                    Log.AddLog(String.Format("Estoque do subproduto atualizado: {0}, {1}", subProductId, productId));
                                }
                            }
                        }
                    }

                    // One status write for each entry that reaches this point, carrying IdVariacao
                    // from the stock row.
                    Stock.SaveSincStatus(stock.Descricao, stock.GradeCor, stock.Tamanho, "ESTOQUE", syncResult, stock.IdVariacao);
                }
            }
            catch (Exception ex)
            {
                Log.AddLog(ex.ToString());
            }
        }

        /// <summary>
        /// Walks Stock.GetPrice. Each entry first compares and sends the product's price and
        /// promotional price, then, when size or color is set, the variation's prices; status is
        /// saved under the PRECO key.
        /// </summary>
        void EnvioPrecoProduto()
        {
            try
            {
                foreach (Stock stock in Stock.GetPrice())
                {
                    bool resultOperation = true;

                    long productId = Models.Product.GetProductByBrandReferenceOrName(stock.Descricao, stock.Marca);

                    // Entries whose product is not found get no update and no status write.
                    if (productId != 0)
                    {
                        // An empty difference means no call is made and resultOperation stays
                        // true.
                        Dictionary<string, object> productValues = Models.Product.CompareProductOnlyPrice(productId, stock.Preco, stock.PrecoPromocao);
                        if (productValues.Count > 0)
                        {
                            IRestResponse updatedProduct = ProductRequests.UpdateProduct(productId.ToString(), productValues);
                            if (!updatedProduct.IsSuccessful)
                            {
                                resultOperation = false;
                                Log.AddLog("Ocorreu um erro na alteração do preço do produto: " + updatedProduct.StatusCode.ToString() + " - " + updatedProduct.Content);
                            }
                        }

                        // For variation entries, the saved status comes from the variation update
                        // alone; resultOperation is used only in the two branches below.
                        if (!string.IsNullOrWhiteSpace(stock.Tamanho) || !string.IsNullOrWhiteSpace(stock.GradeCor))
                        {
                            string syncResult = "S";
                            long subproductId = Models.ProductVariation.GetProductByNameAndSku(stock.Descricao, stock.GradeCor, stock.Tamanho, productId.ToString(),
                                                                                         AuxiliaryEnums.TypeOfProcess.Price, " ");
                            // When the variation is not found, no status is written for the entry.
                            if (subproductId != 0)
                            {
                                // Variation prices are compared separately from the product's, so
                                // a single entry can update both.
                                Dictionary<string, object> variationValues = Models.ProductVariation.CompareProductVariationOnlyPrice(subproductId, stock.Preco, stock.PrecoPromocao);
                                if (variationValues.Count > 0)
                                {
                                    IRestResponse updatedVariationProduct = ProductVariationRequests.UpdateVariationProduct(subproductId.ToString(), variationValues);
                                    Response updatedVariationProductContent = JsonConvert.DeserializeObject<Response>(updatedVariationProduct.Content);
                                    if (!updatedVariationProductContent.Code.Equals("200") && !updatedVariationProductContent.Code.Equals("201"))
                                    {
                                        syncResult = "E";
                                        Log.AddLog("Ocorreu um erro na alteração do preço do subproduto:" + updatedVariationProductContent.Code + "-" + updatedVariationProduct.Content);
                                    }
                                }

                                Stock.SaveSincStatus(stock.Descricao, stock.GradeCor, stock.Tamanho, "PRECO", syncResult, stock.IdVariacao);
                            }
                        }
                        else if (resultOperation)
                        {
                            Stock.SaveSincStatus(stock.Descricao, stock.GradeCor, stock.Tamanho, "PRECO", "S", stock.IdVariacao);
                        }
                        else
                        {
                            Stock.SaveSincStatus(stock.Descricao, stock.GradeCor, stock.Tamanho, "PRECO", "E", stock.IdVariacao);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.AddLog(ex.ToString());
            }
        }

        /// <summary>
        /// Called from Program with the pedidos argument. It authenticates, asks OrderHandler for
        /// orders, and calls SaveOrders only when the list is non-null and non-empty.
        /// </summary>
        public static void ImportacaoPedidos()
        {
            Authentication.Authenticate();

            OrderHandler oh = new OrderHandler();
            List<ECommerceTray.Models.SimpleOrder> newOrders = oh.GetOrders();
            if (newOrders != null && newOrders.Count() > 0)
            {
                oh.SaveOrders(newOrders);
            }
        }

        /// <summary>
        /// Only stops the timer; a pass already running on its task is not cancelled by this call.
        /// </summary>
        protected override void OnStop()
        {
            serverTime.Stop();
            Log.AddLog("SERVIÇO PARADO");
        }

        //depurar
        public void Debug()
        {
            // The work still runs on a background task, so the caller has to wait on isRunning, as
            // Program's console mode does.
            Envio(null, null);
        }

        /// <summary>
        /// Disposes the designer container only when disposing and it exists, then lets ServiceBase
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and sets the ServiceName that this
        /// ServiceBase instance uses.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}
