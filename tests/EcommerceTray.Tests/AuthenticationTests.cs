/*
 * Checks the key cycle against the store: a first call gets a new access and refresh pair, a call
 * while the token is still good keeps it, and a call near expiry swaps both tokens for a new pair
 * that the store accepts.
 */
using System;
using EcommerceTray.Models;
using EcommerceTray.OtherRequests;
using Xunit;

namespace EcommerceTray.Tests
{
    public class AuthenticationTests
    {
        [Fact]
        public void NewKeysThenRefreshNearExpiry()
        {
            // default(DateTime) is 0001-01-01, long past, so any pair left in Global by another
            // test reads as expired.
            Global.expirationAcessToken = default(DateTime);
            Global.expirationRefreshToken = default(DateTime);

            Authentication.Authenticate();
            string firstToken = Global.acessToken, firstRefresh = Global.refreshToken;
            Assert.False(string.IsNullOrEmpty(firstToken));
            // The store sets access tokens to expire three hours ahead, so ten minutes is a loose
            // lower bound.
            Assert.True(Global.expirationAcessToken > DateTime.Now.AddMinutes(10));
            Assert.True(BrandRequests.BrandList().IsSuccessful);

            // A token that is still good is kept.
            Authentication.Authenticate();
            Assert.Equal(firstToken, Global.acessToken);

            // Near expiry the refresh token gets a new pair, which the store takes.
            Global.expirationAcessToken = DateTime.Now.AddMinutes(5);
            Authentication.Authenticate();
            Assert.NotEqual(firstToken, Global.acessToken);
            Assert.NotEqual(firstRefresh, Global.refreshToken);
            Assert.True(BrandRequests.BrandList().IsSuccessful);
        }
    }
}
