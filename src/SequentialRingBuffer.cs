/// <summary>
/// 連続キャパシティ付きリングバッファ
/// </summary>
public class SequentialRingBuffer<T> {

    private T[] _data;
    private int _capacity;

    public SequentialRingBuffer(int capacity) {
        _capacity = capacity;
        _data = new T[capacity];
    }

    /// <summary>
    /// The index wraps by capacity: with capacity 4, index 9 maps to slot 1 and overwrites what
    /// index 5 or 1 stored there.
    /// </summary>
    public T this[int index] {
        get { return _data[index % _capacity]; }
        set { _data[index % _capacity] = value; }
    }
}
