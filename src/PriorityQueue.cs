/*
 * Keeps values in a SortedDictionary keyed by priority, where each key holds a FIFO queue. Dequeue
 * returns the smallest key first, and values with equal priority come out in insertion order. A
 * key is removed once its queue is empty, so IsEmpty is true exactly when no keys remain.
 */
using System.Collections.Generic;

public class PriorityQueue<TPriority, TValue>
{
    private SortedDictionary<TPriority, Queue<TValue>> queues = new SortedDictionary<TPriority, Queue<TValue>>();

    public bool IsEmpty
    {
        get { return queues.Count == 0; }
    }

    public void Enqueue(TPriority priority, TValue value)
    {
        Queue<TValue> queue;
        if (!queues.TryGetValue(priority, out queue))
        {
            queue = new Queue<TValue>();
            queues.Add(priority, queue);
        }
        queue.Enqueue(value);
    }

    // lowest priority first
    public KeyValuePair<TPriority, TValue> Dequeue()
    {
        // Callers must check IsEmpty first: with no keys, first keeps its default, its Value is
        // null, and the Dequeue below throws.
        KeyValuePair<TPriority, Queue<TValue>> first = default(KeyValuePair<TPriority, Queue<TValue>>);
        // Enumeration follows the key order, so the first entry holds the smallest priority.
        foreach (KeyValuePair<TPriority, Queue<TValue>> pair in queues)
        {
            first = pair;
            break;
        }

        TValue value = first.Value.Dequeue();
        if (first.Value.Count == 0)
            queues.Remove(first.Key);

        return new KeyValuePair<TPriority, TValue>(first.Key, value);
    }
}
