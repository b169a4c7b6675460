/*
 * Marker attribute with no members; any target is permitted.
 */
using System;

namespace BRIRETO
{
    public class XmlSerializableAttribute : Attribute
    {
    }
}
