/*
 * Reads CategoryAttribute.Category while an unrestricted ReflectionPermission is asserted, either
 * returning one category or comparing two. Each assert is reverted in a finally block, so the
 * elevated permission ends with the call even when reading Category throws.
 */
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Utils
{
    internal class SecuritySafeCategoryAttributeExt
    {
        public static string GetCategory(CategoryAttribute attribute)
        {
            new ReflectionPermission(PermissionState.Unrestricted).Assert();
            try
            {
                return attribute.Category;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        public static int Compare(CategoryAttribute x, CategoryAttribute y)
        {
            new ReflectionPermission(PermissionState.Unrestricted).Assert();
            try
            {
                // Ordinal comparison orders by character code, so the result does not depend on
                // the current culture.
                return string.Compare(x.Category, y.Category, System.StringComparison.Ordinal);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
