/*
 * Moves brand data between database rows, JSON and the shop's brand API. A Brand wraps
 * BrandValues, whose JSON names are "id", "slug" and "brand". GetBrandId finds the shop's id for a
 * name and returns 0 when no brand is found. CompareBrands then fetches the shop's copy by that id
 * and lists the fields that need sending.
 */
using System;
using System.Collections.Generic;
using EcommerceTray.OtherRequests;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Oracle.ManagedDataAccess.Client;
using RestSharp;
namespace EcommerceTray.Models
{
    public class Brand
    {
        [JsonProperty("Brand")]
        public BrandValues BrandValues;
        public Brand(string name, string slug)
        {
            BrandValues = new BrandValues
            {
                Name = name,
                Slug = slug
            };
        }

        /// <summary>
        /// Returns 0 when the request fails, when the paging total is zero, or when the id is
        /// missing, so callers can treat 0 as not in the shop. Only the first entry of the "Brands"
        /// results is used.
        /// </summary>
        public static long GetBrandId(string name)
        {
            var response = BrandRequests.GetBrandByName(name);

            if (!response.IsSuccessful)
            {
                return 0;
            }

            dynamic json = JObject.Parse(response.Content);

            if (json.paging.total == 0)
            {
                return 0;
            }

            var brand = JsonConvert.DeserializeObject<Brand>
            (
                json["Brands"][0].ToString());
            
            // The id arrives as a JSON string, so "42" becomes 42.
            return string.IsNullOrEmpty(brand.BrandValues.Id) ? 0 : Convert.ToInt64(brand.BrandValues.Id);
        }

        public static Brand NewBrand(OracleDataReader reader)
        {
            // The MARCA column fills both name and slug, so a new brand's slug starts out equal to
            // its name.
            return new Brand(reader["MARCA"].ToString(), reader["MARCA"].ToString());
        }

        /// <summary>
        /// Lists only fields whose local value differs from the shop's, keyed by API field name; an
        /// empty list means nothing to update, or that the shop's brand could not be read.
        /// </summary>
        public static List<KeyValuePair<string, object>> CompareBrands(long id, Brand brand)
        {
            var attributes = new List<KeyValuePair<string, object>>();

            var response = BrandRequests.GetBrandById(id);

            if (!response.IsSuccessful)
            {
                return attributes;
            }

            // The single-brand response is deserialized whole and expects a top-level "Brand"
            // object, unlike the list response searched in GetBrandId.
            var currentBrand = JsonConvert.DeserializeObject<Brand>(response.Content);

            if (!brand.BrandValues.Slug.Equals(currentBrand.BrandValues.Slug))
            {
                attributes.Add(new KeyValuePair<string, object>("slug", brand.BrandValues.Slug));
            }
            
            if(!brand.BrandValues.Name.Equals(currentBrand.BrandValues.Name))
            {
                attributes.Add(new KeyValuePair<string, object>("name", brand.BrandValues.Name));
            }

            return attributes;
        }
    }
    
    public class BrandValues
    {
        [JsonProperty("id")]
        public String Id { get; set; }
        [JsonProperty("slug")]
        public string Slug { get; set; }
        [JsonProperty("brand")]
        public string Name { get; set; }
        
    }
}
