/*
 * Keeps a list of CIRef items in step with the shared CI file watcher. The constructor loads the
 * current set and subscribes to the watcher's Created, Deleted and Changed events, and Dispose
 * unsubscribes them before base disposal. Each handler treats the event sender as the affected
 * CIRef.
 */
using System;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    public class CIRefExtList : ExtList<CIRef>
    {
        public CIRefExtList()
        {
            Load(StaticAccess.GetCiRefs.Get());
            StaticAccess.CiFileWatcher.Created += Instance_Created;
            StaticAccess.CiFileWatcher.Deleted += Instance_Deleted;
            StaticAccess.CiFileWatcher.Changed += Instance_Changed;
        }

        public override void Dispose()
        {
            StaticAccess.CiFileWatcher.Created -= Instance_Created;
            StaticAccess.CiFileWatcher.Deleted -= Instance_Deleted;
            StaticAccess.CiFileWatcher.Changed -= Instance_Changed;
            base.Dispose();
        }

        private void Instance_Changed(object? sender, EventArgs e) { Changed(sender as CIRef); }
        /// <summary>
        /// A delete event for an item that still exists is treated as a change, not a removal.
        /// </summary>
        private void Instance_Deleted(object? sender, EventArgs e)
        {
            var cir = sender as CIRef;
            if (cir.Exists)
                Changed(cir);
            else
                Remove(cir);
        }
        /// <summary>
        /// Adding only when IndexOf finds no match stops a repeated create event from inserting a
        /// duplicate, and a known item is refreshed instead.
        /// </summary>
        private void Instance_Created(object? sender, EventArgs e)
        {
            var cir = sender as CIRef;
            if (IndexOf(cir) == -1)
                Add(cir);
            else
                Changed(cir);
        }
    }
}
