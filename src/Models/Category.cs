/*
 * Maps product categories between Oracle query rows and the JSON used by the remote category
 * endpoints in CategoryRequests. The NewCategory, NewSubcategory and NewSubSubcategory methods
 * build three levels of payload from reader columns, and the two lower levels carry the parent's
 * id. GetCategoryId looks a category up by name and returns its numeric id, or 0.
 * GetProductCategory picks the deepest level a product has. CompareCategories fetches the stored
 * category and lists only the text fields that differ from a locally built one.
 */
using EcommerceTray.OtherRequests;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Oracle.ManagedDataAccess.Client;
using RestSharp;
using System;
using System.Collections.Generic;

namespace EcommerceTray.Models
{
    public class Category
    {
        /// <summary>
        /// The wrapper key means a Category serializes as {"Category": {...}}, the same shape
        /// GetCategoryId expects inside each "Categories" array entry.
        /// </summary>
        [JsonProperty("Category")]
        public CategoryValues CategoryValues { get; set; }

        /// <summary>
        /// Returns 0 both when the request fails and when nothing matches, so callers cannot tell a
        /// failed call from a missing category.
        /// </summary>
        public static long GetCategoryId(string name, int type, string parentCategory = null)
        {
            IRestResponse response;

            // A top-level category is searched by name alone; any other type also filters by parent
            // category.
            if (type == (int)AuxiliaryEnums.CategorySubCategory.Category)
                response = CategoryRequests.GetCategoryByName(name);
            else
                response = CategoryRequests.GetCategoryByNameAndParentCategory(name, parentCategory);

            if (!response.IsSuccessful)
                return 0;

            // Parsed as dynamic, so paging.total and the indexer are resolved at runtime rather
            // than checked at compile time.
            dynamic jObject = JObject.Parse(response.Content);

            if (jObject.paging.total == 0)
                return 0;

            // Only the first match is used. The array entry is re-serialized and deserialized as a
            // Category, so it must be wrapped in a "Category" key. The string Id goes through
            // Convert.ToInt64: "15" gives 15, a null Id gives 0, and non-numeric text throws.
            return Convert.ToInt64(((Category)JsonConvert.DeserializeObject<Category>(jObject["Categories"][0].ToString())).CategoryValues.Id);
        }

        /// <summary>
        /// Fills Name, Description, Title and SmallDescription from the single CATEGORIADESC
        /// column. ParentId stays null and is therefore left out of the JSON.
        /// </summary>
        public static Category NewCategory(OracleDataReader reader)
        {
            var category = new Category()
            {
                CategoryValues = new CategoryValues()
                {
                    Name = Convert.ToString(reader["CATEGORIADESC"]),
                    Description = Convert.ToString(reader["CATEGORIADESC"]),
                    Slug = null,
                    Order = null,
                    Title = Convert.ToString(reader["CATEGORIADESC"]),
                    SmallDescription = Convert.ToString(reader["CATEGORIADESC"]),
                    HasAcceptanceTerm = "0",
                    AcceptanceTerms = null,
                    Metatag = new Metatag[]
                    {
                        new Metatag()
                        {
                            // One Metatag with null fields, so "metatag" is sent as a one-element
                            // array rather than null.
                            Keywords = null,
                            Descriptions = null
                        }
                    },
                    Property = null
                }
            };

            return category;
        }

        /// <summary>
        /// Zero means the level is absent. For example, (10, 20, 0) gives 20, (10, 0, 0) gives 10,
        /// and (10, 20, 30) gives 30. The sub-sub level is checked first, so (10, 0, 30) also gives
        /// 30.
        /// </summary>
        public static long GetProductCategory(long category, long subCategory, long subSubCategory)
        {
            if (subSubCategory == 0)
            {
                return (subCategory == 0) ? category : subCategory;
            }

            return subSubCategory;
        }

        /// <summary>
        /// Same as NewCategory but read from SUBCATEGORIADESC, with ParentId set to the given id as
        /// text (id 42 becomes "42").
        /// </summary>
        public static Category NewSubcategory(OracleDataReader reader, long id)
        {
            var category = new Category()
            {
                CategoryValues = new CategoryValues()
                {
                    Name = Convert.ToString(reader["SUBCATEGORIADESC"]),
                    ParentId = Convert.ToString(id),
                    Description = Convert.ToString(reader["SUBCATEGORIADESC"]),
                    Slug = null,
                    Order = null,
                    Title = Convert.ToString(reader["SUBCATEGORIADESC"]),
                    SmallDescription = Convert.ToString(reader["SUBCATEGORIADESC"]),
                    HasAcceptanceTerm = "0",
                    AcceptanceTerms = null,
                    Metatag = new Metatag[]
                    {
                        new Metatag()
                        {
                            Keywords = null,
                            Descriptions = null
                        }
                    },
                    Property = null
                }
            };

            return category;
        }

        /// <summary>
        /// Same pattern, read from SUBSUBCATEGORIADESC. The id passed is the parent subcategory's
        /// id.
        /// </summary>
        public static Category NewSubSubcategory(OracleDataReader reader, long id)
        {
            var category = new Category()
            {
                CategoryValues = new CategoryValues()
                {
                    Name = Convert.ToString(reader["SUBSUBCATEGORIADESC"]),
                    ParentId = Convert.ToString(id),
                    Description = Convert.ToString(reader["SUBSUBCATEGORIADESC"]),
                    Slug = null,
                    Order = null,
                    Title = Convert.ToString(reader["SUBSUBCATEGORIADESC"]),
                    SmallDescription = Convert.ToString(reader["SUBSUBCATEGORIADESC"]),
                    HasAcceptanceTerm = "0",
                    AcceptanceTerms = null,
                    Metatag = new Metatag[]
                    {
                        new Metatag()
                        {
                            Keywords = null,
                            Descriptions = null
                        }
                    },
                    Property = null
                }
            };

            return category;
        }

        /// <summary>
        /// Keys use the API's snake_case names and hold the updated value. Comparison ignores case,
        /// so a stored "Shoes" against an updated "shoes" adds nothing, while "Shoes" against
        /// "Boots" adds {"title": "Boots"}. Name is not compared.
        /// </summary>
        public static Dictionary<string, object> CompareCategories(string id, Category updatedCategory)
        {
            var fieldsToUpdate = new Dictionary<string, object>();


            try
            {
                var consultedCategory = JsonConvert.DeserializeObject<Category>(CategoryRequests.ConsultCategoryInformation(id).Content);

                // Either side missing its values yields an empty result, meaning nothing to
                // update.
                if (consultedCategory.CategoryValues == null || updatedCategory.CategoryValues == null)
                    return fieldsToUpdate;

                // A blank value on either side skips the field, so a blank local value never
                // clears a stored one.
                if (!PairHasNullValues(updatedCategory.CategoryValues.Description, consultedCategory.CategoryValues.Description) &&
                    !consultedCategory.CategoryValues.Description.ToLower().Equals(updatedCategory.CategoryValues.Description.ToLower()))
                    fieldsToUpdate.Add("description", updatedCategory.CategoryValues.Description);

                if (!PairHasNullValues(updatedCategory.CategoryValues.SmallDescription, consultedCategory.CategoryValues.SmallDescription) &&
                    !consultedCategory.CategoryValues.SmallDescription.ToLower().Equals(updatedCategory.CategoryValues.SmallDescription.ToLower()))
                    fieldsToUpdate.Add("small_description", updatedCategory.CategoryValues.SmallDescription);

                if (!PairHasNullValues(updatedCategory.CategoryValues.Title, consultedCategory.CategoryValues.Title) &&
                    !consultedCategory.CategoryValues.Title.ToLower().Equals(updatedCategory.CategoryValues.Title.ToLower()))
                    fieldsToUpdate.Add("title", updatedCategory.CategoryValues.Title);

                return fieldsToUpdate;
            }
            catch (Exception exc)
            {
                // Errors are only logged. The method still returns whatever fields were collected
                // before the failure.
                Log.AddLog(exc.ToString());
            }

            return fieldsToUpdate;
        }

        /// <summary>
        /// True when either string is null, empty or only whitespace.
        /// </summary>
        private static bool PairHasNullValues(string updated, string notUpdated)
        {
            return String.IsNullOrWhiteSpace(updated) || String.IsNullOrWhiteSpace(notUpdated);
        }
    }

    /// <summary>
    /// Every scalar field is a string, including id and order. GetCategoryId converts Id to a
    /// number itself.
    /// </summary>
    public class CategoryValues
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("slug")]
        public string Slug { get; set; }

        [JsonProperty("order")]
        public string Order { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("small_description")]
        public string SmallDescription { get; set; }

        [JsonProperty("has_acceptance_term")]
        public string HasAcceptanceTerm { get; set; }

        [JsonProperty("acceptance_terms")]
        public string AcceptanceTerms { get; set; }

        [JsonProperty("metatag")]
        public Metatag[] Metatag { get; set; }

        [JsonProperty("property")]
        public string Property { get; set; }

        /// <summary>
        /// A null ParentId is dropped on serialization, so top-level categories send no parent_id
        /// key.
        /// </summary>
        [JsonProperty("parent_id", NullValueHandling = NullValueHandling.Ignore)]
        public string ParentId { get; set; }

        /// <summary>
        /// Without a JsonProperty attribute, Json.NET binds this by its property name "Children".
        /// </summary>
        public Category[] Children { get; set; }

        [JsonProperty("has_product")]
        public string HasProduct { get; set; }
    }

    public class Metatag
    {
        [JsonProperty("keywords")]
        public string Keywords { get; set; }

        [JsonProperty("descriptions")]
        public string Descriptions { get; set; }
    }
}
