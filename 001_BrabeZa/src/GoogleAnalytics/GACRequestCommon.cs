/*
 * Builds a Google Analytics hit as a dictionary of form fields and posts it to the collect
 * endpoint over HTTP. The constructor seeds the protocol version, tracking ID and client ID.
 * Derived classes then add their own keys to the shared _parameters dictionary and may set
 * _userAgent and _hitType. Send joins the parameters into a form-encoded body, posts it through
 * GetPOSTRequest and reports whether the response status was 200 OK. GetDumpString lists the
 * common fields as text for logging, and subclasses extend that listing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.IO;
using System.Linq;

namespace GoogleAnalytics
{
    /// <summary>
    /// Базовый класс отсылки сообщений на GOOGLE-АНАЛИТИКУ
    /// </summary>
    public class GACRequestCommon
    {
        // Данные отсылаются на современный ГОО-ГЛЕ-АНАЛИТИКУ
        public const string URL = "http://www.google-analytics.com/collect";

        // Версия ГА
        protected const string _version = "1";

        // ИД Трэк
        protected readonly string _trackingID;

        // ИД Клиента
        protected readonly string _clientID;

        // Общие параметры
        protected readonly IDictionary<string, string> _parameters;

        private readonly WebProxy _proxy;

        /// <summary>
        /// Empty by default, in which case no User-Agent header is sent; derived constructors
        /// assign it after the base constructor runs.
        /// </summary>
        protected string _userAgent;

        /// <summary>
        /// Not set here; derived constructors assign it and add it as the t parameter.
        /// </summary>
        protected string _hitType;

        /// <summary>
        /// Базоввый конструктор
        /// </summary>
        /// <param name="trackingID">ИД Трэк</param>
        /// <param name="clientID">ИД Клиента</param>
        /// <param name="proxy">Проски для отсылки данных</param>
        public GACRequestCommon(string trackingID, string clientID, WebProxy proxy = null)
        {
            _trackingID = trackingID;
            _clientID = clientID;
            _userAgent = string.Empty;
            _proxy = proxy;
            _parameters = new Dictionary<string, string>();
            // Adds the v, tid and cid keys. Dictionary.Add throws on a duplicate key, so derived
            // classes must not add these keys again.
            AddCommonParameters();
        }

        /// <summary>
        /// отсылка данных в ГА
        /// </summary>
        /// <param name="timeout">Таймаут на отсылку</param>
        /// <returns>true - если отослоано в ГА</returns>
        public bool Send(int timeout = 100000)
        {
            // The parameters are serialised only at send time, so keys added after construction
            // are included.
            string paramString = GetParamString(_parameters);
            HttpWebRequest request = GetPOSTRequest(paramString, timeout);
            // GetResponse throws WebException on network failures and error statuses. A false
            // result therefore comes only from a non-200 status that did not throw, such as 204.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            bool result = response.StatusCode == HttpStatusCode.OK;
            response.Close();
            return result;
        }

        /// <summary>
        /// Отсылаемые данные
        /// </summary>
        /// <param name="isSended">Были ли данные отосланы</param>
        /// <returns>Строка для отладки</returns>
        public virtual StringBuilder GetDumpString(bool isSended)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("GA version:\t\"v\"\t{0}", _version));
            sb.AppendLine(string.Format("Tracking ID:\t\"tid\"\t{0}", _trackingID));
            sb.AppendLine(string.Format("Client ID:\t\"cid\"\t{0}", _clientID));
            return sb;
        }

        private static string GetParamString(IDictionary<string, string> parameters)
        {
            StringBuilder result = new StringBuilder();
            // Produces key=value pairs joined by &, for example v=1&tid=X&cid=Y, in the
            // dictionary's enumeration order.
            for (int i = 0; i < parameters.Count; i++)
            {
                KeyValuePair<string, string> param = parameters.ElementAt(i);
                if (i != 0)
                {
                    result.Append("&");
                }
                // Only the value is escaped; keys are written as they are.
                string value = Uri.EscapeUriString(param.Value);
                result.Append(string.Format("{0}={1}", param.Key, value));
            }
            return result.ToString();
        }

        private HttpWebRequest GetPOSTRequest(string paramString, int timeout)
        {
            // препарируем строку данных в массив байт
            UTF8Encoding encoding = new UTF8Encoding();
            // The body is encoded as UTF-8 bytes, so ContentLength counts bytes rather than
            // characters.
            byte[] postData = encoding.GetBytes(paramString);
            // Создаем и конфигурируем объект реквеста
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // Each hit uses its own connection. Gzip or deflate replies are decompressed
            // automatically.
            request.KeepAlive = false;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (!string.IsNullOrEmpty(_userAgent))
            {
                request.UserAgent = _userAgent;
            }
            request.Timeout = timeout;
            request.Proxy = _proxy;
            // Длина строки с данными
            request.ContentLength = postData.Length;
            // Данные в реалквест
            Stream requestStream = null;
            try
            {
                requestStream = request.GetRequestStream();
                requestStream.Write(postData, 0, postData.Length);
                // Closing the stream completes the body. The request is returned before any
                // response is read, so the caller must call GetResponse.
                requestStream.Close();
                return request;
            }
            catch (WebException e)
            {
                // The stream is closed before the exception propagates to Send's caller.
                if (requestStream != null)
                {
                    requestStream.Close();
                }
                throw e;
            }
        }
        
        private void AddCommonParameters()
        {
            // These keys are the fields for protocol version, tracking ID and client ID, matching
            // the labels in GetDumpString.
            _parameters.Add("v", _version);
            _parameters.Add("tid", _trackingID);
            _parameters.Add("cid", _clientID);
        }
    }
}
