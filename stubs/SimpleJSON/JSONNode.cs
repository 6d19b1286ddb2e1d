// Stand-in for the SimpleJSON library: JSON nodes read and written by index or key, over System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        private JsonNode node;

        private JSONNode(JsonNode node)
        {
            this.node = node;
        }

        // Blank text or a JSON null gives null; malformed text throws, as a parser does.
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            JsonNode parsed = JsonNode.Parse(text);
            if (parsed == null)
            {
                return null;
            }
            return new JSONNode(parsed);
        }

        // A missing item reads as an empty node; writing to an empty node changes nothing.
        public JSONNode this[int index]
        {
            get
            {
                JsonArray array = node as JsonArray;
                if (array == null || index < 0 || index >= array.Count)
                {
                    return new JSONNode(null);
                }
                return new JSONNode(array[index]);
            }
            set
            {
                JsonArray array = node as JsonArray;
                if (array == null || index < 0)
                {
                    return;
                }
                if (index < array.Count)
                {
                    array[index] = Detached(value);
                }
                else
                {
                    array.Add(Detached(value));
                }
            }
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonObject obj = node as JsonObject;
                if (obj == null || !obj.ContainsKey(key))
                {
                    return new JSONNode(null);
                }
                return new JSONNode(obj[key]);
            }
            set
            {
                JsonObject obj = node as JsonObject;
                if (obj != null)
                {
                    obj[key] = Detached(value);
                }
            }
        }

        public int Count
        {
            get
            {
                if (node is JsonArray)
                {
                    return ((JsonArray)node).Count;
                }
                if (node is JsonObject)
                {
                    return ((JsonObject)node).Count;
                }
                return 0;
            }
        }

        // Strings read as their text, numbers and other values as their JSON text, an empty node as "".
        public static implicit operator string(JSONNode n)
        {
            if (n == null)
            {
                return null;
            }
            if (n.node == null)
            {
                return string.Empty;
            }
            JsonValue value = n.node as JsonValue;
            if (value != null && value.GetValueKind() == JsonValueKind.String)
            {
                return value.GetValue<string>();
            }
            return n.node.ToJsonString();
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONNode(s == null ? null : JsonValue.Create(s));
        }

        public override string ToString()
        {
            return (string)this;
        }

        // A node can have only one parent, so a node read from another tree is copied.
        private static JsonNode Detached(JSONNode n)
        {
            if (n == null || n.node == null)
            {
                return null;
            }
            return n.node.Parent == null ? n.node : n.node.DeepClone();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return JSONNode.Parse(text);
        }
    }
}
