// Stand-in for NGUI's BetterList<T> (NGUI is not available here): an array with a public size.
public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size;

	public T this[int i]
	{
		get { if (i < 0 || i >= size) throw new System.IndexOutOfRangeException(); return buffer[i]; }
		set { if (i < 0 || i >= size) throw new System.IndexOutOfRangeException(); buffer[i] = value; }
	}
}
