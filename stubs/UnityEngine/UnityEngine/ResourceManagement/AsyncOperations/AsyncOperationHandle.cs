// Stand-in for UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<T>: an already-finished load.
namespace UnityEngine.ResourceManagement.AsyncOperations;

public partial struct AsyncOperationHandle<T>
{
    public AsyncOperationHandle(T result) { Result = result; }
    public T Result { get; }
    public T WaitForCompletion() => Result;
}
