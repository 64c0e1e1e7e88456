using System.Collections.Generic;
using EcommerceTray.Models;
using Newtonsoft.Json;
using RestSharp;

namespace EcommerceTray.Product.ProductVariation
{
	public static class ProductImageRequests
	{
		/// <summary>
		/// This posts images for a product, although the log text calls it a subproduct.
		/// </summary>
		public static IRestResponse NewProductImage(string id, Dictionary<string, string> dictionary)
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products/" + id + "/images?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.POST);
			string jsonString = "{\"Images\": " + JsonConvert.SerializeObject(dictionary) + "}";
			Log.AddLog("Json inclusão subproduto: " + jsonString);
			request.AddJsonBody(jsonString);
			IRestResponse response = client.Execute(request);
			return response;
		}
	}

	public static class ProductVariationImageRequests
	{
		public static IRestResponse NewProductVariationImage(string id, Dictionary<string, string> dictionary)
		{
			// Variant images use the /variants/ path rather than /products/variants/.
			RestClient client = new RestClient("https://" + Global.apiAddress + "/variants/" + id + "/images?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.POST);
			string jsonString = "{\"Images\": " + JsonConvert.SerializeObject(dictionary) + "}";
			request.AddJsonBody(jsonString);
			Log.AddLog(jsonString);
			IRestResponse response = client.Execute(request);
			return response;
		}
	}

	public static class ProductVariationRequests
	{
		/// <summary>
		/// Esse método retorna a listagem de todos os sub produtos da conta
		/// da loja integrada.
		/// </summary>
		/// <returns></returns>
		public static IRestResponse ProductVariationsList()
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/products/variants/?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que faz uma busca de todos os subprodutos filtrados pelo nome, cor, tamanho e produto passados como parâmetro.
		/// </summary>
		/// <param name="name">Nome do produto.</param>
		/// <param name="color">Cor do subproduto.</param>
		/// <param name="size">Tamanho do subproduto.</param>
		/// <param name="productId">Identificador do produto pai.</param>
		/// <returns></returns>
		public static IRestResponse FilterProductVariationByNameAndSku(string name, string color, string size, string productId)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/products/variants/?access_token=" + Global.acessToken);
			client.AddDefaultQueryParameter("name", name);
			// The color is trimmed but the size is not. When only one value is present it always
			// goes into value_1, so a size-only search uses the same slot as a color-only one.
			// When both are empty, the search filters only by name and product_id.
			if ((!string.IsNullOrWhiteSpace(color)) && (!string.IsNullOrWhiteSpace(size)))
			{

				client.AddDefaultQueryParameter("value_1", color.Trim());
				client.AddDefaultQueryParameter("value_2", size);
			}
			else if ((!string.IsNullOrWhiteSpace(color)) && (string.IsNullOrWhiteSpace(size)))
			{
				client.AddDefaultQueryParameter("value_1", color.Trim());
			}
			else if ((!string.IsNullOrWhiteSpace(size)) && (string.IsNullOrWhiteSpace(color)))
			{
				client.AddDefaultQueryParameter("value_1", size);
			}
			// This is added unconditionally, so a null productId still sends the key.
			client.AddDefaultQueryParameter("product_id", productId);
			client.Timeout = -1;
			var request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que retorna as informações detalhadas de determinado sub produto.
		/// </summary>
		/// <param name="id">Identificador do sub produto que queremos consultar as informações.</param>
		/// <returns></returns>
		public static IRestResponse ConsultProductVariationInformation(long id)
		{
			RestClient client = new RestClient($"https://{Global.apiAddress}/products/variants/{id}?access_token={Global.acessToken}");
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.GET);
			IRestResponse response = client.Execute(request);

			return response;
		}

		/// <summary>
		/// Método que registra um novo sub produto na plataforma.
		/// </summary>
		/// <param name="productVariation">Objeto sub produto que terá suas informações extraídas e colocadas no body da requisição</param>
		/// <returns></returns>
		public static IRestResponse NewProductVariation(Models.ProductVariation productVariation)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/products/variants/?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.POST);
			// Unlike NewProduct, nulls are not ignored here, so every null property is sent as
			// null.
			string jsonString = JsonConvert.SerializeObject(productVariation, Formatting.None);
			Log.AddLog("Json inclusão subproduto: " + jsonString);
			request.AddJsonBody(jsonString);
			IRestResponse response = client.Execute(request);
			return response;
		}

		public static IRestResponse UpdateVariationProduct(string id, Dictionary<string, object> dictionary)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/products/variants/" + id + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.PUT);
			// The changes are wrapped under a "Variant" key, so the dictionary keys must be
			// variant field names.
			string jsonString = "{\"Variant\":" + JsonConvert.SerializeObject(dictionary) + "}";
			request.AddJsonBody(jsonString);
			Log.AddLog(jsonString);
			IRestResponse response = client.Execute(request);
			return response;
		}

		/// <summary>
		/// This sends the same request as ProductVariationImageRequests.NewProductVariationImage.
		/// </summary>
		public static IRestResponse UpdateCreateImages(string id, Dictionary<string, string> dictionary)
		{
			RestClient client = new RestClient("https://" + Global.apiAddress + "/variants/" + id + "/images?access_token=" + Global.acessToken);
			client.Timeout = -1;
			RestRequest request = new RestRequest(Method.POST);
			string jsonString = "{\"Images\": " + JsonConvert.SerializeObject(dictionary) + "}";
			request.AddJsonBody(jsonString);
			Log.AddLog(jsonString);
			IRestResponse response = client.Execute(request);
			return response;
		}

		/// <summary>
		/// Método que deleta o sub produto passado como parametro
		/// </summary>
		/// <param name="id">Identificador do produto a ser deletado</param>
		/// <returns>O response se o sucesso ou não da requisição</returns>
		public static IRestResponse DeleteProductVariation(string id)
		{
			var client = new RestClient("https://" + Global.apiAddress + "/products/variants/" + id + "?access_token=" + Global.acessToken);
			client.Timeout = -1;
			var request = new RestRequest(Method.DELETE);
			IRestResponse response = client.Execute(request);
			return response;
		}
	}
}
