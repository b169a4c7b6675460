/*
 * Groups the handlers advised under one item name, keyed by their parameter string, together with
 * the core object they read from. Handlers are created on demand through the handler type's
 * non-public (AdvisedValue, Definition) constructor. Changing Core resets their cached results so
 * each one is requested again.
 */
namespace BRIRETO.Clients.DdeApi.Classes;
using System;
using System.Linq;
using System.Collections;
using System.Reflection;

internal class Definition
{
    public Definition(DdeHandlers owner, Type typeHandler, string id)
    {
        _typeHandler = typeHandler;
        _id = id;
        Owner = owner;
    }
    public object? Core
    {
        get => _core;
        set
        {
            // This compares references, so assigning an equal but distinct object still resets
            // every handler.
            if (_core != value)
            {
                _core = value;
                // сбрасываем ранее собранные данные
                foreach (DdeHandler handler in _items.Values)
                {
                    handler.value.Constant = false;
                    handler.value.ForceRerequest = true;
                }
            }
        }
    }

    public DdeHandler? GetItem(AdvisedValue value, bool orCreate)
    {
        var result = _items[value.ParamStr] as DdeHandler;

        if ((result == null) & orCreate)
        {
            result = CreateHandler(value, Core);
        }
        return result;
    }

    public DdeHandler? Req => _items.GetValueList().Cast<DdeHandler>().FirstOrDefault(h => h.IsReq);
    internal DdeApiIB Api => Owner.Api;
    public bool Empty => _items.Count == 0;

    /// <summary>
    /// Returns true when the new core matches the current one, either both null or equal. Otherwise
    /// it adopts the new core, clears the handlers and returns false.
    /// </summary>
    public bool CheckReRequest(DdeHandler dh, object newCore)
    {
        if (Core == null & newCore == null)
            return true;
        if ((newCore != null) && (Core != null) && Core.Equals(newCore))
        {
            return true;
        }
        Core = newCore;
        Remove(dh);
        return false;
    }

    public void Add(string item, DdeHandler dh)
    {
        _items.Add(item, dh);
    }

    public void Remove(DdeHandler h)
    {
        // Iterates backwards because RemoveAt shifts later entries down. Other REQ handlers are
        // dropped, while the given one and every data handler keep their entry with emptied data.
        for (var i = _items.Count - 1; i >= 0; i--)
        {
            if (_items.GetByIndex(i) is not DdeHandler dh)
                continue;
            if (dh.IsReq && (dh != h))
            {
                _items.RemoveAt(i);
            }
            else
            {
                dh.value.Constant = false;
                dh.value.Data = string.Empty;
            }
        }
    }

    public void Unadvise(AdvisedValue value) => _items.Remove(value.ParamStr);
    private DdeHandler? CreateHandler(AdvisedValue value, object core)
    {
        var result = _typeHandler
            .GetConstructor(
                BindingFlags.NonPublic | BindingFlags.Instance,
                null, [typeof(AdvisedValue), typeof(Definition)], null)!
            .Invoke([value, this]) as DdeHandler;
        Add(value.ParamStr, result!);
        return result;
    }

    /// <summary>
    /// Уведомляет об ообновлении core объекта.
    /// </summary>
    public void Changed()
    {
        // REQ handlers are skipped because they only bind the core; data handlers recompute their
        // values from the updated object.
        foreach (DdeHandler dh in _items.Values)
        {
            if (!dh.IsReq)
            {
                dh.Execute();
            }
        }
    }

    private readonly Type _typeHandler;
    private object? _core;
    private readonly SortedList _items = new SortedList();
    private string _id;
    internal DdeHandlers Owner;
}
