// Replacement for the queue and integer vector of the Pulp library (which no registry serves),
// named in the global namespace as CannyFilter names them.
public class LinkedQueue<T> : System.Collections.Generic.Queue<T>
{
    // False once the queue is empty.
    public bool Dequeue(out T item) => TryDequeue(out item);
}

public struct vec2i
{
    public int x, y;

    public vec2i(int x, int y) { this.x = x; this.y = y; }
}
