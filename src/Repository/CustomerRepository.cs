/*
 * Writes customer and delivery data from an order into Oracle staging tables, and checks whether a
 * customer row already exists for an order. Each method opens its own connection, binds values as
 * command parameters and tags every written row with Global.storeName. Exceptions reach the caller
 * unchanged.
 */
using ECommerceTray;
using EcommerceTray;
using EcommerceTray.Models;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Linq;

namespace ECommerceTray.Repository
{
    public class CustomerRepository
    {
        public void SaveCustomer(Customer customer, String orderId)
        {
            try
            {
                // Placeholders bind by position here, so the Add calls below must follow this
                // column order.
                var query = @"INSERT INTO TEMP_EC_CLIENTE ( 
                                CODIGO, NOME, TELEFONE_RESIDENCIAL, TELEFONE_CELULAR, TELEFONE_COMERCIAL, 
                                CPF_CNPJ, INSCRICAO_ESTADUAL, EMAIL, DATA_NASC, CODIGO_PEDIDO, NOME_LOJA
                                ) VALUES (:codigo, :nome, :telefoneResidencial, :telefoneCelular, 
                                :telefoneComercial, :cpfCnpj, :inscricaoEstadual, :email, :dataNascimento, :codigoPedido, :nomeLoja)";

                using (OracleConnection con = new OracleConnection(Global.connectionString))
                {
                    con.Open();
                    using (OracleCommand cmd = new OracleCommand(query, con))
                    {
                        cmd.Parameters.Add("codigo", customer.CustomerValues.Id);
                        cmd.Parameters.Add("nome", customer.CustomerValues.Name);
                        // The phone goes to the residential column when CompanyName is blank and
                        // to the commercial column otherwise, leaving the other column null.
                        cmd.Parameters.Add("telefoneResidencial", string.IsNullOrWhiteSpace(customer.CustomerValues.CompanyName) ? customer.CustomerValues.Phone : null);
                        cmd.Parameters.Add("telefoneCelular", customer.CustomerValues.Cellphone);
                        cmd.Parameters.Add("telefoneComercial", string.IsNullOrWhiteSpace(customer.CustomerValues.CompanyName) ? null : customer.CustomerValues.Phone);
                        // The CPF is used when present, and a blank CPF falls back to the CNPJ.
                        cmd.Parameters.Add("cpfCnpj", string.IsNullOrWhiteSpace(customer.CustomerValues.Cpf) ? customer.CustomerValues.Cnpj : customer.CustomerValues.Cpf);
                        cmd.Parameters.Add("inscricaoEstadual", customer.CustomerValues.StateInscription);
                        cmd.Parameters.Add("email", customer.CustomerValues.Email);
                        // Empty dates and "0000-00-00" become null. Any other date is parsed and
                        // sent as day/month/year text, so "1990-04-15" is sent as "15/04/1990".
                        cmd.Parameters.Add("dataNascimento", string.IsNullOrEmpty(customer.CustomerValues.BirthDate) || customer.CustomerValues.BirthDate == "0000-00-00" ? null : Convert.ToDateTime(customer.CustomerValues.BirthDate).ToString("dd/MM/yyyy"));
                        cmd.Parameters.Add("codigoPedido", orderId);
                        cmd.Parameters.Add("nomeLoja", Global.storeName);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void SaveCustomerAddress(CustomerValues customer, string id, string orderCode)
        {
            // The insert has no column list, so the select list must match the table's column
            // order. NOT EXISTS makes a repeat call for the same order code insert nothing without
            // raising an error.
            var query = @"INSERT INTO TEMP_EC_DADOS_ENTREGA
                             SELECT 
                             :nome, :rg, :endereco, :numero, :complemento,
                             :instrucoes, :bairro, :cep, :cidade, :estado, 
                             :email, :telefone_residencial, :telefone_celular, 
                             :telefone_comercial, :codigo_pedido, :nome_loja
                             FROM DUAL 
                             WHERE NOT EXISTS
                             (SELECT CODIGO_PEDIDO FROM temp_ec_dados_entrega WHERE CODIGO_PEDIDO =:codigo_pedido)";


            // First throws if none of the customer's addresses has the given id, and this happens
            // before any connection is opened.
            var customerAddress = customer.CustomerAddresses.Where(x => x.CustomerAdressValues.Id == id).First();

            try
            {
                using (OracleConnection con = new OracleConnection(Global.connectionString))
                {
                    con.Open();
                    using (OracleCommand cmd = new OracleCommand(query, con))
                    {
                        // Binding by name is needed because codigo_pedido appears twice in the
                        // query but is added only once.
                        cmd.BindByName = true;
                        cmd.Parameters.Add("nome", customer.Name);
                        cmd.Parameters.Add("rg", customer.Rg);
                        cmd.Parameters.Add("endereco", customerAddress.CustomerAdressValues.Address);
                        cmd.Parameters.Add("numero", customerAddress.CustomerAdressValues.Number);
                        cmd.Parameters.Add("complemento", customerAddress.CustomerAdressValues.Complement);
                        // Oracle stores an empty string as NULL, so the instructions column ends
                        // up empty.
                        cmd.Parameters.Add("instrucoes", "");
                        cmd.Parameters.Add("bairro", customerAddress.CustomerAdressValues.Neighborhood);
                        cmd.Parameters.Add("cep", customerAddress.CustomerAdressValues.ZipCode);
                        cmd.Parameters.Add("cidade", customerAddress.CustomerAdressValues.City);
                        cmd.Parameters.Add("estado", customerAddress.CustomerAdressValues.State);
                        cmd.Parameters.Add("email", customer.Email);
                        // Here the phone split keys on CPF: with a CPF the number is stored as the
                        // residential phone, and without one as the commercial phone, unlike
                        // SaveCustomer, which tests CompanyName.
                        cmd.Parameters.Add("telefone_residencial", string.IsNullOrWhiteSpace(customer.Cpf) ? "" : customer.Phone);
                        cmd.Parameters.Add("telefone_celular", customer.Cellphone);
                        cmd.Parameters.Add("telefone_comercial", string.IsNullOrWhiteSpace(customer.Cpf) ? customer.Phone : "");
                        cmd.Parameters.Add("codigo_pedido", orderCode);
                        cmd.Parameters.Add("nome_loja", Global.storeName);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void UpdateCustomer(Customer customer)
        {

        }

        /// <summary>
        /// Matches on both customer code and order code, so the same customer under another order
        /// counts as absent.
        /// </summary>
        public bool CustomerExists(string customerId, string orderId = null)
        {
            var existsCustomer = false;
            var query = @"select case 
                            when exists 
                            (select 1 from temp_ec_cliente  
                            where codigo  = :codigo and codigo_pedido = :codigoPedido) 
                            then 'S' else 'N' end as rec_exists from dual";

            try
            {
                using (OracleConnection con = new OracleConnection(Global.connectionString))
                {
                    con.Open();
                    using (OracleCommand cmd = new OracleCommand(query, con))
                    {
                        // With positional binding, codigo must be added before codigoPedido to
                        // match the query.
                        cmd.Parameters.Add("codigo", customerId);
                        cmd.Parameters.Add("codigoPedido", orderId);
                        OracleDataReader Reader = cmd.ExecuteReader();

                        // The query selects from dual, so it yields a single row holding S or N.
                        while (Reader.Read())
                        {
                            if (Reader[0].ToString().Equals("S"))
                            {
                                existsCustomer = true;
                            }
                        }
                    }
                }
                return existsCustomer;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
