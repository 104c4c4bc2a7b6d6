// Stand-in for the maker's Md.Net JSON object: a read-only view of one JSON value, parsed with
// System.Text.Json. Missing members give null; an empty object stands for a failed response.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Md.Net
{
    public class JsonObj
    {
        private readonly JsonElement m_Element;

        public JsonObj()
            : this(JsonDocument.Parse("{}").RootElement)
        {
        }

        public JsonObj(JsonElement element)
        {
            m_Element = element;
        }

        public static JsonObj Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return new JsonObj(doc.RootElement.Clone());
            }
        }

        private bool TryMember(string name, out JsonElement value)
        {
            value = default;
            return m_Element.ValueKind == JsonValueKind.Object && m_Element.TryGetProperty(name, out value);
        }

        /// <summary>A member's value as text (numbers too), null when missing.</summary>
        public string Get(string name)
        {
            if (!TryMember(name, out JsonElement value) || value.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }

        /// <summary>The object's members, empty for an empty object or a non-object.</summary>
        public List<KeyValuePair<string, JsonObj>> GetList()
        {
            if (m_Element.ValueKind != JsonValueKind.Object)
            {
                return new List<KeyValuePair<string, JsonObj>>();
            }
            return m_Element.EnumerateObject().Select(p => new KeyValuePair<string, JsonObj>(p.Name, new JsonObj(p.Value))).ToList();
        }

        /// <summary>An array member, null when missing or not an array.</summary>
        public JsonObj[] GetList(string name)
        {
            if (!TryMember(name, out JsonElement value) || value.ValueKind != JsonValueKind.Array)
            {
                return null;
            }
            return value.EnumerateArray().Select(e => new JsonObj(e)).ToArray();
        }

        /// <summary>An object member, null when missing.</summary>
        public JsonObj GetSon(string name)
        {
            if (!TryMember(name, out JsonElement value) || value.ValueKind != JsonValueKind.Object)
            {
                return null;
            }
            return new JsonObj(value);
        }
    }
}
