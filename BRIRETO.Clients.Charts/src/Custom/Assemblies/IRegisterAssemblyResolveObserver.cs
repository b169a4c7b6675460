/*
 * Exposes one parameterless Register method with no result, so failures can surface only as
 * exceptions.
 */
namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    /// <summary>
    /// 订阅AppDomain.CurrentDomain.AssemblyResolve事件接口
    /// </summary>
    internal interface IRegisterAssemblyResolveObserver
    {
        void Register();
    }
}
