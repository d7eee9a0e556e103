// Stand-in for the Facebook SDK for Unity: the result interfaces handed to callbacks, and one class
// that implements them all. RawResult is ResultDictionary as JSON; ToString() gives RawResult.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Facebook.Unity {

    public interface IResult {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppInviteResult : IResult { }

    internal class Result : ILoginResult, IGraphResult, IShareResult, IAppInviteResult {
        public string Error { get; init; }
        public bool Cancelled { get; init; }
        public string RawResult { get; }
        public IDictionary<string, object> ResultDictionary { get; }
        public AccessToken AccessToken { get; init; }

        public Result(IDictionary<string, object> dictionary) {
            ResultDictionary = dictionary;
            RawResult = JsonConvert.SerializeObject(dictionary);
        }

        public static Result Failed(string message) =>
            new Result(new Dictionary<string, object> { { "error", message } }) { Error = message };

        public override string ToString() => RawResult;
    }
}
