/*
 * Resolves one advised DDE item on a handler by reflection and writes its text into the shared
 * AdvisedValue. Execute takes the first parameter as a name and tries three sources in turn: a
 * public instance method, then a public instance property, then a column value supplied by the
 * owning DdeHandlers through the Definition. A ConstantAttribute on the member decides whether the
 * result is marked constant. For a property without one, the attribute on the handler class
 * decides. A result stays constant only while the Definition holds a core object.
 */
using System.Reflection;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;


namespace BRIRETO.Clients.DdeApi.Classes;
using System;

public abstract class DdeHandler
{

    public string ID => value.Name;

    public abstract bool Valid { get; }

    /// <summary>
    /// A handler whose first parameter is REQ stands for the request that binds a core object to
    /// its Definition, not for a data item.
    /// </summary>
    public virtual bool IsReq => value.Params[0] == "REQ";


    internal AdvisedValue value;
    private readonly Definition _def;

    internal DdeHandler(AdvisedValue value, Definition def)
    {
        this.value = value;
        _def = def;
    }

    public void Execute()
    {
        if (value.Constant)
            return;
        try
        {
            var result = false;
            var item = value.Params[0];
            // проверка метода
            var mi = GetType().GetMethod(item, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (mi != null && mi.Name != nameof(Execute))
            {
                mi.Invoke(this, null);
                value.Data = "OK";
                var constant = true;
                var attrs = mi.GetCustomAttributes(typeof(ConstantAttribute), true);
                if (attrs is { Length: > 0 })
                {
                    constant = (attrs[0] as ConstantAttribute)!.Value;
                }
                // Without a core object the call result is never frozen, so it runs again on the
                // next request.
                value.Constant = (Core != null) && constant;
                result = true;
            }
            else
            {
                // проверка свойства
                var pi = GetType().GetProperty(item, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (pi != null)
                {
                    var constant = true;
                    var attrs = pi.GetCustomAttributes(typeof(ConstantAttribute), true);
                    if (attrs.Length > 0)
                    {
                        constant = (attrs[0] as ConstantAttribute)!.Value;
                    }
                    else
                    {
                        attrs = GetType().GetCustomAttributes(typeof(ConstantAttribute), true);
                        if (attrs.Length > 0)
                        {
                            constant = (attrs[0] as ConstantAttribute)!.Value;
                        }
                    }
                    // Without a core object, or when the handler reports itself not valid, the
                    // property is not read and the item shows 0. That value is never marked
                    // constant.
                    if ((Core != null) && Valid)
                    {
                        value.Data = pi.GetValue(this, null)!.ToString();
                    }
                    else
                    {
                        value.Data = "0";
                    }
                    value.Constant = (Core != null) && constant && Valid;
                    result = true;
                }
            }
            if (!result)
            {
                // проверка колонки
                var column = Def.Owner.GetColumnValue(this);
                if (column != null)
                {
                    value.Data = column;
                    result = true;
                }
                else
                {
                    value.Constant = true;
                    // The item is marked constant before throwing, so an unknown name is not
                    // looked up again on later requests.
                    throw new Exception("Unknown item");
                }
            }
        }
        catch (TargetInvocationException e)
        {
            // Exceptions thrown inside the invoked member surface as their own type instead of the
            // reflection wrapper.
            if (e.InnerException != null)
                throw e.InnerException;
        }
    }

    internal Definition Def => _def;

    public object Core => _def.Core;

    public virtual bool DelayedCore => false;
}

public class ConstantAttribute : Attribute
{
    /// <summary>
    /// Defaults to true; false keeps a member's result recomputed on every execution.
    /// </summary>
    public bool Value { get; } = true;
    public ConstantAttribute(bool value)
    {

        Value = value;
    }
}
