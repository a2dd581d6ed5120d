/*
 * Sends a diagnostic report to a remote HTTP endpoint in three steps. BeginReport posts the team
 * name and JSON metadata as multipart form data to the create URL and returns the Code from the
 * JSON reply. AddReportContent posts text as a file part under that id, and FinishReport posts an
 * empty request. Calls must follow that order, since the later two URLs embed the id returned by
 * the first.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrabeZa.AppService.Implementation.Logging
{
	public class CsiClient :ICsiClient
	{
		/// <summary>
		/// Base URL that each of the three requests extends with its own path.
		/// </summary>
		private const string _endpoint = "https://diagnostics.example/api/v2/report";
		private const string _teamName = "xv_win";

		private readonly HttpClient _httpClient;

		public CsiClient(HttpClient httpClient)
		{
			this._httpClient = httpClient;
		}

		public async Task<string> BeginReport(ReportMetadata metadata)
		{
			MultipartFormDataContent multipartContent = new MultipartFormDataContent();
			StringContent teamContent = new StringContent(_teamName);
			multipartContent.Add(teamContent, "team");

            StringContent metadataContent = new StringContent(JsonConvert.SerializeObject(metadata));

            multipartContent.Add(metadataContent, "meta");

			Uri requestUri =
			new Uri($"{_endpoint}/create");
			var result = await _httpClient.PostAsync(requestUri, multipartContent);

			CreateReportResponse createReportResponse = JsonConvert.DeserializeObject<CreateReportResponse>(
				await result.Content.ReadAsStringAsync());

			// This Code is the reportId that AddReportContent and FinishReport put into their
			// URLs.
			return createReportResponse.Code;
		}

        public async Task<bool> AddReportContent(string reportId, string diagnosticsContent)
		{
            MultipartFormDataContent multipartContent = new MultipartFormDataContent();
            StringContent content = new StringContent(diagnosticsContent);
			multipartContent.Add(content, "diagnostics", "diagnostics.txt");

            Uri requestUri =
            new Uri($"{_endpoint}/{reportId}/add");
            var result = await _httpClient.PostAsync(requestUri, multipartContent);

            return result.IsSuccessStatusCode;
        }

		public async Task<bool> FinishReport(string reportId)
		{
            Uri requestUri =
            new Uri($"{_endpoint}/{reportId}/finish");
            // No body is sent; the result depends only on the HTTP status code.
            var result = await _httpClient.PostAsync(requestUri, null);

            return result.IsSuccessStatusCode;
		}

		/// <summary>
		/// Shape of the create reply; only Code is read.
		/// </summary>
		internal record CreateReportResponse(string Result, string Code);
    }
}
