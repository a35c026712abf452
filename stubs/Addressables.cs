// Stand-in for Addressables and the Resource Manager: an asset is a JSON file under Assets/ holding its
// serialized fields by name and its labels in "m_Labels"; loading is done when the handle is returned.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback)
        {
            // Every matching asset is read and passed to the callback before this returns, and the
            // handle carries no result list. Addressables itself loads in the background and can
            // also match a key against addresses, not only labels.
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets"), "*.json", SearchOption.AllDirectories).Order())
            {
                JsonElement json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
                if (json.TryGetProperty("m_Labels", out JsonElement labels) && labels.EnumerateArray().Any(label => label.GetString() == key.ToString()))
                {
                    var asset = (TObject)Read(json, typeof(TObject));
                    (asset as Object).name = Path.GetFileNameWithoutExtension(file);
                    callback(asset);
                }
            }

            return new AsyncOperationHandle<IList<TObject>>();
        }

        private static object Read(JsonElement json, Type type)
        {
            if (type.IsArray)
            {
                JsonElement[] items = json.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Read(items[i], type.GetElementType()), i);
                }

                return array;
            }

            if (json.ValueKind != JsonValueKind.Object)
            {
                return type.IsEnum ? Enum.Parse(type, json.ToString()) : Convert.ChangeType(json.ToString(), type);
            }

            object value = Activator.CreateInstance(type);
            foreach (JsonProperty property in json.EnumerateObject())
            {
                FieldInfo field = Player.Field(type, property.Name);
                field?.SetValue(value, Read(property.Value, field.FieldType));
            }

            return value;
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public class AsyncOperationHandle : IEnumerator
    {
        public object Current => null;

        // The stand-in's operations are done when their handle is returned.
        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }
    }

    public class AsyncOperationHandle<TObject> : AsyncOperationHandle
    {
        // The operation is done already, so a handler runs at once.
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add => value(this);
            remove
            {
            }
        }
    }
}

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
    }
}
