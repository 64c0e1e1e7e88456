using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ECommerceTray.Models;
using EcommerceTray.Models;
using EcommerceTray.Product;
using EcommerceTray.Product.ProductVariation;
using Newtonsoft.Json;
using EcommerceTray;
using Oracle.ManagedDataAccess.Client;
using Xunit;

// The tests share Global's settings and tokens, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EcommerceTray.Tests
{
    /// <summary>
    /// A fresh database made from schema.sql (through the Oracle client stand-in), pointed at by
    /// Global.connectionString, and a tag that keeps each test's names apart in the shared store.
    /// </summary>
    public static class TestDatabase
    {
        public static string Create(string rows = null, string path = null)
        {
            path = path ?? Path.Combine(Path.GetTempPath(), "ecommercetray-" + Guid.NewGuid().ToString("N") + ".db");
            Global.connectionString = "Data Source=" + path;
            Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
            if (rows != null)
            {
                Execute(rows);
            }
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static void Execute(string sql)
        {
            using (var connection = new OracleConnection(Global.connectionString))
            {
                connection.Open();
                new OracleCommand(sql, connection).ExecuteNonQuery();
            }
        }

        public static List<Dictionary<string, string>> Query(string sql)
        {
            var rows = new List<Dictionary<string, string>>();
            using (var connection = new OracleConnection(Global.connectionString))
            {
                connection.Open();
                OracleDataReader reader = new OracleCommand(sql, connection).ExecuteReader();
                while (reader.Read())
                {
                    var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[reader.GetName(i)] = reader[i].ToString();
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }
    }

    /// <summary>What the store and the status statement hold, read back through the project's own calls.</summary>
    public static class Stored
    {
        public static ProductValues Product(long id) =>
            JsonConvert.DeserializeObject<Models.Product>(ProductRequests.ConsultProductInformation(id.ToString()).Content).ProductValues;

        public static ProductValuesVariation Variation(long id) =>
            JsonConvert.DeserializeObject<ProductVariation>(ProductVariationRequests.ConsultProductVariationInformation(id).Content).ProductValuesVariation;

        /// <summary>The id of the tests' blue shirt ("Camiseta", brand "Moda") variation of that size.</summary>
        public static long ShirtVariation(string tag, string size) =>
            ProductVariation.GetProductByNameAndSku("Camiseta " + tag, "Azul", size,
                Models.Product.GetProductByBrandReferenceOrName("Camiseta " + tag, "Moda " + tag).ToString(), AuxiliaryEnums.TypeOfProcess.Stock);

        public static string[] Statuses(string table) =>
            TestDatabase.Query($"SELECT GRADEPRODUTO, STATUS FROM EC_SINC_STATUS WHERE TIPOTABELA = '{table}' ORDER BY ROWID").Select(r => r["GRADEPRODUTO"] + r["STATUS"]).ToArray();
    }
}
