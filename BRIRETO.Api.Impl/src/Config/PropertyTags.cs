/*
 * String values that a property can hold for the Tag50 override permission: prohibited, permitted
 * or required.
 */
namespace BRIRETO.Api.Impl.Config
{
    internal static class PropertyTags
    {
        // Property Tags
        public const string Tag50OverridePermission_Prohibited = "0";
        public const string Tag50OverridePermission_Permitted = "1";
        public const string Tag50OverridePermission_Required = "2";
    }
}
