/// <summary>
/// Base of the plain (non-component) managers: the one instance is created on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;

    public static T mInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
