using EcommerceTray.Product.ProductVariation;
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Generic;

namespace EcommerceTray.Product
{
	/// <summary>
	/// Wraps the product endpoints. Each call builds its URL from Global.apiAddress and
	/// Global.acessToken at call time, so Authentication.Authenticate must have run first for the
	/// token to be current.
	/// </summary>
	public class ProductRequests
	{
		/// <summary>
		/// Esse método retorna a listagem de todos os produtos da loja
		/// </summary>
		/// <returns></returns>
		public static IRestResponse ListProducts()
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products?access_token=" + Global.acessToken);
			// A timeout of -1 lets the call wait with no limit, so a stalled server blocks the
			// calling thread. This is repeated for every request in these classes.
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		public static IRestResponse FilterProductByNameAndBrand(string brand, string name = null, string reference = null)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/products/?access_token=" + Global.acessToken);
			client.AddDefaultQueryParameter("brand", brand);

			// Only one of name or reference is sent, chosen by Global.filterByProductName. The
			// other argument is ignored even if the caller supplied it.
			if (Global.filterByProductName == true)
				client.AddDefaultQueryParameter("name", name);

			else
				client.AddDefaultQueryParameter("reference", reference);

			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que retorna as informações detalhadas de determinado produto.
		/// </summary>
		/// <param name="id">Identificador do produto que queremos consultar as informações.</param>
		/// <returns></returns>
		public static IRestResponse ConsultProductInformation(string id)
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products/" + id + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que registra um novo produto na plataforma.
		/// </summary>
		/// <param name="produto">Objeto produto que terá suas informações extraídas e colocadas no body da requisição</param>
		/// <returns></returns>
		public static IRestResponse NewProduct(Models.Product produto)
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.POST);
			// Null properties are left out of the body so the platform does not receive empty
			// fields for values the product lacks.
			string jsonString = JsonConvert.SerializeObject(produto, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
			request.AddJsonBody(jsonString);
			Log.AddLog("Json inclusão produto:" + jsonString);
			IRestResponse response = client.Execute(request);
			return response;
		}

		public static IRestResponse UpdateProduct(string id, Dictionary<string, object> dictionary)
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products/" + id + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.PUT);
			// The dictionary is wrapped under a "Product" key, so its keys must be the platform's
			// field names. Only the fields present are changed.
			string jsonString = "{\"Product\":" + JsonConvert.SerializeObject(dictionary) + "}";
			Log.AddLog(jsonString);
			request.AddJsonBody(jsonString);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// This sends the same request to the same URL as ProductImageRequests.NewProductImage, but
		/// without the log prefix.
		/// </summary>
		public static IRestResponse UpdateCreateImages(string id, Dictionary<string, string> dictionary)
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products/" + id + "/images?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.POST);
			// The dictionary is serialised as a flat object of string pairs under "Images".
			string jsonString = "{\"Images\": " + JsonConvert.SerializeObject(dictionary) + "}";
			request.AddJsonBody(jsonString);
			Log.AddLog(jsonString);
			IRestResponse response = client.Execute(request);
			return response;
		}

		/// <summary>
		/// Método que deleta o produto passado como parametro
		/// </summary>
		/// <param name="id">Identificador do produto a ser deletado</param>
		/// <returns>O response se o sucesso ou não da requisição</returns>
		public static IRestResponse DeleteProduct(long id)
		{
			RestClient client = new RestClient($"https://{Global.apiAddress}/products/{id}?access_token={Global.acessToken}");
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.DELETE);
			IRestResponse response = client.Execute(request);
			return response;
		}
	}
}
