/*
 * Pairs a result value of any type with a TyException, both set by the constructor but still
 * publicly settable.
 */
namespace DalneTo.Interface
{
    public class CommonResult<T>
    {
        public T Result { set; get; }
        
        public TyException Exception { get; set; }

        public CommonResult(T result,TyException exception)
        {
            this.Result = result;
            this.Exception = exception;
        }
    }
}
