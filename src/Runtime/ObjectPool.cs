using System.Collections.Generic;

/// <summary>
/// Cached objects by name: Persistent for UI items, Temp for scene effects and bullets.
/// </summary>
public class ObjectPool
{
    public static readonly ObjectPool Persistent = new ObjectPool();
    public static readonly ObjectPool Temp = new ObjectPool();

    readonly Dictionary<string, Stack<object>> items = new Dictionary<string, Stack<object>>();

    /// <summary>
    /// Null when nothing is cached under the name.
    /// </summary>
    public object GetItem(string name)
    {
        Stack<object> stack;
        if (items.TryGetValue(name, out stack) && stack.Count > 0)
            return stack.Pop();
        return null;
    }

    public void CacheItem(string name, object item)
    {
        Stack<object> stack;
        if (!items.TryGetValue(name, out stack))
        {
            stack = new Stack<object>();
            items[name] = stack;
        }
        stack.Push(item);
    }
}
