using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace EcommerceTray.OtherRequests
{
	public class AuthenticationRequests
	{
		public static IRestResponse GenerateKeys()
		{
			// No access token is used here because this call is what issues one. A missing key,
			// secret or code is sent as an empty value rather than being omitted.
			var client = new RestClient("https://" + Global.apiAddress + "/auth");
			client.Timeout = -1;
			var request = new RestRequest(Method.POST);
			request.AddParameter("consumer_key", Global.consumerKey ?? "");
			request.AddParameter("consumer_secret", Global.consumerSecret ?? "");
			request.AddParameter("code", Global.code ?? "");

			var response = client.Execute(request);

			// A transport failure sets ErrorException, and Content is then of no use. Both levels
			// of the message are logged for diagnosis.
			if (response.ErrorException != null)
			{
				Log.AddLog(response.ErrorException.Message);
				if (response.ErrorException.InnerException != null)
					Log.AddLog(response.ErrorException.InnerException.Message);
			}

			Log.AddLog(response.StatusCode.ToString());
			Log.AddLog(response.StatusDescription);
			return response;
		}

		public static IRestResponse UpdateKeys(string refreshToken)
		{
			// A GET with the refresh token in the query returns a new token pair.
			var client = new RestClient("https://" + Global.apiAddress + "/auth?refresh_token=" + refreshToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}
	}

	public class BrandRequests
	{
		/// <summary>
		/// Método que retorna uma listagem de todas as marcas cadastradas
		/// na conta da loja.
		/// </summary>
		/// <returns></returns>
		public static IRestResponse BrandList()
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products/brands/?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que retorna a marca passada como parametro.
		/// </summary>
		/// <param name="name">Nome da marca que queremos consultar.</param>
		/// <returns></returns>
		public static IRestResponse GetBrandByName(string name)
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products/brands/?access_token=" + Global.acessToken + "&brand=" + Uri.EscapeDataString(name));
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que irá buscar uma marca através do Id passado como parametro.
		/// </summary>
		/// <param name="id">Identificador da marca que queremos consultar.</param>
		/// <returns></returns>
		public static IRestResponse GetBrandById(long id)
		{
			RestClient client = new RestClient($"https://{Global.apiAddress}/products/brands/{id}?access_token={Global.acessToken}");
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que cria uma nova marca na loja integrada.
		/// </summary>
		/// <param name="brand">Marca e seus atributos.</param>
		/// <returns></returns>
		public static IRestResponse NewBrand(Models.Brand brand)
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products/brands/?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.POST);
			string jsonString = JsonConvert.SerializeObject(brand);
			request.AddJsonBody(jsonString);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que atualiza uma marca cadastrada na loja integrada.
		/// </summary>
		/// <param name="id">Identificador da marca que queremos editar, que é unico em toda plataforma da loja integrada.</param>
		/// <param name="brand">Marca e seus atributos.</param>
		/// <returns></returns>
		public static IRestResponse UpdateBrand(long id, Models.Brand brand)
		{
			RestClient client = new RestClient($"https://{Global.apiAddress}/products/brands/{id}?access_token={Global.acessToken}");
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.PUT);
			string jsonString = JsonConvert.SerializeObject(brand);
			request.AddJsonBody(jsonString);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que irá excluir uma marca com o Id passado como parametro.
		/// </summary>
		/// <param name="id">Identificador da marca que queremos que seja excluida.</param>
		/// <returns></returns>
		public static IRestResponse DeleteBrand(long id)
		{
			RestClient client = new RestClient($"https://{Global.apiAddress}/products/brands/{id}?access_token={Global.acessToken}");
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.DELETE);
			IRestResponse response = client.Execute(request);

			return response;
		}
	}

	public class CategoryRequests
	{
		//Listagem de categorias
		public static IRestResponse CategoryList(int page)
		{
			RestClient client = new RestClient($"https://{Global.apiAddress}/categories/?access_token={Global.acessToken}&page={page}");
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		public static IRestResponse NewCategory(Models.Category categoria)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/categories/?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.POST);
			// Null properties are omitted, as in NewProduct.
			string jsonString = JsonConvert.SerializeObject(categoria, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
			request.AddJsonBody(jsonString);
			IRestResponse response = client.Execute(request);
			return response;
		}

		public static IRestResponse GetCategoryByNameAndParentCategory(string name, string parentCategory)
		{
			// The name is encoded, the parent id is not. A null parentCategory sends an empty parent_id.
			var client = new RestClient("https://" + Global.apiAddress + "/categories/?access_token=" + Global.acessToken + "&name=" + Uri.EscapeDataString(name) + "&parent_id=" + parentCategory);
			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		public static IRestResponse ConsultCategoryInformation(string id)
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/categories/" + id + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		public static IRestResponse UpdateCategory(string id, Dictionary<string, object> dictionary)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/categories/" + id + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.PUT);
			// The changes are wrapped under a "Category" key.
			string jsonString = "{ \"Category\":" + JsonConvert.SerializeObject(dictionary) + "}";
			request.AddJsonBody(jsonString);
			IRestResponse response = client.Execute(request);
			return response;
		}

		/// <summary>
		/// Método que deleta a categoria passada como parametro
		/// </summary>
		/// <param name="id">Identificador da categoria a ser deletado</param>
		/// <returns>O response se o sucesso ou não da requisição</returns>
		public static IRestResponse DeleteCategory(long id)
		{
			var client = new RestClient($"https://{Global.apiAddress}/categories/{id}?access_token={Global.acessToken}");
			client.Timeout = -1;
			var request = new RestRequest(Method.DELETE);
			IRestResponse response = client.Execute(request);
			return response;
		}

		public static IRestResponse GetCategoryByName(string name)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/categories/?access_token=" + Global.acessToken + "&name=" + Uri.EscapeDataString(name));
			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}
	}

	public class CustomerRequests
	{
		public static IRestResponse GetCustomers()
		{
			var client = new RestClient("https://" + Global.apiAddress + "/customers?access_token=" + Global.acessToken);
			// This returns only customers created on or after the local date ten days back. For
			// example, on the 20th of a month it sends the 10th as yyyy-MM-dd.
			client.AddDefaultQueryParameter("created", DateTime.Now.AddDays(-10).ToString("yyyy-MM-dd"));
			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);
			return response;
		}

		public static IRestResponse GetCustomer(string customerId)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/customers/" + customerId + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}
	}
}
