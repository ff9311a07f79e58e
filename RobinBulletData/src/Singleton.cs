/// <summary>
/// One shared T, reached as Singleton&lt;T&gt;.Instance or, for a T deriving from this class, as T.Instance.
/// </summary>
public class Singleton<T> where T : class, new()
{
	public static T Instance = new T();
}
