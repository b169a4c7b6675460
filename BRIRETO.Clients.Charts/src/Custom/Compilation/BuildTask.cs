/*
 * Holds a CIRef to build and whether to force the rebuild. It also holds two callbacks: one
 * receives the finished Option of CICompileError, the other an exception.
 */
using BRIRETO.Clients.Charts.Custom.Ref;
using LanguageExt;
using System;

namespace BRIRETO.Clients.Charts.Custom.Compilation {
    class BuildTask {
        public readonly CIRef CIRef;
        public readonly bool Forcibly;
        public readonly Action<CIRef, Option<CICompileError>> OnComplete;
        public readonly Action<CIRef, Exception> OnError;
        public BuildTask(CIRef ciRef, bool forcibly, Action<CIRef, Option<CICompileError>> onComplete, Action<CIRef, Exception> onError) {
            CIRef = ciRef;
            Forcibly = forcibly;
            OnComplete = onComplete;
            OnError = onError;
        }

    }
}
