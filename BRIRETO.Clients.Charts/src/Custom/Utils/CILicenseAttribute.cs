/*
 * Assembly-level attribute that marks a library as licensed, carrying a developer ID and a library
 * ID. ID joins them with '|', so "d" and "lib" give "d|lib". That is the prefix matched against
 * licensed entries.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class CILicenseAttribute : Attribute
    {
        public readonly string DeveloperID;
        public readonly string LibraryID;

        public CILicenseAttribute(string developerID, string libraryID)
        {
            DeveloperID = developerID;
            LibraryID = libraryID;
        }

        public string ID => $"{DeveloperID}|{LibraryID}";
    }
}
