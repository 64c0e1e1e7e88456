/*
 * Sends RestSharp requests to the platform's order endpoints. Each method builds an https URL from
 * Global.apiAddress and puts Global.acessToken in the access_token query value, so the URL carries
 * whatever token Authentication last stored. Each method builds a new client and sets its Timeout
 * to -1. The static lookups and CreateOrder return the raw response for the caller to parse. The
 * other instance methods write the response body to the console and return nothing.
 */
using ECommerceTray.Models;
using EcommerceTray.Models;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;

namespace EcommerceTray.Order
{
	public class OrderRequests
	{
		/// <summary>
		/// Método de Gerenciamento de Pedidos -&gt; Listagem de Pedidos
		///
		/// Permite surgir um filtro totalmente customizável através da
		/// passagem de parâmetros pela URI da requisição e recuperar um
		/// agrupamento com os principais dados de um pedido.
		/// </summary>
		/// <param name="page">Retorna o número da página a ser exibida</param>
		/// <returns>Todos os parâmetros de uma ordem de compra como: id, numero, total, frete, itens, etc...</returns>
		public static IRestResponse ListOrders(int page = 1)
		{
			// page defaults to 1 and is inserted without checks, so a zero or negative page
			// reaches the server unchanged.
			var client = new RestClient($"https://{Global.apiAddress}/orders?access_token={Global.acessToken}&page={page}");
			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		public static IRestResponse GetOrderCompleteInfo(string id)
		{
			// The id goes into the path unescaped, and the /complete suffix picks a different
			// endpoint than the bare /orders/{id} used by GetOrderGeneralInfo.
			var client = new RestClient("https://" + Global.apiAddress + "/orders/" + id + "/complete?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		public static IRestResponse GetOrderGeneralInfo(string id)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/orders/" + id + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		public IRestResponse CreateOrder(SimpleOrder order)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/orders?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.POST);

			request.AddJsonBody(JsonConvert.SerializeObject(order));
			IRestResponse response = client.Execute(request);

			return response;
		}

		public void UpdateOrder(string id, List<KeyValuePair<string, object>> updateList)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/orders/" + id + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.PUT);

			// Each pair becomes one request parameter, in list order. An empty list sends the PUT
			// with no parameters.
			foreach (KeyValuePair<string, object> pair in updateList)
			{
				request.AddParameter(pair.Key, pair.Value);
			}

			// Only the console sees the response, so a caller cannot tell whether the update
			// succeeded.
			Console.WriteLine(client.Execute(request).Content);
		}

		public void CancelOrder(string id)
		{
			// Cancelling is a PUT to /orders/cancel/{id} with no body. The id is placed in the
			// path unescaped.
			var client = new RestClient("https://" + Global.apiAddress + "/orders/cancel/" + id + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.PUT);

			Console.WriteLine(client.Execute(request).Content);
		}

		public void IncludeProductInOrder(string orderId, List<ProductsSold> listIncludeProducts)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/orders/includeProduct/" + orderId + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.POST);

			// Each item's parameter names carry its index in the list.
			int i = 0;
			foreach (ProductsSold product in listIncludeProducts)
			{
				// For the second product, i is 1, which gives the key
				// ["ProductsSold"][1]["product_id"]. The four fields that follow use the same
				// index.
				request.AddParameter("[\"ProductsSold\"][" + i + "][\"product_id\"]", product.ProductId);
				request.AddParameter("[\"ProductsSold\"][" + i + "][\"variant_id\"]", product.VariantId);
				request.AddParameter("[\"ProductsSold\"][" + i + "][\"price\"]", product.Price);
				request.AddParameter("[\"ProductsSold\"][" + i + "][\"original_price\"]", product.OriginalPrice);
				request.AddParameter("[\"ProductsSold\"][" + i + "][\"quantity\"]", product.Quantity);
				i++;
			}

			Console.WriteLine(client.Execute(request).Content);
		}

		public void DeleteProductInOrder(string orderId, string productId)
		{
			// Both ids are placed in the path unescaped, order id first, then product id.
			var client = new RestClient("https://" + Global.apiAddress + "/orders/excludeProduct/" + orderId + "/" + productId + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.PUT);

			Console.WriteLine(client.Execute(request).Content);
		}
	}
}
