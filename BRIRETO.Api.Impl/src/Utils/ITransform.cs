namespace BRIRETO.Api.Impl.Utils
{
    internal interface ITransform<in TSource, out TResult>
    {
        TResult Transform(TSource source);
    }
}
