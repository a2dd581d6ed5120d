/*
 * Sends JSON-RPC 2.0 calls to the engine over HTTP POST and returns the parsed response
 * synchronously. The public Invoke wraps the method and arguments in a request and builds a cold
 * observable. That observable assigns a fresh id, posts the JSON through a new RestSharp client,
 * and reports the parsed body or an error when the async HTTP task finishes. Invoke then blocks
 * until that first notification arrives. Transport failures become XvEngineUnavailableException,
 * and failures after the request is sent become XvEngineException. Ids come from a per-instance
 * counter, guarded by a lock and shared by all calls.
 */
using System;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using AustinHarris.JsonRpc;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Utils;
using RestSharp;

namespace BrabeZa.Client.EngineProxy.Transport
{
    public class JsonRpcHttpClient : IJsonRpcClient
    {
        public JsonRpcHttpClient(IRestClientFactory restClientFactory)
        {
            // A missing factory fails at construction rather than on the first call.
            _restClientFactory = restClientFactory ?? throw new ArgumentNullException(nameof(restClientFactory));
        }

        /// <summary>
        /// Blocks the calling thread until the response arrives, and Wait rethrows any error
        /// delivered to the observer. This method does not inspect the JSON-RPC error member of the
        /// returned JsonResponse; that is left to the caller.
        /// </summary>
        public JsonResponse<TResult> Invoke<TResult>(string method, object args)
        {
            // Scheduler.Immediate runs the scheduled work during subscription on the caller's
            // thread, so the request is sent before Wait begins waiting. The reply is handled on
            // whichever thread runs the task continuation.
            return Observable
                .FirstAsync(
                    Invoke<TResult>(method, args, Scheduler.Immediate))
                .Wait();
        }

        private IObservable<JsonResponse<TResult>> Invoke<TResult>(string method, object arg, IScheduler scheduler)
        {
            var jsonRpc = new JsonRpc20Request
                          {
                              Method = method,
                              Params = arg
                          };
            return Invoke<TResult>(jsonRpc, scheduler);
        }

        /// <summary>
        /// Nothing runs until subscription, and each subscription sends a new request. Disposing
        /// the subscription cancels only the scheduled item, not an HTTP request already started.
        /// </summary>
        private IObservable<JsonResponse<TResult>> Invoke<TResult>(JsonRequest jsonRpc, IScheduler scheduler)
        {
            return Observable.Create<JsonResponse<TResult>>(obs =>
                                                            {
                                                                return scheduler.Schedule(() =>
                                                                                          {
                                                                                              try
                                                                                              {
                                                                                                  int currentId;
                                                                                                  // The lock gives concurrent calls on one instance
                                                                                                  // distinct ids: the first call sends id 1, the next
                                                                                                  // sends 2, and so on.
                                                                                                  lock (IdLock)
                                                                                                  {
                                                                                                      currentId = ++_id;
                                                                                                  }

                                                                                                  // The id is written onto the request object itself,
                                                                                                  // so subscribing again with the same request
                                                                                                  // replaces its id.
                                                                                                  jsonRpc.Id = currentId.ToString();

                                                                                                  // A new client from the factory is used for every
                                                                                                  // call.
                                                                                                  var client = _restClientFactory.Create();
                                                                                                  var request = new RestRequest(Method.POST);
                                                                                                  request.AddParameter(
                                                                                                      "application/json",
                                                                                                      jsonRpc.ToJson(),
                                                                                                      ParameterType.RequestBody);
                                                                                                  // The continuation runs whether the task succeeded
                                                                                                  // or faulted. A faulted task makes task.Result
                                                                                                  // throw, and the catch below wraps that exception in
                                                                                                  // XvEngineException.
                                                                                                  client.ExecuteTaskAsync<string>(request).ContinueWith(task =>
                                                                                                                                                         {
                                                                                                                                                             try
                                                                                                                                                             {
                                                                                                                                                                 var response = task.Result;
                                                                                                                                                                 // Only transport-level failures are caught here. An
                                                                                                                                                                 // HTTP error status with a completed transport still
                                                                                                                                                                 // goes on to body parsing.
                                                                                                                                                                 var error = GetResponseError(response);
                                                                                                                                                                 if (error != null)
                                                                                                                                                                 {
                                                                                                                                                                     obs.OnError(error);
                                                                                                                                                                     return;
                                                                                                                                                                 }

                                                                                                                                                                 string responseBodyString;
                                                                                                                                                                 // StreamReader decodes the raw bytes as UTF-8 unless
                                                                                                                                                                 // a byte-order mark indicates another encoding.
                                                                                                                                                                 using (var stream = new StreamReader(new MemoryStream(response.RawBytes)))
                                                                                                                                                                 {
                                                                                                                                                                     responseBodyString = stream.ReadToEnd();
                                                                                                                                                                 }

                                                                                                                                                                 var responseBody = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse<TResult>>(responseBodyString);

                                                                                                                                                                 // Newtonsoft returns null for an empty string, and
                                                                                                                                                                 // this check reports that case as an Empty response
                                                                                                                                                                 // error.
                                                                                                                                                                 if (responseBody == null && string.IsNullOrEmpty(responseBodyString))
                                                                                                                                                                 {
                                                                                                                                                                     obs.OnError(new Exception("Empty response"));
                                                                                                                                                                 }

                                                                                                                                                                 obs.OnNext(responseBody);
                                                                                                                                                                 obs.OnCompleted();
                                                                                                                                                             }
                                                                                                                                                             catch (Exception ex)
                                                                                                                                                             {
                                                                                                                                                                 // Failures after the request is sent, including
                                                                                                                                                                 // deserialization errors, are wrapped with the full
                                                                                                                                                                 // exception text as the message.
                                                                                                                                                                 obs.OnError(new XvEngineException(ex.ToString(), ex));
                                                                                                                                                             }
                                                                                                                                                         });
                                                                                              }
                                                                                              catch (Exception e)
                                                                                              {
                                                                                                  // Failures before sending, such as those from the
                                                                                                  // factory or from serialization, reach the observer
                                                                                                  // unwrapped.
                                                                                                  obs.OnError(e);
                                                                                              }
                                                                                          });
                                                            });
        }

        /// <summary>
        /// Maps RestSharp transport outcomes to engine-unavailable errors. Completed and any other
        /// status return null, which means the body should be parsed.
        /// </summary>
        private Exception GetResponseError(IRestResponse response)
        {
            switch (response.ResponseStatus)
            {
                case ResponseStatus.Aborted:
                    return new XvEngineUnavailableException("Engine request was aborted");
                case ResponseStatus.Error:
                    // Keeps the underlying exception as the inner exception when RestSharp
                    // supplies one; otherwise puts ErrorMessage into the message text.
                    return response.ErrorException != null
                               ? new XvEngineUnavailableException("Error on engine request", response.ErrorException)
                               : new XvEngineUnavailableException($"Error on engine request: {response.ErrorMessage}");
                case ResponseStatus.TimedOut:
                    return new XvEngineUnavailableException("Engine request timed out");
                default:
                    return null;
            }
        }

        private readonly IRestClientFactory _restClientFactory;
        private readonly object             IdLock = new object();
        /// <summary>
        /// Incremented before use, so ids start at 1 and stay unique per instance until the counter
        /// overflows, when unchecked arithmetic wraps it to a negative value.
        /// </summary>
        private          int                _id    = 0;
    }
}
