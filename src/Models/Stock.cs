/*
 * Reads stock and price rows from Oracle views whose SQL text comes from Global settings, and
 * turns each row into a loosely typed Stock object with string fields. GetProductStock looks up a
 * single product or variation by id, GetStock and GetPrice load whole views, and SaveSincStatus
 * writes a sync status back through a configured statement. Every method opens its own connection,
 * so the calls need no particular order and share no state beyond Global.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EcommerceTray.Models
{
    /// <summary>
    /// Values are kept as the text the reader returns, so a database null arrives as an empty
    /// string and price text keeps the current culture's decimal separator.
    /// </summary>
    public class Stock
    {
        public string Id { get; set; }
        public string IdVariacao { get; set; }        
        public string GradeCor { get; set; }
        public string Tamanho { get; set; }
        public string PrecoPromocao { get; set; }
        public string Preco { get; set; }
        public string QuantidadeEstoque { get; set; }
        public string QuantidadeMinima { get; set; }
        public string Descricao { get; set; }
        public string Marca { get; set; }

        /// <summary>
        /// Returns the first row only, or null when the view yields none; tipo Product reads the
        /// product view and tipo SubProduct the variation view.
        /// </summary>
        public static Stock GetProductStock(long id, int tipo)
        {

            using (OracleConnection con = new OracleConnection(Global.connectionString))
            {
                string query = "";
                // Any other tipo leaves the query empty, so the command has no SQL to run.
                if (tipo == (int)AuxiliaryEnums.ProductSubProduct.Product)
                {
                    // Grade
                    query = Global.databaseViewStockProduct;
                }
                if (tipo == (int)AuxiliaryEnums.ProductSubProduct.SubProduct)
                {
                    // Grade Cor
                    query = Global.databaseViewStockProductVariation;
                }
                con.Open();

                using (OracleCommand cmd = new OracleCommand(query, con))
                {
                    // BindByName is left at its default, so the ID value binds to the first
                    // placeholder in the view query by position.
                    cmd.Parameters.Add(new OracleParameter("ID", id));
                    OracleDataReader Reader = cmd.ExecuteReader();

                    while (Reader.Read())
                    {
                        string precode = null;
                        string precopor = null;

                        // A DBNull column converts to an empty string and is skipped before
                        // parsing. Non-empty text is parsed with the current culture, so under a
                        // comma-decimal culture "12,90" reads as 12.90, and a zero or negative
                        // price leaves Preco null.
                        if (!string.IsNullOrWhiteSpace(Reader["PRECODE"].ToString()) && Convert.ToDecimal(Reader["PRECODE"].ToString(), new CultureInfo(CultureInfo.CurrentCulture.Name)) > 0)
                        {
                            precode = Reader["PRECODE"].ToString();
                        }

                        // The promotional price is kept only when it is positive and its text
                        // differs from PRECODE. With PRECODE "12,90" and PRECOPOR "12,90",
                        // PrecoPromocao stays null, while "12,9" would still be kept because the
                        // comparison is on text.
                        if (!string.IsNullOrWhiteSpace(Reader["PRECOPOR"].ToString()) && Convert.ToDecimal(Reader["PRECOPOR"].ToString(), new CultureInfo(CultureInfo.CurrentCulture.Name)) > 0
                            && Reader["PRECOPOR"].ToString() != Reader["PRECODE"].ToString())
                        {
                            precopor = Reader["PRECOPOR"].ToString();
                        }

                        string quantidadeEstoque = Reader["QUANTIDADEESTOQUESEMRESERVAS"].ToString();
                        string quantidadeMinimaParaVenda = Reader["QUANTIDADEMINIMA"].ToString();

                        // Returning inside the loop ends the method on the first row, and the
                        // using blocks dispose the command and connection.
                        return new Stock
                        {
                            Preco = precode,
                            PrecoPromocao = precopor,
                            QuantidadeEstoque = quantidadeEstoque,
                            QuantidadeMinima = quantidadeMinimaParaVenda
                        };
                    }
                    cmd.Dispose();
                }

                 con.Close();
            }
            return null;
        }
        /// <summary>
        /// Builds one Stock per row of the stock view, filling ids, size, colour grade, brand and
        /// stock quantity but leaving both prices null.
        /// </summary>
        public static List<Stock> GetStock()
        {
            List<Stock> stocks = new List<Stock>();

            using (OracleConnection con = new OracleConnection(Global.connectionString))
            {
                con.Open();

                using (OracleCommand cmd = new OracleCommand(Global.databaseViewStock, con))
                {
                    OracleDataReader Reader = cmd.ExecuteReader();
                    while (Reader.Read())
                    {
                        stocks.Add(new Stock
                        {
                            Descricao = Reader["TAMANHODESCRICAO"].ToString(),
                            IdVariacao = Reader["IDVARIACAO"].ToString(),                            
                            Id = Reader["IDPRODUTO"].ToString(),                            
                            QuantidadeEstoque = Reader["QUANTIDADEESTOQUESEMRESERVAS"].ToString(),                           
                            Tamanho = FormatSize(Reader["TAMANHO"].ToString()),                       
                            GradeCor = Reader["GRADECOR"].ToString(),
                            Marca = Reader["MARCA"].ToString()                            
                        });

                    }
                   
                }
            }
            return stocks;
        }
        /// <summary>
        /// Unlike GetProductStock, prices are copied as raw text with no positivity or duplicate
        /// check, and the row's ID column goes into IdVariacao.
        /// </summary>
        public static List<Stock> GetPrice()
        {
            List<Stock> stocks = new List<Stock>();

            using (OracleConnection con = new OracleConnection(Global.connectionString))
            {
                con.Open();

                using (OracleCommand cmd = new OracleCommand(Global.databaseViewProductPrice, con))
                {
                    OracleDataReader Reader = cmd.ExecuteReader();
                    while (Reader.Read())
                    {
                        stocks.Add(new Stock
                        {
                            Descricao = Reader["DESCRICAO"].ToString(),
                            IdVariacao = Reader["ID"].ToString(),
                            Id = Reader["IDPRODUTO"].ToString(),
                            Preco = Reader["PRECODE"].ToString(),
                            PrecoPromocao = Reader["PRECOPOR"].ToString(),                       
                            Tamanho = FormatSize(Reader["TAMANHO"].ToString()),
                            GradeCor = Reader["GRADECOR"].ToString(),
                            Marca = Reader["MARCA"].ToString()
                        });
                    }

                }
            }
            return stocks;
        }
        /// <summary>
        /// Swaps every comma for a dot, so a size such as "38,5" becomes "38.5"; null is returned
        /// as is.
        /// </summary>
        private static string FormatSize(string size)
        {
            if (size != null)
            {
                return size.Replace(",", ".");
            }
            else
            {
                return size;
            }
        }
        /// <summary>
        /// Does nothing when no update statement is configured, so callers may invoke it
        /// unconditionally.
        /// </summary>
        public static void SaveSincStatus(string productName, string color, string size, string tableType, string status, string gradeProduto)
        {
            if (Global.databaseUpdateSincStatus == null)
                return;

            using (OracleConnection con = new OracleConnection(Global.connectionString))
            {
                con.Open();

                using (OracleCommand cmd = new OracleCommand(Global.databaseUpdateSincStatus, con))
                {
                    // With positional binding, the statement's placeholders must appear in this
                    // same order: description, table type, colour, size, status, product grade.
                    cmd.Parameters.Add("DESCRICAO", productName);
                    cmd.Parameters.Add("TIPOTABELA", tableType);
                    cmd.Parameters.Add("COLOR", color);
                    cmd.Parameters.Add("SIZE", size );
                    cmd.Parameters.Add("STATUS", status);
                    cmd.Parameters.Add("GRADEPRODUTO", gradeProduto);
                    cmd.ExecuteNonQuery();
                }

                con.Close();
            }
        }
    }
}
