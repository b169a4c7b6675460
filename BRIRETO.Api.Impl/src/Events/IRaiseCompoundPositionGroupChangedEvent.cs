/*
 * Declares the hook used to report that a compound position group changed, with an optional leg.
 */
using BRIRETO.Api.Impl.Positions.CompoundGroups;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseCompoundPositionGroupChangedEvent
    {
        void Raise(CompoundPositionGroup compoundPositionGroup, CompoundLegPosition compoundLegPosition);
    }
}
