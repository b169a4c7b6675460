/*
 * Loads contracts page by page and turns the event-based contracts load API into awaitable tasks.
 * LoadAllPagesAsync keeps calling LoadNextPageAsync, which derives the next skip offset from the
 * previous PageContext and requests up to 1,000 contracts through LoadPageAsync. LoadPageAsync
 * listens on ContractLoadReceived and completes when the response with its request ID arrives. A
 * short page, a timeout or a cancellation leads to a completed, empty PageContext, which ends the
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Contracts.Load.Request;
using BRIRETO.Api.Utils;

namespace BRIRETO.Clients.WinForms.Classes
{
    internal sealed class ContractLoad
    {
        private static readonly TimeSpan DefaultLoadTimeout = TimeSpan.FromSeconds(10);

        public static async Task<IReadOnlyList<IContract>> LoadAllPagesAsync(
            ITalriTia client,
            IContractLoadExpression expression,
            CancellationToken cancellationToken = default)
        {
            PageContext pageContext = null;
            List<IContract> contracts = new List<IContract>();
            // The first pass runs with a null context, and the loop stops only when a completed
            // page comes back; its empty list adds nothing.
            while (pageContext == null || !pageContext.IsCompleted) {
                pageContext = await LoadNextPageAsync(
                    client,
                    expression,
                    null,
                    pageContext,
                    cancellationToken);
                contracts.AddRange(pageContext.Contracts);
            }

            return contracts;
        }

        public static async Task<PageContext> LoadNextPageAsync(
            ITalriTia client,
            IContractLoadExpression expression,
            IContractLoadGroupDescription group,
            PageContext context,
            CancellationToken cancellationToken = default)
        {
            // Offsets accumulate: if the page requested at skip 1000 returned 1000 contracts, the
            // next request skips 1000 + 1000 = 2000.
            int skipCount = context == null ? 0 : context.SkipCount + context.Contracts.Count;
            ContractLoadRequest request = new ContractLoadRequest(1_000, skipCount, expression, group);
            // A previous page with fewer contracts than requested means the data is exhausted, so
            // nothing more is sent. A null Contracts list makes the lifted comparison false and
            // also stops loading.
            if (context == null || context.Contracts?.Count >= request.ResultCount) {
                // The request is cancelled after ten seconds or when the caller's token fires,
                // whichever comes first.
                using (CancellationTokenSource cancellationSource = new CancellationTokenSource(DefaultLoadTimeout))
                using (cancellationToken.Register(() => cancellationSource.Cancel())) {
                    return await LoadPageAsync(client.Contracts, request, cancellationSource.Token);
                }
            }

            return PageContext.CreateComplete();
        }

        private static async Task<PageContext> LoadPageAsync(
            IContractsApi contractsApi,
            ContractLoadRequest request,
            CancellationToken cancellationToken)
        {
            ContractLoadRequestID requestID = null;
            TaskCompletionSource<PageContext> completionSource = new TaskCompletionSource<PageContext>();
            try {
                // The handler is attached before the request is sent and removed in finally on
                // every exit path.
                contractsApi.Load.ContractLoadReceived += RequestCallback;
                using (cancellationToken.Register(() => completionSource.TrySetCanceled())) {
                    requestID = contractsApi.Load.Request(request);
                    return await completionSource.Task;
                }
            } catch (TaskCanceledException) {
                return PageContext.CreateComplete();
            } finally {
                contractsApi.Load.ContractLoadReceived -= RequestCallback;
            }

            void RequestCallback(
                ITalriTia _,
                Api.Contracts.Load.ContractLoadResponseEventArgs e)
            {
                // Responses to other requests on the same event are ignored.
                if (e.RequestID != requestID) {
                    return;
                }

                // The page keeps its request's skip count so the next offset can be derived from
                // it.
                PageContext context = PageContext.CreateNext(request.SkipCount, e.Contracts);
                completionSource.TrySetResult(context);
            }
        }

        /// <summary>
        /// Immutable result of one page load. A completed context always has zero skip and an empty
        /// list.
        /// </summary>
        public sealed class PageContext
        {
            private PageContext(bool isCompleted, int skipCount, IReadOnlyList<IContract> contracts)
            {
                IsCompleted = isCompleted;
                SkipCount = skipCount;
                Contracts = contracts;
            }

            public bool IsCompleted { get; }

            public int SkipCount { get; }

            public IReadOnlyList<IContract> Contracts { get; }

            public static PageContext CreateNext(int skipCount, IReadOnlyList<IContract> contracts)
                => new PageContext(false, skipCount, contracts);

            public static PageContext CreateComplete()
                => new PageContext(true, 0, new IContract[] { });
        }
    }

}
