/*
 * ComponentResourceManager built from a type but reading resources under the caller-supplied base
 * name, which replaces the type-derived one.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.WinForms.Classes
{
    public class ComResManagerForGenerics : ComponentResourceManager
    {
        public ComResManagerForGenerics(Type t, string baseresname) : base(t)
        {
            BaseNameField = baseresname;
        }
    }
}
