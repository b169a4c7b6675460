/*
 * Binds a handler type to the DdeHandlers base: every definition it creates records Handler as the
 * type to use for the given id.
 */
using BRIRETO.Api;
using BRIRETO.Clients.DdeApi.Classes;
using LanguageExt;

namespace BRIRETO.Clients.DdeApi.Classes {
    class DdeHandlersT<Handler> : DdeHandlers {

      public DdeHandlersT(DdeApiIB api, FindCoreObject findCoreObject)
        : base(api, findCoreObject)
      {
      }

      protected internal override Definition CreateDefinition(string id) =>
        new Definition(this, typeof(Handler), id);
    }
}
