/*
 * Pairs a caught exception with a string code so both travel as one object.
 */
using System;

namespace DalneTo.Interface
{
    public class TyException
    {
        public Exception Exception { get; set; }
        public string ExceptionCode { set; get; }

        public TyException(Exception exception, string exceptionStr)
        {
            Exception = exception;
            ExceptionCode = exceptionStr;
        }
    }
}
