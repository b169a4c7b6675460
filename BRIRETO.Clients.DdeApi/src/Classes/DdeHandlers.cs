/*
 * Keeps one Definition per advised item name in a sorted list and routes DDE requests to the
 * handlers inside them. Execute first resolves a core object through the FindCoreObject delegate,
 * either explicitly for a REQ item or implicitly from the name. It passes that object to
 * Definition.CheckReRequest before letting the handler compute its data. CoreChanged and
 * RefreshDelayedCore push later changes of a core object into the matching definitions.
 * SetColumnView installs the fallback used for column values.
 */
namespace BRIRETO.Clients.DdeApi.Classes;

using System.Collections;
using Api;
using System.Data;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

internal abstract class DdeHandlers
{
    protected DdeHandlers(DdeApiIB api, FindCoreObject findCoreObject)
    {
        _findCoreObject = findCoreObject;
        Api = api;
    }

    public DdeApiIB Api { get; }
    /// <summary>
    /// Очистка истории ddehandlers
    /// </summary>
    public void UnadviseAll() => _definitions.Clear();
    public DdeHandler this[AdvisedValue value] => GetDefinition(value.Name, true)!.GetItem(value, true);

    /// <summary>
    /// Выполнение запроса DDE
    /// </summary>
    public void Execute(AdvisedValue value)
    {
        // запрос данных из DDE
        var def = GetDefinition(value.Name, true)!;
        var handler = def.GetItem(value, true)!;
        if (value.Params.Length > 0 && value.Params[0] == "REQ")
        {
            // запрос объекта
            object? core;
            try
            {
                // For a REQ item the second parameter selects the object. A failed lookup still
                // clears the definition's core before the exception propagates.
                core = _findCoreObject(value.Name, value.Params[1])!;
            }
            catch
            {
                def.CheckReRequest(handler!, null!);
                throw;
            }

            def.CheckReRequest(handler!, core!);
            value.Constant = true;
            value.Data = "OK";
            return;
        }

        // Names starting with id are not looked up implicitly. For other names a failed or empty
        // lookup is ignored, and the handler runs against whatever core the definition already
        // has.
        if (def.Core == null && !value.Name.StartsWith("id"))
        {
            try
            {
                var core = _findCoreObject!(string.Empty, value.Name);
                if (core != null!)
                    def.CheckReRequest(handler!, core!);
            }
            catch
            {
            }
        }

        handler!.Execute();
    }

    /// <summary>
    /// Отказ от запроса DDE
    /// </summary>
    public void Unadvise(AdvisedValue value)
    {
        var def = GetDefinition(value.Name, false);
        if (def == null!) return;
        def.Unadvise(value);
        // Dropping a definition once its last handler is gone means a later request for the same
        // name starts with no core.
        if (def.Empty)
            _definitions.Remove(value.Name);
    }

    /// <summary>
    /// Сигнал об обновлении core объекта (например пришла ревизия по контракту).
    /// </summary>
    public void CoreChanged(object core)
    {
        foreach (Definition def in _definitions.Values)
        {
            if (def.Core != null && core != null && def.Core.Equals(core))
            {
                def.Changed();
            }
        }
    }

    public void RefreshDelayedCore(string? id, object core)
    {
        var def = GetDefinition(id, false);
        if (def != null!)
            def.Core = core;
    }

    protected internal abstract Definition CreateDefinition(string? id);

    private Definition? GetDefinition(string? id, bool orCreate)
    {
        // SortedList returns null for a missing key and throws for a null one, so id must not be
        // null here.
        var result = _definitions[id!] as Definition;

        if ((result == null) & orCreate)
        {
            result = CreateDefinition(id);
            _definitions[id!] = result!;
        }
        return result;
    }

    private readonly System.Collections.SortedList _definitions = new System.Collections.SortedList();

    private readonly FindCoreObject _findCoreObject;

    private delegate string ColumnValueDelegate(object Core, string Column);

    public string? GetColumnValue(DdeHandler handler)
    {
        if (ColumnValue == null || handler.Def.Core == null)
            return null;
        return ColumnValue.Invoke(handler.Def.Core, handler.value.ParamStr);
    }

    private event ColumnValueDelegate? ColumnValue;
    /// <summary>
    /// Используется для доступа к строковым значениям колонок BRIRETO при компиляции Core без ссылки на них
    /// </summary>

    internal void SetColumnView<T>(ExtView<T> extView)
    {
        // Only the first view installed is kept; later calls are ignored.
        if (ColumnValue == null)
        {
            ColumnValue = (Core, Column) => { 
                var col = extView[Column];
                // An unknown column yields this text as the item value instead of null, so
                // DdeHandler does not report an unknown item.
                if (col is null) return "Unknown field name";
                return col.GetString((T)Core);
            };
        }
    }
}
