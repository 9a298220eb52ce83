/*
 * Wraps a call outcome: a success carrying a T, or a failure with error code, HTTP status,
 * description and error list, tagged with a correlation id by the static factories. Building a
 * failure checks the status and code against the shared lists in OpenBankingResultBase. Any value
 * not in those lists is written to ParsingError, which throws under tests and asserts otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Valdafen.OpenBanking.Interface
{
    public class OpenBankingResult<T> : OpenBankingResultBase, IOpenBankingResult
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T _returnValue;

        /// <summary>
        /// Success path: HttpStatusCode is 0 while ErrorCode and Errors stay null, so Errors is
        /// only usable on failures.
        /// </summary>
        private OpenBankingResult(T returnValue)
        {
            _returnValue = returnValue;
            Success = true;
            HttpStatusCode = 0;
        }

        /// <summary>
        /// Copies code, status and description but not Errors, which starts empty; the caller sets
        /// the correlation id.
        /// </summary>
        private OpenBankingResult(IOpenBankingResult openBankingResult)
            : this(openBankingResult.ErrorCode, openBankingResult.HttpStatusCode, openBankingResult.ErrorDescription)
        {
        }

        private OpenBankingResult(string errorCode, int httpCode, string errorDescription)
        {
            _returnValue = default;
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
            HttpStatusCode = httpCode;
            Success = false;
            Errors = new List<string>();

            // ExpectedHttpCode holds no 0, so a result of 0 means not found; for example, 418
            // appends "UnExpected httpcode : 418".
            var expectedHttpCode = ExpectedHttpCode.FirstOrDefault(s => s == httpCode);
            if (expectedHttpCode == 0)
            {
                ParsingError += $"UnExpected httpcode : {httpCode}";
            }

            // A null or unlisted code returns null; "" is listed, so an empty code passes. The two
            // messages are appended without a separator.
            var expectedErrotCode = ExpectedErrorCode.FirstOrDefault(s => s == errorCode);
            if (expectedErrotCode == null)
            {
                ParsingError += $"UnExpected errorcode : {errorCode}";
            }

            if (!string.IsNullOrEmpty(ParsingError))
            {
                // A stack trace containing ".Test." turns a mismatch into an ArgumentException;
                // otherwise Debug.Fail acts only in DEBUG builds, and the result is still built.
                if (Environment.StackTrace.Contains(".Test."))
                {
                    throw new ArgumentException(ParsingError);
                }

                Debug.Fail(ParsingError);
            }
        }

        /// <summary>
        /// The chained constructor validates first; a null errors list then becomes an empty one.
        /// </summary>
        public OpenBankingResult(string errorCode, int httpCode, string errorDescription, IList<string> errors) : this(
            errorCode, httpCode, errorDescription)
        {
            Errors = errors ?? new List<string>();
        }

        public string ErrorDescription { get; }

        public string ParsingError { get; }

        public T ReturnValue => _returnValue;

        public bool Success { get; set; }

        public int HttpStatusCode { get; }

        public string ErrorCode { get; }

        public IList<string> Errors { get; }

        public string CorrelationId { get; private set; }

        public static OpenBankingResult<T> Ok(T returnValue, string correlationId)
        {
            return new OpenBankingResult<T>(returnValue).WithCorrelationId(correlationId);
        }

        /// <summary>
        /// Sets the correlation id and returns the same instance, so each factory can chain it
        /// after construction.
        /// </summary>
        private OpenBankingResult<T> WithCorrelationId(string correlationId)
        {
            CorrelationId = correlationId;
            return this;
        }

        public static OpenBankingResult<T> Fail(IOpenBankingResult result)
        {
            return new OpenBankingResult<T>(result).WithCorrelationId(result.CorrelationId);
        }

        public static OpenBankingResult<T> Fail(string aiiaErrorCode, string errorDescription, int httpCode,
            string correlationId)
        {
            return new OpenBankingResult<T>(aiiaErrorCode, httpCode, errorDescription).WithCorrelationId(correlationId);
        }

        public static OpenBankingResult<T> Fail(string aiiaErrorCode, string errorDescription, IList<string> errors,
            int httpCode, string correlationId)
        {
            return new OpenBankingResult<T>(aiiaErrorCode, httpCode, errorDescription, errors).WithCorrelationId(
                correlationId);
        }


        /// <summary>
        /// Both -1 and "Config_InvalidConfig" are in the lists, so validation passes; CorrelationId
        /// stays null.
        /// </summary>
        public static OpenBankingResult<T> InvalidConfig()
        {
            return new OpenBankingResult<T>("Config_InvalidConfig", -1, "");
        }
    }

    /// <summary>
    /// Its protected constructor allows only derived classes; because the class is non-generic, one
    /// copy of these static lists is shared by every T.
    /// </summary>
    public class OpenBankingResultBase
    {
        protected OpenBankingResultBase()
        {
        }

        protected static readonly IList<int> ExpectedHttpCode = new List<int>
        {
            -1, 400, 403, 401, 404, 504, 500, 503
        };

        protected static readonly IList<string> ExpectedErrorCode = new List<string>
        {
            "invalid_grant",
            "invalid_client",
            "invalid_request",
            "unsupported_grant_type",
            "ConsentMissing",
            "",
            "Config_InvalidConfig",
            "Error in Culture",
        };
    }
}
