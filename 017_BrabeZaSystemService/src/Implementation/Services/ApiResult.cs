/*
 * Immutable pair of a result value and an integer error code, both set once in the constructor.
 */
namespace BrabeZa.SystemService.Implementation.Services
{
    public class ApiResult<T>
    {
        public ApiResult(T result, int error) {
            Result = result;
            Error = error;
        }
        public T Result { get;  }
        public int Error { get; }
    }
}
