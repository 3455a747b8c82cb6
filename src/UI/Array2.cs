/// <summary>
/// 行列固定的二维数组
/// </summary>
public class Array2<T>
{
    private T[,] items;

    /// <summary>
    /// The sizes are fixed for the array's life; i indexes rows (GetLength) and j indexes columns
    /// (GetWidth), each bounds-checked by the runtime.
    /// </summary>
    public Array2(int length, int width)
    {
        items = new T[length, width];
    }

    public T this[int i, int j]
    {
        get { return items[i, j]; }
        set { items[i, j] = value; }
    }

    /// <summary>
    /// 行数
    /// </summary>
    public int GetLength()
    {
        return items.GetLength(0);
    }

    /// <summary>
    /// 列数
    /// </summary>
    public int GetWidth()
    {
        return items.GetLength(1);
    }
}
