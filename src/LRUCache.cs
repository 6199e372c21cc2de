/*
 * Holds at most capacity key–value pairs in a dictionary. A linked list orders the keys from least
 * to most recently read or inserted. Get moves a found key to the end, and inserting a new key
 * into a full cache first evicts the key at the front. Replacing an existing key's value leaves
 * its place in the order unchanged.
 */
using System.Collections.Generic;

public sealed class LRUCache<TKey, TValue>
{
    private readonly Dictionary<TKey, TValue> dict;
    private readonly LinkedList<TKey> queue = new LinkedList<TKey>();
    private readonly int capacity;

    public LRUCache(int _capacity)
    {
        capacity = _capacity;
        dict = new Dictionary<TKey, TValue>(capacity);
    }

    public bool Has(TKey _key)
    {
        return dict.ContainsKey(_key);
    }

    public TValue Get(TKey _key)
    {
        // A missing key returns default(TValue) and leaves the order untouched.
        TValue value;
        if (dict.TryGetValue(_key, out value))
        {
            queue.Remove(_key);
            queue.AddLast(_key);
        }
        return value;
    }

    public TValue Add(TKey _key, TValue _value)
    {
        // already exists
        if (dict.ContainsKey(_key))
        {
            dict[_key] = _value;
            return _value;
        }
        // new
        CheckCapacity();
        queue.AddLast(_key);
        dict[_key] = _value;
        return _value;
    }

    public void Remove(TKey _key)
    {
        dict.Remove(_key);
        queue.Remove(_key);
    }

    public TValue this[TKey _key]
    {
        get
        {
            return Get(_key);
        }
        set
        {
            Add(_key, value);
        }
    }

    #region Private Methods

    // 檢查是否到了容量上限 刪掉多的
    private void CheckCapacity()
    {
        if (dict.Count == capacity)
        {
            // Example: with capacity 2, adding A and then B, then calling Get(A), gives the order
            // B,A, so adding C removes B.
            LinkedListNode<TKey> first = queue.First;
            dict.Remove(first.Value);
            queue.RemoveFirst();
        }
    }

    #endregion
}
