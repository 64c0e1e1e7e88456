/*
 * Deserializes the platform's authentication replies and keeps the resulting tokens in Global,
 * where the request classes read them. Authenticate checks the expiry dates held in Global and
 * picks one of two paths: it generates new keys, or it renews the tokens with the stored refresh
 * token. It then copies the new tokens and dates back into Global. Any exception is logged instead
 * of thrown.
 */
using EcommerceTray.OtherRequests;
using Newtonsoft.Json;
using System;

namespace EcommerceTray.Models
{
	public class Authentication
	{
		[JsonProperty("consumer_key")]
		public string ConsumerKey { get; set; }

		[JsonProperty("consumer_secret")]
		public string ConsumerSecret { get; set; }

		[JsonProperty("message")]
		public string Message { get; set; }

		[JsonProperty("code")]
		public int Code { get; set; }

		[JsonProperty("access_token")]
		public string AcessToken { get; set; }

		[JsonProperty("refresh_token")]
		public string RefreshToken { get; set; }

		[JsonProperty("date_expiration_access_token")]
		public DateTime DateExpirationAccessToken { get; set; }

		[JsonProperty("date_expiration_refresh_token")]
		public DateTime DateExpirationRefreshToken { get; set; }

		[JsonProperty("date_activated")]
		public DateTime DateActivated { get; set; }

		[JsonProperty("api_host")]
		public string ApiHost { get; set; }

		[JsonProperty("store_id")]
		public string StoreId { get; set; }

		public static void Authenticate()
		{
			try
			{
				Authentication auth = new Authentication();

				// Year 1 is the default DateTime, so an unset expiry forces new keys. A refresh
				// token within ten minutes of expiring does the same: expiry 10:05 with the clock
				// at 10:00 gives 10:05 <= 10:10.
				if (Global.expirationRefreshToken.Year == 1 || Global.expirationAcessToken.Year == 1 ||
					Global.expirationRefreshToken <= DateTime.Now.AddMinutes(10))
				{
					auth = NewAuthentication();
					SaveAuthentication(auth);
					Log.AddLog("Autenticação nova realizada.");
				}
				else if (Global.expirationAcessToken <= DateTime.Now.AddMinutes(10))
				{
					// This branch is reached only while the refresh token is still valid, so that
					// token can renew an access token that falls inside the same ten-minute
					// window.
					auth = UpdateAuthentication(Global.refreshToken);
					SaveAuthentication(auth);
					Log.AddLog("Autenticação atualizada.");
				}
			}
			catch (Exception ex)
			{
				Log.AddLog($"Erro ao tentar realizar a autenticação. Confira se a URL e o token estão corretos. - {ex}");
			}
		}

		private static void SaveAuthentication(Authentication auth)
		{
			// A reply that deserializes without dates stores year-1 values here, which sends the
			// next Authenticate call down the new-keys branch.
			Global.expirationAcessToken = auth.DateExpirationAccessToken;
			Global.expirationRefreshToken = auth.DateExpirationRefreshToken;
			Global.refreshToken = auth.RefreshToken;
			Global.acessToken = auth.AcessToken;
		}

		private static Authentication NewAuthentication()
		{
			return JsonConvert.DeserializeObject<Authentication>(AuthenticationRequests.GenerateKeys().Content);
		}

		private static Authentication UpdateAuthentication(string refreshToken)
		{
			return JsonConvert.DeserializeObject<Authentication>(AuthenticationRequests.UpdateKeys(refreshToken).Content);
		}
	}
}
