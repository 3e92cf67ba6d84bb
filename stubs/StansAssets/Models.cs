// Stand-in for Stan's Assets SA.Common.Models (Result, Error) and SA.Common.Util.IdFactory, written from the game's callers (not the vendor's code).
namespace SA.Common.Models
{
    public class Error
    {
        public Error(int code, string message) { Code = code; Message = message; }

        public int Code { get; }
        public string Message { get; } = "";
    }

    /// <summary>A plugin call's outcome: succeeded unless it carries an Error.</summary>
    public class Result
    {
        public Result(Error error) { Error = error; }

        public Error Error { get; protected set; }
        public bool IsSucceeded => Error == null;
    }
}

namespace SA.Common.Util
{
    public static class IdFactory
    {
        static int last;

        /// <summary>A fresh id on each read.</summary>
        public static int NextId => ++last;

        internal static void ResetStandIn() { last = 0; }
    }
}
