using System;

namespace DalneTo.Interface
{
    public class CalsaTix
    {
        public Exception Exception { get; set; }
        public string ExceptionCode { set; get; }

        public CalsaTix(Exception exception, string exceptionStr)
        {
            Exception = exception;
            ExceptionCode = exceptionStr;
        }
    }
}
