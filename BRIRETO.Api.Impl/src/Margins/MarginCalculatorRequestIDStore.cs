/*
 * Hands out request IDs 1, 2, 3 and so on from a per-instance counter.
 */
using System;

namespace BRIRETO.Api.Impl.Margins
{
  internal class MarginCalculatorRequestIDStore : IGetNextMarginCalculatorRequestID
  {
    private Int32 _requestCounter = 0;

    public Int32 GetNext()
    {
      return ++_requestCounter;
    }
  }
}
