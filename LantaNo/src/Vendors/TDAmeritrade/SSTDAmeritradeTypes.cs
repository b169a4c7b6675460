using System;
using System.Collections.Generic;

namespace LantaNo.Vendors.TDAmeritrade
{
    // Token reply of the OAuth2 sign-in (SSOauth2), passed on in the login command.
    public class SSAuthorizationCode
    {
        public string access_token { get; set; }
    }

    // User principals reply: the accounts and the streamer's address and login values.
    public class SSUserPrinciplesClass
    {
        public class Account
        {
            public string accountId { get; set; }
            public string company { get; set; }
            public string segment { get; set; }
            public string accountCdDomainId { get; set; }
        }

        public class StreamerInfo
        {
            public string streamerBinaryUrl { get; set; }
            public string streamerSocketUrl { get; set; }
            public string token { get; set; }
            public DateTime tokenTimestamp { get; set; }
            public string userGroup { get; set; }
            public string accessLevel { get; set; }
            public string acl { get; set; }
            public string appId { get; set; }
        }

        public class RootObject
        {
            public List<Account> accounts { get; set; } = new List<Account>();
            public StreamerInfo streamerInfo { get; set; } = new StreamerInfo();
        }
    }

    public class SSLoginClass
    {
    }

    // Streamer request list; a new one holds the one request the login fills in.
    public class SSRequestClass
    {
        public class Parameters
        {
            public string credential { get; set; }
            public string token { get; set; }
            public string version { get; set; }
        }

        public class Request
        {
            public string service { get; set; }
            public string command { get; set; }
            public int requestid { get; set; }
            public string account { get; set; }
            public string source { get; set; }
            public Parameters parameters { get; set; } = new Parameters();
        }

        public Request[] requests { get; set; } = { new Request() };
    }

    // One candle of the price history reply; datetime is epoch milliseconds.
    public class SSAmeritradeBar
    {
        public double open { get; set; }
        public double high { get; set; }
        public double low { get; set; }
        public double close { get; set; }
        public long volume { get; set; }
        public long datetime { get; set; }
    }
}
