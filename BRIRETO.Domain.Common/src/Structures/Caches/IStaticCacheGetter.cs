using System;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Domain.Common.Structures.Caches
{
    /// <summary>The older getter contract of the static Cache (by int or string key), which LocalCache meets.</summary>
    public interface IStaticCacheGetter<T>
    {
        T Get(int key);
        T Get(string key);
        Option<T> Lookup(int key);
        Option<T> Lookup(string key);
        bool Contains(string key);
        List<T> GetList();
        List<T> GetNamedList();
        List<T> GetFilteredList(Predicate<T> predicate);
    }
}
