/*
 * Indexes compound position groups by both ID and name. Remove by ID first reads the group to get
 * its name, because removal needs both keys.
 */
using BRIRETO.Api.Impl.Utils.Structures;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Positions.CompoundGroups
{
    internal class CompoundPositionGroupList : DoubleKeyedDictionary<int, string, CompoundPositionGroup>
    {
        public void Add(CompoundPositionGroup group)
        {
            Add(group.ID, group.Name, group);
        }

        public new void Remove(int id)
        {
            var group = Get(id).ValueUnsafe();

            Remove(id, group.Name);
        }
    }
}
