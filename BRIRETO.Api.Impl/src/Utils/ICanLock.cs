namespace BRIRETO.Api.Impl.Utils
{
    internal interface ICanLock
    {
        bool Get();
    }
}
