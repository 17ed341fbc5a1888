/*
 * A string-keyed bag of untyped values; SetData overwrites any earlier value under the same key.
 */
using System.Collections.Generic;

namespace PrefabComponent.Orchestrator;

public class DynamicDataItem
{
    private readonly Dictionary<string, object> _data = new();

    public void SetData(string key, object value)
    {
        _data[key] = value;
    }

    public T? GetData<T>(string key)
    {
        // The type test is exact for boxed values: an int stored under a key reads back as 0
        // through GetData<long>, as if it were absent.
        return _data.TryGetValue(key, out var value) && value is T typedValue
            ? typedValue
            : default;
    }

    public bool TryGetData<T>(string key, out T? value)
    {
        if (_data.TryGetValue(key, out var obj) && obj is T typedValue)
        {
            value = typedValue;
            return true;
        }
        value = default;
        return false;
    }

    public int Count => _data.Count;
}
