// Stand-in for the FridayThe13th JSON parser that the wizard names, which no package registry
// serves. It has only the members the wizard calls, and hands the parsing to the framework's own
// JavaScriptSerializer.
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Web.Script.Serialization;

namespace FridayThe13th
{
  public class JsonParser
  {
    /// <summary>
    /// Parses JSON text: an object gives a JsonObject whose members are read as properties, an
    /// array gives object[], and a value gives a string, number, bool or null.
    /// </summary>
    public dynamic Parse(string json)
    {
      return Wrap(new JavaScriptSerializer().DeserializeObject(json));
    }

    internal static object Wrap(object value)
    {
      var members = value as IDictionary<string, object>;
      if (members != null)
        return new JsonObject(members);
      var items = value as object[];
      if (items != null)
        return items.Select(Wrap).ToArray();
      return value;
    }
  }

  public class JsonObject : DynamicObject
  {
    private readonly IDictionary<string, object> m_members;

    internal JsonObject(IDictionary<string, object> members)
    {
      m_members = members;
    }

    public bool HasMember(string name)
    {
      return m_members.ContainsKey(name);
    }

    public override bool TryGetMember(GetMemberBinder binder, out object result)
    {
      object value;
      bool found = m_members.TryGetValue(binder.Name, out value);
      result = JsonParser.Wrap(value);
      return found;
    }
  }
}
