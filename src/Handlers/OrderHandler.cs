/*
 * Collects every order from the paged remote listing, then saves each one. GetOrders fetches page
 * 1, works out the page count from its paging totals and requests the remaining pages. SaveOrders
 * takes that list and fetches two detail records for each order. It writes the order, items,
 * customer, address, transaction and shipping data through OrderRepository and CustomerHandler.
 */
using EcommerceTray.Order;
using ECommerceTray.Models;
using ECommerceTray.Repository;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ECommerceTray.Handlers
{
    public class OrderHandler
    {
        public List<SimpleOrder> GetOrders()
        {
            List<SimpleOrder> allOrders = new List<SimpleOrder>();

            IRestResponse response = OrderRequests.ListOrders(1);

            // The first page is read twice: dynamically here for the paging totals, and typed
            // below for its orders.
            dynamic firstPage = JObject.Parse(response.Content);

            // Example: total 45 and limit 20 give 2.25, rounded up to 3. Pages 2 and 3 are then
            // requested. A total of 0 gives 0 pages and no further requests.
            decimal pages = Math.Ceiling(Convert.ToDecimal(firstPage.paging.total) / Convert.ToDecimal(firstPage.paging.limit));

            SimpleOrderList orders = JsonConvert.DeserializeObject<SimpleOrderList>(response.Content);

            if (orders != null && orders.Orders != null)
            {
                allOrders.AddRange(orders.Orders.ToList());
            }

            // Starts at 2 because page 1 is already in allOrders.
            for (int i = 2; i <= pages; i++)
            {
                response = OrderRequests.ListOrders(i);
                orders = JsonConvert.DeserializeObject<SimpleOrderList>(response.Content);
                if (orders != null && orders.Orders != null)
                {
                    allOrders.AddRange(orders.Orders.ToList());
                }

            }

            return allOrders;
        }

        public void SaveOrders(List<SimpleOrder> orders)
        {
            foreach (SimpleOrder order in orders)
            {
                try
                {
                    // The general record supplies the customer address id for the address save
                    // below.
                    SimpleOrder orderGeneralResult = JsonConvert.DeserializeObject<SimpleOrder>(OrderRequests.GetOrderGeneralInfo(order.OrderValues.Id).Content);
                    CompleteOrder orderResult = JsonConvert.DeserializeObject<CompleteOrder>(OrderRequests.GetOrderCompleteInfo(order.OrderValues.Id).Content);

                    if (orderResult != null)
                    {
                        OrderRepository orderRepository = new OrderRepository();

                        // An order that already exists also gets its status and modified date
                        // updated. The modified date is formatted as day/month/year. The save
                        // calls below run either way.
                        if (orderRepository.OrderExists(orderResult.OrderValues.Id))
                        {
                            orderRepository.UpdateOrder(orderResult.OrderValues.Id,
                                                        orderResult.OrderValues.Status,
                                                        orderResult.OrderValues.OrderStatus.Id, 
                                                        orderResult.OrderValues.Modified.ToString("dd/MM/yyyy"));
                        }

                        CustomerHandler customerHandler = new CustomerHandler();


                        orderRepository.SaveOrder(orderResult);
                        orderRepository.SaveOrderItems(orderResult.OrderValues.ProductsSold);
                        customerHandler.SaveCustomer(order.OrderValues.CustomerId, order.OrderValues.Id);
                        customerHandler.SaveCustomerAddress(orderResult.OrderValues.Customer, orderGeneralResult.OrderValues.CustomerAddress.Id, orderResult.OrderValues.Id);
                        orderRepository.SaveOrderTransaction(orderResult);
                        orderRepository.SaveShippingInfo(orderResult);
                    }
                }
                catch (Exception ex)
                {
                    // A failing order is logged with its id, and the loop goes on to the next
                    // order.
                    EcommerceTray.Log.AddLog("Erro ao importar o pedido " + order.OrderValues.Id + ":" + ex.ToString());
                }
            }
        }
    }
}
