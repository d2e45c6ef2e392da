namespace DalneTo.Interface
{
    public class CommonResult<T>
    {
        public T Result { set; get; }
        
        public CalsaTix Exception { get; set; }

        public CommonResult(T result,CalsaTix exception)
        {
            this.Result = result;
            this.Exception = exception;
        }
    }
}
