/*
 * Represents one DDE advise item on a connection: a lowercased topic, the item string, their DDE
 * handles and a string value. Setting Data posts an advise through DdePostAdvise when the
 * connection is not in its callback. During the connection's callback, if this value is not itself
 * in its callback, the change only sets ForceRerequest. The item string is parsed into a name
 * before the first '?', an optional number after an "id" prefix, a bracketed filter, and
 * '?'-separated uppercase parameters. Values sort by topic, then item.
 */
using System;

namespace BRIRETO.Clients.DdeApi.Classes;

public class AdvisedValue : IComparable
{
    public bool SingleRequest;
    readonly DdeConnection _connection;
    internal bool _InCallback;
    public AdvisedValue(DdeConnection connection, string topic, string item, IntPtr hTopic, IntPtr hItem) {
        Topic = topic.ToLower();
        Item = item;
        HTopic = hTopic;
        HItem = hItem;
        _connection = connection;
    }

    /// <summary>
    /// Returns 0 without calling DDE while the connection has no instance id.
    /// </summary>
    public uint PostAdvise() => _connection.idInst == 0
        ? 0
        : DDE.DdePostAdvise(_connection.idInst, HTopic, HItem);

    string _data = string.Empty;
    public string Data {
        get => _data;
        set {
            // An unchanged value returns here, so no advise is posted or re-request flagged.
            if (_data == value) return;
            _data = value;
            if (!_connection.InCallback)
                PostAdvise();
            else if (!InCallback)
                ForceRerequest = true;
		}
    }
    public bool Constant { get; set; }
    public bool ForceRerequest { get; set; }
    public int Counter = 1;
    public IntPtr HTopic { get; }
    public IntPtr HItem { get; }
    public string Topic { get; }
    public string Item { get; }

    public string Name {
        get {
            var first = Item.IndexOf("?");
            return first <= -1
                ? Item
                : Item.Substring(0, first);
        }
    }

    public bool IsIndexed => Name.StartsWith("id");

    public int Index {
        get {
            if (!IsIndexed)
                return -1;

            var pos = -1;
            pos = Name.IndexOf("[");
            // For "id12[x]?a", Name is "id12[x]", pos is 4, and "id12".Substring(2) gives "12", so
            // the index is 12; a non-numeric part such as "idab" gives -1.
            if (int.TryParse((pos > -1 ? Name.Substring(0, pos) : Name).Substring(2), out pos))
                return pos;

            return -1;
        }
    }

    public string Filter {
        get {
            var pos = Name.IndexOf("[");
            if (pos <= -1)
                return string.Empty;

            var result = Name.Substring(pos + 1);
            pos = result.LastIndexOf("]");

            // Without a closing "]", everything after "[" is returned.
            return pos > -1 ? result.Substring(0, pos) : result;
        }
    }
    public string ParamStr {
        get {
            var first = Item.IndexOf("?");

            return first <= -1
                ? string.Empty
                : Item.Substring(first + 1);
        }
    }

    public string[] Params {
        get {
            var str = ParamStr.ToUpper();

            return str != string.Empty
                ? str.Split('?')
                : [];
        }
    }

    public bool InCallback {
        get => _InCallback;
        set => _InCallback = value;
    }

    /// <summary>
    /// Keys join topic and item with "_", e.g. "quotes_bid".
    /// </summary>
    static internal string GetKey(string topic, string item) => topic + "_" + item;

    internal string Key => GetKey(Topic, Item);

    public int CompareTo(object obj) {
        var other = obj as AdvisedValue;
        var result = Topic.CompareTo(other.Topic);

        return result == 0 ? Item.CompareTo(other.Item) : result;
    }
}
