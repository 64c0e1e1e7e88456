/*
 * Fetches customers through CustomerRequests and stores them with CustomerRepository. GetCustomers
 * parses the list response. SaveCustomers stores a batch and skips ids already present.
 * SaveCustomer fetches and stores one customer tied to an order when that pair isn't already
 * recorded. Both save-from-request paths log failures instead of throwing.
 */
using ECommerceTray.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using EcommerceTray;
using EcommerceTray.OtherRequests;
using EcommerceTray.Models;
using Newtonsoft.Json;

namespace ECommerceTray.Handlers
{
    public class CustomerHandler
    {
        public List<Customer> GetCustomers()
        {
            // The response status isn't checked here, so whatever body came back is parsed.
            CustomerList list = JsonConvert.DeserializeObject<CustomerList>(CustomerRequests.GetCustomers().Content);
            if (list != null && list.Customers != null)
            {
                return list.Customers.ToList();
            }
            return null;
        }

        public void SaveCustomers(List<Customer> customers)
        {
            var repository = new CustomerRepository();

            // Each customer has its own try, so one failure is logged and the rest still import; a
            // null list throws before the loop starts.
            foreach (var customer in customers)
            {
                try
                {
                    if (!repository.CustomerExists(customer.CustomerValues.Id, null))
                    {
                        repository.SaveCustomer(customer, null);
                    }
                }
                catch (Exception ex)
                {
                    Log.AddLog("Erro ao importar o cliente:" + ex.ToString());
                }
            }
        }

        public void SaveCustomerAddress(CustomerValues customer, string id, string orderId)
        {
            var repository = new CustomerRepository();

            repository.SaveCustomerAddress(customer, id, orderId);
        }

        public void SaveCustomer(string customerId, string orderId)
        {
            var repository = new CustomerRepository();
            try
            {
                // Both the exists check and the save carry orderId, whereas the batch path passes
                // null.
                if (repository.CustomerExists(customerId, orderId))
                {
                    return;
                }

                var request = CustomerRequests.GetCustomer(customerId);
                // A failed fetch returns without logging anything.
                if (!request.IsSuccessful)
                {
                    return;
                }

                var customer = JsonConvert.DeserializeObject<Customer>(request.Content);

                repository.SaveCustomer(customer, orderId);
            }
            catch (Exception ex)
            {
                Log.AddLog("Erro ao salvar o cliente que realizou o pedido " + orderId + ". Erro: " + ex.ToString());
            }
        }
    }
}
