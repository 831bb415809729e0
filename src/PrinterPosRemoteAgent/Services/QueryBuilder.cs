/*
 * Builds the query string of a Realtime Database REST request: an initial query followed by the
 * OAuth access token (access_token) and the user's ID token (auth), each only when given.
 */
using System;
using System.Collections.Generic;

namespace PrinterPosRemoteAgent.Services
{
    public class QueryBuilder
    {
        private readonly List<string> parameters = new();

        public static QueryBuilder New(string initialQuery = "", string accessToken = "", string firebaseToken = "")
        {
            var queryBuilder = new QueryBuilder();
            if (!string.IsNullOrWhiteSpace(initialQuery))
            {
                queryBuilder.parameters.Add(initialQuery.TrimStart('?', '&'));
            }
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                queryBuilder.parameters.Add("access_token=" + Uri.EscapeDataString(accessToken));
            }
            if (!string.IsNullOrWhiteSpace(firebaseToken))
            {
                queryBuilder.parameters.Add("auth=" + Uri.EscapeDataString(firebaseToken));
            }
            return queryBuilder;
        }

        public string ToQueryString() => string.Join("&", parameters);
    }
}
