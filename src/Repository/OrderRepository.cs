/*
 * Copies an order and its parts into Oracle staging tables, checks whether an order is already
 * stored and updates its status. Each public method opens its own connection from
 * Global.connectionString, binds its values as parameters and runs one statement; SaveOrderItems
 * instead runs one insert per product on a single connection and calls FindOrderIds for each.
 * Every insert, update and existence check keys rows by order code together with Global.storeName,
 * so one table serves several stores. Each insert is guarded by WHERE NOT EXISTS, so rows already
 * saved are not inserted again when a save is repeated.
 */
using EcommerceTray;
using ECommerceTray.Models;
using ECommerceTray.Repository;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Linq;

namespace ECommerceTray.Repository
{
    public class OrderRepository
    {
        /// <summary>
        /// Returns true only when the query yields "S"; any other value leaves the result false.
        /// </summary>
        public bool OrderExists(string id) {
            bool result = false;

            // The CASE over EXISTS selected from DUAL always yields exactly one row, "S" or "N",
            // so the reader loop runs once.
            string sql = @"select case 
                            when exists 
                            (select 1 from temp_ec_pedidos 
                            where codigo_pedido  = :codigoPedido and 
                            nome_loja = :nomeLoja) 
                            then 'S' else 'N' end as rec_exists from dual";

            try
            {
                using (OracleConnection conn = new OracleConnection(Global.connectionString))
                {
                    conn.Open();
                    using (OracleCommand cmd = new OracleCommand(sql, conn))
                    {
                        // BindByName is not set, so values bind by position: the Add order must
                        // match the order of :codigoPedido and :nomeLoja in the SQL.
                        cmd.Parameters.Add("codigoPedido", id);
                        cmd.Parameters.Add("nomeLoja", Global.storeName);
                        OracleDataReader reader = cmd.ExecuteReader();
                        while (reader.Read()) {
                            if (reader[0].ToString().Equals("S")) {
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception) {
                // Rethrowing with throw; lets callers see the original exception and its stack
                // trace.
                throw;
            }

            return result;
        }

        /// <summary>
        /// Overwrites the status fields and last-update text of an existing order for the current
        /// store. dataAtualizacao is stored as given, with no reformatting. If no row matches the
        /// id and store, nothing changes and no error is raised.
        /// </summary>
        public void UpdateOrder(string id, string status, string codigoStatus, string dataAtualizacao) 
        {
            string sql = @"update temp_ec_pedidos set des_loja_status_pedido = :status, 
                           codigo_status_pedido = :codigoStatusPedido, 
                           des_cli_status_pedido = :statusDescricao, 
                           data_ultima_atualizacao = :ultimaAtualizacao
                           where codigo_pedido = :id and nome_loja = :nomeLoja";

            try
            {
                using (OracleConnection conn = new OracleConnection(Global.connectionString))
                {
                    conn.Open();
                    using (OracleCommand cmd = new OracleCommand(sql, conn))
                    {
                        // Bound by position, so these Add calls follow the placeholder order in
                        // the SQL; status is added twice because it also fills :statusDescricao,
                        // the customer-facing description.
                        cmd.Parameters.Add("status", status);
                        cmd.Parameters.Add("codigoStatusPedido", codigoStatus);
                        cmd.Parameters.Add("statusDescricao", status);
                        cmd.Parameters.Add("ultimaAtualizacao", dataAtualizacao);
                        cmd.Parameters.Add("id", id);
                        cmd.Parameters.Add("nomeLoja", Global.storeName);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Inserts the header row of an order from OrderValues and its OrderStatus, ProductsSold
        /// and OrderTransactions; columns with no source in the order get null or a fixed value.
        /// The row is skipped when the order already exists for the current store, so this method
        /// never overwrites; within this class only UpdateOrder changes an existing row.
        /// </summary>
        public void SaveOrder(CompleteOrder order)
        {
            CompleteOrderValues orderValues = order.OrderValues;

            // The INSERT names no columns, so the selected values must follow the column order of
            // TEMP_EC_PEDIDOS exactly; adding or moving a table column needs the same change here.
            string sql = @"INSERT INTO TEMP_EC_PEDIDOS 
                            SELECT 
                            :codigoPedido, 
                            :data, 
                            :dataUltimaAtualizacao,
                            :codigoFormaPagamento,
                            :nomeFormaPagamento,
                            :lojaVenda,
                            :nomeLojaPagamento,
                            :codigoStatusPedido,
                            :desLojaStatusPedido,
                            :desCliStatusPedido,
                            :statusTransacao,
                            :pagamentoEfetuado,
                            :parcelas,
                            :valorAcrescimo, 
                            :valorParcial,
                            :valorTotal,
                            :valorFrete,
                            :valorPresente,
                            :valorTaxaGateway,
                            :formPagSisPag,
                            :descontoBonus,
                            :descontoPontos,
                            :descontoVlrCompra,
                            :descontoNumPedidos,
                            :descontoCupom,
                            :clearsaleScore,
                            :codigoCupomDesconto,
                            :descontoTotal,
                            :clienteIp,
                            :qtd_itens,
                            :separadoUsuario,
                            :dataSeparado,
                            :navegador,
                            :navegadorVersao,
                            :sistemaOperacional,
                            :mobile,
                            :meioAmbiente,
                            :pagamentoVencBoleto,
                            :importado,
                            :campanhaId,
                            :campanhaIdent,
                            :pagamentoIdentificador,
                            :codigoRevendedor,
                            :pedidoTroca,
                            :numeroPedidoTroca,
                            :nomeLoja
                            FROM DUAL 
                            WHERE NOT EXISTS 
                            (SELECT CODIGO_PEDIDO FROM TEMP_EC_PEDIDOS 
                             WHERE CODIGO_PEDIDO = :codigoPedido AND NOME_LOJA = :nomeLoja)";
            try 
            {
                using (OracleConnection conn = new OracleConnection(Global.connectionString)) 
                {
                    conn.Open();
                    using (OracleCommand cmd = new OracleCommand(sql, conn))
                    {
                        // The order code and store name appear twice in the SQL, once in the list
                        // and again in the guard, so the values are bound by name.
                        cmd.BindByName = true;
                        cmd.Parameters.Add("codigoPedido", orderValues.Id);
                        // Dates go in as dd/MM/yyyy text, so the time of day is dropped.
                        cmd.Parameters.Add("data", orderValues.Date.ToString("dd/MM/yyyy"));
                        cmd.Parameters.Add("dataUltimaAtualizacao", orderValues.Modified.ToString("dd/MM/yyyy"));
                        cmd.Parameters.Add("codigoFormaPagamento", orderValues.PaymentMethodId);
                        cmd.Parameters.Add("nomeFormaPagamento", orderValues.PaymentMethod);
                        cmd.Parameters.Add("lojaVenda", "");
                        cmd.Parameters.Add("nomeLojaPagamento", orderValues.PointSale);
                        // OrderStatus must be present: its Id fills the status code and its Status
                        // fills both description columns.
                        cmd.Parameters.Add("codigoStatusPedido", orderValues.OrderStatus.Id);
                        cmd.Parameters.Add("desLojaStatusPedido", orderValues.OrderStatus.Status);
                        cmd.Parameters.Add("desCliStatusPedido", orderValues.OrderStatus.Status);
                        cmd.Parameters.Add("statusTransacao", null);
                        // The 0/1 flag becomes S/N: "1" gives "S", any other value gives "N".
                        cmd.Parameters.Add("pagamentoEfetuado", orderValues.HasPayment.Equals("1") ? "S" : "N");
                        cmd.Parameters.Add("parcelas", orderValues.Installment);
                        cmd.Parameters.Add("valorAcrescimo", orderValues.Taxes);
                        cmd.Parameters.Add("valorParcial", orderValues.PartialTotal);
                        cmd.Parameters.Add("valorTotal", orderValues.Total);
                        cmd.Parameters.Add("valorFrete", orderValues.ShipmentValue);
                        cmd.Parameters.Add("valorPresente", "0");
                        cmd.Parameters.Add("valorTaxaGateway", null);
                        cmd.Parameters.Add("formPagSisPag", null);
                        cmd.Parameters.Add("descontoBonus", null);
                        cmd.Parameters.Add("descontoPontos", null);
                        cmd.Parameters.Add("descontoVlrCompra", orderValues.Discount);
                        cmd.Parameters.Add("descontoNumPedidos", null);
                        // The coupon discount column gets the order's whole Discount only when a
                        // coupon code is present, else null; the same Discount also fills the
                        // purchase-value and total discount columns.
                        cmd.Parameters.Add("descontoCupom", string.IsNullOrEmpty(orderValues.DiscountCoupon) ? null : orderValues.Discount);
                        cmd.Parameters.Add("clearsaleScore", null);
                        cmd.Parameters.Add("codigoCupomDesconto", orderValues.DiscountCoupon);
                        cmd.Parameters.Add("descontoTotal", orderValues.Discount);
                        cmd.Parameters.Add("clienteIp", orderValues.ClientIp);
                        // The item count is the number of ProductsSold entries, not the sum of
                        // their quantities: two lines of quantity 3 store 2.
                        cmd.Parameters.Add("qtd_itens", orderValues.ProductsSold.Length);
                        cmd.Parameters.Add("separadoUsuario", null);
                        cmd.Parameters.Add("dataSeparado", null);
                        cmd.Parameters.Add("navegador", null);
                        cmd.Parameters.Add("navegadorVersao", null);
                        cmd.Parameters.Add("sistemaOperacional", null);
                        cmd.Parameters.Add("mobile", null);
                        cmd.Parameters.Add("meioAmbiente", null);
                        cmd.Parameters.Add("pagamentoVencBoleto", null);
                        cmd.Parameters.Add("importado", "0");
                        cmd.Parameters.Add("campanhaId", null);
                        cmd.Parameters.Add("campanhaIdent", null);
                        // Only the first transaction's id becomes the payment identifier; a null
                        // or empty array binds null.
                        cmd.Parameters.Add("pagamentoIdentificador", orderValues.OrderTransactions != null && orderValues.OrderTransactions.Length > 0 ? orderValues.OrderTransactions[0].TransactionId : null);
                        cmd.Parameters.Add("codigoRevendedor", null);
                        cmd.Parameters.Add("pedidoTroca", null);
                        cmd.Parameters.Add("numeroPedidoTroca", null);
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

        /// <summary>
        /// Inserts one payment row per order from the order header, taking the first transaction id
        /// as the transaction number and leaving the other gateway fields null.
        /// </summary>
        public void SaveOrderTransaction(CompleteOrder order)
        {
            // The guard skips the insert when the order already has a row for this store whose
            // IDENT, read as a space when null, differs from the order code; rows written here
            // bind IDENT as null, so a repeated call adds nothing.
            string sql = @"INSERT INTO TEMP_EC_TRANSACAO
                              SELECT 
                              :DATA, :CODFORMAPAGAMENTO, 
                              :FORMAPAGAMENTO, :PARCELAS, :GATEWAY,:VALORTOTAL, :VENCIMENTOBOLETO, 
                              :MENSAGEMRETORNO, :CODIGORETORNO, :NUMAUTORIZACAO, :NUMTRANSACAO, 
                              :IDENT, :ADQUIRENTE, :NUMCOMPVENDA, :DATAPAGAMENTO,  :DATAAPROVACAO, 
                              :IDENTIFICADORCONTA, :NOMECONTA, :CODIGOPEDIDO, :NOMELOJA
                              FROM DUAL 
                              WHERE NOT EXISTS 
                              (SELECT CODIGO_PEDIDO FROM temp_ec_transacao WHERE CODIGO_PEDIDO = :CODIGOPEDIDO 
                              AND NOME_LOJA = :nomeLoja AND NVL(IDENT, ' ') != :CODIGOPEDIDO)";
            
            try 
            {
                using(OracleConnection conn = new OracleConnection(Global.connectionString)) 
                {
                    conn.Open();
                    using (OracleCommand cmd = new OracleCommand(sql, conn))
                    {
                        // Needed here as well, because the order code and store name appear again
                        // inside the guard.
                        cmd.BindByName = true;
                        cmd.Parameters.Add("data", order.OrderValues.Date.ToString("dd/MM/yyyy"));
                        cmd.Parameters.Add("codFormaPagamento", order.OrderValues.PaymentMethodId);
                        cmd.Parameters.Add("formaPagamento", order.OrderValues.PaymentMethod);
                        cmd.Parameters.Add("parcelas", order.OrderValues.Installment);
                        cmd.Parameters.Add("gateway", null);
                        cmd.Parameters.Add("valorTotal", order.OrderValues.Total);
                        cmd.Parameters.Add("vencimentoBoleto", null);
                        cmd.Parameters.Add("mensagemRetorno", null);
                        cmd.Parameters.Add("codigoRetorno", null);
                        cmd.Parameters.Add("numAutorizacao", null);
                        cmd.Parameters.Add("numTransacao", order.OrderValues.OrderTransactions != null && order.OrderValues.OrderTransactions.Length > 0 ? order.OrderValues.OrderTransactions[0].TransactionId : null);
                        cmd.Parameters.Add("ident", null);
                        cmd.Parameters.Add("adquirente", null);
                        cmd.Parameters.Add("NumCompVenda", null);
                        // An empty value or 0000-00-00 means no payment yet and binds null; other
                        // text is parsed by Convert.ToDateTime with the current culture, and text
                        // it cannot read throws FormatException, stopping the insert.
                        cmd.Parameters.Add("dataPagamento", string.IsNullOrEmpty(order.OrderValues.PaymentDate) || order.OrderValues.PaymentDate == "0000-00-00" ? null : Convert.ToDateTime(order.OrderValues.PaymentDate).ToString("dd/MM/yyyy"));
                        cmd.Parameters.Add("dataAprovacao", null);
                        cmd.Parameters.Add("identificadorConta", null);
                        cmd.Parameters.Add("nomeConta", null);
                        cmd.Parameters.Add("codigoPedido", order.OrderValues.Id);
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


        /// <summary>
        /// Writes one temp_ec_itens row per sold product, resolving each product's grade code from
        /// its name, colour and size through FindOrderIds first. No transaction wraps the loop, so
        /// a failure part way keeps the rows already inserted; a rerun skips them through the NOT
        /// EXISTS guard.
        /// </summary>
        public void SaveOrderItems(ProductSold[] products) 
        {
            try 
            {
                // The guard treats a row as present when order, store, code, product, colour and
                // size all match; NVL turns null into a space on both sides, so a missing colour
                // or size matches a stored null.
                string sql = @"INSERT INTO temp_ec_itens
                                    SELECT
                                    :codigo, 
                                    :produtoCodigo, 
                                    :codigoCor, 
                                    :codigoTamanho, 
                                    :quantidade, 
                                    :cor, 
                                    :tamanho, 
                                    :nomeLoja, 
                                    :codLoja, 
                                    :valor, 
                                    :valorPago, 
                                    :prazoExtra, 
                                    :nfeNcm, 
                                    :nfeOrigem, 
                                    :peso, 
                                    :presente, 
                                    :preVenda, 
                                    :personalizacao, 
                                    :dataEnvioPreVenda, 
                                    :descricao, 
                                    :idMarketplaceItem, 
                                    :codigoPedido 
                                    FROM DUAL 
                                    WHERE NOT EXISTS 
                                    (SELECT CODIGO FROM temp_ec_itens 
                                     WHERE CODIGO_PEDIDO = :codigoPedido AND 
                                     NOME_LOJA = :nomeLoja AND CODIGO = :codigo AND PRODUTO_CODIGO = :produtoCodigo AND
                                     NVL(COR, ' ') = NVL(:cor, ' ') AND NVL(TAMANHO, ' ') = NVL(:tamanho, ' '))";
                using (OracleConnection conn = new OracleConnection(Global.connectionString))
                {
                    // One connection serves the whole loop, while FindOrderIds opens another for
                    // every product.
                    conn.Open();
                    foreach (ProductSold p in products)
                    {
                        // Colour and size come from the first SKU whose Type is exactly "Cor" or
                        // "Tamanho"; FirstOrDefault gives null when there is none, and that null
                        // is passed on and stored.
                        Sku cor = p.ProductValues.Skus.Where(x => x.Type == "Cor").FirstOrDefault();
                        Sku tamanho = p.ProductValues.Skus.Where(x => x.Type == "Tamanho").FirstOrDefault();
                        // A size of "único" in any letter case becomes a single space, changing
                        // the SKU object itself; the space is then used in the grade lookup and
                        // stored as the size.
                        if (tamanho != null && tamanho.Value.ToLower().Equals("único")){
                            tamanho.Value = " ";
                        }
                        string gradeProduto = FindOrderIds(p.ProductValues.OriginalName, cor != null ? cor.Value : null, tamanho != null ? tamanho.Value : null);
                        using (OracleCommand cmd = new OracleCommand(sql, conn))
                        {
                            cmd.BindByName = true;
                            // When no grade is found the code is stored as "0"; the NOT EXISTS
                            // guard then tells such items apart by product, colour and size.
                            cmd.Parameters.Add("codigo", string.IsNullOrEmpty(gradeProduto) ? "0" : gradeProduto);
                            cmd.Parameters.Add("produtoCodigo", p.ProductValues.Id);
                            cmd.Parameters.Add("codigoCor", null);
                            cmd.Parameters.Add("codigoTamanho", null);
                            cmd.Parameters.Add("quantidade", p.ProductValues.Quantity);
                            cmd.Parameters.Add("cor", cor != null ? cor.Value : null);
                            cmd.Parameters.Add("tamanho", tamanho != null ? tamanho.Value : null);
                            cmd.Parameters.Add("nomeLoja", Global.storeName);
                            cmd.Parameters.Add("codLoja", null);
                            // The product Price fills both the value and paid-value columns.
                            cmd.Parameters.Add("valor", p.ProductValues.Price);
                            cmd.Parameters.Add("valorPago", p.ProductValues.Price);
                            cmd.Parameters.Add("prazoExtra", null);
                            cmd.Parameters.Add("nfeNcm", p.ProductValues.Ncm);
                            cmd.Parameters.Add("nfeOrigem", null);
                            cmd.Parameters.Add("peso", p.ProductValues.Weight);
                            cmd.Parameters.Add("presente", null);
                            cmd.Parameters.Add("preVenda", null);
                            cmd.Parameters.Add("personalizacao", null);
                            cmd.Parameters.Add("dataEnvioPreVenda", null);
                            cmd.Parameters.Add("descricao", p.ProductValues.OriginalName);
                            cmd.Parameters.Add("idMarketplaceItem", null);
                            // The order code comes from each product's own OrderId, not from an
                            // order header, so every product must carry it.
                            cmd.Parameters.Add("codigoPedido", p.ProductValues.OrderId);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch(Exception) 
            {
                throw;
            }
        }

        /// <summary>
        /// Looks up a product's grade code by its name, compared case-insensitively with
        /// PROD.METATITULO, plus its size and colour, and returns it as text, or null when no row
        /// matches. Global.storeName selects one of two queries that differ in where the colour
        /// name is read from.
        /// </summary>
        public string FindOrderIds(string descricao, string cor, string tamanho)
        {
            string loja = Global.storeName;
            string gradeProduto = null;
            // The default query takes the colour from CAA.OBSERVACOES unless it is a single space
            // or null; otherwise from the first word of CAA.DESCRICAO, else the part before "/",
            // else the whole text, capitalised. INSTR returns 0 when the separator is absent, so
            // SUBSTR gets length -1, yields null and NVL moves on: AZUL MARINHO gives Azul,
            // PRETO/BRANCO gives Preto, VERDE gives Verde. Both sides are lowered before
            // comparing.
            string query = @"SELECT GR.GRADEPRODUTO FROM PACORES COR 
                            INNER JOIN CAPRODUTOS PROD ON LOWER(PROD.METATITULO) = LOWER(:DESCRICAO) 
                            INNER JOIN PACARACTERISTICASA CAA ON CAA.CARACTERISTICAA = PROD.CARACTERISTICAA 
                            INNER JOIN CAGRADESPRODUTO GR ON GR.PRODUTO = PROD.PRODUTO 
                            AND GR.TAMANHO = :TAMANHO 
                            WHERE LOWER(CASE WHEN CAA.OBSERVACOES <> ' ' THEN CAA.OBSERVACOES ELSE NVL(INITCAP(SUBSTR(CAA.DESCRICAO,1,INSTR(CAA.DESCRICAO,' ',1) -1)),NVL(INITCAP(SUBSTR(CAA.DESCRICAO,1,INSTR(CAA.DESCRICAO,'/',1) -1)),INITCAP(CAA.DESCRICAO))) END) = LOWER(:COR) 
                            AND ROWNUM = 1";
            // For this store the colour is compared with PACORES.DESCRICAO directly and the
            // characteristics table is not joined.
            if (loja.Equals("ObneTra"))
            {
                query = @"SELECT GR.GRADEPRODUTO
                        FROM PACORES COR
                        INNER JOIN CAPRODUTOS PROD ON LOWER(PROD.METATITULO) = LOWER(:DESCRICAO) 
                        INNER JOIN CAGRADESPRODUTO GR ON GR.PRODUTO = PROD.PRODUTO
                        AND GR.TAMANHO = :TAMANHO
                        WHERE LOWER(COR.DESCRICAO) = LOWER(:COR) 
                        AND ROWNUM = 1";
            }

            using (OracleConnection conn = new OracleConnection(Global.connectionString)) 
            {
                conn.Open();
                using (OracleCommand cmd = new OracleCommand(query, conn))
                {
                    // Values bind by position in both queries, whose placeholders run DESCRICAO,
                    // TAMANHO, COR, so this Add order must stay the same.
                    cmd.Parameters.Add("descricao", descricao);
                    cmd.Parameters.Add("tamanho", tamanho);
                    cmd.Parameters.Add("cor", cor);
                    OracleDataReader reader = cmd.ExecuteReader();
                    // ROWNUM = 1 limits the result to one row; if several came back, the last one
                    // read would win.
                    while (reader.Read())
                    {
                        gradeProduto = reader["GRADEPRODUTO"].ToString();
                    }
                }
            }

            // Null when nothing matched; SaveOrderItems then stores "0" as the code.
            return gradeProduto;
        }


        /// <summary>
        /// Inserts one shipping row per order and store from the order header, writing dates as
        /// dd/MM/yyyy text and leaving carrier code and type null.
        /// </summary>
        public void SaveShippingInfo(CompleteOrder order) {
            try 
            {
                string sql = @"INSERT INTO TEMP_EC_DADOS_TRANSPORTE 
                                  SELECT 
                                  :modalidade, :codigoRastreio, :valorTransporte, 
                                  :prazoEntrega, :codigoTransportadora, :tipo, :dataPostagem,
                                  :dataEntrega, :codigoPedido, :nomeLoja 
                                  FROM DUAL 
                                  WHERE NOT EXISTS
                                  (SELECT CODIGO_PEDIDO FROM temp_ec_dados_transporte 
                                   WHERE CODIGO_PEDIDO = :codigoPedido and nome_loja = :nomeLoja)";

                using (OracleConnection conn = new OracleConnection(Global.connectionString))
                {
                    conn.Open();
                    using (OracleCommand cmd = new OracleCommand(sql, conn))
                    {
                        cmd.BindByName = true;
                        cmd.Parameters.Add("modalidade", order.OrderValues.Shipment);
                        // The tracking code column is filled from TrackingUrl.
                        cmd.Parameters.Add("codigoRastreio", order.OrderValues.TrackingUrl);
                        cmd.Parameters.Add("valorTransporte", order.OrderValues.ShipmentValue);
                        // Null when the order has no estimated delivery date; otherwise only the
                        // day part is kept.
                        cmd.Parameters.Add("prazoEntrega", order.OrderValues.EstimatedDeliveryDate.HasValue ? order.OrderValues.EstimatedDeliveryDate.Value.ToString("dd/MM/yyyy") : null);
                        cmd.Parameters.Add("codigoTransportadora", null);
                        cmd.Parameters.Add("tipo", null);
                        // Empty shipment or delivery dates bind null; other text goes through
                        // Convert.ToDateTime, which throws FormatException on text it cannot parse
                        // and stops the insert.
                        cmd.Parameters.Add("dataPostagem", string.IsNullOrEmpty(order.OrderValues.ShipmentDate) ? null : Convert.ToDateTime(order.OrderValues.ShipmentDate).ToString("dd/MM/yyyy"));
                        cmd.Parameters.Add("dataEntrega", string.IsNullOrEmpty(order.OrderValues.DeliveryDate) ? null : Convert.ToDateTime(order.OrderValues.DeliveryDate).ToString("dd/MM/yyyy"));
                        cmd.Parameters.Add("codigoPedido", order.OrderValues.Id);
                        cmd.Parameters.Add("nomeLoja", Global.storeName);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception) {
                throw;
            }
        }
    }
}
