/*
 * Sends each JSON-RPC call over a new TCP connection to one fixed endpoint and reads back a single
 * typed response. The overload that takes a method name and arguments builds a request and hands
 * it to the request overload. That overload stamps the request with a process-wide sequential id,
 * writes it as JSON followed by a newline, and deserializes the reply from the same socket stream.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;

using AustinHarris.JsonRpc;
using Newtonsoft.Json;

namespace BrabeZa.Client.EngineProxy
{
	public class JsonRpcTcpClient : IJsonRpcClient
	{
		protected IPEndPoint ServiceEndpoint;

		public JsonRpcTcpClient (IPEndPoint serviceEndpoint)
		{
            Guard.NotNull(() => serviceEndpoint, serviceEndpoint);
			ServiceEndpoint = serviceEndpoint;
		}

		private static object idLock = new object();
		/// <summary>
		/// The counter is static and guarded by a static lock, so ids are unique across all
		/// instances in the process: the first call gets "1", the next "2".
		/// </summary>
		private static int id = 0;

		static Stream CopyAndClose (Stream inputStream)
		{
			const int readSize = 256;
			var buffer = new byte [readSize];
			var ms = new MemoryStream ();

			int count = inputStream.Read (buffer, 0, readSize);
			while (count > 0) {
				ms.Write (buffer, 0, count);
				count = inputStream.Read (buffer, 0, readSize);
			}

			ms.Position = 0;
			inputStream.Close ();
			return ms as Stream;
		}


		public JsonResponse<T> Invoke<T>(string method, object args)
		{
			var jsonRpc = new JsonRequest {
				Method = method,
                Params = args
			};

			return Invoke<T>(jsonRpc);
		}

		public JsonResponse<T> Invoke<T> (JsonRequest jsonRpc)
		{
			int requestId;
			lock (idLock) {
				requestId = (id = id + 1);
			}
			jsonRpc.Id = requestId.ToString ();
			// The connection is disposed when the method returns, after the reply has been read.
			using (var stcp = new TcpClient ()) {
				stcp.Connect (ServiceEndpoint);

				var jsprint = new JsonSerializer ();
				var tw = stcp.GetStream ();
				var stw = new StreamWriter (tw);

				jsprint.Serialize (stw, jsonRpc);
				stw.WriteLine ();
				// The writer buffers its output, so this flush pushes the request onto the socket
				// before the read below starts waiting for a reply.
				stw.Flush ();

				var sr = new StreamReader (tw);
				var jstr = jsprint.Deserialize<JsonResponse<T>> (new JsonTextReader (sr));

				return jstr;
			}
		}
	}
}
