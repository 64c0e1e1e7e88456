/*
 * Holds process-wide settings that are read from the application's appSettings when the class is
 * first used. The token and expiry fields are not readonly, so other code can overwrite them at
 * run time and every thread sees the same values. A missing key leaves its string null.
 */
using System;
using System.Configuration;
using System.Net.Http.Headers;

namespace EcommerceTray
{
    public static class Global
    {
        public static string apiAddress = ConfigurationManager.AppSettings["apiAddress"];
        /// <summary>
        /// The expiry DateTimes stay at DateTime.MinValue until something assigns them.
        /// </summary>
        public static string acessToken = null;
        public static DateTime expirationAcessToken;
        public static string refreshToken = null;
        public static DateTime expirationRefreshToken;
        public static string connectionString = ConfigurationManager.AppSettings["connectionString"];
        public static readonly string consumerKey = ConfigurationManager.AppSettings["consumerKey"];
        public static readonly string consumerSecret = ConfigurationManager.AppSettings["consumerSecret"];
        public static readonly string code = ConfigurationManager.AppSettings["code"];
        public static readonly string databaseViewImages = ConfigurationManager.AppSettings["databaseViewImages"];
        public static readonly string databaseViewProduct = ConfigurationManager.AppSettings["databaseViewProduct"];
        public static readonly string databaseViewStock = ConfigurationManager.AppSettings["databaseViewStock"];
        public static readonly string databaseViewProductPrice = ConfigurationManager.AppSettings["databaseViewProductPrice"];
        public static readonly string databaseViewStockProduct = ConfigurationManager.AppSettings["databaseViewStockProduct"];
        public static readonly string databaseViewStockProductVariation = ConfigurationManager.AppSettings["databaseViewStockProductVariation"];
        public static readonly string databaseUpdateSincStatus = ConfigurationManager.AppSettings["databaseUpdateSincStatus"];
        public static readonly string logName = ConfigurationManager.AppSettings["logName"];
        /// <summary>
        /// Convert.ToInt32 gives 0 for a missing key, but it throws FormatException on non-numeric
        /// text, which surfaces as a type-initialization failure on first use of Global.
        /// </summary>
        public static readonly int numberOfRows = Convert.ToInt32(ConfigurationManager.AppSettings["numberOfRows"]);
        public static readonly string storeName = ConfigurationManager.AppSettings["storeName"];       
        public static readonly bool filterByProductName = GetFilter();

        /// <summary>
        /// An absent or empty key yields true. Otherwise Convert.ToBoolean accepts "true" or
        /// "false" in any case and throws FormatException for other text, for example "yes".
        /// </summary>
        public static bool GetFilter()
        {
            string filter = ConfigurationManager.AppSettings["filterByProductName"];

            if (string.IsNullOrEmpty(filter))
            {
                return true;
            }

            return Convert.ToBoolean(filter);
        }
    }
}
