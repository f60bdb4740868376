/*
 * Abstract polled operation that reports whether it is done and how far it has progressed.
 */
namespace UnityCustom.Framework.CustomAsyncOperations
{
    public abstract class ICustomAsyncOperation
    {
        public abstract bool IsDone();
        public abstract float GetProgress();
    }
}
