using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

using LANNOLIX.Commands;

namespace LANNOLIX.NetworkSystem
{
    /// <summary>
    /// What a completion command reads of a finished request.
    /// </summary>
    public abstract class RestWorkerBase
    {
        private readonly IParamCommand<RestWorkerBase> _onComplete;
        protected bool _successful;
        protected string _responseBody;

        protected RestWorkerBase(IParamCommand<RestWorkerBase> onComplete)
        {
            _onComplete = onComplete;
        }

        public bool WasSuccessful() => _successful;
        public string GetResponseBody() => _responseBody;

        /// <summary>
        /// Hands this worker to the completion command, when one was given.
        /// </summary>
        public void Handle()
        {
            if (_onComplete != null)
                _onComplete.Execute(this);
        }
    }

    /// <summary>
    /// HTTP GET of one endpoint.
    /// </summary>
    public class RestWorker : RestWorkerBase
    {
        private static readonly HttpClient _client = new HttpClient();
        private readonly string _endPoint;

        public RestWorker(string endPoint, IParamCommand<RestWorkerBase> onComplete) : base(onComplete)
        {
            _endPoint = endPoint;
        }

        /// <summary>
        /// Coroutine that yields once a frame until the response is in. A status other than 2xx,
        /// or a request that cannot be made or times out, leaves WasSuccessful() false and throws
        /// nothing.
        /// </summary>
        public IEnumerator Send()
        {
            Task request = Get();
            while (!request.IsCompleted)
                yield return null;
            request.GetAwaiter().GetResult();
        }

        private async Task Get()
        {
            try
            {
                using (HttpResponseMessage response = await _client.GetAsync(_endPoint))
                {
                    _responseBody = await response.Content.ReadAsStringAsync();
                    _successful = response.IsSuccessStatusCode;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is UriFormatException || e is TaskCanceledException)
            {
                _successful = false;
            }
        }
    }
}
