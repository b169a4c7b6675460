/*
 * Sends a text-message request to an HTTP API and logs the reply. Process is the entry point. It
 * starts SendText, which issues a GET to the 'url' entry of AList with the 'apikey' entry as the
 * X-Apikey header, parses the JSON reply and keeps its message and request ID in private
 * properties. CheckResponse and GetPostBody combine that stored RequestID with the same key to
 * post a status query, so they carry a real ID only after a SendText reply has been parsed. Every
 * method catches its exceptions and logs them through MainForm.Log instead of rethrowing.
 */
using System;
using System.Diagnostics;

using System.Net.Http;

using GarvaNor;


namespace LantaNo.Vendors.Trumpia
{
    // *************************************************************************
    // https://dev.trumpia.com/api_doc/319/
    // *************************************************************************
    public class TrumpiaWorker : IDisposable
    {
        /// <summary>
        /// Message and RequestID hold the last reply from SendText. GetPostBody reads RequestID, so
        /// a status query built before any send carries an empty ID.
        /// </summary>
        private string Message { get; set; } = string.Empty;
        private string RequestID { get; set; } = string.Empty;

        /// <summary>
        /// Builds an HTML form text that names the check-response endpoint and holds the trimmed
        /// API key and the stored RequestID as field values. If building fails, the failure is
        /// logged and an empty string is returned.
        /// </summary>
        private string GetPostBody(string[] AList)
        {
            string result = string.Empty;

            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                string apiKey = SSLibrary.GetValue("apikey", AList).Trim();

                sb.AppendLine("<form method=\"post\" action=\"http://api.trumpia.com/http/v2/checkresponse\">");
                sb.AppendLine("    <input type=\"text\" name=\"apikey\" value=\"" + apiKey + "\"");
                sb.AppendLine("    <input type=\"text\" name=\"request_id\" value=\"" + RequestID + "\"");
                sb.AppendLine("</form>");

                result = sb.ToString();
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }

            return result;
        }


        /// <summary>
        /// Posts the form text from GetPostBody to the 'url' entry of AList and logs the raw
        /// response body. Being async void, it cannot be awaited by a caller, so exceptions after
        /// the first await are caught and logged here.
        /// </summary>
        private async void CheckResponse(string[] AList)
        {
            try
            {
                string apiKey = SSLibrary.GetValue("apikey", AList).Trim();
                string url = SSLibrary.GetValue("url", AList).Trim();
                // new Uri throws on an empty or relative url; the catch below logs it and no
                // request is sent.
                Uri theUri = new Uri(url);
                string body = GetPostBody(AList);
                var httpContent = new StringContent(body);

                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "CheckResponse: Begin");

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.TryAddWithoutValidation("X-Apikey", apiKey);
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Content-type", "applicatino/json");

                    HttpResponseMessage result = await client.PostAsync(theUri, httpContent);
                    string content= await result.Content.ReadAsStringAsync();

                    MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), content);
                }

                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "CheckResponse: Finished");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        public void Dispose()
        {
            try
            {
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        /// <summary>
        /// Requests the send with a GET on the 'url' entry of AList, so any message parameters must
        /// already be in that URL; the API key travels only in the X-Apikey header. The parsed
        /// reply sets Message and RequestID, and both are then logged.
        /// </summary>
        private async void SendText(string[] AList)
        {
            try
            {
                string apiKey = SSLibrary.GetValue("apikey", AList).Trim();
                string url = SSLibrary.GetValue("url", AList).Trim();

                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Trumpia Message Send: Start");

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.TryAddWithoutValidation("X-Apikey", apiKey);
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Content-type", "application/json");

                    HttpResponseMessage result = await client.GetAsync(url);
                    string content = await result.Content.ReadAsStringAsync();

                    // {"message":"Success! This message is now waiting to be sent.","request_id":"B7941E2C-744E-42A4-9DC5-66AFDBB04878"}
                    // { "requestId":"B7941E2C-744E-42A4-9DC5-66AFDBB04878","total_success_count":2}
                    dynamic json = Newtonsoft.Json.Linq.JObject.Parse(content);
                    // The two sample replies above name the ID request_id or requestId. A missing
                    // member on a dynamic JObject reads as null, so ?? falls through to the other
                    // spelling; with neither present RequestID becomes null. Message is null for
                    // replies shaped like the second sample, and a body that is not JSON makes
                    // Parse throw into the catch below.
                    RequestID = json.request_id ?? json.requestId;
                    Message = json.message;

                    MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), content);
                    MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Message: " + Message);
                    MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "RequestID: " + RequestID);
                }

                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Trumpia Message Send: Finished");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        /// <summary>
        /// SendText is async void, so it returns at its first await and Process returns before the
        /// reply arrives. The catch here only sees exceptions raised before that point; SendText
        /// logs later ones itself.
        /// </summary>
        public void Process(string[] AList)
        {
            try
            {
                SendText(AList);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }
    }
}
