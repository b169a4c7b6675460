using System;
using System.Collections.Generic;

using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Ref;

using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    /// <summary>
    /// 异步预编译自定义指标代码
    /// </summary>
    internal interface IBuildTimeSeriesAssemblyAsync
    {
        /// <summary>
        /// 异步编译自定义指标代码
        /// </summary>
        void BuildAsync(
            CIRef ciRef,
            bool forceRebuild,
            Action<CIRef, Option<CICompileError>> completed = null,
            Action<CIRef, Exception> failed = null
        );

        /// <summary>
        /// 一组自定义指标异步编译
        /// </summary>
        int BuildAsync(
            IReadOnlyList<CIRef> targets,
            Action<CIRef, Option<CICompileError>> completed,
            Action<CIRef, Exception> failed
        );

        /// <summary>
        /// 异步编译所有自定义指标
        /// </summary>
        int BuildAllAsync(
            Action<CIRef, Option<CICompileError>> completed,
            Action<CIRef, Exception> failed
        );
    }
}
